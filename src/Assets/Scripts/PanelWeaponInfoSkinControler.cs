/*
 * Fills the gold skin preview for a weapon and shows its VIP state. InitSkin_Weapon rebuilds the
 * preview from the pool, switches it to the skin, and prefixes a fixed label to the name. It then
 * shows either the remaining days or the buy button, based on the Vip_WeaponBuff entry for the
 * weapon equip slot. Buy opens the VIP screen.
 */
using UnityEngine;

public class PanelWeaponInfoSkinControler : MonoBehaviour
{
    public UILabel weaponName;
    public Transform weaponRoot;
    public UILabel leftDay;
    public GameObject have;
    public GameObject buy;

    public void InitSkin_Weapon(WeaponData weaponData)
    {
        if (!string.IsNullOrEmpty(weaponData.IconPrefab))
        {
            weaponRoot.DestroyAllChild();
            GameObject go = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
            Transform trans = go.transform;
            weaponRoot.AttachChild(trans);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;

            Weapon_Hero hero = trans.GetComponent<Weapon_Hero>();
            if (hero != null)
            {
                hero.updateUI(weaponData, null);
                hero.ShowSkin((int)EquipType.Weapon);
            }
            foreach (var widget in trans.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises each preview sprite's depth by 3, for example from 5 to 8, so the sprites
                // sort after widgets at lower depths.
                widget.depth += 3;
            }
            weaponName.text = "黄金" + weaponData.Name;
        }

        int time = 0;
        // TryGetValue leaves time at 0 when the slot has no entry, so a missing entry counts as
        // not owned.
        GameRunningData.Instance.Vip_WeaponBuff.TryGetValue((int)EquipType.Weapon, out time);
        if (time > 0)
        {
            have.SetActive(true);
            buy.SetActive(false);
            leftDay.text = string.Format(GlobalText.VIPLeft, time);
        }
        else
        {
            have.SetActive(false);
            buy.SetActive(true);
        }
    }

    public void Buy()
    {
        GameUIControler.m_pIns.InvokeOpenVIP();
    }
}
