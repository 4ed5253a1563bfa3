// The tutorial's camera moves: a guide step gives the camera its own follow range or the battle's back; with
// autoNext the guide goes on once the camera is there.
using System.Collections;
using UnityEngine;

public class CameraGuide : MonoBehaviour
{
    /// <summary>A new guide step: a wait left over from the step before no longer applies.</summary>
    public void Guide_Enable()
    {
        StopAllCoroutines();
    }

    public void CameraFollow_InitGuide(Vector2 rangeX, bool now, bool autoNext)
    {
        CameraManager.Instance.CameraFollower.InitGuide(rangeX, now);
        if (autoNext)
            StartCoroutine(NextWhenArrived());
    }

    public void CameraFollow_ReturnBattleState(bool autoNext)
    {
        CameraManager.Instance.CameraFollower.ReturnBattleState();
        if (autoNext)
            StartCoroutine(NextWhenArrived());
    }

    IEnumerator NextWhenArrived()
    {
        do
        {
            yield return null;
        } while (!CameraManager.Instance.CameraFollower.Arrived);
        (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).ShowGuideOver();
    }
}
