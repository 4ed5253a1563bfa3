/*
 * Shows short reward and notice pop-ups one at a time. ShowItem either displays an item
 * immediately or queues it while another is up. Update counts the display time down in real time,
 * then pulls the next queued entry or closes the dialog. Show does the shared work for every kind:
 * it activates or loads a named child item under OtherTransform, picks the background and sets how
 * long the item stays. The per-kind methods then fill labels and pooled icons, and the Fighting
 * and Upgrade kinds animate a number from its old to its new value.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SimpleDialog : BaseWin
{
    /// <summary>
    /// True while an item is on screen; Update clears it when ShowTimeLeftTemp drops below zero.
    /// </summary>
    bool isShowing;
    float ShowTimeLeftTemp;
    public Transform bg;
    public GameObject Mask;
    public Transform OtherTransform;
    /// <summary>
    /// Pending items, oldest first; ShowItem keeps at most three here.
    /// </summary>
    public List<SlotData> showQueue;

    void Awake()
    {
        isShowing = false;
        ShowTimeLeftTemp = 0;
        showQueue = new List<SlotData>();
    }

    void Update()
    {
        if (isShowing)
        {
            // RealTime.deltaTime is used so the display still expires when the game's time scale
            // is 0.
            ShowTimeLeftTemp -= RealTime.deltaTime;
            if (ShowTimeLeftTemp < 0)
            {
                isShowing = false;
            }
        }
        else
        {
            // Once the current item expires, the next queued item is shown; with nothing left, the
            // dialog closes itself, so a dialog left idle for a frame closes.
            if (showQueue.Count != 0)
            {
                SlotData tmp1 = showQueue[0];
                showQueue.Remove(tmp1);
                // Queued entries reuse SlotData: Type holds the Item_Type, ExtraData the id or old
                // value, and Amount the count or new value.
                ShowItem((Item_Type)tmp1.Type, tmp1.ExtraData, tmp1.Amount);
            }
            else
            {
                CloseOwn();
            }
        }
    }
    
    /// <summary>
    /// Common setup for every display kind. The 'other' argument names both the child under
    /// OtherTransform and the prefab under Hud/SimpleDialogItem/ that is borrowed when no such
    /// child exists yet, so each kind is loaded once and then reused. The Fighting kind has no
    /// mask, and Fighting and Upgrade skip the enable tween. The parameter shadows the field, hence
    /// this.ShowTimeLeftTemp; the default is 1 second.
    /// </summary>
    Transform Show(string other, string bgName = "Simple", float ShowTimeLeftTemp = 1)
    {
        Mask.SetActive(!other.Equals("Fighting"));
        if (other.Equals("Fighting") || other.Equals("Upgrade"))
        {
        }
        else
        {
            GetComponent<PlayAllTweenerWhenEnable>().Play(3);
        }
        Transform tmp = OtherTransform.SetChildActive(other);
        if (tmp == null)
        {
            tmp = PoolManager.Instance.BorrowResource("Hud/SimpleDialogItem/" + other).transform;
            OtherTransform.AttachChild(tmp);
        }
        this.ShowTimeLeftTemp = ShowTimeLeftTemp;
        isShowing = true;
        // Recentres the dialog on every display.
        transform.localPosition = Vector3.zero;
        bg.SetChildActive(bgName);
        return tmp;
    }

    void ShowGold(int size)
    {
        Transform tmp = null;
        tmp = Show("Gold");
        tmp.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowGem(int size)
    {
        Transform tmp = null;
        tmp = Show("Gem");
        tmp.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowLottery(int size)
    {
        Transform tmp = Show("Lottery");
        tmp.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowEndlessGold(int size)
    {
        Transform tmp = null;
        tmp = Show("EndLessGold");
        tmp.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowCharacterFragment(int size,int FragmentID)
    {
        Transform tmp = null;
        tmp = Show("CharacterFragment");
        tmp.GetComponent<UILabel>().text = "x" + size;

        // Only the child named Root is rebuilt: it is emptied and given the head prefab of the
        // hero the fragment belongs to.
        for (int i = 0; i < tmp.childCount; i++)
        {
            Transform t = tmp.GetChild(i);
            if (t.name.Equals("Root"))
            {
                t.DestroyAllChild();
                HeroData itemHD = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(FragmentID));

                Transform m_HeroItem = PoolManager.Instance.BorrowResource(itemHD.PrefabHeadPath).transform;
                       
                t.AttachChild(m_HeroItem);
                UI2DSprite[] allps = t.GetComponentsInChildren<UI2DSprite>();
                // Raising every sprite's depth by 4 draws the borrowed icon above widgets at lower
                // depth, since higher NGUI depth renders on top.
                foreach (UI2DSprite p in allps)
                {
                    p.depth += 4;
                }
            }
        }
    }

    void ShowWeaponFragment(int size, int FragmentID)
    {
        Transform tmp = null;
        tmp = Show("WeaponFragment");
        tmp.GetComponent<UILabel>().text = "x" + size;
        // Children are matched by name: Root gets the weapon icon, Which activates the child named
        // after the fragment's part number, and BujianText shows the fragment name followed by
        // that number.
        for (int i = 0; i < tmp.childCount; i++)
        {
            Transform t = tmp.GetChild(i);
            if (t.name.Equals("Root"))
            {
                t.DestroyAllChild();
                WeaponData itemHD = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(FragmentID));
                Transform weapon_Item = PoolManager.Instance.BorrowResource(itemHD.IconPrefab).transform;

                t.AttachChild(weapon_Item);
                Weapon weapon = weapon_Item.GetComponent<Weapon>();
                weapon.updateUI(itemHD);
            }
            else if (t.name.Equals("Which"))
            {
                t.SetChildActive(FragmentUtils.GetWhichFragment(FragmentID).ToString());
            }
            else if (t.name.Equals("BujianText"))
            {
                t.GetComponent<UILabel>().text=GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(FragmentID);
            }
        }
    }

    void ShowCharacter(int size ,int heroID)
    {
        // Characters and weapons stay up for 2.5 seconds and pass an empty background name.
        Transform tmp= Show("Character",string.Empty,2.5f);
        HeroData data = DataManager.GetBaseHeroData(heroID);
        for (int i = 0; i < tmp.childCount; i++)
        {
            Transform t = tmp.GetChild(i);
            if (t.name.Equals("HeroRoot"))
            {
                t.DestroyAllChild();
                Transform m_HeroItem = PoolManager.Instance.BorrowResource(DataManager.GetBaseHeroData(heroID).PrefabShopIconPath).transform;
                
                t.AttachChild(m_HeroItem);
                UI2DSprite[] allps = t.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite p in allps)
                {
                    p.depth += 4;
                }
            }
            else if(t.name.Equals("Name"))
            {
                t.GetComponent<UILabel>().text = data.Name;
            }
            else if(t.name.Equals("Fighting_Text"))
            {
                t.GetComponent<UILabel>().text = HeroControler.Instance.GetCurFinalOverall(data).ToString();
            }
            else if (t.name.Equals("Star"))
            {
                // The star row shows the hero's current highest star id, mapped through
                // Util.GetWeaponHeroLevelID.
                int level = Util.GetCurMaxStarID(false, data.Id);
                level = Util.GetWeaponHeroLevelID(level);
                t.SetChildActiveForStar(level);
            }
        }
    }    

    void ShowWeapon(int size, int weaponID)
    {
        Transform tmp = Show("Weapon", string.Empty, 2.5f);
        // Toggling the item off and on re-fires OnDisable and OnEnable on its components,
        // restarting them when the pooled item is reused.
        tmp.gameObject.SetActive(false);
        tmp.gameObject.SetActive(true);

        WeaponData data = DataManager.GetBaseWeaponData(weaponID);

        for (int i = 0; i < tmp.childCount; i++)
        {
            Transform t = tmp.GetChild(i);
            if (t.name.Equals("WeaponRoot"))
            {
                t.DestroyAllChild();
                Transform weapon_Item = PoolManager.Instance.BorrowResource(data.IconPrefab).transform;

                t.AttachChild(weapon_Item);
                Weapon weapon = weapon_Item.GetComponent<Weapon>();

                weapon.updateUI(data);
                UI2DSprite[] allps = t.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite p in allps)
                {
                    p.depth += 4;
                }
            }
            else if (t.name.Equals("WeaponName"))
            {
                t.GetComponent<UILabel>().text = data.Name;
            }
            else if (t.name.Equals("Star"))
            {
                // Weapons use the same star lookup with the weapon flag set.
                int level = Util.GetCurMaxStarID(true, weaponID);
                level = Util.GetWeaponHeroLevelID(level);
                t.SetChildActiveForStar(level);
            }
            else if (t.name.Equals("AttributeRestraint"))
            {
                // Activates the child named after the weapon's attack type.
                t.transform.SetChildActive(data.AttackType.ToString());
            }
            else if (t.name.Equals("Fighting_Text"))
            {
                t.GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalOveall(data.Id, true).ToString();
            }
        }
    }

    /// <summary>
    /// old is the previously shown total and newFighting the new one; FightingControler passes them
    /// as ExtraData and Num.
    /// </summary>
    void ShowFighting(int old, int newFighting)
    {
        // The label lives under a nested Fighting child of the item.
        Transform tmp = Show("Fighting",string.Empty, 1.6666f).Find("Fighting");
        tmp.gameObject.SetActive(false);
        tmp.gameObject.SetActive(true);
        for (int i = 0; i < tmp.childCount; i++)
        {
            Transform t = tmp.GetChild(i);
            if (t.name.Equals("Text"))
            {
                // With a time scale of 0, the animation's WaitForSeconds would not finish, so the
                // final value is written at once.
                if (TimeManager.GetTimeScale() == 0)
                {
                    t.GetComponent<UILabel>().text = (newFighting).ToString();
                    continue;
                }
                t.GetComponent<UILabel>().text = old.ToString();
                StartCoroutine(AddTextNumFighting(t.GetComponent<UILabel>(), old, newFighting, 0.6f));
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s, then interpolates linearly and plays a sound each step; going from 1500 to 1600
    /// over 0.6 s, the label reads 1550 at 0.3 s. The final line writes the exact new value because
    /// the last step can stop short of it.
    /// </summary>
    IEnumerator AddTextNumFighting(UILabel label, float oldText, float newText, float duration = 0.2f)
    {
        yield return new WaitForSeconds(0.2f);
        float time = 0;
        while (time < duration)
        {
            AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f);
            label.text = ((int)(oldText + (newText - oldText) * time / duration)).ToString();
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
        }
        label.text = newText.ToString();
    }

    /// <summary>
    /// Same pattern as ShowFighting without the initial delay or per-step sound, with the level-up
    /// sound and a 2.5 s display.
    /// </summary>
    void ShowUpgrade(int old, int newUpgrade)
    {
        Transform tmp = Show("Upgrade",string.Empty, 2.5f);
        AudioManager.PlaySound(AudioManager.LevelUpFilePath, 0.1f);
        tmp.gameObject.SetActive(false);
        tmp.gameObject.SetActive(true);
        tmp.GetComponentInChildren<UILabel>().text = old.ToString();
        if (TimeManager.GetTimeScale() == 0)
        {
            tmp.GetComponentInChildren<UILabel>().text = newUpgrade.ToString();
            return;
        }
        tmp.GetComponentInChildren<UILabel>().text = old.ToString();
        StartCoroutine(AddTextNum(tmp.GetComponentInChildren<UILabel>(), old, newUpgrade, 0.6f));
    }

    /// <summary>
    /// Linear count-up from oldText to newText over duration; the last line sets the exact target
    /// because truncation can leave the final step below it.
    /// </summary>
    IEnumerator AddTextNum(UILabel label, float oldText, float newText, float duration = 0.2f)
    {
        float time = 0;
        while (time < duration)
        {
            label.text = ((int)(oldText + (newText - oldText) * time / duration)).ToString();
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
        }
        label.text = newText.ToString();
    }

    public void ShowTips(string tips)
    {
        Transform tmp = Show("Text");
        tmp.GetComponentInChildren<UILabel>().text = tips;
    }
    
    /// <summary>
    /// Entry point for callers. While another item is showing, the request is queued; if three are
    /// already waiting the oldest is dropped first, so the three newest remain. Fighting and
    /// Upgrade read ExtraData as the old value and Num as the new; the other kinds use Num as the
    /// amount and ExtraData as the id. A type with no case shows nothing, and the next Update
    /// closes the dialog if nothing is queued.
    /// </summary>
    public void ShowItem(Item_Type type, int ExtraData, int Num)
    {
        if (gameObject == null)
        {
            return;
        }
        if (isShowing)
        {
            if (showQueue.Count > 2)
            {
                showQueue.RemoveAt(0);
            }
            SlotData tmp = new SlotData();
            tmp.Type = (int)type;
            tmp.ExtraData = ExtraData;
            tmp.Amount = Num;
            showQueue.Add(tmp);
            return;
        }
        switch (type)
        {
            case Item_Type.Gold:
                ShowGold(Num);
                break;

            case Item_Type.Gem:
                ShowGem(Num);
                break;

            case Item_Type.WeaponFragment:
                ShowWeaponFragment(Num, ExtraData);
                break;

            case Item_Type.CharacterFragment:
                ShowCharacterFragment(Num, ExtraData);
                break;

            case Item_Type.Character:
                ShowCharacter(Num, ExtraData);
                break;

            case Item_Type.Weapon:
                ShowWeapon(Num, ExtraData);
                break;

            case Item_Type.Fighting:
                ShowFighting(ExtraData, Num);
                break;

            case Item_Type.Upgrade:
                ShowUpgrade(ExtraData, Num);
                break;

			case Item_Type.Lottery:
				ShowLottery(Num);
				break;

			case Item_Type.EndlessGold:
				ShowEndlessGold(Num);
				break;
        }
    }

    /// <summary>
    /// Resets the item area through SetChildActive with an empty name and reactivates the
    /// background root before the base close.
    /// </summary>
    public override void CloseOwn()
    {
        OtherTransform.SetChildActive(string.Empty);
        bg.gameObject.SetActive(true);
        base.CloseOwn();
    }
}
