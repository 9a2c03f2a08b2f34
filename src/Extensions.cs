/*
 * Extension methods on GameObject that read or set fields of its RectTransform, including helpers
 * that place an element just outside one screen edge.
 */
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// These extend GameObject. Each one needs a RectTransform; without one, GetComponent returns
    /// null and the access throws.
    /// </summary>
    public static RectTransform rectTransform(this GameObject obj)
    {
        return obj.GetComponent<RectTransform>();
    }

    public static void anchoredPosition(this GameObject obj, Vector2 position)
    {
        obj.GetComponent<RectTransform>().anchoredPosition = position;
    }

    public static void anchoredPosition(this GameObject obj, float x, float y)
    {
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    /// <summary>
    /// Returns sizeDelta, which equals the drawn size only when the anchors meet at one point; with
    /// stretched anchors it is the offset from the anchor box instead.
    /// </summary>
    public static float height(this GameObject obj)
    {
        return obj.GetComponent<RectTransform>().sizeDelta.y;
    }

    public static float width(this GameObject obj)
    {
        return obj.GetComponent<RectTransform>().sizeDelta.x;
    }
    public static void outOfBottom(this GameObject obj)
    {

        // Screen.height / 2 is integer division. For a 1080-pixel screen and a 200-high element, y
        // = -540 - 100 = -640, so the element's top edge sits on the bottom border when its pivot
        // is centered and canvas units equal pixels. x is reset to 0.
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 2 - obj.GetComponent<RectTransform>().sizeDelta.y / 2);
    }

    public static void outOfTop(this GameObject obj)
    {

        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height / 2 + obj.GetComponent<RectTransform>().sizeDelta.y / 2);
    }

    public static void outOfLeft(this GameObject obj)
    {

        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Screen.width / 2 - obj.GetComponent<RectTransform>().sizeDelta.x / 2, 0);
    }


    public static void outOfRight(this GameObject obj)
    {

        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width / 2 + obj.GetComponent<RectTransform>().sizeDelta.x / 2, 0);
    }

}
