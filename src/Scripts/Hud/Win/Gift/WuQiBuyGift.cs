/*
 * Weapon gift variant. It writes the weapon name into Gift1Text before the base Show, then fills
 * the weapon children: a pooled icon updated with the weapon data, the name and attack-type
 * children, and stars. RefreshUI only defers to the base.
 */
using UnityEngine;

public class WuQiBuyGift : Gift
{

	public override Transform Show (GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
	{

		WeaponData weaponData = DataManager.GetBaseWeaponData (_giftData.Gift1ExtraData);
		_giftData.Gift1Text = weaponData.Name;
		Transform gift = base.Show (_giftData, _sucessCallback, _closeCallback);
		for (int i = 0; i < gift.childCount; i++) {
			var o = gift.GetChild (i).gameObject;
			if (o.name.Equals ("Weapon")) {
				Transform giftRoot = o.transform.FindChild ("Root");
				giftRoot.DestroyAllChild ();

				Transform giftShow = PoolManager.Instance.BorrowResource (weaponData.IconPrefab).transform;

				giftRoot.AttachChild (giftShow);
				giftShow.GetComponent<Weapon> ().updateUI (weaponData);

				foreach (var sprite in giftShow.GetComponentsInChildren<UI2DSprite>()) {
					// Each sprite is raised 3 above its own depth, for example from 5 to 8. A
					// fresh icon is borrowed on every Show, so the raise does not add up.
					sprite.depth = sprite.depth + 3;
				}
			} else if (o.name.Equals ("WeaponName")) {
				o.transform.SetChildActive (weaponData.Id.ToString ());
			} else if (o.name.Equals ("AttributeRestraint")) {
				o.transform.SetChildActive (weaponData.AttackType.ToString ());
			} else if (o.name.Equals ("Star")) {
				o.transform.SetChildActiveForStar (weaponData.DefaultStar);
			}
		}

		return gift;
	}

	protected override void RefreshUI( GiftData _giftData = null) {
		base.RefreshUI (_giftData);

	}
}
