/*
 * Runs the draw result panel. Init builds a weighted pool for each draw from the slot table and
 * the saved draw counters, rolls one result per pool and deals the results in random order onto
 * the EndSlotUI children of the one-draw or ten-draw layout. Update then reveals one slot per
 * interval and pauses while the high-quality panel or a fragment dialog is open. The flags
 * isSloting, showHighQuality and showBuildFragment gate both Update and Invoke_Close. After the
 * last reveal, REFRESH_SLOT_REWARD is broadcast with the draw count so PanelSlotControler can
 * advance its reward progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelSlotResaultControler : BaseWin
{

    public UILabel oneSlotBtText;

    public Transform resaultRoot;
    public GameObject panelHighQuality;
    public Transform HighQualityItem;
    public GameObject m_SlotPrompt;

    /// <summary>
    /// True from Init until Update has revealed every slot. PanelSlotControler reads it to ignore
    /// new draws during a reveal.
    /// </summary>
    public bool isSloting = false;
    public bool showHighQuality = false;
    /// <summary>
    /// Set by the SLOT_BUIDFRAGMENT_SUCCESS broadcast and cleared when the fragment dialog closes.
    /// </summary>
    public bool showBuildFragment = false;


    /// <summary>
    /// Index of the next EndSlotUI to reveal.
    /// </summary>
    int _curSlotIndex = 0;

    /// <summary>
    /// Base table Id for the single draw. Per-draw rows use this value times 100, plus
    /// OneSlotCount, plus one.
    /// </summary>
    int oneSlotId = 11;

    /// <summary>
    /// Maps a draw key to the rows that draw is rolled from: key 0 for a single draw, keys 1 to 10
    /// for a ten-draw.
    /// </summary>
    Dictionary<int, List<SlotData>> _slotdatas;
    List<EndSlotUI> _slotUIs;
    List<SlotData> _slotDataResaults;

    Transform slotRoot;
    SlotData curSlotData;

    /// <summary>
    /// _showIntervalTime is the delay between reveals. _showIntervalTimeTemp is the countdown to
    /// the next reveal, and Init sets it to the first delay.
    /// </summary>
    float _showIntervalTime = 0.7f;
    float _showIntervalTimeTemp = 0.5f;


    #region  

    public override void OnEnable()
    {
        base.OnEnable();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SLOT_BUIDFRAGMENT_SUCCESS.ToString(), BuidFragmentSuceess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetPrompt);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SLOT_BUIDFRAGMENT_SUCCESS.ToString(), BuidFragmentSuceess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetPrompt);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
    }

    public void SetPrompt()
    {
        m_SlotPrompt.SetActive(Util.CanBuy(0, SlotControler.TenSlotGem));
    }

    /// <summary>
    /// Must run after the panel is opened and before Update reveals anything, because Update reads
    /// the _slotUIs list built here.
    /// </summary>
    public void Init(bool isOneSlot)
    {
        SetPrompt();


        panelHighQuality.SetActive(false);
        resaultRoot.SetChildActive(string.Empty);
        _slotdatas = new Dictionary<int, List<SlotData>>();



        if (isOneSlot)
        {
            List<SlotData> slots = new List<SlotData>();
            List<SlotData> slotFinal = new List<SlotData>();
            // Example: OneSlotCount 0 gives row Id 1101. If rows with that Id exist they form the
            // pool; otherwise every row with Id 11 does.
            int slotid_oneslot = oneSlotId * 100 + GameRunningData.LoadData<int>(Pref_Key.OneSlotCount.ToString(), 0) + 1;

            foreach (SlotData slot in DataManager.SlotDatas.Objects)
            {
                if (slot.Id == oneSlotId)
                {
                    slots.Add(slot);
                }

                if (slot.Id == slotid_oneslot)
                {
                    slotFinal.Add(slot);
                }
            }

            if (slotFinal.Count != 0)
            {
                _slotdatas.Add(0, slotFinal);
            }
            else
            {
                _slotdatas.Add(0, slots);
            }
            slotRoot = resaultRoot.SetChildActive("OneSlot");
            // The first single-draw reveal waits 1 second.
            _showIntervalTimeTemp = 1;
        }
        else
        {
            for (int i = 1; i < 11; i++)
            {
                List<SlotData> slots = new List<SlotData>();
                List<SlotData> slotFinal = new List<SlotData>();

                // Keys other than 9 use the raw TenSlotCount; key 9 wraps it with % 10. With
                // TenSlotCount 23, key 9 looks for Id 904 and key 4 looks for Id 424. Each falls
                // back to the rows whose Id equals the key.
                int slotTimes = GameRunningData.LoadData<int>(Pref_Key.TenSlotCount.ToString(), 0);
                if (i == 9)
                    slotTimes = slotTimes % 10;

                int slotid_tenslot = i * 100 + slotTimes + 1;

                foreach (SlotData slot in DataManager.SlotDatas.Objects)
                {
                    if (slot.Id == i)
                    {
                        slots.Add(slot);
                    }

                    if (slot.Id == slotid_tenslot)
                    {
                        slotFinal.Add(slot);
                    }
                }

                if (slotFinal.Count != 0)
                {
                    _slotdatas.Add(i, slotFinal);
                }
                else
                {
                    _slotdatas.Add(i, slots);
                }
            }
            slotRoot = resaultRoot.SetChildActive("TenSlot");
            // The first ten-draw reveal waits only 0.1 second.
            _showIntervalTimeTemp = 0.1f;
        }


        _slotDataResaults = RandomSlot();
        _slotUIs = null;
        // Each EndSlotUI takes a random remaining result, which is then removed so no result is
        // dealt twice.
        _slotUIs = new List<EndSlotUI>(slotRoot.GetComponentsInChildren<EndSlotUI>());
        foreach (EndSlotUI slot in _slotUIs)
        {
            slot.DeletChild();
            SlotData slotResault = _slotDataResaults[UnityEngine.Random.Range(0, _slotDataResaults.Count)];
            slot.Init(slotResault);

            _slotDataResaults.Remove(slotResault);
        }

        _curSlotIndex = 0;
        isSloting = true;
        showHighQuality = false;
        showBuildFragment = false;
        RefreshData();
    }

    /// <summary>
    /// Mirrors PanelSlotControler's one-draw button text. It runs on REFRESH_SLOT_TIME, so using up
    /// a free draw updates it.
    /// </summary>
    void RefreshData()
    {
        if (SlotControler.OneSlotGem == 0)
            oneSlotBtText.text = "免费";
        else
            oneSlotBtText.text = SlotControler.OneSlotGem.ToString();
    }

    /// <summary>
    /// The countdown drops by Time.deltaTime each frame and freezes while any flag blocks. A
    /// ten-draw therefore reveals its first slot after 0.1 second and each later slot 0.7 second
    /// apart.
    /// </summary>
    void Update()
    {
        if (!isSloting)
            return;

        if (showHighQuality)
            return;

        if (showBuildFragment)
            return;


        // The frame after the last reveal clears isSloting, which unlocks Invoke_Close and new
        // draws.
        if (_curSlotIndex >= _slotUIs.Count)
        {
            isSloting = false;
            return;
        }

        if (_showIntervalTimeTemp > 0)
        {
            _showIntervalTimeTemp -= Time.deltaTime;
        }
        else
        {
            _showIntervalTimeTemp = _showIntervalTime;
            curSlotData = _slotUIs[_curSlotIndex].slotData;
            SlotResault(_slotUIs[_curSlotIndex], _slotUIs[_curSlotIndex].slotData);
            ++_curSlotIndex;
            // Quality 3 results open the high-quality panel first. Its close handler then calls
            // ShowBuildSuccessDialog, so every reveal passes through that method.
            if (curSlotData.Quality == 3)
            {
                ShowHighQuality(curSlotData);
            }
            else
            {
                ShowBuildSuccessDialog();
            }
        }


    }

    /// <summary>
    /// If a fragment build was flagged, opens a hero dialog for type 2 or a weapon dialog for type
    /// 3 with the fragment's base Id, and leaves the reward broadcast to BuidFragmentSuceess_Close.
    /// Otherwise, after the last reveal, it broadcasts REFRESH_SLOT_REWARD itself.
    /// </summary>
    void ShowBuildSuccessDialog()
    {
        if (showBuildFragment)
        {
            int id = FragmentUtils.GetFragmentBaseID(curSlotData.ExtraData);
            if (curSlotData.Type == 2)
            {
                DialogUIControl curWin = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
                curWin.ShowGetHero(id, BuidFragmentSuceess_Close);
            }
            else if (curSlotData.Type == 3)
            {
                DialogUIControl curWin = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
                curWin.ShowGetWeapon(id, BuidFragmentSuceess_Close);
            }
        }
        else
        {
            if (_curSlotIndex == _slotUIs.Count)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_SLOT_REWARD.ToString(), _slotUIs.Count);
            }
        }
    }

    void SlotResault(EndSlotUI _slotUI, SlotData _slotData)
    {
        _slotUI.SlotResault();
        // Broadcasting REFRESH_GOLD_AND_GEM after each reveal re-checks the ten-draw prompt in
        // both panels.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

    }

    /// <summary>
    /// Rolls one row per pool by weight. It sums Probability, scales a random value by that sum and
    /// picks the first row whose running total exceeds the roll. With weights 1 and 3 and a roll of
    /// 2.5, the totals are 1 then 4, so the second row is picked. A zero sum logs an error and
    /// returns null.
    /// </summary>
    List<SlotData> RandomSlot()
    {
        List<SlotData> DropList = new List<SlotData>();
        foreach (KeyValuePair<int, List<SlotData>> pair in _slotdatas)
        {
            List<SlotData> slotDatas = pair.Value;

            float sum = 0;
            for (int i = 0; i < slotDatas.Count; i++)
            {
                SlotData temp = slotDatas[i];
                sum += temp.Probability;
            }

            if (sum == 0)
            {
                Debug.LogError("Probability Sum is 0!");
                return null;
            }
            float rada = UnityEngine.Random.value * sum;
            float tempCount = 0;
            for (int i = 0; i < slotDatas.Count; i++)
            {
                SlotData temp = slotDatas[i];
                tempCount += temp.Probability;
                if (rada < tempCount)
                {
                    DropList.Add(temp);
                    break;
                }
            }
        }

        return DropList;
    }

    /// <summary>
    /// Sets showHighQuality so Update pauses, plays the sound and replaces the contents of the
    /// panel's Root with a new EndItem view.
    /// </summary>
    public void ShowHighQuality(SlotData _slotData)
    {
        showHighQuality = true;
        panelHighQuality.SetActive(true);
        AudioManager.PlaySound(AudioManager.GainGoodFilePath,0.1f);
        EndItem slot = new EndItem(_slotData);
        panelHighQuality.transform.FindChild("Root").DestroyAllChild();
        slot.InitUI(HighQualityItem, panelHighQuality.transform.FindChild("Root"), 0);
    }

    #endregion

    #region  Invoke  Function

    /// <summary>
    /// Closing is refused while a reveal, the high-quality panel or a fragment dialog is still in
    /// progress.
    /// </summary>
    public void Invoke_Close()
    {
        if (isSloting)
            return;

        if (showHighQuality)
            return;

        if (showBuildFragment)
            return;

        CloseOwn();
    }

    public void Invoke_CloseHighQuality()
    {
        showHighQuality = false;
        panelHighQuality.SetActive(false);
        ShowBuildSuccessDialog();
    }

    /// <summary>
    /// Forwards to the main panel so the same cost checks and counters apply. Its isSloting guard
    /// ignores taps during a reveal.
    /// </summary>
    public void Invoke_OnSlot()
    {
        HudBase hud = HudManager.Instance.GetHud(HudType.PanelSlot);
        (hud.BaseWin as PanelSlotControler).Invoke_OnSlot();
    }

    public void Invoke_TenSlot()
    {
        HudBase hud = HudManager.Instance.GetHud(HudType.PanelSlot);
        (hud.BaseWin as PanelSlotControler).Invoke_TenSlot();

    }

    public void BuidFragmentSuceess()
    {
        showBuildFragment = true;
    }

    /// <summary>
    /// Resumes Update and, if this was the last reveal, sends the reward broadcast that
    /// ShowBuildSuccessDialog skipped.
    /// </summary>
    public void BuidFragmentSuceess_Close()
    {
        showBuildFragment = false;
        if (_curSlotIndex == _slotUIs.Count)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_SLOT_REWARD.ToString(), _slotUIs.Count);
        }
    }

    #endregion

}
