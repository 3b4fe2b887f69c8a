// Stand-in for NGUI: the widgets, event listener, tweens and UI camera the game uses. They hold
// their values for the host to show; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public float fillAmount = 1;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

// The host fires these delegates for clicks and presses.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;
}

public class UITweener : MonoBehaviour
{
    public float duration = 1, factor = 1;

    public void ResetToPlay()
    {
        enabled = true;
        factor = 0;
    }

    void Update()
    {
        factor = Math.Min(1, factor + Time.deltaTime / duration);
        if (factor >= 1) enabled = false;
    }
}

public class TweenScale : UITweener { }
public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;

    void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }
}

public static class NGUITools
{
    public static T AddChild<T>(GameObject parent) where T : Component, new()
    {
        var child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }
}
