/*
 * Renders one SlotData as an item tile. Init activates the child named after the data's Item_Type,
 * then fills that child's Root with a hero or weapon icon and its Amount label with the count.
 * Init, UpdateRoot and UpdateAmount are virtual, so subclasses can replace any step.
 */
using UnityEngine;

public class SimpleItemUI : MonoBehaviour
{
    /// <summary>
    /// 绑定Slot数据
    /// </summary>
    public SlotData slotData;

    #region  

    /// <summary>
    /// Returns the activated type child. If the prefab has no child with that type name, it logs an
    /// error and returns null. Children named Left are left as they are, and children with any
    /// other name are ignored.
    /// </summary>
    public virtual Transform Init(SlotData s)
    {
        slotData = s;

        string slotName = ((Item_Type)slotData.Type).ToString();

        Transform itemRoot = transform.SetChildActive(slotName);

        if (itemRoot == null)
        {
            Debug.LogError(slotName + " is not Exist");
            return null;
        }

        for (int i = 0; i < itemRoot.childCount; i++)
        {
            Transform child = itemRoot.GetChild(i);

            if (child.name.Equals("Root"))
            {
                UpdateRoot(child);
                continue;
            }

            if (child.name.Equals("Left"))
            {
                continue;
            }

            if (child.name.Equals("Amount"))
            {
                UpdateAmount(child);
            }
        }

        return itemRoot;
    }

    public virtual void UpdateRoot(Transform root)
    {
        // Clears Root first, so reusing the tile does not stack icons.
        root.DestroyAllChild();
        // Fragment types resolve their base hero or weapon Id through FragmentUtils and then load
        // the same icon as the whole item. Types not listed leave Root empty.
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                HeroData data = DataManager.GetBaseHeroData(slotData.ExtraData);
                GameObject heroObj = PoolManager.Instance.BorrowResource(data.PrefabHeadPath);
                root.AttachChild(heroObj.transform, true);
                heroObj.transform.localScale = Vector3.one;
                // Raising each sprite's depth by 4 draws the icon above the tile's own widgets.
                foreach (UI2DSprite sprite in heroObj.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                break;
            case Item_Type.CharacterFragment:
                int baseHeroId = FragmentUtils.GetFragmentBaseID(slotData.ExtraData);
                HeroData curData = DataManager.GetBaseHeroData(baseHeroId);
                GameObject curHeroObj = PoolManager.Instance.BorrowResource(curData.PrefabHeadPath);
                root.AttachChild(curHeroObj.transform, true);
                curHeroObj.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in curHeroObj.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                break;
            case Item_Type.Weapon:
                WeaponData curData1 = DataManager.GetBaseWeaponData(slotData.ExtraData);
                GameObject weaponObj = PoolManager.Instance.BorrowResource(curData1.IconPrefab);
                root.AttachChild(weaponObj.transform, true);

                weaponObj.GetComponent<Weapon>().updateUI(curData1);
                foreach (UI2DSprite sprite in weaponObj.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                break;
            case Item_Type.WeaponFragment:
                int baseWeaponId = FragmentUtils.GetFragmentBaseID(slotData.ExtraData);
                WeaponData curFData = DataManager.GetBaseWeaponData(baseWeaponId);
                GameObject curWeaponObj = PoolManager.Instance.BorrowResource(curFData.IconPrefab);
                root.AttachChild(curWeaponObj.transform, true);
                curWeaponObj.GetComponent<Weapon>().updateUI(curFData);
                foreach (UI2DSprite sprite in curWeaponObj.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                break;
            default:
                break;
        }
    }

    public virtual void UpdateAmount(Transform root)
    {
        // Shows the amount with an x prefix, so 5 becomes x5.
        root.GetComponent<UILabel>().text = "x" + slotData.Amount;
    }

    #endregion
}
