using UnityEngine;

/// <summary>
/// Texture that behaves like a simple frame-by-frame animated sprite.  The sprite will play
/// back a sequence of images in the texture as an animated sprite at a set dimension with 
/// a set number of frames per second.
/// </summary>

[AddComponentMenu("EZ GUI/Controls/Texture")]
public class UITextureSprite : AutoSpriteControlBase
{
	/// <summary>
	/// Only one state, Normal, is defined; InitUVs reads index 0, so this array must not be empty.
	/// </summary>
	public TextureAnim[] states = new TextureAnim[]
	{
		new TextureAnim("Normal")
	};

	public override EZTransitionList[] Transitions
	{
		// This control has no state transitions; assignments are ignored.
		get { return new EZTransitionList[0]; }
		set { }
	}

	public override TextureAnim[] States
	{
		get { return states; }
		set { states = value; }
	}

	public override void InitUVs()
	{
		//assign frame info from the default animation
		if (states[0].spriteFrames.Length > 0)
			frameInfo.Copy(states[0].spriteFrames[0]);
		base.InitUVs();
	}
}
