// Stand-in for the NGUI UI kit: widgets that hold their values (text, sprite, alpha, slider and
// toggle values), buttons that run their onClick list when tapped while enabled, toggles that flip
// when tapped, NGUITools and the alpha tween. Nothing is drawn. Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
    public Color color = new Color(1, 1, 1);
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour { }

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) { callback = call; }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIProgressBar : UIWidget
{
    public float value;
}

public class UISlider : UIProgressBar { }

public class UIToggle : UIWidget
{
    public bool value;

    void OnClick() { value = !value; }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }
}

/// <summary>Tweens the widget's alpha from 0 to 1 (forward) or back over duration seconds.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float duration = 1;
    public float value = 1;
    float from, to = 1, elapsed;

    public void ResetToBeginning() { elapsed = 0; value = from; Apply(); }
    public void PlayForward() { from = 0; to = 1; elapsed = 0; enabled = true; }
    public void PlayReverse() { from = 1; to = 0; elapsed = 0; enabled = true; }

    void Update()
    {
        elapsed += Time.deltaTime;
        value = Mathf.Lerp(from, to, elapsed / duration);
        Apply();
        if (elapsed >= duration) enabled = false;
    }

    void Apply()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w) w.alpha = value;
    }
}

public class TypewriterEffect : MonoBehaviour
{
    public void ResetToBeginning() { }
}
