/*
 * Shows a request from another player to join the local game, filled from the SmartFox record of
 * the sender. It closes either as an overlay or through its parent Popup_NewBlack. Callers
 * register OK and cancel actions with AddListeners; each button first closes the popup and then
 * runs its action. Every fixed step it also shows how many further requests are queued, in the
 * parent popup's header.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities;

public class Popup_JoinRequest : MonoBehaviour {

    public Text message;
    public UserFlag flag;
    public Text username;
    public Text coins;
    public Button btn_ok;
    UnityAction onOk;
    UnityAction onCancel;
    public Button btn_cancel;
    public UserPicture picture;

    public Text requestCountText;
    public GameObject requestCountPanel;

    public Text timerText;
    public Image timerCircle;

    /// <summary>
    /// Chooses the close path: true closes the last popups, false closes only the parent
    /// Popup_NewBlack.
    /// </summary>
    bool overlay = false;

    void Start () {
        btn_ok.onClick.AddListener(onOkClicked);
        btn_cancel.onClick.AddListener(close);

        timerCircle.fillAmount = 0f;

        timerText.text = Constants.privateJoinRequestTimeout.ToString();

        // The countdown text and circle start hidden.
        timerText.gameObject.SetActive(false);
        timerCircle.gameObject.SetActive(false);


    }

    public void init(bool overlay) {
        this.overlay = overlay;
    }

    public void close() {
        Utils.Log("CLOSE CLICKED");
        if (overlay) {
            PopupManager.closeLastPops();
        } else {
            PopupManager.closeThis(GetComponentInParent<Popup_NewBlack>());
        }
        if (onCancel != null) {
            onCancel();
        }
    }

    public void onOkClicked() {
        if (overlay) {
            PopupManager.closeLastPops();
        } else {
            PopupManager.closeThis(GetComponentInParent<Popup_NewBlack>());
        }
        if (onOk != null) {
            onOk();
        }
    }

    public void setup (JoinRequest request) {
        // The sender is looked up among the users the SmartFox client currently knows. If they are
        // gone, the popup closes at once, which also runs onCancel if AddListeners was already
        // called.
        User joiner = GameManager.Instance.sfs.UserManager.GetUserById(request.Userid);

        if(joiner == null)
        {
            close();
            return;
        }

        message.text = LocalizedString.getText(Lang.Texts.wantsToJoinYourGame);
        username.text = request.SenderName;
        coins.text = Utils.numberFormat(Utils.getPuanVariable(joiner));

        flag.setFlagImage(Utils.getUserFlagVariable(joiner));

        GameManager.Instance.downloadImage(Utils.profilePictureUrl(joiner, 180), picture.picture, false);
        picture.setVipEnabled(joiner.GetVariable("mstatus").GetIntValue() == 2);
    }

    public void AddListeners(UnityAction onOk, UnityAction onCancel) {
        Utils.Log("Listeners: " + onOk);
        this.onOk = onOk;
        this.onCancel = onCancel;
    }

    void FixedUpdate () {

        // One request is the one on screen, so this counts only the others. With 3 queued, count
        // is 2 and the text gets "2", "s" and "are"; with 2 it gets "1", "" and "is"; with 1 or
        // none the header is hidden.
        int count = Vars.Instance.joinRequests.Count - 1;
        // Header fields that were not assigned are taken from the parent Popup_NewBlack on first
        // use.
        if (requestCountPanel == null || requestCountText == null)
        {
            Popup_NewBlack b = GetComponentInParent<Popup_NewBlack>();
            requestCountPanel = b.header;
            requestCountText = b.txt_title;
        }

        if (count > 0) {
            requestCountPanel.SetActive(true);
            requestCountText.text = LocalizedString.getText(Lang.Texts.playersWaitingOnQueue).Replace("{x}", count.ToString()).Replace("{y}", (count > 1 ? "s" : string.Empty)).Replace("{z}", (count > 1 ? "are" : "is"));
        } else {
            requestCountPanel.SetActive(false);
        }

    }
}
