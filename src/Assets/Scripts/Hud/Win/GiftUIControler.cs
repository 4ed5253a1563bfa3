/*
 * Tabbed gift panel. While enabled, it handles group-11 clicks from MainButton and shows one Gift
 * child under giftRoot for the chosen tab index, each tab with its own GiftData. Enabling clicks
 * defaultBtn so a tab appears at once. mLastWitch stops the same tab from being rebuilt, and
 * RefreshUI resets it so the default tab is rebuilt.
 */
using UnityEngine;

public class GiftUIControler : BaseWin {

	public Transform giftRoot;
	public MainButton defaultBtn;
	public UILabel XinShouText1;
	public UILabel XinShouText2;
	public GameObject xianshiPrompt;
	/// <summary>
	/// -1 means no tab is shown yet, so any first click is handled.
	/// </summary>
	int mLastWitch = -1;
	public override void OnEnable ()
	{
		base.OnEnable ();
		// The handler is subscribed here and removed in OnDisable, so a hidden panel never reacts
		// to group clicks.
		MainButton.OnGroupButtonClick += OnButtonClick;
		defaultBtn.OnClick ();
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}

	public void OnButtonClick(int Group , int which){
		if (Group != 11)
			return;
		if (mLastWitch == which)
			return;
		Transform t = null;
		GiftData giftData = null;
        //更新名称
        XinShouText1.text = GameRunningData.Instance.LuckyGiftIsBuy ? "特惠" : "新手";
        XinShouText2.text = GameRunningData.Instance.LuckyGiftIsBuy ? "特惠" : "新手";
        //exclusive gift btn
        xianshiPrompt.SetActive (!GameRunningData.Instance.EffectiveUser);
        //end
        t = giftRoot.SetChildActive (string.Empty);
		switch (which) {
		case 0: //heroGift
			t = giftRoot.SetChildActive ("GiftHero");
			giftData = DataManager.GiftDatas.GetObject (11);
			t.GetComponent<Gift> ().Show (giftData);
			break;
		case 1://weaponGift
			t = giftRoot.SetChildActive ("GiftWeapon");
			giftData = DataManager.GiftDatas.GetObject (7);
			t.GetComponent<Gift> ().Show (giftData);
			break;
		case 2://xinshou or tehui
			// Opening this tab sets EffectiveUser for good, so xianshiPrompt stays hidden from
			// then on.
			GameRunningData.Instance.EffectiveUser = true;
            //exclusive gift btn
            xianshiPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);
			//end
            t = giftRoot.SetChildActive ("GiftDailyFree");
			giftData = GiftControler.Instance.GetXinShouTeHui ();
			t.GetComponent<Gift> ().Show (giftData, () => {
				// RefreshUI is called by name 0.2 seconds after a successful purchase. Renaming
				// that method would silently stop the rebuild.
				Invoke ("RefreshUI", 0.2f);

			});
			break;
		case 3:
            giftData = DataManager.GiftDatas.GetObject(10);
            t = giftRoot.SetChildActive ("GiftHero");
            t.GetComponent<Gift> ().Show (giftData);
            break;
		case 4:
            giftData = DataManager.GiftDatas.GetObject(12);
            t = giftRoot.SetChildActive ("GiftHero");
            t.GetComponent<Gift> ().Show (giftData);
			break;
		}
		t.GetComponent<Gift> ().dialogFlag = false;
		mLastWitch = which;
	}

	public void RefreshUI(){
		mLastWitch = -1;
		defaultBtn.OnClick ();
	}
}
