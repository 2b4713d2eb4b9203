/*
 * NGUI label that draws up to two extra offset copies of its text, a second shadow and a second
 * effect, each with its own color and distance, before the label's normal geometry. The properties
 * store these settings and call MakePixelPerfect when a value changes; OnFill appends the copies
 * to the vertex lists ahead of the base label.
 */
using UnityEngine;

public class WZLZUILabel : UILabel
{

	[HideInInspector][SerializeField]
	private Color mSecondEffectColor = Color.white;

	[HideInInspector][SerializeField]
	private Vector2 mSecondEffectDistance = Vector2.zero;

	[HideInInspector][SerializeField]
	private Color mSecondShadowEffectColor = Color.white;

	[HideInInspector][SerializeField]
	private Vector2 mSecondEffectShadowDistance = Vector2.zero;

	public Color secondEffectColor
	{
		get
		{
			return mSecondEffectColor;
		}
		set
		{
			if (mSecondEffectColor != value)
			{
				mSecondEffectColor = value;
				// Assigning the value it already holds skips MakePixelPerfect.
				MakePixelPerfect();
			}
		}
	}

	public Vector2 secondEffectDistance
	{
		get
		{
			return mSecondEffectDistance;
		}
		set
		{
			if (mSecondEffectDistance != value)
			{
				mSecondEffectDistance = value;
				MakePixelPerfect();
			}
		}
	}

	public Color secondShadowEffectColor
	{
		get
		{
			return mSecondShadowEffectColor;
		}
		set
		{
			if (mSecondShadowEffectColor != value)
			{
				mSecondShadowEffectColor = value;
				MakePixelPerfect();
			}
		}
	}

	public Vector2 secondEffectShadowDistance
	{
		get
		{
			return mSecondEffectShadowDistance;
		}
		set
		{
			if (mSecondEffectShadowDistance != value)
			{
				mSecondEffectShadowDistance = value;
				MakePixelPerfect();
			}
		}
	}


	/// <summary>
	/// Draw the label.
	/// </summary>
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// The shadow copy is appended first, then the effect copy, then the label itself.
		drawEffect(verts, uvs, cols, mSecondShadowEffectColor, mSecondEffectShadowDistance);
		drawEffect(verts, uvs, cols, mSecondEffectColor, mSecondEffectDistance);
		base.OnFill(verts, uvs, cols);

	}

	void drawEffect(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Color color, Vector2 distance)
	{
		// A zero distance turns that copy off entirely.
		if(distance == Vector2.zero)
		{
			return;
		}
		int start = verts.size;

		Color col = color;
		// The copy takes the label's final alpha, goes through premultiplied alpha if the bitmap
		// font uses it, and is converted to linear space when the project renders in linear color.
		col.a = finalAlpha;

		if (bitmapFont != null && bitmapFont.premultipliedAlphaShader) col = NGUITools.ApplyPMA(col);

		if (QualitySettings.activeColorSpace == ColorSpace.Linear)
		{
			col.r = Mathf.GammaToLinearSpace(col.r);
			col.g = Mathf.GammaToLinearSpace(col.g);
			col.b = Mathf.GammaToLinearSpace(col.b);
			col.a = Mathf.GammaToLinearSpace(col.a);
		}

		string text = processedText;
		int offset = verts.size;

		UpdateNGUIText();

		NGUIText.tint = col;
		// The text is printed with the tint into the same lists, after the vertices already there.
		NGUIText.Print(text, verts, uvs, cols);
		NGUIText.bitmapFont = null;
		NGUIText.dynamicFont = null;

		// Center the content within the label
		Vector2 pivotOffset = ApplyOffset(verts, offset);

		// For packed font shaders the printed copy is left where it is, with no offset applied.
		if (bitmapFont != null && bitmapFont.packedFontShader) return;

		int end = verts.size;
		pivotOffset.x = effectDistance.x;
		pivotOffset.y = effectDistance.y;
		Color colBak = new Color();
		colBak = effectColor;
		// ApplyShadow uses the label's effectColor, so it is swapped to this copy's color for the
		// call and restored afterwards; y is negated to match the label's shadow direction.
		effectColor = color;
		ApplyShadow(verts, uvs, cols,start, end, distance.x, -distance.y);
		effectColor = colBak;

		if (onPostFill != null)
		{
			onPostFill(this, start, verts, uvs, cols);
		}
	}


}
