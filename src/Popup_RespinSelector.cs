/*
 * Popup that sells respin packs. Setup points the static callbacks at this instance and requests
 * the server product list. productsResponse stores that list and builds a quoted list of active
 * product ids. On Android it asks the store for those ids; elsewhere it passes the server JSON
 * straight to PrResponce. Buttons are then bound by pairing each active respin entry with its
 * store price into a RespinItem. A confirmed purchase arrives through OnPurchaseResponse, which
 * closes this popup and opens the respin wheel with the item's coins.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Popup_RespinSelector : MonoBehaviour {
	/*
	* google respin IDs
	*/
	private const string GROUP_NAME = "respin";
	public bool showCoins;
	public CoinsParticles coinsParticles;
	private MainDelegate closeListener;
	public List<Button> btn_respins;
	public List<Text> btn_txt_respins;

	//list of products from server

	//making response static, so apple store can call it.
	private static System.Action<JSONNode> productResponseCallback;
	//Main start calls this static method
	public static System.Action<string> ProductResponce;
	/// <summary>
	/// Setup assigns this instance's RespinResponse here, so only the instance that ran Setup last
	/// receives purchase results.
	/// </summary>
	public static System.Action<int> OnPurchaseResponse;


	/// <summary>
	/// Filled by AddItem, or by the debug entries in the editor. Item order matches
	/// btn_txt_respins, which shows their prices.
	/// </summary>
	[SerializeField]  private List<RespinItem> _items = new List<RespinItem>();
	private Dictionary<int, System.Action> RespinIDtoAction = new Dictionary<int, System.Action>();
	/// <summary>
	/// The active respin entries from the server, filtered on iOS and matched against the store
	/// catalogue by SetupButtonsIOS.
	/// </summary>
	private List<JSONNode> Products = new List<JSONNode>();
	private void Start()
	{
		GetComponent<Popup>().show();
		Setup();
	}

	public void Setup()
	{
		//making static callbacks
		Popup_RespinSelector.OnPurchaseResponse = RespinResponse;
		Popup_RespinSelector.productResponseCallback = PrResponce;
		Popup_RespinSelector.ProductResponce = productsResponse;

		//request the products
		Utils.getProducts(null);
	}

	private static void productsResponse(string productstring)
	{
		Vars.Instance.products = JSON.Parse(productstring);
		var products = "[";
		for (var j = 0; j < Vars.Instance.products.Count; j++)
		{
			if (Vars.Instance.products[j]["status"].AsInt == 1)
			{
				// The quoted literal matches the JSON-serialized form of the group value. For
				// example, active respin id 3 adds 'respin_3', and active group gold id 7 with
				// isoffer 0 adds 'gold_7_0'. Entries whose status is not 1 are skipped.
				if (Vars.Instance.products[j]["grup"].ToString() != "\"respin\"")
				{
					products += "'" + (string)Vars.Instance.products[j]["grup"] + "_" + (string)Vars.Instance.products[j]["id"] + "_" +
						(string)Vars.Instance.products[j]["isoffer"] + "',";
				}
				else
				{
					products += "'" + (string)Vars.Instance.products[j]["grup"] + "_" + (string)Vars.Instance.products[j]["id"] + "',";
				}
			}
		}
		// Removes the trailing comma; with no active products "[" stays, giving "[]".
		products = products.TrimEnd(',');
		products += "]";
		Debug.Log("### JSON " + products);
		// With no pending callback the list is only stored. On Android the id list goes to the
		// store query, and other platforms get the raw server JSON.
		if (Popup_RespinSelector.productResponseCallback != null)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidManager.Instance.getProducts(products, productResponseCallback);
			}
			else
			{
				Popup_RespinSelector.productResponseCallback(JSON.Parse(productstring));
			}
			Popup_RespinSelector.productResponseCallback = null;
		}

	}

	private void PrResponce(JSONNode products)
	{
		Debug.Log("PrResponce: " + (string)products);
		if (products != null)
		{
			Vars.Instance.systemProducts = products;
		}

		// iOS matches the server's respin products with the store's, which Unity IAP lists once set up.
		if (Utils.isIos())
		{
			for (int i = 0; i < products.Count; i++)
			{
				if ((string)products[i]["grup"] == GROUP_NAME && (string)products[i]["status"] == "1")
					Products.Add(products[i]);
			}
			// The purchaser is created lazily and shared through Vars, so later instances reuse
			// it. Button setup waits until its initialisation calls back.
			if (Vars.Instance.purchaser == null)
				Vars.Instance.purchaser = new Purchaser();
			Vars.Instance.purchaser.initWithProducts(() => SetupButtons(products));
			return;
		}

		SetupButtons(products);
	}

	/// <summary>
	/// The platform checks are independent rather than exclusive. In the editor, two fixed debug
	/// items take the place of store data.
	/// </summary>
	private void SetupButtons(JSONNode products)
	{
		Debug.Log(products.ToString());
		// google
		if (Utils.isAndroid())
		{
			SetupButtonsAndroid(products);
		}
		//IOS
		if (Utils.isIos())
		{
			SetupButtonsIOS();
		}

		if (Utils.isEditor())
		{
			RespinItem item = new RespinItem("DEBUG_0", "Respin1", 50000);
			_items.Add(item);
			RespinItem item2 = new RespinItem("DEBUG_1", "Respin2", 100000);
			_items.Add(item2);

			for (var i = 0; i < btn_respins.Count; i++)
			{
				// The index is copied so each lambda captures its own value rather than the shared
				// loop variable.
				int temp = i;
				btn_respins[i].onClick.RemoveAllListeners();
				btn_respins[i].onClick.AddListener(() => RespinClicked(temp));
			}

			for (int i = 0; i < _items.Count; i++)
			{
				if (btn_txt_respins.Count > i)
				{
					btn_txt_respins[i].text = _items[i].Price;
				}
			}
		}

	}

	/// <summary>
	/// Walks the server list in order and adds the first store product named "respin_" plus the id
	/// of each active respin entry to the next free button. For example, if server ids are 2 then
	/// 5, button 0 gets 2 and button 1 gets 5, whatever order the store uses. A non-numeric id
	/// makes int.Parse throw.
	/// </summary>
	private void SetupButtonsAndroid(JSONNode products)
	{
		int _itemsAdded = 0;
		for (var i = 0; i < Vars.Instance.products.Count; i++)
		{
			JSONNode item = Vars.Instance.products[i];
			if ((string)item["grup"] == GROUP_NAME && (string)item["status"] == "1")
			{
				for (int k = 0; k < products.Count; k++)
				{
					JSONNode res_product = products[k];

					int parsID = int.Parse(item["id"]);
					if ((string)res_product["productId"] == "respin_" + parsID)
					{
						AddItem(item["coins"].Value, res_product["productId"].Value, parsID.ToString(), res_product["price"].Value, _itemsAdded);
						_itemsAdded++;
						break;
					}
				}
			}
			// The count is checked after each server entry, so matches beyond the number of
			// buttons are ignored.
			if (_itemsAdded == btn_respins.Count)
			{
				break;
			}
		}

		for (int i = 0; i < _items.Count; i++)
		{
			if (btn_txt_respins.Count > i)
			{
				btn_txt_respins[i].text = _items[i].Price;
			}
		}
	}

	/// <summary>
	/// Here the button order follows the store catalogue instead of the server list.
	/// </summary>
	private void SetupButtonsIOS()
	{
		int _itemsAdded = 0;
		for (int i = 0; i < Vars.Instance.StoreProducts.all.Length; i++)
		{
			UnityEngine.Purchasing.Product item = Vars.Instance.StoreProducts.all[i];
			for (int k = 0; k < Products.Count; k++)
			{
				JSONNode res_product = Products[k];

				int parsID = int.Parse(res_product["id"]);
				if (item.definition.id == "respin_" + parsID)
				{
					AddItem(res_product["coins"].Value, item.definition.id, parsID.ToString(), item.metadata.localizedPriceString, _itemsAdded);
					_itemsAdded++;
					break;
				}
			}

			if (_itemsAdded == btn_respins.Count)
			{
				break;
			}
		}

		for (int i = 0; i < _items.Count; i++)
		{
			if (btn_txt_respins.Count > i)
			{
				btn_txt_respins[i].text = _items[i].Price;
			}
		}
	}

	/// <summary>
	/// An item is added only when coins parse as an int. Separately, the button at index is rebound
	/// to RespinClicked with the numeric id whenever ID parses, replacing earlier listeners.
	/// </summary>
	void AddItem(string coins, string Product_ID, string ID, string price, int index)
	{
		int res_coins = 100;
		if (int.TryParse(coins, out res_coins))
		{
			RespinItem item = new RespinItem(Product_ID, price, res_coins);
			_items.Add(item);
		}

		int id;
		Debug.Log("try to parse: " + ID);
		if (int.TryParse(ID, out id))
		{
			btn_respins[index].onClick.RemoveAllListeners();
			btn_respins[index].onClick.AddListener(() => RespinClicked(id));
		}
	}

	/// <summary>
	/// The first item whose ID equals "respin_" plus the number is bought; if none matches, nothing
	/// happens.
	/// </summary>
	public void RespinClicked(int ID)
	{
		Debug.Log("bought ID: " + ID);
		for (var i = 0; i < _items.Count; i++)
		{
			if (_items[i].ID == "respin_" + ID)
			{
				BuyRespin(_items[i].ID);
				break;
			}
		}
	}

	private void BuyRespin(string id)
	{
		// In the editor a fake purchase record goes straight to Utils.buySuccess, while Android
		// and iOS hand the id to their store.
		if (Utils.isEditor())
		{
			Purchase_sfs fakeBuy = new Purchase_sfs();
			fakeBuy.version = Utils.getVersion();
			int.TryParse(id, out fakeBuy.productId);
			fakeBuy.request_id = null;
			int.TryParse(id, out fakeBuy.p);
			fakeBuy.o = "debug";
			fakeBuy.s = "debug";
			fakeBuy.tournamentBuySuccess = null;
			fakeBuy.troomid = 0;
			Utils.buySuccess(fakeBuy);
		}

		//Google play
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidManager.Instance.buyProduct(id);
		}

		//IOS
		if (Utils.isIos())
		{
			Vars.Instance.purchaser.BuyProductID(id);
		}
	}

	//if purchase was a succes
	private void RespinResponse(int ID)
	{
		Debug.Log("RespinResponse: Id: " + ID);
		for (var i = 0; i < _items.Count; i++)
		{
			if (_items[i].ID == "respin_" + ID)
			{
				closePopup();
				PopupManager.popup_wheelRespin(false, () =>
				{
					PopupManager.popup_RespinSelector(MainScreenManager.Instance.gameObject);
				}, _items[i].Coins, MainScreenManager.Instance.gameObject, "daily");
			}
		}
	}

	private void closePopup()
	{
		MainScreenManager.Instance.myVarsUpdated();
		close();
	}

	public void close()
	{
		// The daily bonus total and popup flag are reset even when there is no parent Popup to
		// close.
		Vars.Instance.totalDailyBonus = 0;
		MainScreenManager.Instance.myVarsUpdated();
		Vars.Instance.dailyBonusPopupActive = false;
		if (GetComponentInParent<Popup>() != null)
		{
			if (closeListener != null) closeListener();
			PopupManager.closePops();
		}
	}

	/// <summary>
	/// Immutable record of a store product id, its price text as shown on the button, and the coins
	/// it grants. It is serialized so _items appears in the inspector.
	/// </summary>
	[Serializable]
	internal class RespinItem
	{
		[SerializeField] private string _ID;
		[SerializeField] private string _price;
		[SerializeField] private int _coins;

		public RespinItem(string ID, string price, int coins)
		{
			Debug.Log("RespinItem: id: " + ID + " - price: " + price + " - coins: " + coins);
			_coins = coins;
			_ID = ID;
			_price = price;
		}

		public string ID
		{
			get
			{
				return _ID;
			}
		}

		public string Price
		{
			get
			{
				return _price;
			}
		}

		public int Coins
		{
			get
			{
				return _coins;
			}
		}
	}


}
