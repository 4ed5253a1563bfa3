/*
 * Opens the gift dialog for this object's giftID when clicked.
 */
using UnityEngine;

public class OpenGift : MonoBehaviour {

    public int giftID;
	
	public virtual void OnClick () {
        GiftControler.Instance.ShowGiftDialogByID(giftID);
    }
}
