/*
 * Builds reward-slot visuals from SlotData. ItemUIData copies a slot's values and, in InitUI,
 * clones a template, picks the child for the item type, writes the amount and attaches a pooled
 * icon. ItemUIShow is a component that activates the quality marker and the child for the slot
 * type, then updates that child's "Root", "Left" and "Amount" children by name. Hero icons use a
 * head prefab and weapon icons use the weapon icon prefab updated through Weapon.updateUI.
 * Fragment slots first convert ExtraData to a base ID through FragmentUtils.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemUIData
{
	public Item_Type Type;
	public int ExtraData;
    public string Name;
    public int LeftNum;
    public int Num;
	public int Quality;
	public float Probability;
	public string Text;

    /// <summary>
    /// SlotData.Amount is stored as Num. Text stays at its default.
    /// </summary>
    public ItemUIData(SlotData s)
    {
        Type = (Item_Type)s.Type;
        ExtraData = s.ExtraData;
        Name = s.Name;
        LeftNum = s.LeftNum;
        Num = s.Amount;
        Probability = s.Probability;
        Quality = s.Quality;
    }

    /// <summary>
    /// Name and LeftNum keep their defaults with this constructor, so they read null and 0
    /// afterwards.
    /// </summary>
    public ItemUIData(Item_Type type, int extraData, int num, int quality, float probability,  string text)
	{
		this.Type = type;
		this.ExtraData = extraData;
		this.Num = num;
		this.Quality = quality;
		this.Probability = probability;
	}

    /// <summary>
    /// Clones the template under parent at a vertical offset. For example, pos -120 places the item
    /// 120 units below the parent's origin. Scale is reset to one after reparenting.
    /// </summary>
    public virtual Transform InitUI(Transform item_Transform, Transform parent, int pos)
    {
        Transform _item_Transform = GameObject.Instantiate(item_Transform) as Transform;
        _item_Transform.parent = parent;
        _item_Transform.localPosition = new Vector3(0f, pos, 0f);
        _item_Transform.localScale = Vector3.one;
        UILabel _label = null;
        string go = string.Empty;
        // Maps the item type to a child name. An unknown type logs a warning and falls back to the
        // gold slot so a slot is still shown.
        switch (Type)
        {
            case Item_Type.Gold:
                go = "SlotGold";
                break;
            case Item_Type.Gem:
                go = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                go = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                go = "SlotWeaponFragment";
                break;
            case Item_Type.Character:
                go = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                go = "SlotWeapon";
                break;
            case Item_Type.Entity:
                go = "SlotEntity";
                break;
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                go = "SlotGold";
                break;
            
        }
        Transform _childReword = _item_Transform.SetChildActive(go);
        _label = _childReword.GetComponent<UILabel>();
        // The amount is written only when the activated child carries a UILabel, as "x" plus Num,
        // so 5 shows "x5".
        if (_label != null)
        {
            _label.text = "x" + Num;
        }
        // The second switch fills the child's "Root" with the icon that matches the type. Gold and
        // Gem get no icon.
        switch (Type)
        {
            case Item_Type.CharacterFragment:
                // Fragment ExtraData is not a hero ID itself. GetFragmentBaseID turns it into the
                // base ID used to look up the hero.
                int fragIndex = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroData = DataManager.GetBaseHeroData(fragIndex);
                GameObject icon = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                _childReword.FindChild("Root").AttachChild(icon.transform, true);
                icon.transform.localScale = Vector3.one;
                foreach (UI2DSprite _m in icon.GetComponentsInChildren<UI2DSprite>())
                {
                    // Icon sprites are raised 4 depth levels so they draw above the slot frame.
                    _m.depth += 4;
                }
                break;
            case Item_Type.WeaponFragment:
                int weaponFragIndex = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponFragData = DataManager.GetBaseWeaponData(weaponFragIndex);
                GameObject weaponFragIntefrace = PoolManager.Instance.BorrowResource(weaponFragData.IconPrefab);
                _childReword.FindChild("Root").AttachChild(weaponFragIntefrace.transform, true);
                weaponFragIntefrace.GetComponent<Weapon>().updateUI(weaponFragData, null);
                foreach (UI2DSprite _m in weaponFragIntefrace.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                // "Which" is optional. When present, it activates the child named after the
                // fragment's GetWhichFragment value.
                Transform childWhich = _childReword.FindChild("Which");
                if(childWhich != null)
                {
                    childWhich.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                }
                break;
            case Item_Type.Character:
                HeroData reward_Data = DataManager.GetBaseHeroData(ExtraData);
                GameObject reward_Interface = PoolManager.Instance.BorrowResource(reward_Data.PrefabHeadPath);
                _childReword.FindChild("Root").AttachChild(reward_Interface.transform, true);
                reward_Interface.transform.localScale = Vector3.one;
                foreach (UI2DSprite _m in reward_Interface.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            case Item_Type.Weapon:
                WeaponData weapon_Data = DataManager.GetBaseWeaponData(ExtraData);
                GameObject weapon_Interface = PoolManager.Instance.BorrowResource(weapon_Data.IconPrefab);
                _childReword.FindChild("Root").AttachChild(weapon_Interface.transform, true);
                weapon_Interface.GetComponent<Weapon>().updateUI(weapon_Data, null);
                foreach (UI2DSprite _m in weapon_Interface.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            // Entity items use no pooled icon. ExtraData picks a prebuilt child under "Root", and
            // "Left" shows LeftNum.
            case Item_Type.Entity:
                _childReword.FindChild("Root").SetChildActive(ExtraData.ToString());
                _childReword.FindChild("Left").GetComponent<UILabel>().text = LeftNum.ToString();
                break;
            default:
                break;
        }
       
        return _item_Transform;
	}
	public override string ToString()
	{
		// The Id slot of the string is always empty.
		return string.Format("[Item: Id={0}, Type={1}, ExtraData={2}, Amount={3}, Probability={4}]",string.Empty,Type,ExtraData,Num,Probability);
	}
	

}

/// <summary>
/// Component form of a reward slot. Its public methods are virtual so subclasses can change how
/// each part is filled.
/// </summary>
public class ItemUIShow : MonoBehaviour
{
    public Transform quality;
    public Transform root;
    public SlotData slotData;

    /// <summary>
    /// Returns the activated type child, or null when the root has no child named after the numeric
    /// Type value.
    /// </summary>
    public virtual Transform Init(SlotData s)
    {
        slotData = s;
        if (quality != null)
        {
            // The quality marker is optional. Its child is chosen by the quality number, for
            // example "3" for quality 3.
            quality.SetChildActive(s.Quality.ToString());
        }
        
        Transform item = root.SetChildActive(slotData.Type.ToString());
        if (item == null)
        {
            Debug.LogError(slotData.Type + " is not Exist");
            return null;
        }
        // Only children named exactly "Root", "Left" or "Amount" are updated. Any other child is
        // left as it is.
        for (int i = 0; i < item.childCount; i++)
        {
            Transform it = item.GetChild(i);
            if (it.name.Equals("Root"))
            {
                UpdateRoot(it);
            }
            else if (it.name.Equals("Left"))
            {
                UpdateLeft(it);
            }
            else if (it.name.Equals("Amount"))
            {
                UpdateAmount(it);
            }
        }
        return item;
    }

    public virtual void UpdateRoot(Transform root)
    {
        // Entity slots keep their children because they toggle prebuilt children. Every other type
        // clears Root before a new pooled icon is attached.
        if (slotData.Type != (int)Item_Type.Entity)
        {
            root.DestroyAllChild();
        }
        
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                HeroData reward_Data = DataManager.GetBaseHeroData(slotData.ExtraData);
                GameObject reward_Interface = PoolManager.Instance.BorrowResource(reward_Data.PrefabHeadPath);
                root.AttachChild(reward_Interface.transform, true);  // 为了里层icon的层级判断，
                reward_Interface.transform.localScale = Vector3.one;
                foreach (UI2DSprite _m in reward_Interface.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            case Item_Type.CharacterFragment:
                // ExtraData is first turned into a base hero ID, as in ItemUIData.InitUI.
                int fragIndex = FragmentUtils.GetFragmentBaseID(slotData.ExtraData);
                HeroData heroData = DataManager.GetBaseHeroData(fragIndex);
                GameObject icon = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                root.AttachChild(icon.transform, true);
                icon.transform.localScale = Vector3.one;
                foreach (UI2DSprite _m in icon.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            case Item_Type.Weapon:
                WeaponData weapon_Data = DataManager.GetBaseWeaponData(slotData.ExtraData);
                GameObject weapon_Interface = PoolManager.Instance.BorrowResource(weapon_Data.IconPrefab);                
                root.AttachChild(weapon_Interface.transform, true);
                weapon_Interface.GetComponent<Weapon>().updateUI(weapon_Data, null);
                foreach (UI2DSprite _m in weapon_Interface.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            case Item_Type.WeaponFragment:
                int weaponFragIndex = FragmentUtils.GetFragmentBaseID(slotData.ExtraData);
                WeaponData weaponFragData = DataManager.GetBaseWeaponData(weaponFragIndex);
                GameObject weaponFragIntefrace = PoolManager.Instance.BorrowResource(weaponFragData.IconPrefab);
                root.AttachChild(weaponFragIntefrace.transform, true);
                weaponFragIntefrace.GetComponent<Weapon>().updateUI(weaponFragData, null);
                foreach (UI2DSprite _m in weaponFragIntefrace.GetComponentsInChildren<UI2DSprite>())
                {
                    _m.depth += 4;
                }
                break;
            case Item_Type.Entity:
                // Activates the prebuilt child whose name is ExtraData.
                root.SetChildActive(slotData.ExtraData.ToString());
                break;
            default:
                break;
        }
    }

    public virtual void UpdateAmount(Transform root)
    {
        // Shows the amount with an "x" prefix, for example "x10".
        root.GetComponent<UILabel>().text = "x" + slotData.Amount;
    }

    public virtual void UpdateLeft(Transform root)
    {
        root.GetComponent<UILabel>().text = slotData.LeftNum.ToString();
    }
}
