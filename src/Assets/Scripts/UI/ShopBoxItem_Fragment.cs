/*
 * Shows one fragment shop entry whose price rises with each purchase. A per-item purchase count is
 * kept in local storage under the ShopBuy_Fragment_New key. RefreshUI reads that count into
 * mBuyCount, computes priceItem from it, and fills the named child objects from the shop data's
 * gift fields. GetSuccess increments the stored count and then reports the purchase using the name
 * that RefreshUI set, so RefreshUI has to run first for that name to be filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBoxItem_Fragment : ShopBoxItem{
	//每次购买会使价格增加，存在本地
	private bool mHaveBought = false;
	private string mForeName = null;

	/// <summary>
	/// Loaded from storage in RefreshUI; GetSuccess overwrites it with the count from before its
	/// increment.
	/// </summary>
	private int mBuyCount = 0;//购买次数

	public override void InitData(ShopData shopData, System.Action buyCallback = null, System.Action closeCallback = null)
    {
        base.InitData(shopData, buyCallback, closeCallback);

    }

    public override void RefreshUI()
    {
        base.RefreshUI();

		// Map from shop id to purchase count. A missing entry is written back as 0, so every
		// refreshed item ends up with a key in the saved map.
		Dictionary<int, int> shopBuy = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString(),null);
		if(shopBuy == null)
		{
			shopBuy = new Dictionary<int, int>();
		}
		// On a miss, TryGetValue sets mBuyCount to 0, so an item that was never bought is priced
		// at the base rate.
		if(!shopBuy.TryGetValue(mShopData.Id,out mBuyCount))
		{
			shopBuy.Add(mShopData.Id,0);
		}
		GameRunningData.Save <Dictionary<int, int>> (Pref_Key.ShopBuy_Fragment_New.ToString (), shopBuy);
		
		// Multiplier grows by 0.15 per purchase for the first 15 purchases, then by 0.5 per
		// purchase: count 0 gives 1.0, 14 gives about 3.1, 15 gives 3.5, and 20 gives 6.0.
		float multi = 1.0f;
		if(mBuyCount < 15)
		{
			multi = mBuyCount * 0.15f+1;
		}
		else
		{
			multi = (mBuyCount - 14)*0.5f + 3;
		}
		// The int cast truncates each scaled currency: a base gold price of 100 at count 15
		// becomes 350.
		priceItem=new PriceItem((int)(mShopData.PriceGold*multi),(int)(mShopData.PriceGem*multi),(int)(mShopData.Pricemoney*multi));

        // Children are matched by exact name; a child with any other name is left untouched.
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject childObj = transform.GetChild(i).gameObject;
            if (childObj.name.Equals("Name"))
            {
				// Reset on every refresh. Gift1Type 3 takes the name from weapon data and 2 from
				// hero data; any other type leaves it empty.
				mForeName = string.Empty;
				if(mShopData.Gift1Type==3)
				{
					WeaponData weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
                    mForeName = weaponData.Name;
				}
				else if(mShopData.Gift1Type==2)
				{
					HeroData heroData = DataManager.GetBaseHeroData(mShopData.Gift1ExtraData);
					mForeName = heroData.Name;
				}

				childObj.GetComponent<UILabel>().text = string.Format(GlobalText.Shop_fragmentName,mForeName);
            }
            else if (childObj.name.Equals("WeaponRoot"))
            {
                // Clears the previous icon so that repeated refreshes don't stack copies.
                childObj.transform.DestroyAllChild();
				if(mShopData.Gift1Type==3)
				{
					WeaponData weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
					if (!string.IsNullOrEmpty(weaponData.IconPrefab))
					{
						GameObject weaponObj = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
						Transform weaponTrans = weaponObj.transform;
						childObj.transform.AttachChild(weaponTrans);
						weaponTrans.localPosition = Vector3.zero;
						weaponTrans.localRotation = Quaternion.identity;
						weaponTrans.localEulerAngles = Vector3.zero;
						// The pooled icon is shrunk to a third of its size, and below its sprite
						// depths are raised by 5 to lift them in draw order.
						weaponTrans.localScale = Vector3.one / 3;
						weaponTrans.GetComponent<Weapon>().updateUI(weaponData, null);

						foreach (UI2DSprite weaponSpt in weaponTrans.GetComponentsInChildren<UI2DSprite>())
						{
							weaponSpt.depth = weaponSpt.depth + 5;
						}

						weaponObj.SetActive(true);
					}
				}
            }
			else if (childObj.name.Equals("HeroRoot"))
			{
				childObj.transform.DestroyAllChild();
				if(mShopData.Gift1Type==2)
				{
					HeroData heroData = DataManager.GetBaseHeroData(mShopData.Gift1ExtraData);
					if (!string.IsNullOrEmpty(heroData.PrefabHeadPath))
					{
						Transform heroTrans = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
						childObj.transform.AttachChild(heroTrans);
						heroTrans.localPosition = Vector3.zero;
						// The hero head uses a smaller scale (1/3.6) and a smaller depth lift (+2)
						// than the weapon icon.
						heroTrans.localScale = Vector3.one / 3.6f;
						
						foreach (UI2DSprite weaponSpt in heroTrans.GetComponentsInChildren<UI2DSprite>())
						{
							weaponSpt.depth = weaponSpt.depth + 2;
						}
					}
				}
			}
			else if(childObj.name.Equals("AttributeRestraint"))
			{
				// Shown only for Gift1Type 3, where the weapon's AttackType name is passed to
				// SetChildActive.
				if(mShopData.Gift1Type==3)
				{
					childObj.SetActive(true);
					WeaponData weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
	                childObj.transform.SetChildActive(weaponData.AttackType.ToString());
				}
				else
				{
					childObj.SetActive(false);
				}
			}
			else if (childObj.name.Equals("Price"))
			{
				PriceIconNew priceIcon = childObj.GetComponent<PriceIconNew>();
				// Without a PriceIconNew component, the error is logged and the Price child keeps
				// its current active state.
				if (priceIcon == null)
				{
					Debug.LogError("Find no PriceIconNew Script On the ShopBoxItem");
				}
				else
				{
					childObj.SetActive(true);
					priceIcon.UpdatePrice(priceItem);
				}
			}
			else if (childObj.name.Equals("HaveBought"))
			{
				childObj.SetActive(mHaveBought);
			}
			else if(childObj.name.Equals("MaxWeapon"))
			{
				bool show = false;
				if(mShopData.Gift1Type==3)
				{
					WeaponData mWD = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
					if(Util.GetOriginalID(mWD.Id) == 38)
					{
						show=true;
					}
				}
				childObj.SetActive(show);
			}
        }
    }

    protected override void GetSuccess()
    {
		// Same map that RefreshUI uses; an id with no entry starts at 1.
		Dictionary<int, int> shopBuy = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString(),null);
		if(shopBuy == null)
		{
			shopBuy = new Dictionary<int, int>();
		}
		if(shopBuy.TryGetValue(mShopData.Id,out mBuyCount))
		{
			shopBuy[mShopData.Id] = mBuyCount + 1;
		}
		else 
		{
			shopBuy.Add(mShopData.Id,1);
		}
		// The count is saved before base.GetSuccess runs, so any later load from storage sees the
		// new count.
		GameRunningData.Save <Dictionary<int, int>> (Pref_Key.ShopBuy_Fragment_New.ToString (),shopBuy);
        base.GetSuccess();
        // mForeName holds the value from the last RefreshUI and stays null if no Name child was
        // processed.
        CollectInfoManager.Shop_BuyPartSuccess(mForeName);
    }
}
