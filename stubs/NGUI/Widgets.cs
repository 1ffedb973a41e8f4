// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIAtlas, UIPanel,
// UIScrollView. Nothing is drawn: each keeps the values the code and the scene give it. The backing fields are
// [SerializeField], as in NGUI, so Instantiate copies them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Texture mMainTexture;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }
	public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }
	public virtual Texture mainTexture { get { return mMainTexture; } set { mMainTexture = value; } }

	// NGUI sizes the widget to its sprite or texture's pixels; there are no pixels here.
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UITexture : UIWidget { }

// A sprite sheet; sprites name their atlas, nothing is read from it.
public class UIAtlas : MonoBehaviour { }

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// An unclipped panel sees the whole screen.
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}

public class UIScrollView : MonoBehaviour
{
	// NGUI scrolls the content back to its start; nothing is scrolled here, so there is nothing to undo.
	public void ResetPosition() { }
}
