/*
 * On each enable, calls Init(null, null, 0) on the DailyAwardsUI found among its children; Exit
 * forwards to CallJavaManager.Instance.Exit.
 */
using UnityEngine;

/// <summary>
/// 返回确认界面
/// </summary>
public class ExitUIControler : BaseWin
{
    public override void Init()
    {
        base.Init();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        var temp = this.GetComponentInChildren<DailyAwardsUI>();
        temp.Init(null, null, 0);
    }

    public void Exit()
    {
        CallJavaManager.Instance.Exit();
    }
}
