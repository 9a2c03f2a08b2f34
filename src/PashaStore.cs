using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Pasha item store: a row for each item of the "vp" price list (Vars.storePrices). Buying and
/// using go to the server as "vp" with c "b" or "u" and the item's pid; the server answers with the
/// same "vp", and our own answer reaches buyUseSuccessListener, the handler of the request we sent.
/// A dice item carries DiceNew children, a board item a PashaStoreBoardItem; any other is a luck item.
/// </summary>
public class PashaStore : MonoBehaviour
{
    public static PashaStore Instance;
    public static event Action<string> OnItemBought;
    public ItemPackage actualItemPackage;
    public Action<int> buyUseSuccessListener;

    public GameObject itemList;
    public Button btn_close;

    List<PashaStoreItem> rows = new List<PashaStoreItem>();

    void Awake()
    {
        Instance = this;
        btn_close.onClick.AddListener(close);
        gameObject.SetActive(false);
    }

    public void show(GameObject parent)
    {
        transform.SetParent(parent.transform, false);
        gameObject.SetActive(true);
        refresh();
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    void refresh()
    {
        foreach (PashaStoreItem row in rows)
            Destroy(row.gameObject);
        rows.Clear();
        foreach (StoreItem item in Vars.Instance.storePrices)
        {
            PashaStoreItem row = Instantiate(actualItemPackage.getItemByID(item.id), itemList.transform);
            row.setup(item, balance(item.id), inUse(item.id));
            StoreItem s = item;
            row.btn_buy.onClick.AddListener(() => buy(s));
            row.btn_use.onClick.AddListener(() => use(s));
            rows.Add(row);
        }
    }

    int balance(int itemId)
    {
        foreach (Vars.MyItem my in Vars.Instance.myItems)
        {
            if (my.product_id == itemId)
                return my.balance;
        }
        return 0;
    }

    bool inUse(int itemId)
    {
        return itemId == Vars.Instance.inUseDiceItem || itemId == Vars.Instance.inUseBoardItem || itemId == Vars.Instance.inUseLuckItem;
    }

    void send(string c, int itemId, Action<int> listener)
    {
        buyUseSuccessListener = listener;
        SFSObject o = new SFSObject();
        o.PutUtfString("c", c);
        o.PutInt("pid", itemId);
        Utils.sendExtRequest("vp", o);
    }

    void buy(StoreItem item)
    {
        send("b", item.id, bought);
    }

    void use(StoreItem item)
    {
        send("u", item.id, used);
    }

    void bought(int itemId)
    {
        buyUseSuccessListener = null;
        StoreItem item = Array.Find(Vars.Instance.storePrices, s => s.id == itemId);
        Vars.MyItem my = Array.Find(Vars.Instance.myItems, m => m.product_id == itemId);
        if (my == null)
        {
            my = new Vars.MyItem { product_id = itemId };
            Vars.Instance.myItems = Vars.Instance.myItems.Concat(new[] { my }).ToArray();
        }
        my.balance += item.qty;
        if (OnItemBought != null)
            OnItemBought(item.name);
        refresh();
    }

    /// <summary>
    /// The item is kept as the one in use (PlayerPrefs IN_USE_*, as MainScreenManager.checkMyItems
    /// reads them) and, during a game, shows on our side of the board at once.
    /// </summary>
    void used(int itemId)
    {
        buyUseSuccessListener = null;
        PashaStoreItem item = actualItemPackage.getItemByID(itemId);
        PashaStoreBoardItem board = item.GetComponentsInChildren<PashaStoreBoardItem>().FirstOrDefault();
        if (item.GetComponentsInChildren<DiceNew>().Length > 0)
        {
            Vars.Instance.inUseDiceItem = itemId;
            PlayerPrefs.SetInt(Constants.IN_USE_DICE, itemId);
            if (Vars.Instance.board_initialized)
                DiceManager.Instance.setRightDiceItem(item);
        }
        else if (board != null)
        {
            Vars.Instance.inUseBoardItem = itemId;
            PlayerPrefs.SetInt(Constants.IN_USE_BOARD, itemId);
            if (Vars.Instance.board_initialized)
            {
                BoardScreenManager.Instance.pashaStoreBoardItem = board;
                BoardScreenManager.Instance.boardUsedFromstore = true;
                PulManager.Instance.reArrangeAllSlots(false);
            }
        }
        else
        {
            Vars.Instance.inUseLuckItem = itemId;
            PlayerPrefs.SetInt(Constants.IN_USE_LUCK, itemId);
        }
        refresh();
    }
}
