// Stand-in for the sprites of EZ GUI / SpriteManager 2 (SpriteRoot, Sprite, PackedSprite) and its SpriteText.
// They keep the state the game sets and reads (colour, size, UVs, text); nothing is drawn. A SpriteText prints
// `text OBJECT: TEXT` through Engine.Print when its text changes. Meshes, atlases, fonts and cameras are not modelled.
using UnityEngine;

// The sprite base: a rectangle of width x height world units centred on the object, tinted by color.
public class SpriteRoot : MonoBehaviour
{
	public float width = 32f;
	public float height = 32f;
	public Color color = new Color(1f, 1f, 1f, 1f);

	public virtual void SetColor(Color c)
	{
		color = c;
	}
}

// A sprite showing one rectangle of its texture; the placeholder art shows the whole texture.
public class Sprite : SpriteRoot
{
	Rect uvs = new Rect(0f, 0f, 1f, 1f);

	public Rect GetUVs()
	{
		return uvs;
	}
}

// A sprite with frame animations; the stand-in only remembers which animation plays and how much is shown.
public class PackedSprite : SpriteRoot
{
	public int playingAnim = -1;
	public float shownFromBottom = 1f;

	public void PlayAnim(int index)
	{
		playingAnim = index;
	}

	public void StopAnim()
	{
		playingAnim = -1;
	}

	// Shows only the bottom pct (0..1) of the sprite.
	public void TruncateTop(float pct)
	{
		shownFromBottom = Mathf.Clamp01(pct);
	}
}

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }
	public enum Alignment_Type { Left, Center, Right }

	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public float lineSpaceSize = 24f;	// height of one line in world units
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Camera renderCamera { get; set; }
	string text = string.Empty;

	public string Text
	{
		get { return text; }
		set { text = PrintChange(this, text, value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// EZ GUI rebuilds the text mesh here; without a mesh there is nothing to lay out.
	public void CalcSize()
	{
	}

	// Prints `text OBJECT: TEXT` when the text changes (also used by the controls); returns the new text.
	internal static string PrintChange(Component owner, string oldText, string newText)
	{
		if (newText != oldText)
		{
			Engine.PrintText(owner.gameObject.name, newText);
		}
		return newText;
	}
}
