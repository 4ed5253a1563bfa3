/*
 * Shows one weapon shop entry for the weapon looked up from Gift1ExtraData. InitData picks the
 * currency child under gold from the hundreds digit of the shop type. RefreshUI fills the named
 * children with the weapon's name, pooled icon, attack type, stars, combat value and quality
 * background. GetSuccess reports the purchase with the name cached by RefreshUI; no price is
 * computed in this class.
 */
using UnityEngine;

public class ShopBoxItem_Weapon : ShopBoxItem{
	private bool mHaveBought=false;
	private string mForeName = null;
	/// <summary>
	/// Indexed by weapon quality minus one, so quality 1 uses element 0.
	/// </summary>
	public UnityEngine.Sprite[] m_bgSprites;
	public Transform gold;

    #region func of UIComponent

	public override void InitData(ShopData shopData, System.Action buyCallback = null, System.Action closeCallback = null)

    {
        base.InitData(shopData, buyCallback, closeCallback);
		// Integer division keeps the hundreds digit, so type 503 activates child "5".
		gold.SetChildActive((shopData.Type/100).ToString());
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        WeaponData weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
		mForeName = weaponData.Name;
		// Set to false on every refresh, so Price is shown and HaveBought is hidden.
		mHaveBought = false;
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject childObj = transform.GetChild(i).gameObject;
            if (childObj.name.Equals("Name"))
            {
				// Gift1Type 7 shows the bare name, and 3 appends the fragment label and amount, as
				// name + " " + label + "x10". Other types keep the label's existing text but still
				// get the quality color.
				if(mShopData.Gift1Type==7)
				{
					childObj.GetComponent<UILabel>().text = mForeName;
				}
				else if(mShopData.Gift1Type==3)
				{
					childObj.GetComponent<UILabel>().text = mForeName+" "+ GlobalText.WeaponFragmentName+ "x"+ mShopData.Gift1Amount;
				}
                // No bound is checked here, so Quality must be at least 1 and within
                // WeaponQualityColor.
                childObj.GetComponent<UILabel>().color = GlobalText.WeaponQualityColor[weaponData.Quality - 1];

            }
            else if (childObj.name.Equals("WeaponRoot"))
            {
                // Clears the previous icon so that repeated refreshes don't stack copies.
                childObj.transform.DestroyAllChild();
				if (!string.IsNullOrEmpty(weaponData.IconPrefab))
                {
                    GameObject weaponObj = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
                    Transform weaponTrans = weaponObj.transform;
                    childObj.transform.AttachChild(weaponTrans);
                    weaponTrans.localPosition = Vector3.zero;
                    weaponTrans.localRotation = Quaternion.identity;
                    weaponTrans.localEulerAngles = Vector3.zero;
                    weaponTrans.localScale = Vector3.one / 3;
					weaponTrans.GetComponent<Weapon>().updateUI(weaponData, null);

					foreach (UI2DSprite weaponSpt in weaponTrans.GetComponentsInChildren<UI2DSprite>())
                    {
                        weaponSpt.depth = weaponSpt.depth + 5;
                    }

                    weaponObj.SetActive(true);
                }
            }
            else if(childObj.name.Equals("AttributeRestraint"))
            {
				childObj.transform.SetChildActive(weaponData.AttackType.ToString());
            }
            else if (childObj.name.Equals("Price"))
            {
                childObj.SetActive(!mHaveBought);
            }
            else if(childObj.name.Equals("HaveBought"))
            {
				childObj.SetActive(mHaveBought);
			}
            else if(childObj.name.Equals("Quality"))
            {
				// The current star id is converted by GetWeaponHeroLevelID before it drives Star;
				// StarBg shows the maximum from GetMaxStar.
				int starID = Util.GetCurMaxStarID(true,weaponData.Id);
				starID = Util.GetWeaponHeroLevelID(starID);
				childObj.transform.Find("Star").SetChildActiveForStar(starID);
				childObj.transform.Find("StarBg").SetChildActiveForStar(Util.GetMaxStar(true,weaponData.Id));
			}
            else if(childObj.name.Equals("Fighting"))
            {
				// Appending an empty string turns the number into label text.
				childObj.GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalOveall(weaponData.Id)+"";
			}
			else if(childObj.name.Equals("Bg_Weapon"))
			{
				// A quality above the sprite count is logged instead of being used as an index;
				// values from 1 to m_bgSprites.Length select a sprite.
				if(weaponData.Quality>m_bgSprites.Length)
				{
					Debug.LogError("Data of weapon quality is wrong!!!");
				}
				else
				{
					childObj.GetComponent<UI2DSprite>().sprite2D = m_bgSprites[weaponData.Quality-1];
				}
			}
        }
    }

    protected override void GetSuccess()
    {
        base.GetSuccess();
        CollectInfoManager.Shop_BuyWeaponSuccess(mForeName);
    }

    #endregion
}
