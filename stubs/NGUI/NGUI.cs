// Stand-in for NGUI (the UI kit the screens are built with): widgets, labels, sprites, panels,
// grids, scroll views, inputs, progress bars, tweens that run in the frame loop and call their
// onFinished delegates, EventDelegate and NGUITools. Own code, members that src/ calls; nothing
// is drawn (a host reads label texts instead).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback m_callback;
    public bool oneShot;
    public EventDelegate(Callback callback) { m_callback = callback; }
    public void Execute() { m_callback?.Invoke(); }
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray())
        {
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        var d = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(d);
        return d;
    }
    public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); Add(list, callback); }
    public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.m_callback == callback) > 0; }
}

public abstract class UIRect : MonoBehaviour
{
    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100, height = 100, depth;
    public override float alpha { get { return color.a; } set { color.a = value; } }
    /// <summary>
    /// Empty: NGUI resizes the widget to its sprite's or texture's own size, but here width and
    /// height stay as set.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    public void SetDimensions(int w, int h) { width = w; height = h; }
    public UIPanel panel { get { return gameObject.GetComponentInParent<UIPanel>(); } }
}

public class UIFont : UnityEngine.Object { }
public class UIAtlas : UnityEngine.Object { }

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public string text = "";
    public Font trueTypeFont;
    public UIFont bitmapFont;
    public int fontSize = 20;
    public Overflow overflowMethod;
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIPanel : UIRect
{
    public int depth, sortingOrder;
    public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour
{
    /// <summary>Sends the message to every object in the scene.</summary>
    public static void Broadcast(string method) { Broadcast(method, null); }
    public static void Broadcast(string method, object param)
    {
        foreach (var go in Engine.Roots.ToArray())
            if (go.activeInHierarchy) go.BroadcastMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIGrid : UIWidget
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;
    public bool reposition { get { return repositionNow; } set { repositionNow = value; } }

    /// <summary>Lays the active children out in rows or columns.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf) continue;
            int line = maxPerLine > 0 ? i / maxPerLine : 0, pos = maxPerLine > 0 ? i % maxPerLine : i;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(pos * cellWidth, -line * cellHeight, 0)
                : new Vector3(line * cellWidth, -pos * cellHeight, 0);
            i++;
        }
        repositionNow = false;
    }
    void LateUpdate() { if (repositionNow) Reposition(); }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>(); } }
    /// <summary>
    /// Both do nothing, where NGUI moves the scrolled content back to its start or to the given
    /// drag amount.
    /// </summary>
    public void ResetPosition() { }
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
    /// <summary>
    /// Moves only the transform; NGUI's MoveRelative also shifts the panel's clipOffset, which
    /// stays put here.
    /// </summary>
    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string defaultText = "";
    public string value = "";
}

public class UIProgressBar : UIWidget
{
    public float value;
    /// <summary>
    /// The notify argument is ignored and nothing is called back, where NGUI fires the bar's
    /// onChange delegates when notify is true.
    /// </summary>
    public void Set(float v, bool notify = true) { value = Mathf.Clamp01(v); }
}
public class UISlider : UIProgressBar { }

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style;
    public float duration = 1f, delay;
    public Transform cachedTransform { get { return transform; } }
    public bool ignoreTimeScale = true;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float m_factor, m_direction = 1f, m_started = -1f;
    public float tweenFactor { get { return m_factor; } set { m_factor = Mathf.Clamp01(value); Sample(m_factor, false); } }
    public float amountPerDelta { get { return duration > 0 ? 1f / duration : 1000f; } }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        m_started = -1f;
        enabled = true;
        Update();
    }
    public void ResetToBeginning()
    {
        m_factor = m_direction < 0 ? 1f : 0f;
        Sample(m_factor, false);
    }
    public void Sample(float factor, bool isFinished) { OnUpdate(animationCurve.Evaluate(factor), isFinished); }
    public void AddOnFinished(EventDelegate.Callback callback) { EventDelegate.Add(onFinished, callback); }
    public void AddOnFinished(EventDelegate d) { onFinished.Add(d); }
    public void SetOnFinished(EventDelegate.Callback callback) { EventDelegate.Set(onFinished, callback); }
    public void RemoveOnFinished(EventDelegate d) { onFinished.Remove(d); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    void Update()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_started < 0) { m_started = now + delay; return; }
        if (now < m_started) return;
        m_factor += amountPerDelta * dt * m_direction;
        if (style == Style.Loop && m_factor > 1f) m_factor -= Mathf.Floor(m_factor);
        else if (style == Style.PingPong && (m_factor > 1f || m_factor < 0f)) { m_factor = Mathf.Clamp01(m_factor); m_direction = -m_direction; }
        bool finished = style == Style.Once && (m_factor >= 1f || m_factor <= 0f);
        m_factor = Mathf.Clamp01(m_factor);
        Sample(m_factor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { var r = GetComponent<UIRect>(); return r != null ? r.alpha : m_value; }
        set { var r = GetComponent<UIRect>(); if (r != null) r.alpha = value; m_value = value; }
    }
    float m_value = 1f;
    protected override void OnUpdate(float f, bool done) { value = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    /// <summary>
    /// Ignored: OnUpdate always sets localPosition, where NGUI moves the world position when this
    /// is true.
    /// </summary>
    public bool worldSpace;
    protected override void OnUpdate(float f, bool done) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool done) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool done) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void OnUpdate(float f, bool done) { var w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, f); }
}

public class TweenWidth : UITweener
{
    public int from = 100, to = 100;
    protected override void OnUpdate(float f, bool done) { var w = GetComponent<UIWidget>(); if (w != null) w.width = Mathf.RoundToInt(from + (to - from) * f); }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;
    protected override void OnUpdate(float f, bool done) { var w = GetComponent<UIWidget>(); if (w != null) w.height = Mathf.RoundToInt(from + (to - from) * f); }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }
    public static T FindInParents<T>(Transform t) where T : Component { return t == null ? null : FindInParents<T>(t.gameObject); }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // Unlike NGUI, the child does not take the parent's layer and its localRotation is not
        // reset to identity.
        var go = UnityEngine.Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
