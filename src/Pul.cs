/*
 * Lets the player move a board piece by tapping it or by dragging it onto a slot numbered 1 to 24.
 * A tap goes through clicked and runClick to BoardScreenManager.pieceMove with target 0. A drag
 * goes through OnBeginDrag, then OnDrag, which tracks the slot under the pointer in dragSlot and
 * marks it yellow, then dragEnd, which calls pieceMove only when the drop slot's label is green
 * and otherwise sends the piece back. Both paths clear Vars.Instance.reclickEnable, so canInteract
 * refuses input on every piece until enableReclick runs 0.5 seconds later; init must run first
 * because it wires the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pul : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler {

    public int pulNo = 0;

    public int slotNo = 0;
    public int order;
    public string color;
    /// <summary>
    /// Slot under the pointer during a drag; 0 means none was computed, and dragEnd then uses the
    /// start slot.
    /// </summary>
    public int dragSlot = 0;
    /// <summary>
    /// Slot the move starts from; a drag may only end on this slot or a lower-numbered one.
    /// </summary>
    public int startSlotNo = 0;
    
    private Vector3 startPosition;
    private Vector3 oldPosition;

    public bool isMoving = false;
    private bool touched = false;
    private Button button;

    private bool disableClick = false;
    
    public bool toplanmis
    {
        get;
        set;
    }

    void Start ()
    {
    }
    
    public void init()
    {
        this.startSlotNo = slotNo;
        button = gameObject.GetComponent<Button>();
        // Clearing first keeps repeated init calls from stacking duplicate clicked handlers.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(clicked);
        toplanmis = false;
    }

    float enableClickTime = 0.5f;

    bool canInteract()
    {
        if (color == Constants.PUL_WHITE || Vars.Instance.turnNumber == 0 || isMoving || !Vars.Instance.myTurn || Vars.Instance.automove_rurnning || Vars.Instance.autoapprove_running || Vars.Instance.checking_turns || !Vars.Instance.reclickEnable  || toplanmis)
        {
            return false;
        }
        return true;
    }

    bool canDrag()
    {
        Utils.Log("CAN DRAG: " + Vars.Instance.checking_turns);
        if (color == Constants.PUL_WHITE || Vars.Instance.turnNumber == 0 || !Vars.Instance.myTurn || Vars.Instance.automove_rurnning || Vars.Instance.checking_turns)
        {
            return false;
        }
        return true;
    }

    void clicked()
    {

        // OnBeginDrag sets disableClick, so the button click that can follow a drag is dropped and
        // dragEnd handles that release instead.
        if(!canInteract() || disableClick)
        {
            return;
        }
        
        runClick();
    }
    
    public void setIndexAsTop()
    {
        // Raises the piece in draw order, since later siblings in a UI canvas draw over earlier
        // ones.
        int index = PulManager.Instance.puls.Count;
        this.transform.SetSiblingIndex( index);
    }

    void runClick()
    {    
        
        setIndexAsTop();
        Vars.Instance.reclickEnable = false;
        if (slotNo != 0)
        {
            // A slotNo of 0 keeps the startSlotNo from the previous move.
            startSlotNo = slotNo;
        }
        BoardScreenManager.Instance.pieceMove(this, startSlotNo, 0, false, false);
        // reclickEnable stays false until enableReclick runs, so no piece accepts taps or drags in
        // that time.
        Invoke("enableReclick", enableClickTime);
    }

    /// <summary>
    /// Also clears isMoving set by dragEnd and disableClick set by OnBeginDrag.
    /// </summary>
    void enableReclick()
    {
        Vars.Instance.reclickEnable = true;
        isMoving = false;
        disableClick = false;
        PulManager.Instance.reArrangeAllSlots(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        setIndexAsTop();
        if (!canInteract())
        {
            return;
        }
        disableClick = true;
        startPosition = eventData.position;

        oldPosition = transform.position;
        startSlotNo = slotNo;
        PulManager.Instance.startMovingPul(this, slotNo);
        PulManager.Instance.beginDrag(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        setIndexAsTop();
        if(!canInteract())
        {
            return;
        }
        // currentX scales the pointer x by the ratio of the piece's start x to the pointer's start
        // x, and only picks the screen half.
        float currentX = eventData.position.x * oldPosition.x / startPosition.x;
        float currentY = eventData.position.y * oldPosition.y / startPosition.y;

        transform.position = eventData.position;

        Slot firstSlot = PulManager.Instance.getSlot(1);
        // Slots are counted from slot 1's x plus half its width, or from slot 1's x itself when
        // currentX is in the left half.
        float slotX = firstSlot.transform.position.x + Utils.sizeOf(firstSlot.gameObject).width / 2f;

        if (currentX < Screen.width/2)
        {
            slotX -= Utils.sizeOf(firstSlot.gameObject).width/ 2f;
        }
        
        // Counts whole slot widths from slotX leftward to the piece, plus one: with width 50,
        // slotX 500 and the piece at x 420, (int)1.6 + 1 gives slot 2.
        int newDragSlot = (int)((slotX - transform.position.x) / (Utils.sizeOf(PulManager.Instance.getSlot(1).gameObject).width)) + 1;

        if (transform.position.y > Screen.height/2)
        {
            // The upper half is numbered the other way, so slot 2 becomes 23.
            newDragSlot = 25 - newDragSlot;
        }

        if (newDragSlot != dragSlot)
        {
            dragSlotChanged(newDragSlot);
        }
    }

    private void dragSlotChanged(int newDragSlot)
    {
        // Slots out of range or above the start fall back to the start slot and leave the current
        // highlight as it is.
        if (newDragSlot > 24 || newDragSlot < 1)
        {
            dragSlot = startSlotNo;
            return;
        }
        if(newDragSlot > startSlotNo)
        {
            dragSlot = startSlotNo;
            return;
        }
        
        foreach (Slot slot in BoardScreenManager.Instance.slots)
        {
            if(slot.gameObject.GetComponentInChildren<Text>().color == Color.yellow)
            {
                slot.gameObject.GetComponentInChildren<Text>().color = BoardScreenManager.Instance.colorForSlotNumber();
            }
        }
        
        dragSlot = newDragSlot;
        Slot currentSlot = PulManager.Instance.getSlot(dragSlot);
        // Green labels stay green, since dragEnd commits a drop only onto a green slot.
        if (currentSlot.gameObject.GetComponentInChildren<Text>().color != Color.green)
        {   
            currentSlot.gameObject.GetComponentInChildren<Text>().color = Color.yellow;
        }
    }

    private void normalizeColorAllSlots()
    {
        PulManager.Instance.normalizeSlotTextColors();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragEnd();
    }

    public void dragEnd()
    {
        PulManager.Instance.isDragging = false;
        if (!canInteract())
        {
            disableClick = false;
            PulManager.Instance.reArrangeSlotPuls(PulManager.Instance.getSlot(startSlotNo), true);
            return;
        }

        if(dragSlot == 0)
        {
            dragSlot = startSlotNo;
        }

        if(dragSlot > startSlotNo)
        {
            dragSlot = startSlotNo;
        }
        
        // Dropping back on the start slot acts like a tap and goes through runClick.
        if(dragSlot == startSlotNo)
        {
            slotNo = startSlotNo;
            runClick();
            return;
        }

        Vars.Instance.reclickEnable = false;
        isMoving = true;
        Invoke("enableReclick", enableClickTime);

        if (color == Constants.PUL_WHITE || Vars.Instance.turnNumber == 0 || !Vars.Instance.myTurn)
        {
            PulManager.Instance.movePulToSlot(this, startSlotNo, true);
            normalizeColorAllSlots();
            return;
        }
        // A drop on a slot whose label isn't green sends the piece back to its start and resets
        // all label colors.
        if (PulManager.Instance.getSlot(dragSlot).gameObject.GetComponentInChildren<Text>().color != Color.green)
        {
            PulManager.Instance.movePulToSlot(this, startSlotNo, true);
            normalizeColorAllSlots();
        }
        else
        {
            Utils.Log("SLOT: " + startSlotNo + " / " + slotNo);
            BoardScreenManager.Instance.pieceMove(this,startSlotNo,dragSlot, true, false);
        }
    }

    public void setColor(string color)
    {
        if (color == Constants.PUL_BLACK)
        {
            // Any color other than PUL_BLACK gets the white sprite, and the sprite is loaded from
            // Resources on every call.
            gameObject.GetComponent<Image>().overrideSprite = Resources.Load("pul_black", typeof(Sprite)) as Sprite;
        }
        else
        {
            gameObject.GetComponent<Image>().overrideSprite = Resources.Load("pul_white", typeof(Sprite)) as Sprite;
        }
        this.color = color;
    }

}
