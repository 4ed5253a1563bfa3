/*
 * Shows a price made of gold, gem and money parts, each a root object holding a label. Init finds
 * any unassigned root by its child name "Gold", "Gem" or "Money" and caches the roots' labels.
 * Every public method calls Init first, so no setup order is needed. UpdatePrice and
 * UpdatePriceForEndless differ only in the money text: the first formats it with
 * GlobalText.BuyPrice, the second shows the plain number. PriceItem carries the three amounts.
 */
using UnityEngine;

public class PriceIconNew : MonoBehaviour
{
    public Transform goldRoot;
    public Transform gemRoot;
    public Transform moneyRoot;

    private UILabel mGoldLabel;
    private UILabel mGemLabel;
    private UILabel mMoneyLabel;

    /// <summary>
    /// Can be called repeatedly, because it only looks up roots and labels that are still null.
    /// </summary>
    void Init()
    {
        if (goldRoot == null)
        {
            goldRoot = transform.FindChild("Gold");
        }
        if (goldRoot != null && mGoldLabel == null)
        {
            // GetComponentInChildren skips inactive objects, so a root that is inactive at this
            // point leaves its label null until a later call.
            mGoldLabel = goldRoot.GetComponentInChildren<UILabel>();
        }
        if (gemRoot == null)
        {
            gemRoot = transform.FindChild("Gem");
        }
        if (gemRoot!= null && mGemLabel == null)
        {
            mGemLabel = gemRoot.GetComponentInChildren<UILabel>();
        }
        if (moneyRoot == null)
        {
            moneyRoot = transform.FindChild("Money");
        }
        if (moneyRoot != null && mMoneyLabel == null)
        {
            mMoneyLabel = moneyRoot.GetComponentInChildren<UILabel>();
        }
    }

    public void UpdatePrice()
    {
        Init();
        if (mGoldLabel != null)
        {
            mGoldLabel.text = GameRunningData.Instance.GoldSize.ToString();
        }
        if (mGemLabel != null)
        {
            mGemLabel.text = GameRunningData.Instance.GemSize.ToString();
        }
    }

    public void UpdatePrice(PriceItem _price)
    {
        Init();
        if (goldRoot != null)
        {
            goldRoot.gameObject.SetActive(_price.GoldSize > 0);
            // Init runs again after activation, so a label missed while its root was inactive is
            // found now.
            Init();
            if (mGoldLabel != null)
            {
                mGoldLabel.text = _price.GoldSize.ToString();
            }
        }
        if (gemRoot != null)
        {
            gemRoot.gameObject.SetActive(_price.GemSize > 0);
            Init();
            if (mGemLabel != null)
            {
                mGemLabel.text = _price.GemSize.ToString();
            }
        }
        if (moneyRoot != null)
        {
            moneyRoot.gameObject.SetActive(_price.Money > 0);
            Init();
            if (mMoneyLabel != null)
            {
                // The money amount goes through the BuyPrice format, not shown as a bare number as
                // in UpdatePriceForEndless.
                mMoneyLabel.text = string.Format(GlobalText.BuyPrice, _price.Money.ToString());
            }
        }
    }


    public void UpdatePriceForEndless(PriceItem _price)
    {
        Init();
        if (goldRoot != null)
        {
            goldRoot.gameObject.SetActive(_price.GoldSize > 0);
             Init();
            if (mGoldLabel != null)
            {
                mGoldLabel.text = _price.GoldSize.ToString();
            }
        }
        if (gemRoot != null)
        {
            gemRoot.gameObject.SetActive(_price.GemSize > 0);
             Init();
            if (mGemLabel != null)
            {
                mGemLabel.text = _price.GemSize.ToString();
            }
        }
        if (moneyRoot != null)
        {
            moneyRoot.gameObject.SetActive(_price.Money > 0);
            Init();
            if (mMoneyLabel != null)
            {
                mMoneyLabel.text = _price.Money.ToString();
            }
        }
    }

    public void Hide()
    {
        Init();
        transform.SetChildActive(string.Empty);
    }

}
/// <summary>
/// A plain price record. Money is a float while gold and gems are whole numbers, and the icons hide
/// any part that is zero.
/// </summary>
[System.Serializable]
public class PriceItem {
    
    public int GoldSize=0;
    public int GemSize=0;
    public float Money=0;
    public PriceItem(int goldSize, int gemSize, float moneySize)
    {
        GoldSize = goldSize;
        GemSize = gemSize;
        Money = moneySize;
    }
  
}
