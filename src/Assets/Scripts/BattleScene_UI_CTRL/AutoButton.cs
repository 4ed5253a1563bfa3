/*
 * Controls the battle auto-play toggle. A flag from GetAutoButtonFlag decides whether a click does
 * nothing visible (hidden), opens a purchase gift, or switches the hero to auto mode. The auto and
 * unAuto objects mirror the hero's autoBattle value. They refresh on the UPDATE_AUTO_BETTLE
 * broadcast and when the hero dies, which also turns auto mode off. The flag is computed on start
 * and recomputed when REFRESH_TOP_VIP is broadcast.
 */
using UnityEngine;

public class AutoButton : MonoBehaviour
{
    public GameObject auto;
    public GameObject unAuto;
      
    public AutoButton_Flag flag;


    private void Start()
    {
        flag = GetAutoButtonFlag();
        // Deactivating the object also runs OnDisable, so the listeners added in OnEnable are
        // released.
        if (flag == AutoButton_Flag.HIDE)
        {
            gameObject.SetActive(false);
            return;
        }
        // Unity calls OnEnable before Start, so this overrides the display that OnEnable's
        // UpdateUI set on first activation.
        auto.SetActive(false);
        unAuto.SetActive(true);
    }

    private void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), this.OnKillZombie);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_AUTO_BETTLE.ToString(), this.UpdateUI);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), this.UpdateData);
        this.UpdateUI();
    }

    private void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), this.OnKillZombie);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_AUTO_BETTLE.ToString(), this.UpdateUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), this.UpdateData);
    }

    private void UpdateData()
    {
        flag = GetAutoButtonFlag();
    }

    private void OnKillZombie(Character param)
    { 
        // Only the hero's own death matters here; other characters dying are ignored.
        if (param != null && param.Equals(BattleScene.Instance.GetHero()))
        {
            BattleScene.Instance.GetHero().autoBattle = false;
            this.UpdateUI();
        }
    }

    private void UpdateUI()
    {
        if (BattleScene.Instance.GetHero() != null)
        {
            auto.SetActive(BattleScene.Instance.GetHero().autoBattle);
            unAuto.SetActive(!BattleScene.Instance.GetHero().autoBattle);
        }
    }

    private void OnClick()
    {
        // Clicks are ignored while the hero is in state 2020.
        if (BattleScene.Instance.GetHero() != null && BattleScene.Instance.GetHero().currState.stateID == 2020)
        {
            return;
        }

        AudioManager.PlaySound(AudioManager.Switch1FilePath, 0.1f, 1);
        switch (flag)
        {
            case AutoButton_Flag.BUY:
                GiftControler.Instance.ShowGiftDialog(DataManager.GiftDatas.GetObject(16));//not change here
                break;
            case AutoButton_Flag.CAN_USE:
                BattleScene.Instance.GetHero().ChangeStateToAuto();//not change here
                break;
            default:
                break;
        }
    }

    public AutoButton_Flag GetAutoButtonFlag()
    {
        // The checks run in order. Low levels, and TJL levels of type 1 or 2, hide the button
        // first. Without VIP, level 9 and up asks the player to buy: level 10 gives BUY while
        // level 5 gives CAN_USE. With VIP the result is CAN_USE.
        if (GameRunningData.Instance.CurrLevel < 2)//not change here
        {
            return AutoButton_Flag.HIDE;
        }
        if (BattleScene.Instance.levelData.Type == (int)Level_Type.Level_TJL)
        {
            if (Util.GetTJLType(BattleScene.Instance.levelData.Id) == 1 ||
                Util.GetTJLType(BattleScene.Instance.levelData.Id) == 2)
            {//not change here
                return AutoButton_Flag.HIDE;
            }
        }
        bool hasVIP = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        if (!hasVIP) {
            if (GameRunningData.Instance.CurrLevel >= 9)//not change here
            {
                return AutoButton_Flag.BUY;
            }
            else
            {
                return AutoButton_Flag.CAN_USE;
            }
        }
        return AutoButton_Flag.CAN_USE;
    }
}
