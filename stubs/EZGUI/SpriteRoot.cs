// Stand-in for EZ GUI (AnBSoft): SpriteRoot, the base of every sprite and sprite-based control.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
    public float width;
    public float height;

    protected Color m_color = Color.white;
    protected Rect m_uvs;
    private Vector2 m_imageSize;
    private bool m_imageSizeKnown;
    internal bool m_animateAlphaFinish = true;

    public virtual void Start()
    {
        CaptureImageSize();
    }

    public Color Color
    {
        get { return m_color; }
    }

    public virtual void SetColor(Color c)
    {
        m_color = c;
    }

    public virtual void Hide(bool tf)
    {
    }

    // Game's addition: show/hide that the scroll list's clipping respects.
    public void SetHideForScroll(bool tf)
    {
        Hide(tf);
    }

    // Game's addition: stay hidden when the scroll list un-hides its items.
    public bool IsNeedAlwayHide { get; set; }

    public Rect GetUVs()
    {
        return m_uvs;
    }

    public void SetUVs(Rect uv)
    {
        m_uvs = uv;
    }

    // The size the sprite had before the code first resized it.
    public Vector2 ImageSize
    {
        get { CaptureImageSize(); return m_imageSize; }
    }

    public Vector2 PixelSize
    {
        get { return new Vector2(width, height); }
        set { SetPixelDimensions(value); }
    }

    public void SetPixelDimensions(Vector2 size)
    {
        CaptureImageSize();
        width = size.x;
        height = size.y;
    }

    private void CaptureImageSize()
    {
        if (m_imageSizeKnown)
            return;
        m_imageSize = new Vector2(width, height);
        m_imageSizeKnown = true;
    }
}
