using DG.Tweening;
using SimpleJSON;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popup_TournamentWinner : MonoBehaviour
{
    public UnityEngine.UI.Text lbl_name;
    public UnityEngine.UI.Text lbl_prize;
    public UnityEngine.UI.Button btn_share;
    public UnityEngine.UI.Button btn_claim;
    public UnityEngine.UI.Image userImage;

    bool hasPrize = false;
    bool needAddress = false;
    UnityEngine.Events.UnityAction onShare;
    UnityEngine.Events.UnityAction onClaim;

    public void showButtons(bool show)
    {
        btn_share.gameObject.SetActive(show);
        btn_claim.gameObject.SetActive(show);
    }

    public void setData(string username, string url, Sfs2X.Entities.Room troom, UnityEngine.Events.UnityAction onShare, UnityEngine.Events.UnityAction onClaim)
    {
        this.onShare = onShare;
        this.onClaim = onClaim;

        btn_claim.onClick.AddListener(claimClicked);
        btn_share.onClick.AddListener(shareClicked);

        hasPrize = false;
        needAddress = false;

        lbl_name.text = username;
        lbl_prize.text = Utils.numberFormat((int)troom.GetVariable("pr").GetDoubleValue()) + " " + LocalizedString.getText(Lang.Texts.coins);
        if (troom.ContainsVariable("od"))
        {
            lbl_prize.text = troom.GetVariable("od").GetStringValue() + "\n+ " + Utils.numberFormat((int)troom.GetVariable("pr").GetDoubleValue()) + " " + LocalizedString.getText(Lang.Texts.coins);
            hasPrize = true;
        }
        if (troom.ContainsVariable("na") && troom.GetVariable("na").GetIntValue() == 1)
        {
            needAddress = true;
        }

        GameManager.Instance.downloadImage(Utils.profilePictureUrl("", url, 180), userImage, false, false);

        if (needAddress == true)
        {
            btn_share.gameObject.SetActive(false);
            btn_claim.gameObject.SetActive(true);
        }
        else
        {
            btn_claim.gameObject.SetActive(false);
            btn_share.gameObject.SetActive(true);
        }
        if (Utils.isGuest())
        {
            btn_share.gameObject.SetActive(false);
        }
    }
    void shareClicked()
    {
        if (onShare != null)
            onShare();
        GetComponent<Popup>().remove();
    }
    void claimClicked()
    {
        close();
    }
    void Start()
    {
        GetComponent<Popup>().show();

        UnityEngine.UI.Button button = GetComponentsInChildren<UnityEngine.UI.Button>().FirstOrDefault(obj => obj.name == "btn_close");
        if (button != null)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => close());
        }

    }
    public void close()
    {
        if (needAddress && onClaim != null)
            onClaim();
        GetComponent<Popup>().remove();
    }

}

public class Popup_Update : MonoBehaviour
{
    public UnityEngine.UI.Text textObject;
    public UnityEngine.UI.Button btn_ok;

    private MainDelegate onOk;

    void Start()
    {

        btn_ok.onClick.AddListener(onOkClicked);
        GetComponent<Popup>().show();
    }
    public void close()
    {
        PopupManager.closePops();
    }
    public void onOkClicked()
    {
        if (onOk != null)
        {
            onOk();
        }
    }
    public void AddListeners(MainDelegate onOk)
    {
        this.onOk = onOk;
    }
}

public class Popup_Update_Optional : MonoBehaviour
{
    public UnityEngine.UI.Text textObject;
    public UnityEngine.UI.Button btn_ok;

    private MainDelegate onOk;
    public UnityEngine.UI.Button btn_cancel;

    void Start()
    {
        btn_ok.onClick.AddListener(onOkClicked);
        btn_cancel.onClick.AddListener(close);
        GetComponent<Popup>().show();
    }
    public void close()
    {
        Vars.Instance.newVersionAvailable = false;
        this.name = "pop";
        PopupManager.closePops();
        if (onCancel != null)
        {
            onCancel();
        }
    }

    public void onOkClicked()
    {
        if (onOk != null)
        {
            onOk();
        }
    }
    public void AddListeners(MainDelegate onOk)
    {
        this.onOk = onOk;
    }

    private MainDelegate onCancel { get; set; }

    public void AddLaterListener(MainDelegate later)
    {
        this.onCancel = later;
    }
}

public class Popup_UserInfo : MonoBehaviour
{
    public UnityEngine.UI.Text lbl_name;
    public UnityEngine.UI.Text lbl_date;
    public UnityEngine.UI.Image user_picture;
    public UnityEngine.UI.Text lbl_coins;
    public UnityEngine.UI.Text lbl_totalgames;
    public UnityEngine.UI.Text lbl_wins;
    public UnityEngine.UI.Text lbl_losses;
    public UnityEngine.UI.Text lbl_winsrate;

    void Start()
    {

    }

    public void setup(JSONNode member)
    {
        if (member == null)
        {
            return;
        }

        lbl_date.text = member["register_date"];
        lbl_name.text = member["name"];
        lbl_losses.text = member["loses"];
        lbl_coins.text = Utils.thousandSeperator(int.Parse((string)member["coins"]));
        lbl_winsrate.text = (string)member["wins_rate"] + "%";
        lbl_totalgames.text = member["total_games"];
        lbl_wins.text = member["wins"];
        user_picture.name = Guid.NewGuid().ToString();
        GameManager.Instance.downloadImage(Utils.profilePictureUrl((string)member["ut"], (string)member["username"], 180), user_picture, false, false);

        GetComponent<Popup>().show();

    }
}

public class Popup_Vip : MonoBehaviour
{

    public UnityEngine.UI.Button btn_vip1;
    public UnityEngine.UI.Button btn_vip6;
    public UnityEngine.UI.Button btn_vip12;

    public UnityEngine.UI.Text lbl_price1;
    public UnityEngine.UI.Text lbl_price6;
    public UnityEngine.UI.Text lbl_price12;

    public void setUp(SimpleJSON.JSONNode products)
    {
        if (products == null)
        {
            btn_vip1.onClick.RemoveAllListeners();
            btn_vip1.onClick.AddListener(buy1Month);

            btn_vip6.onClick.RemoveAllListeners();
            btn_vip6.onClick.AddListener(buy6Month);

            btn_vip12.onClick.RemoveAllListeners();
            btn_vip12.onClick.AddListener(buy12Month);

            GetComponent<Popup>().show();
            return;
        }

        int i = 0;

        if (Utils.isAndroid())
        {
            for (i = 0; i < Vars.Instance.products.Count; i++)
            {
                SimpleJSON.JSONNode obj = Vars.Instance.products[i];

                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "10")
                {
                    for (int j = 0; j < products.Count; j++)
                    {
                        SimpleJSON.JSONNode product = products[j];
                        if ((string)product["productId"] == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price1.text = product["price"];
                        }
                    }
                }
                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "11")
                {
                    for (int k = 0; k < products.Count; k++)
                    {
                        SimpleJSON.JSONNode product = products[k];
                        if ((string)product["productId"] == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price6.text = product["price"];
                        }
                    }
                }
                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "12")
                {
                    for (int l = 0; l < products.Count; l++)
                    {
                        SimpleJSON.JSONNode product = products[l];
                        if ((string)product["productId"] == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price12.text = product["price"];
                        }
                    }
                }
            }
        }

        if (Utils.isIos())
        {
            for (i = 0; i < Vars.Instance.products.Count; i++)
            {
                SimpleJSON.JSONNode obj = Vars.Instance.products[i];

                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "10")
                {
                    for (int j = 0; j < Vars.Instance.StoreProducts.all.Length; j++)
                    {
                        UnityEngine.Purchasing.Product pr = Vars.Instance.StoreProducts.all[j];
                        if (pr.definition.id == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price1.text = pr.metadata.localizedPriceString;
                        }
                    }
                }
                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "11")
                {
                    for (int k = 0; k < Vars.Instance.StoreProducts.all.Length; k++)
                    {
                        UnityEngine.Purchasing.Product pr = Vars.Instance.StoreProducts.all[k];
                        if (pr.definition.id == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price6.text = pr.metadata.localizedPriceString;
                        }
                    }
                }
                if ((string)obj["isoffer"] == "0" && (string)obj["grup"] == "vip" && (string)obj["status"] == "1" && (string)obj["id"] == "12")
                {
                    for (int l = 0; l < Vars.Instance.StoreProducts.all.Length; l++)
                    {
                        UnityEngine.Purchasing.Product pr = Vars.Instance.StoreProducts.all[l];
                        if (pr.definition.id == "vip_" + (string)obj["id"] + "_" + (string)obj["isoffer"])
                        {
                            lbl_price12.text = pr.metadata.localizedPriceString;
                        }
                    }
                }
            }
        }

        btn_vip1.onClick.RemoveAllListeners();
        btn_vip1.onClick.AddListener(buy1Month);

        btn_vip6.onClick.RemoveAllListeners();
        btn_vip6.onClick.AddListener(buy6Month);

        btn_vip12.onClick.RemoveAllListeners();
        btn_vip12.onClick.AddListener(buy12Month);
        GetComponent<Popup>().show();

    }
    void buy1Month()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            #if UNITY_ANDROID
            AndroidManager.Instance.buyProduct("vip_10_0");
            #endif
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.BuyProductID("vip_10_0");
        }
    }
    void buy6Month()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            #if UNITY_ANDROID
            AndroidManager.Instance.buyProduct("vip_11_0");
            #endif
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.BuyProductID("vip_11_0");
        }
    }
    void buy12Month()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            #if UNITY_ANDROID
            AndroidManager.Instance.buyProduct("vip_12_0");
            #endif
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.BuyProductID("vip_12_0");
        }
    }
}

public class Popup_Wheel : MonoBehaviour
{

    public AudioClip click;
    public UnityEngine.UI.Image highlight;
    public GameObject buttonEffect;
    public UnityEngine.UI.Image circleBase;
    public UnityEngine.UI.Image arrow;
    public UnityEngine.UI.Image wheelImage;
    public Sprite[] circles;
    public GameObject wheelText;
    public string[] prizes;
    public int[] prizesInt;
    public float degree;
    public float arrowIntervalIncrease = 0.16f;
    private float arrowInterval = 0.01f;
    public int selected = 0;
    public GameObject titleDaily;
    public GameObject titleMega;
    public UnityEngine.UI.Button btn_spin;

    private UnityEngine.Events.UnityAction closeListener = null;

    public void close()
    {
        if (GetComponentInParent<Popup>() != null)
        {
            if (closeListener != null)
                closeListener();
            PopupManager.closePops();
        }
    }

    public void setType(string typ)
    {
        if (typ.ToLower() == "daily")
        {
            titleMega.SetActive(false);
            titleDaily.SetActive(true);
        }
        else if (typ.ToLower() == "mega")
        {
            titleMega.SetActive(true);
            titleDaily.SetActive(false);
        }
    }
    public void onClose(UnityEngine.Events.UnityAction onClose)
    {
        closeListener = onClose;
    }

    void Start()
    {
        highlight.DOFade(0f, 0f);

        GetComponent<Popup>().show();

        buttonEffectStart();
    }
    void buttonEffectStart()
    {

        if (!spinStarted)
        {
            buttonEffect.GetComponent<UnityEngine.UI.Image>().DOFade(1f, 0);
        }
        buttonEffect.transform.DOScale(0.5f, 0);
        buttonEffect.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 2);

        buttonEffect.transform.DOScale(2f, 2).OnComplete(() =>
            {
                Invoke("buttonEffectStart", 1f);
            });
    }
    public void clear()
    {
        for (int i = 0; i < circleBase.transform.childCount; i++)
        {
            Destroy(circleBase.transform.GetChild(i).gameObject);
        }
    }

    void setPrizes(int basePrice)
    {
        prizes = new string[10];
        for (int i = 0; i < 10; i++)
        {
            float prize = basePrice / (i + 1);
            char[] digits = prize.ToString().ToCharArray();
            prize = (Mathf.Round(prize / Mathf.Pow(10, digits.Length - 1)) * Mathf.Pow(10, digits.Length - 1));

            prizes[i] = prize.ToString();
        }

        prizes = (string[])Utils.RandomizeArray(prizes);
    }

    MainDelegate wheelCompleted;
    int bonus;

    public void generate(bool spin, MainDelegate wheelcompleted, int baseAmount)
    {
        wheelCompleted = wheelcompleted;
        setPrizes(baseAmount);
        btn_spin.onClick.RemoveAllListeners();
        btn_spin.onClick.AddListener(() => spinClicked());

        circleBase.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        int numberOfSlices = prizes.Length;

        for (int i = 0; i < numberOfSlices; i++)
        {

            int index = i % numberOfSlices;
            degree = (360f / numberOfSlices);
            GameObject circle = new GameObject();
            Image slice = circle.AddComponent<Image>();
            slice.sprite = circles[index];

            circle.transform.SetParent(circleBase.transform);
            circle.transform.localPosition = new Vector2(0f, 0f);
            circle.GetComponent<RectTransform>().sizeDelta = circleBase.GetComponent<RectTransform>().sizeDelta;
            circle.transform.localScale = new Vector2(1f, 1f);

            slice.type = Image.Type.Filled;
            slice.fillMethod = Image.FillMethod.Radial360;
            slice.fillAmount = 1f / numberOfSlices;
            circle.transform.rotation = Quaternion.Euler(new Vector3(0, 0, degree * (i)));

            Color c = circle.GetComponent<Image>().color;
            c.a = 0f;
            circle.GetComponent<Image>().color = c;
        }

        //text
        for (int i = 0; i < numberOfSlices; i++)
        {
            float deg = (360f / numberOfSlices);
            float halfDeg = deg / 2;
            GameObject text = Instantiate(wheelText, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, deg * i - halfDeg)));
            text.transform.SetParent(circleBase.transform);
            text.GetComponent<RectTransform>().sizeDelta = circleBase.GetComponent<RectTransform>().sizeDelta;
            text.transform.localPosition = new Vector2(0, 0);
            text.transform.localScale = new Vector2(1, 1);
            int.TryParse(prizes[i], out int pr);
            text.GetComponent<Text>().text = "\n\n" + (Utils.numberFormat(pr));

        }

        if (spin)
        {
            spinClicked();
        }
    }
    void spinClicked()
    {
        btn_spin.interactable = false;
        spinTo();
    }
    public void stopAt(int bonus)
    {
        Invoke("spinForCollect", 3f);
    }
    [System.Obsolete("There is no more collect feature", true)]
    void spinForCollect()
    {
        spinTo(bonus);
    }
    bool spinStarted = false;
    public void spinTo(int amount = 0)
    {
        int randomIndex = UnityEngine.Random.Range(0, prizes.Length);
        int.TryParse(prizes[randomIndex], out amount);

        if (amount == 0)
        {
            disableSound = true;
            spinAround = true;
            InvokeRepeating("rotateArrowFree", 0f, 0.05f);
            return;
        }
        CancelInvoke("rotateArrowFree");


        spinAround = false;

        isCompleted = false;
        totalArrowTime = 0;
        arrowInterval = 0.01f;
        spinStarted = true;
        for (int i = 0; i < prizes.Length; i++)
        {
            if (amount == int.Parse(prizes[i]))
            {
                selected = (prizes.Length - i) % prizes.Length;
            }

        }

        float angle = degree * selected;
        angle = angle - degree / 2;
        angle += 180;
        float turns = angle / 360;
        float totalTurns = turns + 2;
        float totalAngle = totalTurns * 360;



        circleBase.transform.DORotate(new Vector3(0, 0, -totalAngle), 6, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() => completed());


        Invoke("rotateArrow", arrowInterval);
    }
    bool spinAround = false;
    bool disableSound = false;
    void rotateArrowFree()
    {
        Utils.playSound(click);
        float interval = 0.05f;
        arrow.transform.DORotate(new Vector3(0, 0, 20), interval / 2, RotateMode.Fast).SetEase(Ease.OutCubic).OnComplete(
            () =>
            {
                arrow.transform.DORotate(new Vector3(0, 0, 0), interval / 2, RotateMode.Fast).SetEase(Ease.OutCubic);
            });
    }
    private void Update() {
        if (spinAround)
        {
            Vector3 newRotation = circleBase.transform.rotation.eulerAngles;
            newRotation.z -= 10f;
            circleBase.transform.rotation = Quaternion.Euler(newRotation);
        }
    }
    float totalArrowTime = 0f;
    void rotateArrow()
    {
        if (!spinAround)
        {
            totalArrowTime += arrowInterval;
            if (totalArrowTime > 5f)
            {
                highlight.DOFade(1f, 0.5f);
                Utils.playSound(GameManager.Instance.sound_win);
                Debug.Log("time up");
                return;
            }
            arrowInterval += arrowInterval * arrowIntervalIncrease;
        }
        Utils.playSound(click);
        arrow.transform.DORotate(new Vector3(0, 0, 20), arrowInterval / 2, RotateMode.Fast).SetEase(Ease.OutCubic).OnComplete(
            () =>
            {
                arrow.transform.DORotate(new Vector3(0, 0, 0), arrowInterval / 2, RotateMode.Fast).SetEase(Ease.OutCubic);
            });
        if (!isCompleted)
            Invoke("rotateArrow", arrowInterval);
    }
    bool isCompleted = false;
    virtual protected void completed()
    {
        Utils.AddCoins(int.Parse(prizes[selected]));
        isCompleted = true;
        Vars.Instance.lastDailySpinDone = System.DateTime.Now.ToString();
        Invoke("completedComplete", 1f);
        Invoke("removePopup", 3f);
    }
    void removePopup()
    {
        close();
    }
    void completedComplete()
    {
        if (wheelCompleted != null)
            wheelCompleted();
    }
}

public class Popup_WheelRespin : Popup_Wheel
{
}

public class Popup_YouLost : MonoBehaviour
{
    public UnityEngine.UI.Text textObject;
    public UnityEngine.UI.Button btn_replay;
    public UnityEngine.UI.Button btn_exit;

    public void showButtons(bool show)
    {
        btn_replay.gameObject.SetActive(show);
        btn_exit.gameObject.SetActive(show);
    }

    void Start()
    {
        GetComponent<Popup>().show();
    }
    public void close()
    {
        PopupManager.closePops();
    }
}

public class Popup_YouWin : MonoBehaviour
{
    public UnityEngine.UI.Text textObject;
    public UnityEngine.UI.Button btn_replay;
    public UnityEngine.UI.Button btn_exit;

    public void showButtons(bool show)
    {
        btn_replay.gameObject.SetActive(show);
        btn_exit.gameObject.SetActive(show);
    }
    void Start()
    {
        GetComponent<Popup>().show();
    }
    public void close()
    {
        PopupManager.closePops();
    }
}

public class Popup_AssetsDownloading : MonoBehaviour
{
    public Text lbl_progress;

    void Start()
    {
    }

    void Update()
    {

    }

    public void init(bool b = false)
    {
        GetComponent<Popup>().show(b);
    }
    
}
