/*
 * Fills one daily-award slot's child widgets from a DailyAwardsData record and the player's
 * current day for a VIP tier. It can also scroll the enclosing panel so the slot comes into view.
 * Init runs in one of two modes. With a controller passed, it is a grid slot built by
 * DailyAwardsUIControler and shows the claimed and current-day markers. With both the record and
 * the controller null, it looks up the slot for the current day itself. A record Id packs the tier
 * as Id / 100 and the day as Id % 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyAwardsUI : MonoBehaviour
{
    public void Init(DailyAwardsData _slotData, DailyAwardsUIControler _DailyAwardsUIControler = null, int _vipId = 0)
    {
        // Read once and used for both the lookup and the marker checks below.
        var currDay = DailyAwardsControler.Instance.CurrDay(_vipId);
        if (_slotData == null && _DailyAwardsUIControler == null)
        {
            // Makes sure the saved received-flag map has an entry for this tier, writing false
            // when the entry is missing.
            var dic = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
            if (dic == null)
            {
                dic = new Dictionary<int, bool>();
            }
            bool hasReceive = false;
            if (!dic.TryGetValue(_vipId, out hasReceive))
            {
                dic[_vipId] = hasReceive;
                GameRunningData.Save(Pref_Key.DailyAward_HasReceived.ToString(), dic);
            }
            var DailyAwardsDatas = DataManager.DailyAwardsDatas.Objects;
            int id = currDay;
            // The lookup folds days with % 30, so a record for day 30 yields 0. For example, Id
            // 130 gives 30 % 30 = 0, which matches a current day of 30 mapped to 0.
            if (id == 30)
            {
                id = 0;
            }
            // There is no break, so the last matching record wins. If no record matches, _slotData
            // stays null.
            foreach (var item in DailyAwardsDatas)
            {
                if (item.Id / 100 == _vipId && item.Id % 100 % 30 == id)
                {
                    _slotData = item;
                }
            }
        }
        // Not folded, so Id 130 gives 30 here while Id 105 gives 5.
        var dayId = _slotData.Id % 100;

        // Children are handled by exact name, and any other child is left unchanged.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject go = this.transform.GetChild(i).gameObject;
            if (go.name.Equals("Get"))
            {
                // Grid mode only. With currDay 5, day 3 shows the marker and day 5 does not.
                go.SetActive(_DailyAwardsUIControler != null && currDay > dayId);
            }
            else if (go.name.Equals("CurrDay"))
            {
                if (_DailyAwardsUIControler != null && currDay == dayId)
                {

                    go.SetActive(true);

                    // Only the slot for the current day scrolls itself into view.
                    ScrollToThis();
                }
                else
                {
                    go.SetActive(false);
                }
            }
            else if (go.name.Equals("Count"))
            {
                // The amount text appears only for Character and Weapon items; every other type
                // gets a cleared label.
                if (_slotData.Type == (int)Item_Type.Character || _slotData.Type == (int)Item_Type.Weapon)
                {
                    go.GetComponent<UILabel>().text = "碎片x" + _slotData.Amount;
                }
                else
                {
                    go.GetComponent<UILabel>().text = string.Empty;
                }
            }

            else if (go.name.Equals("Text"))
            {
                go.GetComponent<UILabel>().text = string.Format(GlobalText.DailyAwardsTitle, dayId);
            }
            else if (go.name.Equals("DayItem"))
            {
                var dayItem = new DailyAwardsItem(_slotData);

                dayItem.InitUI(go.transform, transform, 0);
            }
            else if (go.name.Equals("Name"))
            {
                go.GetComponent<UILabel>().text = _slotData.Text;
            }
            else if (go.name.Equals("Quality"))
            {
                go.transform.SetChildActive(_slotData.Quality.ToString());
            }
        }
    }




    public void ScrollToThis()
    {
        // Expects the UIPanel two levels up (slot, grid, panel). If none is found, nothing
        // happens.
        UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
        if (panel != null)
        {
            var scrollView = panel.GetComponent<UIScrollView>();
            // This is the panel offset that would put the slot at the panel origin.
            Vector3 localPos = -panel.cachedTransform.InverseTransformPoint(this.transform.position);
            if (!scrollView.canMoveHorizontally)
            {
                localPos.x = panel.cachedTransform.localPosition.x;
            }
            if (!scrollView.canMoveVertically)
            {
                localPos.y = panel.cachedTransform.localPosition.y;
            }
            // Clamps the vertical target to the range -18 to 588, so a computed 700 becomes 588.
            if (localPos.y < -18f)
            {
                localPos.y = -18f;
            }
            if (localPos.y > 598f - 10f)
            {
                localPos.y = 598f - 10f;
            }
            SpringPanel.Begin(panel.cachedGameObject, localPos, 6f);
        }
    }
}
