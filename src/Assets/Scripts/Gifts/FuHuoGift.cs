/*
 * Fills in the revive gift dialog after the base Gift builds it. The price text uses buydata when
 * it is set and the gift's gem price otherwise. An optional weapon reward is drawn together with
 * its name, and the Ok button shows either a price or a revive caption. Refreshing after a
 * purchase also calls the battle scene's resurrection callback.
 */
using UnityEngine;

public class FuHuoGift : Gift {

    public override Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null) {
        Transform _giftObj = base.Show(_giftData, _sucessCallback, _closeCallback);

        WeaponData weaponData = null;
        // Only gift type 3 carries a weapon, looked up by Gift1ExtraData; otherwise the weapon
        // name label is blank.
        if (_giftData.Gift1Type == 3) {
            weaponData = DataManager.GetBaseWeaponData(_giftData.Gift1ExtraData);
        }

        for (int i = 0; i < _giftObj.childCount; i++) {
            GameObject go = _giftObj.GetChild(i).gameObject;
            if (go.name.Equals("Text1") && _giftData.Text1.Contains("{0}")) {
                float nPrice = buydata == null ? _giftData.PriceGem : buydata.Price;
                go.GetComponent<UILabel>().text = string.Format(_giftData.Text1, nPrice);
            } else if (go.name.Equals("Text5") && buydata != null) {
                go.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, buydata.Price.ToString());
            } else if (go.name.Equals("Text4")) {
                if (BattleScene.Instance.levelData.Type != (int)Level_Type.Level_Endless) {
                    go.GetComponent<UILabel>().text = string.Empty;
                } else {
                    // Endless levels show revives left as 4 minus heroDieTime, e.g. 2 deaths gives
                    // 2/3; other levels blank the label.
                    go.GetComponent<UILabel>().text = string.Format("复活次数{0}/3", 4 - BattleScene.Instance.heroDieTime);
                }
            } else if (go.name.Equals("Weapon")) {
                if (weaponData != null) {
                    go.transform.DestroyAllChild();

                    Transform iconTransform = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
                    go.transform.AttachChild(iconTransform, true);
                    iconTransform.GetComponent<Weapon>().updateUI(weaponData, null);

                    UI2DSprite[] sprites = iconTransform.GetComponentsInChildren<UI2DSprite>();
                    foreach (UI2DSprite sp in sprites) {
                        // Depths are raised by 3 so the weapon icon draws over the dialog.
                        sp.depth = sp.depth + 3;
                    }
                }
            } else if (go.name.Equals("WeaponName")) {
                go.GetComponent<UILabel>().text = weaponData != null ? weaponData.Name : string.Empty;
            } else if (go.name.Equals("Ok")) {
                string boxText = GlobalText.LijiFuHuo;
                string priceText = null;
                // The caption is the buy price when buydata exists, else the revive text.
                if (buydata != null) {
                    priceText = string.Format(GlobalText.BuyPrice, buydata.Price);
                } else {
                    priceText = GlobalText.LijiFuHuo;
                }

                if (go.GetComponent<IOSBuyButton>() != null) {
                    go.GetComponent<IOSBuyButton>().Show(priceText, boxText);
                }
            }
        }

        return _giftObj;
    }

    protected override void RefreshUI (GiftData _giftData = null) {
        if (_giftData != null && BattleScene.Instance != null) {
            // Calls the resurrection callback before the base refresh, but only when gift data is
            // passed and a battle scene exists.
            BattleScene.Instance.CallbackBuyRseurrectionSuccess(null);
        }
        base.RefreshUI(_giftData);
    }
}
