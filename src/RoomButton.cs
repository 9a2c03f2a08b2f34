/*
 * RoomButton is one room-list entry: setting title or betlimits writes the text into child Text
 * objects named "RoomName" and "BetLimits", and isLocked shows the lock icon and disables the
 * button. RoomButtonAssetLoader builds one entry for a room. It either asks MainScreenManager to
 * download the button asset or uses a local prefab. It then instantiates the button under itself,
 * fills in bet limits and player count, adds it to the shared container's list, and fades it in
 * after a staggered delay.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class RoomButton : MonoBehaviour
{
    public UnityEngine.UI.Button button;
	public string roomName;
	private string titleText;
	public Image        background_pattern;
    public Image        list_dark;
    public Image        list_light;
    public Image        lockIcon;
	public string betlimits
	{
		get
		{
			return betLimitsText;
		}
		set
		{
			this.betLimitsText = value;
            // The label is rewritten on every set, so the matching child Text must already exist.
            this.refreshBetlimits();
		}
	}
	public string title
	{
		get
		{
			return titleText;
		}
		set
		{
			this.titleText = value;
			this.refreshName();
		}
    }
	private string betLimitsText;   
    private bool       locked;
    public bool isLocked
    { 
        get{
            return locked;
        }
        set {
            this.locked = value;
            // lockIcon is optional, but button must be assigned before isLocked is set.
            if (this.lockIcon != null)
            {
                lockIcon.gameObject.SetActive(locked);
            }
            this.button.interactable = !this.locked;
        }
    }
    private void Awake()
    {
        // locked starts false, so the icon is hidden until isLocked is set.
        if (this.lockIcon != null)
        {
            lockIcon.gameObject.SetActive(locked);
        }
    }
    public Image        icon;
    public Image        shieldIcon;
    public Image        titleImage;
    public GameObject roomAssets;

    void Start()
    {
        this.roomAssets.gameObject.SetActive(false);
    }

    public void changeImage(Sprite sp,Sprite sh)
    {
        this.icon.sprite = sp;
        this.shieldIcon.sprite = sh;
           
    }

    private void refreshName()
    {
        // Requires a child Text named exactly "RoomName"; the first match wins.
        Text label = GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "RoomName");
        label.text = this.titleText;

    }
	private void refreshBetlimits()
	{
		Text label = GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "BetLimits");
		label.text = this.betLimitsText;
		
	}

}

public class RoomButtonAssetLoader : MonoBehaviour
{
    public Text loading;
    private CanvasGroup group;
    public Sfs2X.Entities.Room room;

    public void StartloadRoomButtonAsset(Sfs2X.Entities.Room room,string url,int version)
    {
        this.room = room;
        this.loading.gameObject.SetActive(true);
        // Only versions above 1 are downloaded; version 1 or lower takes the local path with
        // downloaded false.
        if(version > 1)
        {
            MainScreenManager.Instance.StartloadRoomButtonAsset(room.Name, url, version, roomAssetsLoaded);
        }
        else
        {
            roomAssetsLoaded(room.Name, Resources.Load("RoomButton", typeof(RoomButton)) as RoomButton, false);
        }
    }

    public void roomAssetsLoaded(string roomName, RoomButton prefab,bool downloaded)
    {
        if(!downloaded)
        {
            // On the local path, the prefab passed in is replaced by the one Utils.GetRoomAssets
            // returns for this room name.
            prefab = Utils.GetRoomAssets(roomName);
        }
        RoomButton btn = Instantiate(prefab);
        btn.transform.SetParent(this.transform, false);
        btn.transform.localScale = new Vector3(1f, 1f, 1f);
        btn.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        btn.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        btn.transform.localPosition = new Vector3(0f, 0, 0);


        this.group = btn.GetComponent<CanvasGroup>();
        // The button stays invisible until show fades it in.
        this.group.alpha = 0;

        btn.roomName = roomName;
        MainScreenManager.Instance.roomButtonsContainer.roomButtons.Add(btn);
        btn.button.onClick.RemoveAllListeners();
        btn.button.onClick.AddListener(() =>
        {
            MainScreenManager.Instance.roomButtonsContainer.roomButtonClicked(btn);
        });

        int lower = 0;
        int upper = 0;

        // If either variable read throws, the exception is swallowed and the unread bound stays 0.
        // For example, a missing min_bet leaves both bounds at 0 and shows "0 - 0".
        try
        {
            lower = room.GetVariable("min_bet").GetIntValue();
            upper = room.GetVariable("max_bet").GetIntValue();

        }
        catch (System.Exception)
        {

        }
        btn.betlimits = Utils.numberFormat(lower) + " - " + Utils.numberFormat(upper);
        // A min and max of 1 marks a room with no limit.
        if(lower == 1 && upper == 1)
        {
            btn.betlimits = LocalizedString.getText(Lang.Texts.nolimit);
        }
        Text playerCount = btn.button.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayersCount");
        playerCount.text = room.UserCount.ToString() + " " + LocalizedString.getText(Lang.Texts.players);

        // The delay is the container's button count times 0.1 s. For example, the fifth registered
        // button appears after 0.5 s, which staggers the fade-ins.
        Invoke("show", MainScreenManager.Instance.roomButtonsContainer.roomButtons.Count * 0.1f);
    }
    private void show()
    {
        this.loading.gameObject.SetActive(false);

        // Fades the CanvasGroup stored in group to alpha 1 over 0.3 s.
        this.group.DOFade(1, 0.3f);
    }


}
