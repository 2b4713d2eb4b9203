// Stand-in for the NGUI library's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture,
// UILabel and their fonts and atlases). The state the game reads back is kept; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public float alpha = 1f;

    /// <summary>
    /// Only this widget's own alpha; NGUI also multiplies in the alpha of parent rects and panels.
    /// </summary>
    public float finalAlpha
    {
        get { return alpha; }
    }
}

public class UIWidget : UIRect
{
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

    public OnPostFillCallback onPostFill;

    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public virtual void MakePixelPerfect()
    {
    }

    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public UIAtlas atlas { get; set; }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    public bool packedFontShader
    {
        get { return false; }
    }

    public bool premultipliedAlphaShader
    {
        get { return false; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;

    public UIFont bitmapFont { get; set; }
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.zero;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    /// <summary>
    /// Raw text here; NGUI returns the text after wrapping.
    /// </summary>
    public string processedText
    {
        get { return mText; }
    }

    protected void UpdateNGUIText()
    {
    }

    protected Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        return Vector2.zero;
    }

    protected void ApplyShadow(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, int start, int end, float x, float y)
    {
    }
}

public class BetterList<T>
{
    public int size;
}

public static class NGUIText
{
    public static Color tint;
    public static Font dynamicFont;
    public static UIFont bitmapFont;

    /// <summary>
    /// Adds no vertices here; NGUI fills the buffers with the text's glyph quads.
    /// </summary>
    public static void Print(string text, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }
}
