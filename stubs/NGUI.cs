// Stand-in for the NGUI plug-in: widgets keep the values the scripts give them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1;
    /// <summary>
    /// Does nothing here; in NGUI it resizes the sprite to the pixel size of its atlas image.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth = 200, cellHeight = 200;

    // Lays the children out in rows of maxPerLine cells (0: one row).
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            t.localPosition = maxPerLine > 0 ? new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0) : new Vector3(i * cellWidth, 0, 0);
            i++;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public void Refresh() { }
}

public class UIScrollView : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    internal override void OnCloned() { onClick = new List<EventDelegate>(onClick); }

    // A click: runs the button's delegates while it is enabled.
    public void OnClick()
    {
        if (!isEnabled) return;
        foreach (EventDelegate d in onClick.ToArray()) d.Execute();
    }
}

public class UISlider : MonoBehaviour
{
    float _value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    internal override void OnCloned() { onChange = new List<EventDelegate>(onChange); }

    public float value
    {
        get { return _value; }
        set
        {
            // Nothing is clamped here, whereas NGUI keeps a slider's value between 0 and 1; any
            // number is stored and passed on to the delegates.
            if (_value == value) return;
            _value = value;
            foreach (EventDelegate d in onChange.ToArray()) d.Execute();
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;

    // Centres the given child, as a drag that ends near it does.
    public void CenterOn(Transform target)
    {
        if (onCenter != null) onCenter(target.gameObject);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback _callback;

    public EventDelegate(Callback callback) { _callback = callback; }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public void Execute() { Engine.Run(() => _callback()); }
}
