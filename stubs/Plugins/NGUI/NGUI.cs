// Stand-in of the NGUI asset: widgets that hold their text, sprite name, fill and alpha, and the few
// helpers the scripts call. Written from the scripts' calls; no drawing. A tap on an NGUI button is an
// "OnClick" message, which the player sends.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    float fill = 1f;

    /// <summary>Kept between 0 and 1.</summary>
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Moves the scrolled content by the given offset.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
    }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite = "", pressedSprite = "", hoverSprite = "";
}

public class UIPlaySound : MonoBehaviour { }

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;

    /// <summary>Puts the scale back where the tween starts.</summary>
    public void ResetToBeginning()
    {
        transform.localScale = from;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go)
            go.SetActive(state);
    }
}
