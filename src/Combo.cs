/*
 * Counts hits in a shared static combo counter fed by ADD_COMBO broadcasts while the component is
 * enabled. The counter is shown from two hits up, with color tiers and scale tweens, and the
 * highest count is recorded in BattleScene.maxCombo.
 */
using UnityEngine;
using Broadcast;

public class Combo : MonoBehaviour
{
    public GameObject Bg;
    public UILabel Number;
    public Transform LianJi;

    /// <summary>
    /// Static, so every Combo instance shares one count; Start and OnComboTweenFinish reset it to
    /// 0.
    /// </summary>
    public static int ComboCounter;

    void Start()
    {
        Bg.SetActive(false);
        ComboCounter = 0;
    }

    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ADD_COMBO.ToString(), AddCombo);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ADD_COMBO.ToString(), AddCombo);
    }

    public void OnComboTweenFinish()
    {
        Bg.SetActive(false);
        ComboCounter = 0;
    }

    private void AddCombo(int count)
    {
        // A count of 0 clears the combo, and adding 0 afterwards leaves the counter at 0.
        if (count == 0)
        {
            ClearCombo();
        }
        ComboCounter += count;
        if (ComboCounter >= 2)
        {
            ShowCombo();
        }

        if (BattleScene.Instance.maxCombo < ComboCounter)
        {
            BattleScene.Instance.maxCombo = ComboCounter; 
        }
    }

    private void ClearCombo()
    {
        OnComboTweenFinish();
    }

    //播放连击动画
    private void ShowCombo()
    {
        Bg.SetActive(true);
        Number.text = ComboCounter.ToString();
        // Lerp clamps its factor to 0-1, so correction is 0.37 at 2 hits and reaches 1 from 20
        // hits. The number then tweens to correction+0.5, which ranges from 0.87 up to 1.5.
        float correction = Mathf.Lerp(0.3f, 1f, ComboCounter * 0.05f);
        int index=0;
        // Color tier is 0 up to 20 hits, 1 for 21-60 hits and 2 above 60.
        if (ComboCounter <= 20)
        {
            index = 0;
        }
        else if(ComboCounter<=60&&ComboCounter>20)
        {
            index = 1;
        }
        else if (ComboCounter > 60)
        {
            index = 2;
        }

        // The background pulses at every multiple of ten hits.
        if (ComboCounter > 0 && ComboCounter % 10 == 0)
        {
            TweenScale ts = Bg.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            ts.PlayForward();
        }
        Number.gradientBottom = GlobalText.ComboBottomColor[index];
        Number.gradientTop =  GlobalText.ComboTopColor[index];

        LianJi.SetChildActive(index.ToString());

        Bg.SetActive(true);
        TweenScale s = Number.GetComponent<TweenScale>();
        s.to = Vector3.one * (correction + 0.5f);
        s.ResetToBeginning();
        s.PlayForward();
    }
}
