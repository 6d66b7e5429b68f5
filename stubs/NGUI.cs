// Stand-in for the NGUI user-interface kit: the widgets, grid, tweens and events that the game's
// scripts call. Widgets keep their values and nothing is drawn.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100, height = 100;
    public float alpha = 1f;
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color gradientTop = Color.white, gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
    float fill = 1f;
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public string normalSprite;
}

// Turns the OnClick message of its object into the onClick call.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    void OnClick() { if (onClick != null) onClick(gameObject); }
}

// Lays its active children out one under another, a cell apart.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;

    public void Reposition()
    {
        int n = 0;
        foreach (Transform child in transform.children)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * n++, 0);
    }
}

// Moves its value from one end to the other over the duration while enabled, then runs onFinished.
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    bool forward = true;

    public void PlayForward() { Play(true); }
    public void Play(bool forward) { this.forward = forward; enabled = true; }
    public void ResetToBeginning() { factor = forward ? 0f : 1f; Sample(factor); }

    void Update()
    {
        factor = Mathf.Clamp01(factor + (forward ? Time.deltaTime : -Time.deltaTime) / duration);
        Sample(factor);
        if (factor == (forward ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected virtual void Sample(float f) { }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}

public class TweenWidth : UITweener
{
    public int from = 100, to = 100;
    protected override void Sample(float f) { GetComponent<UIWidget>().width = (int)(from + (to - from) * f); }
}

// Plays the tweens of its object from their start; onFinished runs when all of them have ended.
public class UIPlayTween : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UITweener[] playing;

    public void Play(bool forward)
    {
        playing = gameObject.components.OfType<UITweener>().ToArray();
        foreach (UITweener tween in playing)
        {
            tween.Play(forward);
            tween.ResetToBeginning();
        }
    }

    void Update()
    {
        if (playing == null || playing.Any(t => t.enabled)) return;
        playing = null;
        EventDelegate.Execute(onFinished);
    }
}

public class EventDelegate
{
    MonoBehaviour target;
    string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) Engine.Call(d.target, d.methodName, null);
    }
}

// Once enabled, springs its object back to the target position, then disables itself.
public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
        if ((target - transform.localPosition).magnitude < 0.5f)
        {
            transform.localPosition = target;
            enabled = false;
        }
    }
}

public static class RealTime
{
    static Stopwatch clock = Stopwatch.StartNew();
    public static float time { get { return (float)clock.Elapsed.TotalSeconds; } }
}
