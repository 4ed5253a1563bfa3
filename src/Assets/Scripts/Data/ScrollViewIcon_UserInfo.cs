/*
 * Shows a slot icon for a character or weapon. Init builds the base root, then looks for children
 * named "Level" and "AttributeRestraint" and fills them from the inherited slotData. UpdateRoot
 * puts a pooled hero icon under the root for characters and hands every other type to the base
 * class.
 */
using System;
using Broadcast;
using LitJson;
using UnityEngine;
public class ScrollViewIcon_UserInfo : ItemUIShow
{
    /// <summary>
    /// 如果根目录上的数据信息修改，请在此处重写
    /// </summary>
    /// <param name="s"></param>
    public override Transform Init(SlotData s)
    {
        Transform root = base.Init(s);
        // Children are matched by exact name only; any other child keeps whatever the base Init
        // gave it.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform trans = root.GetChild(i);
            if (trans.name.Equals("Level"))
            {
                UpdateLevel(trans.GetComponent<UILabel>());
            }
            else if (trans.name.Equals("AttributeRestraint"))
            {
                WeaponData weaponData = DataManager.GetBaseWeaponData(slotData.ExtraData);
                // Turns on the child whose name matches the weapon's AttackType enum name.
                trans.transform.SetChildActive(weaponData.AttackType.ToString());
            }
        }
        return root;
    }
    public void UpdateLevel(UILabel level)
    {
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                // Characters pass false and weapons pass true to Util.GetCurrMaxID; any other item
                // type leaves the label text unchanged.
                level.text = Util.GetLevel(Util.GetCurrMaxID(false,slotData.ExtraData)).ToString();
                break;
            case Item_Type.Weapon:
                level.text = Util.GetLevel(Util.GetCurrMaxID(true, slotData.ExtraData)).ToString();
                break;
        }
    }

    public override void UpdateRoot(Transform root)
    {
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                HeroData heroData = DataManager.GetBaseHeroData(slotData.ExtraData);

                GameObject heroIcon = PoolManager.Instance.BorrowResource(heroData.PrefabSlotIconPath);
                root.AttachChild(heroIcon.transform);
                // Scale is set to one after attaching, whatever scale the pooled object had.
                heroIcon.transform.localScale = Vector3.one;

                foreach (UI2DSprite ui in heroIcon.GetComponentsInChildren<UI2DSprite>())
                {
                    // Each sprite's depth goes up by 4, so the hero icon draws above sprites with
                    // lower depth.
                    ui.depth += 4;
                }

                break;
            default:
                base.UpdateRoot(root);
                break;
        }
    }


}
