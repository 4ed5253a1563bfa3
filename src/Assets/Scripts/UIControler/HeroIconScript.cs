/*
 * Drives one hero card in a horizontal hero list whose behaviour depends on the hosting panel.
 * InitData reads the panel type into mFlag, builds the pooled icon and positions the card. It
 * shows level and power for an owned hero or fragment progress otherwise, then refreshes stars,
 * name, prompt and equip button. Every enabled card listens for HERO_CHANGE_SUCCESS, so an equip
 * change broadcast by one card makes all of them recompute their button through RefreshEquip. The
 * prompt also follows the gold refresh broadcast.
 */
using Broadcast;
using System.Linq;
using UnityEngine;

public class HeroIconScript : MonoBehaviour
{
    /// <summary>
    /// Card index within the list; it sets the x position and the scroll targets.
    /// </summary>
    public int mId;//index
    public Transform heroIcon;
    public Transform currStar;
    public UILabel heroName;
    public UILabel heroFighting;
    public UILabel heroLevel;
    public GameObject lockIcon;
    public GameObject prompt;
    public GameObject Equip;
    public UILabel fragmentCount;
    public UISlider uislider;
    public Transform mButton;

    public HeroData mCharacterData;
    public int heroID;

    /// <summary>
    /// Set at the end of InitData; OnEnable refreshes the prompt only after that, because
    /// RefreshPrompt reads mCharacterData.
    /// </summary>
    private bool mInitFlag = false;

    /// <summary>
    /// True when this hero is the current battle hero or an equipped partner; it decides between
    /// equip and unequip in the click handlers.
    /// </summary>
    private bool mEquip = false;

    /// <summary>
    /// The switch in InitData changes this only for the three listed panel types; any other panel
    /// keeps the current value.
    /// </summary>
    public HeroIconScriptPanelFlag mFlag = HeroIconScriptPanelFlag.PanelChangeHero;

    public void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);
        if (mInitFlag)
        {
            RefreshPrompt();
        }
    }

    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);
    }

    public void InitData(int id, HeroData characterData)
    {
        switch (HudManager.Instance.GetCurrHud(gameObject).HudType)
        {
            case HudType.PanelChangeHero:
                mFlag = HeroIconScriptPanelFlag.PanelChangeHero;
                break;
            case HudType.PanelHero:
                mFlag = HeroIconScriptPanelFlag.PanelHero;
                break;
            case HudType.PanelGetHero:
                mFlag = HeroIconScriptPanelFlag.PanelGetHero;
                break;
        }

        mCharacterData = characterData;

        mId = id;
        heroID = characterData.Id;
        // Clears the previous icon so a reused card holds only one.
        heroIcon.DestroyAllChild();
        Transform newitem = null;
        if (!string.IsNullOrEmpty(mCharacterData.PrefabShopIconPath))
        {
            newitem = PoolManager.Instance.BorrowResource(mCharacterData.PrefabShopIconPath).transform;
            heroIcon.AttachChild(newitem);
            newitem.localPosition = Vector3.zero;

            foreach (UI2DSprite ui in newitem.GetComponentsInChildren<UI2DSprite>())
            {
                // Lifts the icon's sprites by 2 depth levels to draw over the card's lower
                // widgets.
                ui.depth += 2;
            }
        }
        bool isHave = Util.IsHaveHero(heroID);
        // Default 40-unit offset; only owned heroes on the hero panel sit at 0.
        float useX = 40f;
        if (HudManager.Instance.GetCurrHud(gameObject).HudType == HudType.PanelHero)
        {
            if (isHave)
            {
                //用于左右平滑得
                useX = 0;
            }
            lockIcon.SetActive(!isHave);
        }
        else
        {
            lockIcon.SetActive(false);
        }

        // Cards are 160 units apart: id 2 gives x 320 for an owned hero on the hero panel and 360
        // otherwise.
        transform.localPosition = new Vector3(160 * id + useX, 0, 0);

        int fragment = FragmentUtils.GetHeroFragment(mCharacterData.Id);

        if (isHave)
        {
            heroLevel.gameObject.SetActive(true);
            heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false,heroID)).ToString();
            heroFighting.gameObject.SetActive(true);
            heroFighting.text = HeroControler.Instance.GetCurFinalOverall(characterData).ToString();
            uislider.gameObject.SetActive(false);
        }
        else
        {
            heroLevel.gameObject.SetActive(false);
            heroFighting.gameObject.SetActive(false);
            uislider.gameObject.SetActive(true);
            fragmentCount.text = string.Format(GlobalText.LevelText, fragment.ToString(), mCharacterData.FragmentTotal);
            // Fraction of fragments collected, e.g. 15 of 30 gives 0.5.
            uislider.value =(float)fragment / (float)mCharacterData.FragmentTotal ;
        }

        int currStarLevelId = Util.GetCurMaxStarID(false,heroID);
        // The max star id is converted by GetWeaponHeroLevelID before the star children are
        // chosen.
        currStarLevelId = Util.GetWeaponHeroLevelID(currStarLevelId);
        TransformExtension.SetChildActiveForStar(currStar, currStarLevelId);

        heroName.text = characterData.Name;
        RefreshPrompt();
        RefreshEquip();
        mInitFlag = true;
    }

    /// <summary>
    /// The int argument from the HERO_CHANGE_SUCCESS broadcast is not read; the button state is
    /// recomputed from ownership and type alone.
    /// </summary>
    public void RefreshEquip(int iD = -1)
    {
        mEquip = false;
        if (!Util.IsHaveHero(heroID))
        {
            // Unowned heroes show the "HQ" child whatever their type.
            mButton.SetChildActive("HQ");
        }
        else if(mCharacterData.Type==(int)CharacterType.ZhuJue)
        {
            // A lead character counts as equipped when GetOriginalIDEqual matches it with the
            // battle hero's id.
            if (Util.GetOriginalIDEqual(GameRunningData.Instance.BattleHero.HeroId, heroID))
            {
                mButton.SetChildActive("YCZ");
                mEquip = true;
            }
            else
            {
                mButton.SetChildActive("CZ");
            }
        }
        else if (mCharacterData.Type == (int)CharacterType.HuoBan)
        {
            if (PartnerControler.Instance.GetPartnerEquip(heroID))
            {
                mButton.SetChildActive("QXCZ");
                mEquip = true;
            }
            else
            {
                mButton.SetChildActive("CZ");
            }
        }
        // The button is visible only on the hero panel, though mEquip is set in every mode.
        mButton.gameObject.SetActive(mFlag == HeroIconScriptPanelFlag.PanelHero);
    }

    public void OnClick()
    {
        // Clicks do nothing on the get-hero panel.
        if (mFlag == HeroIconScriptPanelFlag.PanelGetHero) return;

        // Reloads base data from heroID when InitData has not supplied it.
        if (mCharacterData == null)
        {
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        }

        // An unowned hero opens the get-hero panel instead of being selected.
        if (!Util.IsHaveHero(heroID))
        {
            ((PanelGetHeroControler)(HudManager.Instance.OpenHud(HudType.PanelGetHero).BaseWin)).InitUI(mCharacterData);
            return;
        }

        // On the hero panel, this card's index is stored on the selection panel before the info
        // panel opens for this hero.
        if (mFlag == HeroIconScriptPanelFlag.PanelHero)
        {
            ((PanelHeroSelControler)(HudManager.Instance.GetHud(HudType.PanelHero).BaseWin)).currId = mId;
            ((PanelHeroInfoControler)(HudManager.Instance.OpenHud(HudType.PanelHeroInfo, true, HudType.PanelHero).BaseWin)).InitUI(mCharacterData);
        }
        else if (mFlag == HeroIconScriptPanelFlag.PanelChangeHero)
        {
            // On the change panel an already equipped hero skips the broadcast, and the panel
            // closes either way.
            if (!mEquip)
            {
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
            }
            HudManager.Instance.GetHud(HudType.PanelChangeHero).BaseWin.CloseOwn();
        }
    }

    public void OnButtonClick()
    {
        if (mCharacterData == null)
        {
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        }

        if (!Util.IsHaveHero(heroID))
        {
            ((PanelGetHeroControler)(HudManager.Instance.OpenHud(HudType.PanelGetHero).BaseWin)).InitUI(mCharacterData);
            return;
        }

        // An unequipped hero is equipped and an equipped one is released; both paths end with
        // HERO_CHANGE_SUCCESS so every card recomputes its button.
        if (!mEquip)
        {
            if (mCharacterData.Type == (int)CharacterType.ZhuJue)
            {
                AudioManager.PlaySound(AudioManager.CharacterOnFilePath, 0.1f, 1.0f);
                AudioManager.PlaySound(mCharacterData.SetBattleSound, 0.1f, 1.0f);
                // The new battle hero takes the current weapons array with slot 0 replaced by this
                // hero's favorite weapon, and EquipIndex 0.
                BattleWeapon[] newweapons = GameRunningData.Instance.BattleHero.Weapons;
                newweapons[0] = new BattleWeapon() { WeaponId = mCharacterData.FavoriteWeaponID };
                BattleHeroData selectHeroData = new BattleHeroData();
                selectHeroData.HeroId = mCharacterData.Id;
                selectHeroData.Weapons = newweapons;
                selectHeroData.EquipIndex = 0;
                GameRunningData.Instance.BattleHero = selectHeroData;

                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
            }
            else if (mCharacterData.Type == (int)CharacterType.HuoBan)
            {
                PartnerControler.Instance.SetPartnerEquip(true, heroID);
            }
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
        }
        else
        {
            if (mCharacterData.Type == (int)CharacterType.ZhuJue)
            {

            }
            else if (mCharacterData.Type == (int)CharacterType.HuoBan)
            {
                // Only partners are unequipped here; an equipped lead character stays in place and
                // only the broadcast runs.
                PartnerControler.Instance.SetPartnerEquip(false, heroID);
            }
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
        }
    }

    /// <summary>
    /// 左右居中弹簧效果
    /// </summary>
    private void ScrollToThis()
    {
        // Springs the list when the card's x plus its grandparent's x is past 300 on the right or
        // below -275 on the left.
        if (transform.parent.parent.transform.localPosition.x + this.transform.localPosition.x > 300)
        {
            UIPanel scrollItemPanel = transform.parent.parent.GetComponent<UIPanel>();
            if (scrollItemPanel != null)
            {
                UIScrollView scrollView = scrollItemPanel.GetComponent<UIScrollView>();

                // The x part of this vector is overwritten below by a fixed formula, so only the y
                // handling affects the result.
                Vector3 vector3 = -scrollItemPanel.cachedTransform.InverseTransformPoint(transform.position);
                if (!scrollView.canMoveHorizontally)
                {
                    vector3.x = scrollItemPanel.cachedTransform.localPosition.x;
                }
                if (!scrollView.canMoveVertically)
                {
                    vector3.y = scrollItemPanel.cachedTransform.localPosition.y;
                }
                // Steps of 108 units, clamped at -830: mId 3 gives -512, and mId 7 gives -944,
                // which is clamped to -830.
                vector3.x = Mathf.Max(-830, -188 - 108 * mId);
                SpringPanel.Begin(scrollItemPanel.cachedGameObject, vector3, 6f);
            }
        }
        else if (transform.parent.parent.transform.localPosition.x + this.transform.localPosition.x < -275)
        {
            UIPanel scrollItemPanel = transform.parent.parent.GetComponent<UIPanel>();
            if (scrollItemPanel != null)
            {
                UIScrollView scrollView = scrollItemPanel.GetComponent<UIScrollView>();

                Vector3 vector3 = -scrollItemPanel.cachedTransform.InverseTransformPoint(transform.position);
                if (!scrollView.canMoveHorizontally)
                {
                    vector3.x = scrollItemPanel.cachedTransform.localPosition.x;
                }
                if (!scrollView.canMoveVertically)
                {
                    vector3.y = scrollItemPanel.cachedTransform.localPosition.y;
                }
                // Capped at -188: mId 2 gives -188 + 216 = 28, so -188 is used; mId 6 gives -404.
                vector3.x = Mathf.Min(-188f, -188 - 108 * (mId - 4));

                SpringPanel.Begin(scrollItemPanel.cachedGameObject, vector3, 6f);
            }
        }
    }

    public void SetPrompt(bool promptFlag)
    {
        // SetActive is called only when the state actually changes.
        if (promptFlag && !prompt.activeSelf)
        {
            prompt.SetActive(true);
        }
        else if (!promptFlag && prompt.activeSelf)
        {
            prompt.SetActive(false);
        }
    }

    private void RefreshPrompt()
    {
        // Reads mCharacterData, so InitData must have run first; either a level or a star prompt
        // shows the marker.
        bool levelPrompt =  HeroControler.Instance.HeroLevelPrompt(mCharacterData.Id);
        bool starPrompt = HeroControler.Instance.HeroStarPrompt(mCharacterData.Id);
        SetPrompt(levelPrompt||starPrompt);
    }

}
