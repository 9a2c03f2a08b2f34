/*
 * Shows a feedback form and checks minimum field lengths on send. If they pass, it hands itself to
 * the sendAction delegate; if not, it shows a localized error for three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class Popup_Feedback : MonoBehaviour {

	public InputField inp_name;
	public InputField inp_email;
	public InputField inp_subject;
	public InputField inp_message;
	public Button btn_send;
	public System.Action<Popup_Feedback> sendAction;

	public Text lbl_errorMessage;


    // Use this for initialization
    void Start()
    {
        btn_send.onClick.RemoveAllListeners();
        btn_send.onClick.AddListener(sendClicked);

        lbl_errorMessage.text = string.Empty;
        GetComponent<Popup>().show();
    }

    private void clearError()
    {
        lbl_errorMessage.text = string.Empty;
    }

    private void sendClicked()
    {
        // Name and subject need at least 3 characters, email and message at least 5. A 4-character
        // message therefore fails and schedules clearError after 3 seconds.
        if (inp_name.text.Length < 3 ||
            inp_email.text.Length < 5 ||
            inp_subject.text.Length < 3 ||
            inp_message.text.Length < 5)
        {
            lbl_errorMessage.text = LocalizedString.getText(Lang.Texts.feedbackFailed);
            Invoke("clearError", 3);

        }
        else
        {
            if (sendAction != null)
            {
                sendAction.Invoke(this);
            }
        }
		 
    
	}
}
