/*
 * Manages the checkers (Pul objects) stacked on the slots supplied by BoardScreenManager, as a
 * lazily created singleton. Each Pul stores a slotNo and a 1-based order within its stack, and
 * each Slot stores a count and a colour. Moves change these numbers first; reArrangeAllSlots then
 * rebuilds every stack from the Pul list, renumbering orders, resetting counts, swapping sprites
 * and placing pieces, optionally with a DOTween animation. setupPuls must run first to fetch the
 * slots, clear old pieces and spawn a starting layout. startMovingPul parks the picked piece under
 * slot number 0 while BoardScreenManager moves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PulManager : MonoBehaviour
{
    private static PulManager instance;
    private Slot[] slots;
    public bool initialized;
    public bool isDragging;

    #region Pul
    private List<Pul> Puls;

    public List<Pul> puls
	{
		get
		{
			if (Puls == null)
			{
                Puls=new List<Pul>();
			}
			return Puls;
		}
		set{Puls=value;}
	}
	#endregion

    #region Suspended variables
    private Pul movingPul = null;
    private Pul draggingPul = null;
    #endregion

    public static PulManager Instance
    {
        get
        {
            // With no instance, a bare GameObject with a new manager is created; Start claims the
            // singleton only when none exists yet.
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<PulManager>();
            }
            return instance;
        }
    }

    void Start()
    {
		if (instance == null)
		{
            instance = this;
		}
    }

#region Public

    public void setupPuls()
    {
        initialized = true;
        slots = BoardScreenManager.Instance.slots;

        clearAllPuls();

        // The "Hyper" room starts each colour with three single checkers and twelve on slot 25 or
        // 0; both layouts place 15 per colour.
        if (Vars.Instance.lastJoinedRoom != null && Vars.Instance.lastJoinedRoom.Name == "Hyper")
        {
            spawnPul(1,   Constants.PUL_WHITE, 1);
            spawnPul(2,   Constants.PUL_WHITE, 1);
            spawnPul(3,   Constants.PUL_WHITE, 1);
            spawnPul(25,  Constants.PUL_WHITE, 12);

            spawnPul(24,  Constants.PUL_BLACK,  1);
            spawnPul(23,  Constants.PUL_BLACK,  1);
            spawnPul(22,  Constants.PUL_BLACK,  1);
            spawnPul(0,   Constants.PUL_BLACK, 12);
        }
        else
        {
            spawnPul(1,   Constants.PUL_WHITE, 2);
            spawnPul(12,  Constants.PUL_WHITE, 5);
            spawnPul(17,  Constants.PUL_WHITE, 3);
            spawnPul(19,  Constants.PUL_WHITE, 5);

            spawnPul(6,   Constants.PUL_BLACK, 5);
            spawnPul(8,   Constants.PUL_BLACK, 3);
            spawnPul(13,  Constants.PUL_BLACK, 5);
            spawnPul(24,  Constants.PUL_BLACK, 2);
        }

        reArrangeAllSlots(false);
    }

	public List<Pul> getAllPuls()
	{
		return puls;
	}
	
	public List<Pul> getAllBlackPuls()
	{
		var list = new List<Pul>();
		foreach (var pul in puls)
        {
			if (pul.color == Constants.PUL_BLACK)
            {
				list.Add(pul);
			}
		}
		return list;
	}
	
	public List<Pul> getAllWhitePuls()
	{
		var list=new List<Pul>();
		foreach (var pul in puls)
		{
			if (pul.color==Constants.PUL_WHITE)
			{
				list.Add(pul);
			}
		}
		return list;
	}

	#endregion

    public void spawnPul(int slotNo, string color, int count)
    {
        Slot slot=getSlot(slotNo);
        for (int i = 0; i < count; i++)
        {
            var pul=addToSlot(slotNo, color);
            // pulNo is the list size before adding, giving ids 0, 1, 2 and so on in spawn order.
            pul.pulNo = puls.Count;
            pul.init();
            puls.Add(pul);
        }
        slot.color = color;
    }
    
	#region Slot stuffs
	
	/// <summary>
	/// Maps 1 to 24 onto slots[no - 1], 0 and 25 onto the two collection areas, and 26 and 27 onto
	/// kirikArea_B and kirikArea_A; any other number returns null.
	/// </summary>
	public Slot getSlot(int no)
	{
        Slot slot = null;
        if (no < 25 && no > 0)
        {
            slot = BoardScreenManager.Instance.slots[no - 1];
        }
        if (no==0)
        {
            slot = BoardScreenManager.Instance.toplamaArea_A;
        }
        if (no==25)
        {
            slot = BoardScreenManager.Instance.toplamaArea_B;
        }
        if (no == 26)
        {
            slot = BoardScreenManager.Instance.kirikArea_B;
        }
        if (no == 27)
        {
            slot = BoardScreenManager.Instance.kirikArea_A;
        }
        return slot;
    }
	
	public Vector3 pulPositionForSlot(Pul pul, int slotNo)
	{
        Slot slot = getSlot(slotNo);
        Vector3 pos;

        // Needs a child named PulArea; its centre and height anchor the stack.
        GameObject pulArea= slot.GetComponentsInChildren<RectTransform>().FirstOrDefault(obj=> obj.name == "PulArea").gameObject;

        // koef is the overlap factor: 1 for the bottom piece, 0.86 above it. Once a slot holds
        // more than five, the pieces above the first share a fixed span: height is 4.5 × 0.86 =
        // 3.87 piece heights, so with 9 pieces koef becomes 3.87 / 9 = 0.43.
        float koef = 0.86f;
        if (pul.order == 1) koef = 1;
        float height = 4.5f * (pul.gameObject.sizeOf().height * koef);
        if (slot.count > 5 && pul.order > 1) koef = height/slot.count/pul.gameObject.sizeOf().height;


        // Collection areas use a tight 0.3 overlap and stack downward from the top of PulArea.
        if (slotNo == 0 || slotNo == 25)
        {
            koef = 0.3f;
            pos = new Vector3(slot.transform.position.x, 
                              pulArea.transform.position.y + pulArea.sizeOf().height / 2 - pul.order * pul.gameObject.sizeOf().height * koef + pul.gameObject.sizeOf().height/2 - (pul.gameObject.sizeOf().height - pul.gameObject.sizeOf().height * koef), 0);
        }
        else
        {
            // Slots below 13 and slot 27 stack upward: with order 1 and koef 1 the piece centre
            // sits half a piece above PulArea's bottom edge, and the other slots mirror this from
            // the top.
            if (slotNo < 13 || slotNo == 27)
            {
                pos = new Vector3(slot.transform.position.x, 
                                  pulArea.transform.position.y - pulArea.sizeOf().height / 2 + pul.order*pul.gameObject.sizeOf().height * koef - pul.gameObject.sizeOf().height/2 + (pul.gameObject.sizeOf().height - pul.gameObject.sizeOf().height * koef), 0);
            }
            else
            {
                pos = new Vector3(slot.transform.position.x, 
                                  pulArea.transform.position.y + pulArea.sizeOf().height/2 - pul.order * pul.gameObject.sizeOf().height * koef + pul.gameObject.sizeOf().height/2 - (pul.gameObject.sizeOf().height - pul.gameObject.sizeOf().height * koef), 0);
            }   
        }
       
        
        return pos;
    }
	
	/// <summary>
	/// Uses the top piece's colour, falling back to the slot's stored colour when the slot is
	/// empty.
	/// </summary>
	public string getSlotColor(int slotNo)
	{
		var pul=getLastPiece(slotNo);
		if (pul!=null)
		{
			return pul.color;
		}
		return getSlot(slotNo).color;
	}
	
	#endregion
	
	
	
	#region Moving pul stuffs
	
	public Pul addToSlot(int slotNo, string color)
	{
		Slot slot=getSlot(slotNo);   
        GameObject pulObject = Utils.addGameObject("Pul", GameObject.Find("PulAreaMain"));
		// Raising count before setting order puts the new piece on top: a slot holding 2 pieces
		// gives order 3.
		slot.count ++;

		var pul=pulObject.GetComponent<Pul>();
		
		pul.setColor(color);
		pul.slotNo=slotNo;
		pul.order=slot.count;
        pulObject.name = "Pul_"+color;
        pulObject.transform.position = pulPositionForSlot(pul, slotNo);

        return pul;
    }

    /// <summary>
    /// Gets the puls of slot.
    /// </summary>
    /// <returns>The puls of slot.</returns>
    /// <param name="slotNo">Slot no.</param>
    public List<Pul> getPulsOfSlot(int slotNo)
    {
        var pulsOfSlot = new List<Pul>(); 
        foreach (var pul in puls)
        {
            if (pul.slotNo == slotNo)
            {
                pulsOfSlot.Add(pul);
            }
        }
        return pulsOfSlot;
    }

    public void reArrangeSlotPuls(Slot slot, bool animated)
    {
        // Layout is skipped until the board is flagged initialized, leaving counts set by
        // addToSlot as they are.
        if (!Vars.Instance.board_initialized)
        {
            return;
        }
        var pulsOfSlot = getPulsOfSlot(slot.slotNo);
     
		pulsOfSlot=pulsOfSlot.OrderBy(x => x.order).ToList();
        // Unless bearing off is allowed or DEBUG is set, pieces with slotNo 0 go back to their
        // startSlotNo and are dropped from this list, so they are not laid out in the collection
        // area.
        if (!BoardScreenManager.Instance.toplayabilirmi() && !Constants.DEBUG)
        {
            foreach (var pul in pulsOfSlot)
            {
                if (pul.slotNo == 0)
                {
                    pul.slotNo = pul.startSlotNo;
                }
            }
            pulsOfSlot = pulsOfSlot.Where(x => x.slotNo == slot.slotNo).ToList();
        }

        // Collection-area pieces get a side-view sprite from either the default board art or the
        // store board, dark for slot 0 and light for 25, and are squashed to 60% height.
        if (slot.slotNo==0)
        {
            foreach (var pul in pulsOfSlot)
            {
                if (BoardScreenManager.Instance.boardUsedFromstore==false)
                    pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.boardAssets.pul_yan_dark.sprite;
                else
                    pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.pashaStoreBoardItem.blackYan;


                pul.transform.localScale = new Vector3(1, 0.6f, 1);
                pul.toplanmis = true;
            }
        }
        else if (slot.slotNo==25)
        {
            foreach (var pul in pulsOfSlot)
            {
                if (BoardScreenManager.Instance.boardUsedFromstore == false)
                    pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.boardAssets.pul_yan_light.sprite;
                else
                    pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.pashaStoreBoardItem.whiteYan;

                pul.transform.localScale = new Vector3(1, 0.6f, 1);
                pul.toplanmis = true;

            }
        }
        else
        {
            foreach (var pul in pulsOfSlot)
            {
                if (pul.color == Constants.PUL_BLACK)
                {
                    if (BoardScreenManager.Instance.boardUsedFromstore == false)
                        pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.boardAssets.pul_dark.sprite;
                    else
                        pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.pashaStoreBoardItem.black;
                    
                    pul.transform.localScale = new Vector3(1, 1, 1);
                    pul.toplanmis = false;
                }
                if (pul.color == Constants.PUL_WHITE)
                {
                    if (BoardScreenManager.Instance.boardUsedFromstore == false)
                        pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.boardAssets.pul_light.sprite;
                    else
                        pul.GetComponent<Image>().sprite = BoardScreenManager.Instance.pashaStoreBoardItem.white;

                    pul.transform.localScale = new Vector3(1, 1, 1);
                    pul.toplanmis = false;
                }
            }
		}
        
        // Counts are rebuilt from the pieces actually found, correcting any drift in slot.count.
        int count=pulsOfSlot.Count;
        slot.count=count;
        // An emptied list is refilled from the Pul components under BoardScreenManager before
        // puls[0] is read.
        if (puls.Count == 0)
        {
			Pul[] pulsOfGame = BoardScreenManager.Instance.GetComponentsInChildren<Pul>();
			puls=new List<Pul>(pulsOfGame);
        }

        // Sibling indexes rise with order from the first listed piece's, so higher pieces render
        // above lower ones.
        int siblingIndex=puls[0].transform.GetSiblingIndex();
        
        // Renumbering to 1..count closes the gap left by a removed piece.
        for (int i = 0; i < count; i++)
        {
            pulsOfSlot[i].order = i + 1;
        }
        var time = 0f;

        for (int i = 0; i < count; i++)
        {
            float koef = 0.86f;
            if (count > 5 && i>0) koef = 0.5f;

            pulsOfSlot[i].transform.SetSiblingIndex(siblingIndex+i);
            Vector3 pos = pulPositionForSlot(pulsOfSlot[i], slot.slotNo);
            // Keeps the piece being moved drawn above everything laid out here.
            if (movingPul != null)
            {
                movingPul.setIndexAsTop();
            }
            // startSlotNo records the slot where the piece was last laid out, which is where a
            // lifted piece is sent back.
            if (animated)
            {
                pulsOfSlot[i].transform.DOMove(pos, 0.3f).SetEase(Ease.OutCirc); 
                time += 0.3f;
                pulsOfSlot[i].startSlotNo = slot.slotNo;
                
            }
            else
            {
                pulsOfSlot[i].gameObject.transform.position = pos;
                pulsOfSlot[i].startSlotNo = slot.slotNo;
            }
		}
        Invoke("arrangeFinished", time);
    }

	private void arrangeFinished()
	{
		
	}
	
	public void normalizeSlotTextColors()
	{
		foreach (var slot in BoardScreenManager.Instance.slots)
        {
			slot.gameObject.GetComponentInChildren<Text>().color=BoardScreenManager.Instance.colorForSlotNumber();
		}
	}

	public void startMovingPul(Pul pul, int slotNo)
	{
		Slot slot=getSlot(pul.slotNo);
        if (slot == null)
        {
            return;
        }
        // If the piece was alone, the slot loses its colour; setting slotNo to 0 then removes the
        // piece from the stack before it is re-laid out.
        if (slot.count==1)
		{
			slot.color="none";
		}
		pul.slotNo=0;
		reArrangeSlotPuls(slot, true);

		BoardScreenManager.Instance.startMovingPul(pul, slotNo);
	}
	
	public void movePulToSlot(Pul pul, int slotNo, bool animated)
	{
		Slot to = null;
		Slot from = null;

        if (pul == null)
        {
            return;
        }
		try
		{
		    pul.setIndexAsTop();

		    movingPul = pul;

		    // A drop on slot 0 while bearing off is not allowed sends the piece back to its
		    // current slot, or abandons the move if it has none.
		    if (!Constants.DEBUG && slotNo == 0 && !BoardScreenManager.Instance.toplayabilirmi())
		    {
		        if (pul.slotNo != 0)
		        {
		            slotNo = pul.slotNo;
		        }
		        else
		        {
		            return;
		        }
		    }

		    to = getSlot(slotNo);

		    try
		    {
		        from = getSlot(pul.slotNo);
		    }
		    catch (Exception)
		    {
		        Utils.Log("error");
		    }
		    // Counts change here so that order = to.count puts the piece on top of the target
		    // stack; reArrangeAllSlots then recomputes them from the pieces.
		    if (from != null)
            {
                from.count--;
            }
			to.count++;

			to.color=pul.color;

		    var destination = pulPositionForSlot(pul, slotNo);

		    pul.slotNo = slotNo;
		    pul.order = to.count;

		    reArrangeAllSlots(animated);
		    movingPul = null;

		    if (animated)
		    {
		       Utils.playSound(GameManager.Instance.sound_pul); 
		    }
		   
		}

		catch (Exception e)
		{
		    // A failure is reported with the piece's slot and order and which references were
		    // null, and is not rethrown.
		    string pul_ = "null";
		    string pulSlotNo_ = "null";
		    string pulOrder_ = "null";
		    string to_ = "null";
		    string from_ = "null";

		    if (pul != null)
		    {
		        pul_ = "not null";
		        pulSlotNo_ = pul.slotNo.ToString();
		        pulOrder_ = pul.order.ToString();
		    }

		    if (to != null)
            {
		      to_ = "not null";
            }

            if (from != null)
            {
                from_ = "not null";
            }
 
		    Utils.sendSysLog("Pul: " + pul_ + " / Pul Slot: " + pulSlotNo_ + " / Pul order: " + pulOrder_ + " / slotNo: " + slotNo + " / Slot: " + to_ + " / Current Slot: " + from_, e);
		}
	}

	public void reArrangeAllSlots(bool animated)
	{
		// Rebuilds the 24 points, then the kirik areas, then both collection areas.
		foreach (var slot in BoardScreenManager.Instance.slots)
		{
			reArrangeSlotPuls(slot, animated);
		}
		reArrangeSlotPuls(BoardScreenManager.Instance.kirikArea_A, animated);
		reArrangeSlotPuls(BoardScreenManager.Instance.kirikArea_B, animated);
		reArrangeSlotPuls(BoardScreenManager.Instance.toplamaArea_A, animated);
		reArrangeSlotPuls(BoardScreenManager.Instance.toplamaArea_B, animated);
	}

	public void clearAllPuls()
	{

		foreach (var pul in BoardScreenManager.Instance.GetComponentsInChildren<Pul>())
		{
            // Deactivating first hides the piece from GetComponentsInChildren calls later this
            // frame, because Destroy only takes effect at the end of the frame.
            pul.gameObject.SetActive(false);

            Destroy(pul.gameObject);
		}
		foreach (var slot in BoardScreenManager.Instance.GetComponentsInChildren<Slot>())
        {
			slot.count=0;
            slot.color = "none";
		}

		puls = new List<Pul>();
	}
	
	public Pul getLastPiece(int slotNo)
	{
		// The top piece is the one whose order equals the slot count; the result is null if the
		// slot is empty or no order matches.
		foreach (var pul in puls)
		{
			if (pul.slotNo==slotNo && pul.order==getSlot(slotNo).count)
			{
				return pul;
			}
		}
		return null;
	}
	
    public void beginDrag(Pul pul)
    {
        draggingPul = pul;
        isDragging = true;
    }

	public void finishDragging()
	{
		// Needs beginDrag to have set draggingPul first.
		draggingPul.dragEnd();
	}

	#endregion
}
