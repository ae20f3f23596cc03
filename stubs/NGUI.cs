// Stand-in for the NGUI interface kit's widgets: components that hold what the scripts set. Nothing
// is drawn; the example prints the labels' text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public float alpha = 1;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}
