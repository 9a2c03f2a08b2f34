/*
 * Connects the game to the Android activity. Outgoing requests go through currentActivity.Call
 * with a Java method name and string or int arguments. The string-taking methods further down
 * parse incoming payloads, store the results in Vars, or pass them to screen managers and stored
 * callbacks. Payloads with several parts separate them with "{|}". init must run on Android before
 * any method that uses currentActivity, because it is the only place that field is assigned. A
 * pending request keeps its callback in a field until the matching response method uses it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using SimpleJSON;

public class AndroidManager : MonoBehaviour {

	/// <summary>
	/// This is static so the nested DateCallback can write it. It seeds the picker with the last
	/// chosen date and starts at the current date.
	/// </summary>
	private static DateTime selectedDate = DateTime.Now;

	private AndroidJavaClass unity;
	private AndroidJavaObject currentActivity;

	/// <summary>
	/// Implements the Java OnDateSetListener interface through AndroidJavaProxy, so the Java call
	/// to onDateSet reaches the method of the same name below.
	/// </summary>
	private class DateCallback : AndroidJavaProxy {
        public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") { }
        private void onDateSet(AndroidJavaObject view, int year,int monthOfYear,int dayOfMonth){
			// Java months are zero-based, so 1 is added. For example, monthOfYear 0 (January)
			// becomes DateTime month 1.
			selectedDate = new DateTime(year, monthOfYear+1, dayOfMonth);
			AndroidManager.dateSelectedListener(AndroidManager.selectedDate);
		}
	}

	private static AndroidManager instance;
	/// <summary>
	/// Builds a new GameObject hosting this component when nothing has registered yet. Start also
	/// registers the first instance placed in a scene.
	/// </summary>
	public static AndroidManager Instance { 
		get {
			if (instance == null) {
				GameObject go = new GameObject ();
				instance = go.AddComponent<AndroidManager> ();
			}
			return instance;
		}
	}



	public void getUniqueID() {
		this.currentActivity.Call("getUniqueID");
	}

	public void uniqueIDreceived(string uniqueID){
		Vars.Instance.androidUniqueID = uniqueID;
	}

    public void showRateUsDialog(string title, string message, string rate, string later, string cancel)
    {
        this.currentActivity.Call("showRateUsDialog", title, message, rate, later, cancel);
    }

    public void rateDialogClicked(string click)
    {
        MainScreenManager.Instance.rateDialogClicked(click);
    }

	public void init()
	{
		// On other platforms this returns early and currentActivity stays null.
		if(Application.platform != RuntimePlatform.Android) return;

		unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The running activity is read from UnityPlayer's static currentActivity field.
		currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		this.currentActivity.Call("getGcmRegisterId", new object[0]);
		this.currentActivity.Call("initBillingService", new object[]{"devkey"});

		this.currentActivity.Call("isFromNotification", new object[0]);
	}

	/// <summary>
	/// The payload is JSON. The two flags become true only when their value is exactly the string
	/// "true".
	/// </summary>
	public void fromNotification(string message){
		var node = JSON.Parse(message);
		string fromnotification = node["cameFromNotification"];
		string notification = node["notificationMessage"];
		string bonus = node["notificationBonus"];
		string redirect = node["notificationRedirect"];
		Vars.Instance.CameFromNotification = fromnotification == "true";
		Vars.Instance.NotificationBonus = bonus == "true";
		Vars.Instance.NotificationMessage = notification;
		Vars.Instance.NotificationRedirect = redirect;

		// The redirect flag is set only for a value longer than one character, so null, "" or "x"
		// all give false.
		if(redirect != null && redirect.Length > 1){
			Vars.Instance.redirectFromNotification = true;
		}else{
			Vars.Instance.redirectFromNotification = false;
		}
	}

	/// <summary>
	/// Static because the nested DateCallback reads it from the date-set handler. Each
	/// showDatePicker call replaces the previous listener.
	/// </summary>
	private static Action<DateTime> dateSelectedListener;

	public void showDatePicker(Action<DateTime> listener)
	{
		dateSelectedListener = listener;
		// The dialog is built inside runOnUiThread so that it is created on the Android UI thread.
		this.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			// The month goes back to zero-based form, the reverse of the +1 in onDateSet.
			AndroidJavaObject datePickerDialog = new AndroidJavaObject("android.app.DatePickerDialog", this.currentActivity, new AndroidManager.DateCallback(), selectedDate.Year, selectedDate.Month-1, selectedDate.Day);
			datePickerDialog.Call("show");
		}));
	}

	void Start () 
	{	 
        // Keeps the first instance. Later copies do not replace it.
        if (instance == null)
        {
        	instance = this;
    	}
	}


	/// <summary>
	/// The payload is "base64Image{|}objectName". The 1x1 texture is resized by LoadImage to the
	/// decoded image. The sprite uses a centred pivot and 100 pixels per unit, and is set as both
	/// sprite and overrideSprite on the named object's Image.
	/// </summary>
	public void imagePicked(string json){
		string encoded = json.Split(new string[]{"{|}"},StringSplitOptions.None)[0];
		string objectname = json.Split(new string[]{"{|}"},StringSplitOptions.None)[1];
		byte[] imageBytes = Convert.FromBase64String(encoded);
		Texture2D tex = new Texture2D(1,1);
		tex.LoadImage (imageBytes);
		Rect rect = new Rect (0, 0, tex.width, tex.height);
		GameObject.Find(objectname).GetComponent<Image>().sprite = Sprite.Create(tex,rect,new Vector2(0.5f,0.5f),100);
		GameObject.Find(objectname).GetComponent<Image>().overrideSprite = Sprite.Create(tex,rect,new Vector2(0.5f,0.5f),100);
		Vars.Instance.lastEncoded = encoded;
	}

	void pictureSend(){
		Utils.pictureSend();
	}

	public void pickImage(string imagename)
	{
		this.currentActivity.Call("pickImage", imagename);
	}

	public void setPrefs(string key,string value){
		this.currentActivity.Call("setPrefs",key,value);
	}

	public void setAlarmPrefs(string alarmPrefs){
		this.currentActivity.Call("setAlarmPrefs",alarmPrefs);
	}
	
	public void setAlarm(string alarm,string msg,string type,int id,string lobby){
		// The numeric id crosses to Java as a string.
		this.currentActivity.Call("setAlarm",alarm,msg,type,id+"",lobby);
	}

	public void setDailyAlarm(){
		this.currentActivity.Call("setDailyAlarm",string.Empty);
	}

	public void reportConversion(string value)
	{
		this.currentActivity.Call("reportConversion",value);
	}

	/// <summary>
	/// Holds one pending request at a time. A second getProducts replaces the earlier callback, and
	/// productListResponse clears it after one call, so later responses reach nobody.
	/// </summary>
	Action<JSONNode> getProductsCallback = null;
	public void getProducts(string skus,Action<JSONNode> callback)
	{
		getProductsCallback = callback;
		this.currentActivity.Call("getProducts", skus);
	}

	public void openMarket(){
		this.currentActivity.Call("openMarket");
	}

	public void buyProduct(string id)
	{
		// Before starting the purchase, a "paymentStart" record is sent to the server with the
		// client version, the player's name and the product id.
		SFSObject obj = new SFSObject();
		obj.PutUtfString("checklog", Utils.getVersion()); 
		obj.PutUtfString("logname", "paymentStart"); 
		obj.PutUtfString("u", GameManager.Instance.sfs.MySelf.Name);
        obj.PutUtfString("details", id);
        
        Utils.sendExtRequest("setUserVar", obj);

		Vars.Instance.buyProductClicked = true;

		this.currentActivity.Call("buyProduct",id,false);
	}

	Action<int> tournamentBuySuccess = null;
	int troomid;

	/// <summary>
	/// The callback and room id stay in the fields until buySuccess copies them into the
	/// Purchase_sfs. buyProduct does not reset them.
	/// </summary>
	public void buyProductForTournament(string id, Action<int> action, int troomid)
	{
		tournamentBuySuccess = action;
		this.troomid = troomid;
		Vars.Instance.buyProductClicked = true;
		this.currentActivity.Call("buyProduct",id,false);
	}

	public void productListResponse(string response){
		JSONNode node = JSONNode.Parse(response);
		
		if(getProductsCallback != null) {
			getProductsCallback(node);
			getProductsCallback = null;
		}
	}

	public void productListError(string response){
		Debug.Log("PRODUCT LIST ERROR: "+response);
		PopupManager.closePops();
	}

	public delegate void androidPurchase(Purchase_android PA);
	public static androidPurchase OnAndroidPurchaseEvent;

	public void purchaseCancelled(string msg){
		PopupManager.closeLoading();
	}

	/// <summary>
	/// The payload is "purchaseJson{|}signature". The raw JSON is kept as purchaseData next to the
	/// signature, together with the fields parsed from it.
	/// </summary>
	public void purchaseResponse(string pd){
		string[] res = pd.Split(new string[]{"{|}"},StringSplitOptions.None);
		Utils.Log("PURCHASE: "+res[0]);
		Utils.Log("PURCHASE: "+res[1]);
		Purchase_android purchase = JsonUtility.FromJson<Purchase_android>(res[0]);
		purchase.signature = res[1];
		purchase.purchaseData = res[0].ToString();
		
		buySuccess (purchase);
	}
	
	/// <summary>
	/// Static event subscribers hear of the purchase first. Then Utils.buySuccess gets the order
	/// data with the stored tournament callback and room, and finally the conversion is reported
	/// with the product id.
	/// </summary>
	private void buySuccess(Purchase_android purchase){

		if(OnAndroidPurchaseEvent != null){
			OnAndroidPurchaseEvent(purchase);
		}

		Utils.buySuccess (new Purchase_sfs () {
			version = Utils.getVersion(),
			productId = purchase.id,
			request_id = purchase.orderId,
			p= purchase.id,
			o = purchase.purchaseData,
			s = purchase.signature,
			tournamentBuySuccess = this.tournamentBuySuccess,
			troomid = this.troomid,
		});

		reportConversion(purchase.id.ToString());
	}

	public void pushNotificationReceived(string push){
		// The first two parts are required and the third is optional, passed as null when absent.
		string[] pushParameters = push.Split(new string[]{"{|}"},StringSplitOptions.None);

		// An initialised board takes the push. Otherwise it goes to the main screen only when that
		// screen is active and enabled, and is dropped if not.
		if(Vars.Instance.board_initialized){
			BoardScreenManager.Instance.pushNotificationReceived(pushParameters[0],pushParameters[1],pushParameters.Length > 2 ? pushParameters[2] : null);
		}else{
            if (MainScreenManager.Instance.isActiveAndEnabled)
            {
		        MainScreenManager.Instance.pushNotificationReceived(pushParameters[0],pushParameters[1],pushParameters.Length > 2 ? pushParameters[2] : null);
            }
		}
	}

	/// <summary>
	/// Stores the id without sending it to the server, unlike gcmRegisterId.
	/// </summary>
	public void gcmRegisterIdFalse(string regId){
		Vars.Instance.pushRegisterId = regId;
	}

	public void gcmRegisterId(string regId){
		
		Utils.Log("REGID: "+regId);
		
		Vars.Instance.pushRegisterId = regId;
		Utils.sendPushRegisterId();
	}

	public void Message(string msg)
	{
		PopupManager.popup_message(msg,MainScreenManager.Instance.gameObject);
	}

	public void shareApplication(){
		this.currentActivity.Call("shareApplication","Pasha Backgammon","Download and Play Backgammon: http://www.backgammon-app.example/get/","How do you want to share?");
	}
	
}
