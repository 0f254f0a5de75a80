// Stand-in for EZ GUI (AnBSoft): EZAnimation, AnimatePosition, AnimateScreenPosition and FadeSprite, run on the frame clock.
using UnityEngine;

public abstract class EZAnimation
{
    public enum ANIM_MODE { FromTo }
    public enum EASING_TYPE { Linear }

    public delegate void CompletionDelegate(EZAnimation anim);
    public delegate float Interpolator(float time, float start, float delta, float duration);

    protected GameObject m_subject;
    protected Interpolator m_interpolator;
    protected float m_duration;
    private float m_delay;
    private float m_elapsed;
    private bool m_started;
    private bool m_running;
    private CompletionDelegate m_startDelegate;
    private CompletionDelegate m_completedDelegate;

    public static Interpolator GetInterpolator(EASING_TYPE type)
    {
        return Linear;
    }

    private static float Linear(float time, float start, float delta, float duration)
    {
        return start + delta * (time / duration);
    }

    protected void Begin(GameObject sub, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        m_subject = sub;
        m_interpolator = interp;
        m_duration = dur;
        m_delay = delay;
        m_startDelegate = startDel;
        m_completedDelegate = del;
        m_running = true;
        PlayerLoop.AfterLateUpdate += Step;
    }

    // Forgets the start and completion delegates.
    public void Clear()
    {
        m_startDelegate = null;
        m_completedDelegate = null;
    }

    // Ends at once: the end value is set and the completion delegate runs.
    public void Stop()
    {
        if (m_running)
            End();
    }

    private void Step()
    {
        if (m_subject == null)
        {
            m_running = false;
            PlayerLoop.AfterLateUpdate -= Step;
            return;
        }
        m_elapsed += Time.deltaTime;
        if (m_elapsed < m_delay)
            return;
        if (!m_started)
        {
            m_started = true;
            if (m_startDelegate != null)
                m_startDelegate(this);
        }
        float time = m_elapsed - m_delay;
        if (time >= m_duration)
            End();
        else
            Apply(time);
    }

    private void End()
    {
        m_running = false;
        PlayerLoop.AfterLateUpdate -= Step;
        if (m_subject != null)
            ApplyEnd();
        OnEnd();
        if (m_completedDelegate != null)
            m_completedDelegate(this);
    }

    protected float Interpolate(float time, float start, float end)
    {
        return m_interpolator(time, start, end - start, m_duration);
    }

    protected Vector3 Interpolate(float time, Vector3 start, Vector3 end)
    {
        return new Vector3(Interpolate(time, start.x, end.x), Interpolate(time, start.y, end.y), Interpolate(time, start.z, end.z));
    }

    protected abstract void Apply(float time);
    protected abstract void ApplyEnd();

    protected virtual void OnEnd()
    {
    }
}

// Moves the object's local position.
public class AnimatePosition : EZAnimation
{
    private Vector3 m_start;
    private Vector3 m_end;

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        AnimatePosition anim = new AnimatePosition();
        anim.m_start = begin;
        anim.m_end = dest;
        anim.Begin(sub, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override void Apply(float time)
    {
        m_subject.transform.localPosition = Interpolate(time, m_start, m_end);
    }

    protected override void ApplyEnd()
    {
        m_subject.transform.localPosition = m_end;
    }
}

// Moves the object's EZScreenPlacement screen position.
public class AnimateScreenPosition : EZAnimation
{
    private Vector3 m_start;
    private Vector3 m_end;
    private EZScreenPlacement m_placement;

    public static AnimateScreenPosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        AnimateScreenPosition anim = new AnimateScreenPosition();
        anim.m_start = begin;
        anim.m_end = dest;
        anim.m_placement = sub.GetComponent<EZScreenPlacement>();
        anim.Begin(sub, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override void Apply(float time)
    {
        if (m_placement != null)
            m_placement.PositionOnScreen(Interpolate(time, m_start, m_end));
    }

    protected override void ApplyEnd()
    {
        if (m_placement != null)
            m_placement.PositionOnScreen(m_end);
    }
}

// Fades the sprite's colour.
public class FadeSprite : EZAnimation
{
    private SpriteRoot m_sprite;
    private Color m_start;
    private Color m_end;

    public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeSprite anim = new FadeSprite();
        anim.m_sprite = sprite;
        anim.m_start = begin;
        anim.m_end = dest;
        sprite.m_animateAlphaFinish = false;
        anim.Begin(sprite.gameObject, interp, dur, delay, startDel, del);
        return anim;
    }

    protected override void Apply(float time)
    {
        m_sprite.SetColor(new Color(Interpolate(time, m_start.r, m_end.r), Interpolate(time, m_start.g, m_end.g),
            Interpolate(time, m_start.b, m_end.b), Interpolate(time, m_start.a, m_end.a)));
    }

    protected override void ApplyEnd()
    {
        m_sprite.SetColor(m_end);
    }

    protected override void OnEnd()
    {
        if (m_sprite != null)
            m_sprite.m_animateAlphaFinish = true;
    }
}
