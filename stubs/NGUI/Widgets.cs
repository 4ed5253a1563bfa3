// Replacement of NGUI's widgets and panels (written for this project, not NGUI's code): each keeps what the game
// sets and reads back (a label's text, a sprite's sprite and fill, a slider's value, a panel's depth); nothing is drawn.
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Internal/Rect")]
public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform => transform;
    public GameObject cachedGameObject => gameObject;
    public abstract float alpha { get; set; }
}

[AddComponentMenu("NGUI/UI/Widget")]
public class UIWidget : UIRect
{
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private int mDepth;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public Color color { get => mColor; set => mColor = value; }
    public override float alpha { get => mColor.a; set => mColor.a = value; }
    public int depth { get => mDepth; set => mDepth = value; }
    public int width { get => mWidth; set => mWidth = value; }
    public int height { get => mHeight; set => mHeight = value; }
}

[AddComponentMenu("NGUI/UI/Label")]
public class UILabel : UIWidget
{
    [SerializeField] private string mText = string.Empty;
    [SerializeField] private Color mGradientTop = Color.white;
    [SerializeField] private Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text { get => mText; set => mText = value ?? string.Empty; }
    public Color gradientTop { get => mGradientTop; set => mGradientTop = value; }
    public Color gradientBottom { get => mGradientBottom; set => mGradientBottom = value; }

    /// <summary>The text as the label lays it out: "\n" written in the text becomes a line break; [..] symbols are
    /// kept (no font here, so no wrapping).</summary>
    public string processedText => mText.Replace("\\n", "\n");
}

[AddComponentMenu("NGUI/UI/Unity2D Sprite")]
public class UI2DSprite : UIWidget
{
    [SerializeField] private Sprite mSprite;
    [SerializeField] private float mFillAmount = 1f;

    /// <summary>Becomes sprite2D at the next Update.</summary>
    [NonSerialized] public Sprite nextSprite;

    public Sprite sprite2D { get => mSprite; set => mSprite = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }

    private void Update()
    {
        if (nextSprite != null)
        {
            mSprite = nextSprite;
            nextSprite = null;
        }
    }
}

[AddComponentMenu("NGUI/UI/Panel")]
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private int mSortingOrder;
    [SerializeField] private string mSortingLayerName = string.Empty;

    public override float alpha { get => mAlpha; set => mAlpha = value; }
    public int depth { get => mDepth; set => mDepth = value; }
    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }
    public string sortingLayerName { get => mSortingLayerName; set => mSortingLayerName = value; }
}

[AddComponentMenu("NGUI/Interaction/Slider")]
public class UISlider : MonoBehaviour
{
    [SerializeField] private float mValue = 1f;

    public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

[AddComponentMenu("NGUI/UI/Input Field")]
public class UIInput : MonoBehaviour
{
    [SerializeField] private string mValue = string.Empty;

    public string value { get => mValue; set => mValue = value ?? string.Empty; }
}

/// <summary>Only its type is used (a field of MailInfoUIControler).</summary>
[AddComponentMenu("NGUI/UI/Text List")]
public class UITextList : MonoBehaviour { }
