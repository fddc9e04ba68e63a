// Stand-in for the 2D Toolkit plug-in: sprites and texts keep their values; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color, color2;
}

public class tk2dSprite : MonoBehaviour
{
    public string spriteName = "";
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dClippedSprite : MonoBehaviour
{
    public Rect ClipRect;
}
