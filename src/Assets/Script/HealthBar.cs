/*
 * Draws a GUI health bar; InitHealthBar must set sizes, textures and maximum life before
 * UpdateHealthBar draws it each frame.
 */
using UnityEngine;

public class HealthBar 
{
	private Texture2D background;
	private Texture2D foreground;
		
	private float height;
	private float width;
	private float maxLife;
	
	private float offset = 2;
	
	public HealthBar()
	{
		
	}
	
	public void InitHealthBar(float h, float w, float mLife, Texture2D b, Texture2D f)
	{
		background = b;
		foreground = f;
		height = h;
		width = w;
		maxLife = mLife;
	}
	
	public void UpdateHealthBar(float x, float y, float life)
	{
		GUI.DrawTexture(new Rect(x, y, width, height), background, ScaleMode.StretchToFill);
		// The foreground is inset by offset on every side, and its width is scaled by
		// life/maxLife; for example, width 100 and life 50 of 100 gives (100-4)*0.5 = 48.
		GUI.DrawTexture(new Rect(x+offset, y+offset, (width-offset*2)*life/maxLife, height-offset*2), foreground, ScaleMode.StretchToFill);
	}
}
