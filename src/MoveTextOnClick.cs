/*
 * Moves a button's child Text down while the pointer is held and puts it back when the pointer is
 * released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveTextOnClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    Button btn;

    Text text;

    Vector3 textPosition;

    public float percentageOfButton;

    float move;

    void Start()
    {
        btn = GetComponent<Button>();
        text = gameObject.GetComponentInChildren<Text>();
        btn.onClick.AddListener(() =>
        {
            moveText();
        });
    }

    public void moveText()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        var sz=Utils.sizeOf(this.gameObject);
        // For example, an 80-high button with percentageOfButton 0.05 moves the text 4 units down
        // in world-space y.
        move = sz.height * percentageOfButton;

        textPosition = text.gameObject.GetComponent<RectTransform>().position;
        text.gameObject.GetComponent<RectTransform>().position = new Vector3(textPosition.x, textPosition.y - move, textPosition.z);


    }

    public void OnPointerUp(PointerEventData eventData)
    {
        var sz=Utils.sizeOf(this.gameObject);
        move = sz.height * percentageOfButton;
        // Restores exactly the position saved in OnPointerDown, so repeated presses don't drift.
        text.gameObject.GetComponent<RectTransform>().position = new Vector3(textPosition.x, textPosition.y, textPosition.z);
    }
}
