/*
 * Builds the fragment shop grid for the current day of a seven-day cycle. It takes the shop
 * entries whose Type is 400 plus the cycle day and clears the old boxes. It then lays out one
 * pooled BuyBox_Fragment per entry in two columns and hands each box its ShopData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopFragmentControler : MonoBehaviour
{
    public Transform boxTrans;

    private int mcol = 2;
    private Vector2 mItemDeltaPos_Fragment = new Vector2(298, -89);
    private string ItemPrefab = "Prefab/UI/BuyBox_Fragment";

    public void RefreshUIGrid()
	{
        int loginDay = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Maps the stored login day onto 1..7: day 8 gives 1 and day 14 gives 7.
        loginDay = (loginDay-1)%7 + 1;
		int shopType = 400+loginDay;

        List<ShopData>  datas = new List<ShopData>();
		foreach (ShopData data in DataManager.ShopDatas.Objects) 
		{
			if(data.Type == shopType)
			{
				datas.Add(data);
			}
		}

        // Springs the scroll panel back to (0, -15) before the grid is rebuilt.
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -15, 0), 8);
        //initial the content panel
        boxTrans.DestroyAllChild();

        int order = 0;
        foreach (ShopData data in datas)
        {
            Transform itemTrans = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(itemTrans);
            
            // Column is order % 2 and row is order / 2, so the fourth item (order 3) lands at
            // (298, -89).
            itemTrans.localPosition = new Vector3(mItemDeltaPos_Fragment.x * (order % mcol), mItemDeltaPos_Fragment.y * (order / mcol), 0);
            ++order;

            itemTrans.GetComponent<ShopBoxItem>().InitData(data);
        }
    }
}
