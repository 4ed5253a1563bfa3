/*
 * Guide step that listens for the GUIDE_SKIP broadcast while enabled. ShowGuideOver forwards to
 * the open guide panel only if no skip has arrived since the last enable. OnClick reveals the Skip
 * child and wires it to skip the guide.
 */
using UnityEngine;

public class GuideStoryControler : MonoBehaviour
{
	protected bool mAutoNextGuide = false;
	public void ShowGuideOver()
	{
		if (mAutoNextGuide) {
			(HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).ShowGuideOver ();
		}
	}

	public void OnEnable()
	{
		// Re-armed on every enable, so an earlier skip does not carry over.
		mAutoNextGuide = true;
		Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.GUIDE_SKIP.ToString (), SetGuideSkip);
	}

	public void OnDisable()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.GUIDE_SKIP.ToString (), SetGuideSkip);
	}
	void SetGuideSkip()
	{
		mAutoNextGuide = false;
	}
	public void OnClick()
	{
		Transform sky = transform.FindChild ("Skip");
		if (sky != null) {
			sky.gameObject.SetActive (true);
			// Cleared first, so repeated clicks do not stack skip handlers.
			sky.GetComponent<UIButton> ().onClick.Clear ();
			EventDelegate.Add (sky.GetComponent<UIButton> ().onClick, delegate() {
				(HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).SkipGuide ();
			});

		}

	}
}
