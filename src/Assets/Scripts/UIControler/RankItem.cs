/*
 * Fills one leaderboard row from a serializable RankBean. A bean with an empty name makes a
 * placeholder row showing "...". Otherwise the row shows the name, score and _id, picks a gift
 * child from the middle number of _awardContent, and uses background "2" when the name equals the
 * current account name. GiftID stays on the component so ShowGift can open the matching dialog
 * later.
 */
using System;
using LitJson;
using UnityEngine;


[Serializable]
public class RankBean
{
    [SerializeField]
    public string UID;

    [SerializeField]
    public string _name;

    [SerializeField]
    public int _score;

    [SerializeField]
    public int _id;

    [SerializeField]
    public string _heroandweapon;

    [SerializeField]
    public string _awardContent;

    /// <summary>
    /// 构造函数
    /// </summary>
    public RankBean()
    {

    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="Uid">Uid</param>
    /// <param name="Name">名字</param>
    /// <param name="Score">分数</param>
    public RankBean(int ID, string Uid, string Name, int Score, string heroAndWeapon)
    {
        // _awardContent stays null here, so InitData shows no gift for beans built this way.
        _id = ID;
        UID = Uid;
        _name = Name;
        _score = Score;
        _heroandweapon = heroAndWeapon;
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="Name">名字</param>
    /// <param name="Score">分数</param>
    public RankBean(string Name, int Score)
    {
        // UID, _heroandweapon and _awardContent stay null and _id stays 0, so InitData takes the
        // first no123 branch and activates child "0".
        _name = Name;
        _score = Score;
    }
}

public class RankItem : MonoBehaviour
{
    public UILabel _Id;

    public UILabel _Fighting;

    public UILabel _Name;

    public Transform no123;

    public Transform Bg;

    public Transform Gift;

    public GameObject XQ;

    public int GiftID;
    public void InitData(RankBean _rankBean)
    {
        string mId = string.Empty;

        if (_rankBean._name.Equals(string.Empty))
        {
            _Name.text = "...";
            _Fighting.text = string.Empty;
            mId = string.Empty;
            Gift.SetChildActive(string.Empty);
            XQ.SetActive(false);
            Bg.SetChildActive("1");
            no123.SetChildActive(string.Empty);
        }
        else
        {
            _Name.text = _rankBean._name;
            _Fighting.text = _rankBean._score.ToString();
            mId = _rankBean._id.ToString();

            // Ids of 3 or less turn on the no123 child named by the number; larger ids turn on the
            // child with the _Id label's name and write the number into that label.
            if (_rankBean._id <= 3)
            {
                no123.SetChildActive(_rankBean._id.ToString());
            }
            else
            {
                no123.SetChildActive(_Id.name);
                _Id.text = mId;
            }

            GiftID = 0;
            if (!string.IsNullOrEmpty(_rankBean._awardContent))
            {
                int[] awardarr = Util.GetIntArrayFromString(_rankBean._awardContent, ':');
                // Example: if "1:25:3" parses to {1,25,3}, GiftID becomes 25; any other element
                // count leaves GiftID at 0.
                if (awardarr != null && awardarr.Length == 3)
                {
                    GiftID = awardarr[1];
                }
            }
            // GiftID 0 turns on the child named "0" and hides XQ.
            Gift.SetChildActive(GiftID.ToString());
            XQ.SetActive(GiftID == 0 ? false : true);
            // The match uses the display name, not UID.
            Bg.SetChildActive(_Name.text.Equals(UserAccount.Instance.UName) ? "2" : "1");

        }
    }

    public void EditName()
    {
        ((DialogUIControl)(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin)).
            ShowEditName(null);
    }
    public void ShowGift()
    {
        ((DialogUIControl)(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin)).
            ShowEndlessGiftShow(GiftID);
    }
}
