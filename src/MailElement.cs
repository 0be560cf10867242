/*
 * Drives one inbox row. SetData fills in the sender's picture and a localized message for a hint
 * gift, a hint request or a GM gift, and Accept answers it. Accepting a GM gift posts straight to
 * the server. Hint gifts and requests first send a Facebook app request back to the sender and
 * post from its callback. A zero status in the server reply runs OnAccepted, which updates counts,
 * plays the gift effect and removes the row.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

public class MailElement : MonoBehaviour {

	public enum MailType {
		HintGift,
		HintAsk,
		GmGift
	}
	public Text txtTitle;
	public Text txtMessage;

    public Text txtButton;
    public Button btnOk;

	public DGPicture picture;

	public GameObject giftEffect;

	private MailType	_mailType;
	private Inbox inbox;
	
	public void SetData( MailType type, Inbox _inbox) {
		_mailType = type;
		inbox = _inbox;

		this.picture.SetPicture(ImageType.UIImage, inbox.fbPicture, null);

		if (type == MailType.HintGift || type == MailType.GmGift) {
			// A value of 3 picks the plural text with the sender's name and 3; a value of 1 or
			// less uses the text without a count.
			if (inbox.value > 1) {
				this.txtMessage.text = string.Format( I2.Loc.LocalizationManager.GetTermTranslation( "Sends_you_hint_multi"), inbox.name, inbox.value);
			} else {
				this.txtMessage.text = string.Format( I2.Loc.LocalizationManager.GetTermTranslation( "Sends_you_hint"), inbox.name);
			}
			this.txtButton.GetComponent<I2.Loc.Localize>().SetTerm( "ACCEPT", null);
		} else if (type == MailType.HintAsk) {
			this.txtMessage.text = string.Format( I2.Loc.LocalizationManager.GetTermTranslation( "Needs_to_get_hint"), inbox.name);
			this.txtButton.GetComponent<I2.Loc.Localize>().SetTerm( "SEND", null);
		}
		// An empty or null title leaves the prefab's title text in place.
		if (string.IsNullOrEmpty( inbox.title) == false) {
			this.txtTitle.text = inbox.title;
		}
	}

	public void	Accept()
	{
		// Without a user record nothing is sent, for any mail type.
		if (Static.Instance.UserData == null)
			return;

		// The request text is built with the current user's name, not the sender's.
		string hintSendMessage = string.Format( I2.Loc.LocalizationManager.GetTermTranslation( "Sends_you_hint"), Static.Instance.UserData.fb_name);
		var paramData = new JSONObject(JSONObject.Type.OBJECT);
		paramData.AddField("userId", Static.Instance.UserData.userId);
		paramData.AddField("inbox_id", inbox.inboxId);

		if (_mailType == MailType.GmGift) {
			var parameters = new WWWForm();
			parameters.AddField("social_packet", DGCipher.EncryptParam(paramData.Print()));
			DGWWW.Instance.POST(Define.ServerUrl + "/social/accept_gm_gift", parameters, (response) => {
				if (response != null) {
					JSONObject responseData = new JSONObject(response.text);
					if (responseData.HasField("result_packet")) {
						var resultPacket = responseData["result_packet"];
						if (resultPacket["status"].n == 0) {
							StartCoroutine(OnAccepted());
						}
					}
				}
			}, 10f);
		} else {
			// The type field tells the shared accept_gift endpoint whether this answers a request
			// or accepts a gift.
			if (_mailType == MailType.HintAsk) {
				paramData.AddField("type", "AcceptAsk");
			} else if (_mailType == MailType.HintGift) {
				paramData.AddField("type", "AcceptGift");
			}

			string[] toFaceIds = new string[] { inbox.fbId };
			// The server post runs inside the request callback once the dialog returns; the result
			// object is not examined.
			Facebook.Unity.FB.AppRequest(hintSendMessage, toFaceIds, null, null, 1000, string.Empty, string.Empty, (result) => {
				var parameters = new WWWForm();
				parameters.AddField("social_packet", DGCipher.EncryptParam(paramData.Print()));
				DGWWW.Instance.POST(Define.ServerUrl + "/social/accept_gift", parameters, (response) => {
					if (response != null) {
						JSONObject responseData = new JSONObject(response.text);
						if (responseData.HasField("result_packet")) {
							var resultPacket = responseData["result_packet"];
							if (resultPacket["status"].n == 0) {
								StartCoroutine(OnAccepted());
							}
						}
					}
				}, 10f);
			});
		}
	}

	IEnumerator	OnAccepted() {
		// Runs only after a zero status, so the inbox count drops once for each accepted mail.
		Static.Instance.inboxCount--;

		// Requests add no hints; gifts add inbox.value and refresh the stage scene's count if one
		// is open.
		if (_mailType == MailType.HintGift || _mailType == MailType.GmGift) {
			DataController.Instance.UpdateHintCount( inbox.value);
			if (Static.Instance.stageScene != null) {
				Static.Instance.stageScene.UpdateHintCount();
			}
		}

		// Disabling the button blocks a second accept during the 1.5 second effect, before the row
		// is destroyed.
		this.btnOk.enabled = false;
		this.giftEffect.SetActive( true);
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
		Destroy( gameObject);
	}

}
