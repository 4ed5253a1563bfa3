/*
 * A gem purchase dialog. With showDialog, it shows the price and gem count and rewires the OK
 * button to start the purchase. Without it, it starts the purchase at once and moves itself
 * off-screen. On success it grants the gems and gold listed for that id, closes, runs the callback
 * and broadcasts a gold and gem refresh. On failure it opens a failure message.
 */
using UnityEngine;
using System.Collections.Generic;


public class DialogUIBuyControl : DialogBean
{
    private BuyData _buydata;

    /// <summary>
    /// Replaced on each call.
    /// </summary>
    System.Action buyCallback;
    public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog, BuyData _buydata, System.Action _buyCallback = null)
    {
        buyCallback = _buyCallback;
        if (showDialog)
        {
            // Visible mode puts the dialog at the origin. The close paths move it to Vector3.one,
            // and OnCloseClick2 moves it off-screen.
            this.transform.localPosition = Vector3.zero;
            for (int i = 0; i < root.childCount; i++)
            {
                GameObject child = root.GetChild(i).gameObject;
                if (child.name.Equals("Label"))
                {
                    child.GetComponent<UILabel>().color = GlobalText.TipColor;
                    child.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, _buydata.Price, _buydata.Gem);
                }
                else if (child.name.Equals("Title"))
                {
                    child.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                }
                else if (child.name.Equals("Count"))
                {
                    child.GetComponent<UILabel>().text = "x" + _buydata.Gem;
                }
                else if (child.name.Equals("Ok"))
                {
                    child.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding;
                    List<EventDelegate> list = child.GetComponent<UIButton>().onClick;
                    // Clearing first means repeated opens do not stack purchase handlers.
                    list.Clear();
                    EventDelegate.Add(list, () =>
                    {
                        // The closure captures this call's item.
                        PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id, CallbackBuySuccess, CallbackBuyFailed);
                    });
                }
                else if (child.name.Equals("Gem"))
                {
                    child.gameObject.SetActive(true);
                }
            }
            return this.transform;
        }
        // Direct mode returns null so the caller knows no dialog is showing.
        PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id, CallbackBuySuccess, CallbackBuyFailed);
        OnCloseClick2();
        return null;
    }
    public override void OnCloseClick()
    {
        this.transform.localPosition = Vector3.one;

        base.OnCloseClick();
    }

    public override void OnOkClick()
    {
        this.transform.localPosition = Vector3.one;
        base.OnOkClick();
    }
    public void OnCloseClick2()
    {
        // Moves the dialog out of view without deactivating it or changing the host counter.
        this.transform.localPosition = new Vector3(1000000f, 0, 0);
    }

    void CallbackBuySuccess(BuyData _item)
    {
        // The grant amounts come from the buy table by id. If no entry is found, nothing is
        // granted, but the dialog still closes and the callback still runs.
        var data = DataManager.GetBuyDataByID(_item.Id);
        if (data != null)
        {
            Util.GetItem(Item_Type.Gem, 0, data.Gem, true, HudType.None);
            Util.GetItem(Item_Type.Gold, 0, data.Gold, true, HudType.None);
        }
        Debug.Log("CallbackBuySuccess:" + _item.ToString());
        // Closes before the callback. The broadcast comes last so the gold and gem displays show
        // the new balance.
        OnCloseClick();
        if (buyCallback != null)
        {
            buyCallback();
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }



    /// <summary>
    /// This dialog stays where it is while a separate failure dialog opens.
    /// </summary>
    void CallbackBuyFailed(BuyData _item)
    {
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}
