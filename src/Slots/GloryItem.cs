/*
 * Shows one glory reward row: its target, name, three-part reward and claim state, and grants the
 * reward when it is received. InitData takes the data and a state code, and RefreshUI draws the
 * row from both. OnReceive pays out, records category 1 claims, and broadcasts refreshes for
 * currencies, the glory list and the rank tab prompt.
 */
using UnityEngine;
public class GloryItem : MonoBehaviour
{
    public GloryData mGloryData;
    public Transform itemState;
    public UILabel explainText;
    public PriceIconNew price;
    public UILabel nameText;
    public Transform gloryIcon;
    public UILabel target;
    /// <summary>
    /// State code: -1 selects child "Lock", 0 selects "Get" and 1 selects "Receive"; any other
    /// value leaves the state children as they are.
    /// </summary>
    public int mRewardCanGet = 0;
    public void InitData(GloryData _achData, int _RewardCanGet)
    {
        mGloryData = _achData;
        mRewardCanGet = _RewardCanGet;
        RefreshUI();
    }

    private void RefreshUI()
    {
        target.text = mGloryData.Target.ToString();

        if (nameText != null)
        {
            nameText.text = mGloryData.Name;
        }
        


        // RewardEndlessGold fills the money slot, and the endless variant shows it as a plain
        // number.
        price.UpdatePriceForEndless(new PriceItem(mGloryData.RewardGold, mGloryData.RewardGems, mGloryData.RewardEndlessGold));

        if (itemState != null)
        {
            switch (mRewardCanGet)
            {
                case -1:
                    itemState.SetChildActive("Lock");
                    break;
                case 0:
                    itemState.SetChildActive("Get");
                    break;
                case 1:
                    itemState.SetChildActive("Receive");
                    break;
                default:
                    break;
            }
        }
        if (gloryIcon != null)
        {
            // The icon child is picked by the color's string name, and that child's label, if any,
            // also shows the target.
            var gloryItem = gloryIcon.SetChildActive(mGloryData.IconColor.ToString());
            var text = gloryItem.GetComponent<UILabel>();
            if (text != null)
            {
                text.text = mGloryData.Target.ToString();
            }
        }
    }

    public void OnReceive()
    {
        // All three rewards are granted on every claim, unlike AchievementItem, which grants only
        // one. The gold sound plays whatever the reward is.
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1f);
        Util.GetItem(Item_Type.Gold, 0, mGloryData.RewardGold);
        Util.GetItem(Item_Type.Gem, 0, mGloryData.RewardGems);
        Util.GetItem(Item_Type.EndlessGold, 0, mGloryData.RewardEndlessGold);


        if (mGloryData.Category == 1)
        {
            // Category 1 claims go into the same ReceivedAchievement set that AchievementItem
            // uses, and the row switches to its "Get" state at once.
            GameRunningData.Instance.ReceivedAchievement.Add(mGloryData.Id);
            CollectInfoManager.RankAchievementSuccess(mGloryData.Id.ToString());
            if (itemState != null)
            {
                itemState.SetChildActive("Get");
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GLORY_UI.ToString());
        }



        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
    }
     

     
    
}
