/*
 * Base state for guide steps. Init reads Param1 as a number and turns on auto-advance when it
 * equals 1. A GUIDE_SKIP broadcast clears that flag, and it is only heard while the component is
 * enabled. On Exit, if the flag is still set, the open PanelGuide's controller is asked to show
 * the guide-over step.
 */
using UnityEngine;
using Broadcast;
using System.Globalization;

public class GuideState : State
{
    protected bool mAutoNextGuide;
	public GuideState()
	{
	}

    public void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.GUIDE_SKIP.ToString(),SetGuideSkip);
    }

    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GUIDE_SKIP.ToString(), SetGuideSkip);
    }

    void SetGuideSkip()
    {
        mAutoNextGuide = false;
    }

    public override void Init(StateData _stateData,Character _source)
    {
        base.Init(_stateData,_source);
        // Parsing uses the invariant culture, so "1" or "1.0" enables auto-advance under any
        // locale, "0" disables it, and a non-numeric Param1 makes float.Parse throw.
        mAutoNextGuide = (float.Parse(stateData.Param1, CultureInfo.InvariantCulture) == 1);
    }

    public override void Exit()
    {
        base.Exit();

        if(mAutoNextGuide)
        {
            // With no PanelGuide open, the error is logged and Exit returns before the cast result
            // is used.
            if(HudManager.Instance.GetOpenHud(HudType.PanelGuide) == null)
            {
                Debug.LogError("Can't find PanelGuide!the state should trigger in Guide!");
                return;
            }
            (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).ShowGuideOver();
        }
    }
}
