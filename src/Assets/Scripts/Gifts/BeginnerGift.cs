/*
 * Shows the beginner gift from gift row 8, whatever gift data is passed, and then rewires its Ok
 * button.
 */
using UnityEngine;

public class BeginnerGift : Gift {
    public override Transform Show (GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null) {
        _giftData = DataManager.GiftDatas.GetObject(8);
        Transform _giftObj = base.Show(_giftData, _sucessCallback, _closeCallback);
        for (int i = 0; i < _giftObj.childCount; i++) {
            GameObject go = _giftObj.GetChild(i).gameObject;
            if (go.name.Equals("Ok")) {
                var click = go.GetComponent<UIButton>().onClick;
                // Existing handlers are cleared, so a click only logs the gift IAP and calls
                // OnCanBuyGift.
                click.Clear();
                EventDelegate.Add(click, delegate {
                    CollectInfoManager.Click_GiftIAP(_giftData.TalkingDataID);
                    OnCanBuyGift(_giftData);
                });
            }
        }
        return _giftObj;
    }
}
