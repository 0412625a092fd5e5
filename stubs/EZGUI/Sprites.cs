// Stand-in for the sprites of EZ GUI / SpriteManager 2 (SpriteRoot, Sprite, PackedSprite) and its SpriteText.
// They keep the state the game sets and reads (colour, size, text); nothing is drawn, so frame animations and
// truncation do nothing and the UVs are the whole texture. A SpriteText prints `text OBJECT: TEXT` (Engine.Print)
// when its text changes. Meshes, atlases, fonts, layout and cameras are not modelled.
using UnityEngine;

// The sprite base: a rectangle of width x height world units centred on the object, tinted by color.
public class SpriteRoot : MonoBehaviour
{
	public float width = 32f;
	public float height = 32f;
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void SetColor(Color c)
	{
		color = c;
	}
}

// A sprite showing one rectangle of its texture; the placeholder art shows the whole texture.
public class Sprite : SpriteRoot
{
	public Rect GetUVs()
	{
		return new Rect(0f, 0f, 1f, 1f);
	}
}

// A sprite with frame animations; with nothing drawn, playing, stopping and truncating show nothing.
public class PackedSprite : SpriteRoot
{
	public void PlayAnim(int index)
	{
	}

	public void StopAnim()
	{
	}

	public void TruncateTop(float pct)
	{
	}
}

public class SpriteText : MonoBehaviour
{
	// All of EZ GUI's values, in its order: the dialog files give them as numbers (GameDialog.cs:305-308).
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
		set { text = Engine.SetText(this, text, value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// EZ GUI rebuilds the text mesh here; without a mesh there is nothing to lay out.
	public void CalcSize()
	{
	}
}
