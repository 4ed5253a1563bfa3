/*
 * Runs a 12-slot prize wheel. It lays out slot icons and count labels on a circle, asks the server
 * for a draw, spins TurnRoot down to the returned slot and then shows the prize. Draws and lottery
 * tickets are kept in saved preferences, and both are lowered locally after a server draw
 * succeeds. requestFlag covers the wait for the server and scrollFlag covers the spin. While
 * either is set, StartScroll does nothing and BigWheelUIControler will not close. Update calls
 * StopScroll on reaching the target angle, and StopScroll schedules ShowResault one second later.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BigWheel : MonoBehaviour
{
    public List<SlotData> m_SlotData;
    public int item_Space;
    public int itemCount_Space;
    public Transform Slot_Root;
    public Transform TurnRoot;
    public int scrollSpeedScale = 15;
    public bool scrollFlag;
    public bool requestFlag;
    private float scrollDistance = 0;
    private float scrollDistanceTemp = 0;
    /// <summary>
    /// Index of the drawn slot, or -1 while none is known; it indexes m_SlotData.
    /// </summary>
    private int Result;
    private int lastResult = -1;
    public Transform timesUI;
    public UILabel lotterysUI;

    public AudioSource audioSource;

    public void InitUI(List<SlotData> slots)
    {
        m_SlotData = slots;
        RefreshTimesAndLottery();
        scrollFlag = false;
        Slot_Root.DestroyAllChild();

        for (int i = 0; i < m_SlotData.Count; i++)
        {
            var key = m_SlotData[i];

            Transform item = PoolManager.Instance.BorrowResource(PoolManager.BigWheelItemFilePath).transform;

            Slot_Root.AttachChild(item, false);
            // Angles run clockwise from the top, and slot i is centred at i*30+15 degrees, so 12
            // slots fill the circle. Slot 0 is at 15 degrees.
            item.localPosition = new Vector3(item_Space * Mathf.Sin(Mathf.PI * 2f / 360f * (i * 30 + 15)), item_Space * Mathf.Cos(Mathf.PI * 2 / 360 * (i * 30 + 15)), 0);
            item.localScale = Vector3.one;
            item.GetComponent<ItemUIShow>().Init(key);

            if(key.Type != (int)Item_Type.Lottery)
            {
                Transform itemCount = PoolManager.Instance.BorrowResource(PoolManager.BigWheelItemCountFilePath).transform;
                Slot_Root.AttachChild(itemCount, true);
                itemCount.localPosition = new Vector3(itemCount_Space * Mathf.Sin(Mathf.PI * 2f / 360f * (i * 30 + 15)), itemCount_Space * Mathf.Cos(Mathf.PI * 2 / 360 * (i * 30 + 15)), 0);
                itemCount.localScale = Vector3.one;

                // Slots 3 to 8 lie on the lower half, so their labels get an extra 180 degrees to
                // stay upright. Slot 4 at 135 degrees gets z = 45, while slot 0 gets z = -15.
                if (i >= 3 && i <= 8)
                    itemCount.localEulerAngles = new Vector3(0, 0, 180 - i * 30 - 15);
                else
                    itemCount.localEulerAngles = new Vector3(0, 0, -i * 30 - 15);

                itemCount.FindChild("Count").GetComponent<UILabel>().text = "x" + key.Amount.ToString();

            }
        }
    }

    private void OnEnable()
    {
        scrollFlag = false;
        requestFlag = false;
    }

    void RefreshTimesAndLottery()
    {
        // With nothing saved, draws default to 0 and tickets to 1; timesUI activates the child
        // named by the draw count.
        timesUI.SetChildActive(GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0).ToString());
        lotterysUI.text = "x" + GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1).ToString();
    }

    void Update()
    {
        if (scrollFlag)
        {
            // Inside the last 360 degrees before the target the wheel turns at a third of the
            // speed, so it eases into the stop.
            if (scrollDistanceTemp - scrollDistance < 360)
            {
                scrollDistanceTemp -= scrollSpeedScale * Time.deltaTime / 3f;
            }
            else scrollDistanceTemp -= scrollSpeedScale * Time.deltaTime;

            // The clamp runs before the final SlotUIGridPos call, so the wheel lands exactly on
            // the chosen angle.
            if (scrollDistanceTemp < scrollDistance)
            {
                scrollDistanceTemp = scrollDistance;
                scrollFlag = false;
                StopScroll();
            }
            SlotUIGridPos(TurnRoot, scrollDistanceTemp);
        }
    }

    void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 vec3 = transform.localEulerAngles;
        // C# % keeps the sign, so -1140 becomes -60.
        vec3.z = Increment % 360;
        transform.localEulerAngles = vec3;
    }

    public void StartScroll()
    {
        if (scrollFlag)
            return;
        if (requestFlag)
            return;
        CollectInfoManager.OrdinaryEvent("ClickBigWheel", false);
        int times = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        int lottery = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        if (times <= 0)
        {   //没有次数
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.BigWheelNoTimes);
            return;
        }
        if (lottery <= 0)
        {   //没有抽奖券
            (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGetLottery();
            return;
        }
        // Result is reset before the request, so if the answer cannot be parsed it stays -1 and
        // StopScroll shows no prize.
        Result = -1;
        requestFlag = true;
        ServerLogic.Instance.PKLottery(UserAccount.Instance.UID, TICKET_TYPE.Cu, 1, pkLotterySuccess, pkLotteryFail);
    }

    public void StopScroll()
    {
        // The sound was started only when volume was at least 0.5, which this stop matches.
        if (GameRunningData.Instance.soundVolume > 0.5f)
            audioSource.Stop();
        // With no valid slot it returns before any prize is shown; pkLotteryFail relies on this.
        if (Result < 0 || Result >= m_SlotData.Count)
            return;
        AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
        lastResult = Result;
        Invoke("ShowResault", 1f);
    }

    public void ShowResault()
    {
        var slot = m_SlotData[lastResult];
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowWheelGet(slot);
    }

    void pkLotterySuccess(string _param)
    {
        requestFlag = false;
        scrollFlag = true;
        //重新请求邮箱数据
        ServerLogic.Instance.serviceMailData = string.Empty;
        if (GameRunningData.Instance.soundVolume < 0.5f)
            audioSource.Stop();
        else
            audioSource.Play();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SERVICE_DATA.ToString());
        try
        {
            Result = int.Parse(JsonMapper.ToObject(_param.Split('|')[1])["result"].ToString());
            scrollDistanceTemp = TurnRoot.localEulerAngles.z;
            // The target is three full turns (1080) plus 30 degrees per slot, jittered up to 12
            // degrees either side. For Result 2 the integer Random.Range gives -1152 up to -1129.
            scrollDistance = Random.Range(-(Result * 30 + 12 + 1080), -(Result * 30 - 12 + 1080));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);

        }
        //完成一次大转盘任务
        MedalControler.RefreshCountDailyTask(8, 1);
        //update times and lotterys
        int times = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        int lottery = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        // Counts drop here after the server accepted the draw, even if parsing the result failed.
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), times - 1);
        GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), lottery - 1);
        RefreshTimesAndLottery();

        CollectInfoManager.OrdinaryEvent("FinishBigWheel", false);
    }

    void pkLotteryFail(string _param)
    {
        requestFlag = false;
        scrollFlag = false;
        Result = -1;
        StopScroll();
        var _code = JsonUtil.GetErrorCode(_param);
        if (_code == -100)
            //完成次数已经达到最大值
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.BigWheelMax);
        else
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.NetworkConnectionFailed);

        CollectInfoManager.OrdinaryEvent("FaileBigWheel", false);
    }

    /// <summary>
    /// 免费获得抽奖券
    /// </summary>
    public void GetLottery()
    {
        Util.GetItem(Item_Type.Lottery, 0, 1, true, HudType.None);
        RefreshTimesAndLottery();
    }

    /// <summary>
    /// 免费获得抽奖次数
    /// </summary>
    public void GetTime()
    {
        int times = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), times + 1);
        RefreshTimesAndLottery();
    }
}
