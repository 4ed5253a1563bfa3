/*
 * Fills a row of loot slots under this object and lays them out left to right. Show walks the
 * direct children by name ("WeaponLoot", "HeroLoot", "GoldLoot", "Gold1Loot", "LotteryLoot"). It
 * turns each one on or off by its amount and writes an icon and/or label into it. Each shown slot
 * is placed one DeltaPosX step after the previous shown slot, in hierarchy order, and hidden slots
 * leave no gap. Children with other names are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 显示碎片
/// </summary>
public class LootFragmentUI : MonoBehaviour {


    /// <summary>
    /// Number of slots shown by the last Show call, lottery included. It also serves as the next
    /// free position index while Show runs.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Like count, but the lottery slot is never added, so it counts only weapon, hero and gold
    /// slots.
    /// </summary>
    public int baoxiangCount = 0;
    /// <summary>
    /// Horizontal spacing between shown slots. Slot n is placed at x = DeltaPosX * n.
    /// </summary>
    public float DeltaPosX = 93;
	
    /// <summary>
    /// Both counters are reset first, so every call rebuilds the layout from scratch. goldNums may
    /// be null or short: the first entry feeds GoldLoot and the second feeds Gold1Loot.
    /// </summary>
    public void Show(int heroFragment, int heroNum, int weaponFragment, int weaponNum, int lotteryNum, List<int> goldNums = null)
    {
        count = 0;
        baoxiangCount = 0;
	// A fragment id of 0 forces its amount to 0, which hides that slot whatever amount was passed.
	if(heroFragment==0)heroNum =0;
	if(weaponFragment==0)weaponNum =0;
        // Order follows the hierarchy. For example, with the weapon hidden and hero and gold
        // shown, hero sits at x 0 and gold at x 93.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform go = transform.GetChild(i);
            if (go.name.Equals("WeaponLoot"))
            {
                if (weaponNum > 0)
                {
                    var w = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(weaponFragment));
                    go.gameObject.SetActive(true);
                    for (int j = 0; j < go.childCount; ++j)
                    {
                        Transform go2 = go.GetChild(j);
                        if (go2.name.Equals("Root"))
                        {
                            // The old icon is cleared before a pooled one is attached, so repeated
                            // Show calls do not stack icons.
                            go2.DestroyAllChild();
                            var image = PoolManager.Instance.BorrowResource(w.IconPrefab).transform;
                            go2.AttachChild(image);
                            // Only the weapon icon is refreshed with its data. The hero head
                            // prefab is attached as it comes from the pool.
                            image.GetComponent<Weapon_Hero>().updateUI(w, null);
                            // Every UI2DSprite under Root, not just the new icon, gets its depth
                            // raised by 7 on each call.
                            foreach (var sr in go2.GetComponentsInChildren<UI2DSprite>())
                            {
                                sr.depth += 7;
                            }
                        }
                        else if (go2.name.Equals("Text"))
                        {
                            go2.GetComponent<UILabel>().text = "x" + weaponNum;
                        }
                    }
                    // count is read before it is incremented, so the first shown slot lands at x
                    // 0.
                    go.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                }
                else
                {
                    go.gameObject.SetActive(false);
                }

            }
            else if (go.name.Equals("HeroLoot"))
            {
                if (heroNum > 0)
                {
                    var heroBaseData = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(heroFragment));

                    go.gameObject.SetActive(true);
                    for (int j = 0; j < go.childCount; ++j)
                    {
                        Transform go2 = go.GetChild(j);
                        if (go2.name.Equals("Root"))
                        {
                            go2.DestroyAllChild();
                            var image = PoolManager.Instance.BorrowResource(heroBaseData.PrefabHeadPath).transform;
                            go2.AttachChild(image);
                            foreach (var sr in go2.GetComponentsInChildren<UI2DSprite>())
                            {
                                sr.depth += 7;
                            }
                        }
                        else if (go2.name.Equals("Text"))
                        {
                            go2.GetComponent<UILabel>().text = "x" + heroNum;
                        }
                    }
                    go.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                }
                else
                {
                    go.gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("GoldLoot"))
            {
                // A null or empty list hides this slot. A list with one entry shows GoldLoot and
                // hides Gold1Loot.
                if (goldNums != null && goldNums.Count > 0)
                {
                    go.gameObject.SetActive(true);
                    for (int j = 0; j < go.childCount; ++j)
                    {
                        Transform go2 = go.GetChild(j);
                        if (go2.name.Equals("Text"))
                        {
                            go2.GetComponent<UILabel>().text = goldNums[0].ToString();
                        }
                    }
                    go.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                }
                else
                {
                    go.gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("Gold1Loot"))
            {
                // The list needs at least two entries, so this slot appears only together with
                // GoldLoot.
                if (goldNums != null && goldNums.Count > 1)
                {
                    go.gameObject.SetActive(true);
                    for (int j = 0; j < go.childCount; ++j)
                    {
                        Transform go2 = go.GetChild(j);
                        if (go2.name.Equals("Text"))
                        {
                            go2.GetComponent<UILabel>().text = goldNums[1].ToString();
                        }
                    }
                    go.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                }
                else
                {
                    go.gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("LotteryLoot"))
            {
                // Only whether lotteryNum is positive matters here. Its text is blanked rather
                // than showing the amount.
                if (lotteryNum > 0)
                {
                    go.gameObject.SetActive(true);
                    for (int j = 0; j < go.childCount; ++j)
                    {
                        Transform go2 = go.GetChild(j);
                        if (go2.name.Equals("Text"))
                        {
                            go2.GetComponent<UILabel>().text = "";
                        }
                    }
                    go.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    // The lottery slot takes a position, but baoxiangCount is not incremented
                    // here.
                    count++;
                }
                else
                {
                    go.gameObject.SetActive(false);
                }
            }
        }
    }
	
}
