using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A kit colour swatch: the button opens the colour picker, the image shows the colour.
/// </summary>
public class ColorButton : MonoBehaviour
{
    public Button button;
    public Image image;

    public void SetImageColor(Color color)
    {
        image.color = color;
    }
}
