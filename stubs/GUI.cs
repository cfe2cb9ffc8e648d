// Stand-in for Unity's immediate-mode GUI, mouse input and screen (not Unity's code). Each call is kept for the
// renderer stand-in's listing (Engine.Listing); buttons and toggles take this frame's click when it falls in
// their rectangle on screen. Only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle textArea = new GUIStyle();

		public GUIStyle GetStyle(string styleName) { return styleName == "TextArea" ? textArea : null; }
	}

	public class GUIContent
	{
		public Texture image;
		public string tooltip;

		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800×600 here, whatever the window; in Unity these report the current screen
		/// size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
		public static bool showCursor = true;
	}

	public static class Input
	{
		internal static bool click;

		// screen pixels, origin bottom left
		public static Vector3 mousePosition;

		/// <summary>
		/// True only for the left button and only on the one frame a click lasts, unlike Unity,
		/// where it stays true for as long as the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && click; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		public static bool enabled = true;
		public static string tooltip = string.Empty;
		internal static bool clickUsed;
		internal static readonly List<string> drawn = new List<string>();
		static readonly Stack<Rect> groups = new Stack<Rect>();

		static Rect OnScreen(Rect r)
		{
			foreach (Rect g in groups)
			{
				r.x += g.x;
				r.y += g.y;
			}
			return r;
		}

		static void Draw(string kind, Rect r, string what)
		{
			drawn.Add(kind + " " + OnScreen(r) + " " + (what ?? "").Replace("\n", " / ") + (enabled ? "" : " (disabled)"));
		}

		static bool Control(string kind, Rect r, Texture image, string tip)
		{
			Draw(kind, r, "[" + image?.name + "]");
			Rect s = OnScreen(r);
			if (!s.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
				return false;
			if (tip != null)
				tooltip = tip;
			if (!Input.click || clickUsed || !enabled)
				return false;
			clickUsed = true;
			return true;
		}

		public static void BeginGroup(Rect position) { groups.Push(position); }
		public static void EndGroup() { groups.Pop(); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("Window", clientRect, text);
			BeginGroup(clientRect);
			func(id);
			EndGroup();
			return clientRect;
		}

		public static bool Button(Rect position, GUIContent content) { return Control("Button", position, content.image, content.tooltip); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Control("Toggle", position, image, null) != value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Control("Toggle", position, content.image, content.tooltip) != value; }

		public static string TextArea(Rect position, string text)
		{
			// No typing here: the text comes back unchanged.
			Draw("TextArea", position, text);
			return text;
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, "[" + image?.name + "]"); }
		public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture", position, "[" + image?.name + "]"); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
	}
}
