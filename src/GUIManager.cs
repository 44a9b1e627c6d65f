/*
 * Base for screen-space GUI helpers that scale coordinates laid out for 1024 by 768 to the current
 * screen and flip the y axis between top-down and bottom-up origins.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    protected float bwidth = 1024;
    protected float bheight = 768;

    protected Rect CalculeRectTo(Rect rect)
    {
        // On a 2048 by 1536 screen, a rect at y 0 with height 100 maps to y (768-0-100)/768*1536 =
        // 1336 and height 200.
        return new Rect()
        {
            x = rect.x / bwidth * Screen.width,
            y = (bheight - rect.y - rect.height) / bheight * Screen.height,
            width = rect.width / bwidth * Screen.width,
            height = rect.height / bheight * Screen.height
        };
    }

    protected Vector2 CalculeVector2(Vector2 vect)
    {
        return new Vector2()
            {
                x = vect.x / bwidth * Screen.width,
                y = (bheight - vect.y) / bheight * Screen.height
            };
    }
    protected Rect CalculeDebugger(Rect rect)
    {
        return new Rect()
        {
            x = rect.x,
            y = Screen.height - rect.y - rect.height,
            width = rect.width,
            height = rect.height
        };
    }
}
