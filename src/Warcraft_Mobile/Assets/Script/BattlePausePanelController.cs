/*
 * Pauses a battle: enabling the panel mutes music, stores the current time scale and sets it to
 * zero, and CloseOwn restores both. On enable it also rewires the back button, may open a partner
 * gift, and shows whichever quest view fits the level type.
 */
using UnityEngine;

public class BattlePausePanelController : BaseWin
{
    public QuestUI _questUI;
    public QuestUI _endlessQuestUI;
    public UIButton _back;
    private float _timeScale;

    private void UpdateUI()
    {
        AudioManager.Instance.PauseMusic(true);
        // The value read here is what CloseOwn restores, so this read must happen before the scale
        // is set to zero.
        _timeScale = TimeManager.GetTimeScale();
        TimeManager.SetTimeScale(0f);
        // The handler list is cleared before adding, so repeated enables leave a single Back
        // handler.
        _back.onClick.Clear();
        EventDelegate.Add(_back.onClick, new EventDelegate(BattleScene.Instance, "Back"));
        // Only on positive level numbers, and when the IAP flag equals 1, does this open the gift
        // button on the first empty partner slot that is active in the hierarchy.
        if (GameRunningData.Instance.CurrLevel > 0 && PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            PartnerGiftButton _button = null;
            if (BattleUIController.Instance.partnerLifeBar_empty.activeInHierarchy)
            {
                _button = (BattleUIController.Instance.partnerLifeBar_empty.GetComponent <PartnerGiftButton>());
            }
            else if (BattleUIController.Instance.partner2LifeBar_empty.activeInHierarchy)
            {
                _button = (BattleUIController.Instance.partner2LifeBar_empty.GetComponent <PartnerGiftButton>());
            }

            if (_button != null)
            {
                _button.OnClick();
            }
        }

        CallJavaManager.Instance.ShowBaiduPause();

        // Endless levels use their own quest view. Exactly one of the two views is active and
        // initialised with the current level data.
        if (BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
        {
            _endlessQuestUI.gameObject.SetActive(true);
            _endlessQuestUI.InitData(BattleScene.Instance.levelData);
            _questUI.gameObject.SetActive(false);
        }
        else
        {
            _questUI.gameObject.SetActive(true);
            _questUI.InitData(BattleScene.Instance.levelData);
            _endlessQuestUI.gameObject.SetActive(false);
        }

    }

    public override void OnEnable()
    {
        base.OnEnable();
        UpdateUI();
    }

    public override void CloseOwn()
    {
        AudioManager.Instance.PauseMusic(false);
        TimeManager.SetTimeScale(_timeScale);
        base.CloseOwn();
    }
}
