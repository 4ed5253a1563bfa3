/*
 * Turns server response strings into game data. Every parser reads the second '|'-separated
 * segment, which is JSON except in getAwardMap. Most parsers swallow or log errors and return
 * whatever was built before the failure, so callers get an empty or shortened result rather than
 * an exception. getSeasonInfo instead returns null, and getLastSeasonInfo parses its outer string
 * outside any try.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class JsonUtil
{
    public static List<MailBean> GetMailBean(string _mailJson)
    {
        List<MailBean> tlist = new List<MailBean>();
        try
        {
            // Each mail's fields are required, so one missing key or bad date ends the loop and
            // only the mails read before it are kept.
            JsonData json = JsonMapper.ToObject(_mailJson.Split('|')[1])["mail"];
            for (int i = 0; i < json.Count; i++)
            {
                JsonData mail = json[i];
                MailBean tMailBean = new MailBean();
                tMailBean.EmailID = int.Parse(mail["ID"].ToString());
                tMailBean.SendID = mail["SEND_ID"].ToString();
                tMailBean.ReceiveID = mail["RECEIVE_ID"].ToString();
                tMailBean.Title = mail["TITLE"].ToString();
                tMailBean.Content = mail["CONTENT"].ToString();
                tMailBean.SendTime = DateTime.Parse(mail["SEND_TIME"].ToString());
                tMailBean.Type = Item_Type.None;
                tMailBean.ExtraData = 0;
                tMailBean.Amount = 0;
                // An attachment such as "2:5:100" sets Type 2, ExtraData 5 and Amount 100. Any
                // other shape leaves the mail as Item_Type.None with zeros.
                if (!string.IsNullOrEmpty(mail["ATTACHMENT"].ToString()))
                {
                    int[] _outPut = Util.GetIntArrayFromString(mail["ATTACHMENT"].ToString(), ':');
                    if (_outPut != null && _outPut.Length == 3)
                    {
                        tMailBean.Type = (Item_Type)_outPut[0];
                        tMailBean.ExtraData = _outPut[1];
                        tMailBean.Amount = _outPut[2];
                    }
                }
                tlist.Add(tMailBean);
            }
        }
        catch { }
        return tlist;
    }

    public static List<ActiveCenterBean> GetActiveCenterData(string _pkJson)
    {
        List<ActiveCenterBean> tList = new List<ActiveCenterBean>();

        try
        {
            JsonData jsonTT = JsonMapper.ToObject(_pkJson.Split('|')[1]);
            JsonData actList = jsonTT["activity_list"];
            for (int i = 0; i < actList.Count; i++)
            {
                JsonData actInfo = actList[i];
                ActiveCenterBean bean = new ActiveCenterBean();
                bean.Id = int.Parse(actInfo["id"].ToString());
                bean.Url = actInfo["url"].ToString();
                bean.SpriteName = actInfo["pic"].ToString();
                bean.StartTime = DateTime.Parse(actInfo["st"].ToString());
                bean.EndTime = DateTime.Parse(actInfo["et"].ToString());
                tList.Add(bean);
            }
        }
        catch
        { }
        return tList;
    }

    public static List<SlotData> GetSlotData(string _pkJson)
    {
        List<SlotData> tList = new List<SlotData>();

        try
        {
            JsonData jsonTT = JsonMapper.ToObject(_pkJson.Split('|')[1]);
            JsonData pk_award = jsonTT["pk_award"];
            for (int i = 0; i < pk_award.Count; i++)
            {
                JsonData actInfo = pk_award[i];
                // Only award groups whose "tt" equals TICKET_TYPE.Cu's name are read, and the
                // awards of every such group are appended in order.
                if (actInfo["tt"].ToString().Equals(TICKET_TYPE.Cu.ToString()))
                {
                    JsonData awardArray = actInfo["as"];
                    for (int j = 0; j < awardArray.Count; j++)
                    {
                        JsonData awardInfo = awardArray[j];
                        // Unlike the mail attachment, the content is not checked for three
                        // numbers. If it does not yield three, the indexing below throws and the
                        // list ends at the previous slot.
                        int[] _outPut = Util.GetIntArrayFromString(awardInfo["content"].ToString(), ':');

                        SlotData tSlot = new SlotData();
                        tSlot.Id = int.Parse(awardInfo["id"].ToString());
                        tSlot.Type = _outPut[0];
                        tSlot.ExtraData = _outPut[1];
                        tSlot.Amount = _outPut[2];
                        tSlot.Name = awardInfo["name"].ToString();
                        tSlot.LeftNum = int.Parse(awardInfo["num"].ToString());
                        tSlot.Probability = 1;
                        tList.Add(tSlot);
                    }
                }
            }
        }
        catch
        { }
        return tList;
    }

    /// <summary>
    /// 更新当前排行榜的显示列表  _rankJson 和 rank_list 只能传递一个
    /// </summary>
    public static List<RankBean> UpdateCurRankLst(string _rankJson, JsonData rank_list = null, Dictionary<int, RankAwardItem> rankAwardItems = null)
    {
        List<RankBean> tlist = new List<RankBean>();
        try
        {
            // Pass either a raw response or an extracted rank_list array. If both are given,
            // rank_list is used and _rankJson is ignored.
            if (rank_list == null)
                rank_list = JsonMapper.ToObject(_rankJson.Split('|')[1])["rank_list"];
            for (int i = 0; i < rank_list.Count; i++)
            {
                JsonData oneItemInfo = rank_list[i];
                var mRankBean = new RankBean();
                mRankBean._id = int.Parse(oneItemInfo["rank"].ToString());
                mRankBean.UID = oneItemInfo["u_id"].ToString();
                mRankBean._name = oneItemInfo["name"].ToString();
                mRankBean._score = int.Parse(oneItemInfo["score"].ToString());
                RankAwardItem _award;
                // Award content is attached by matching the entry's rank to the award map key.
                if (rankAwardItems != null && rankAwardItems.TryGetValue(mRankBean._id, out _award))
                {
                    mRankBean._awardContent = _award.AwardContent;
                }
                tlist.Add(mRankBean);
            }
        }
        catch (Exception e) { Debug.LogError(e.Message); }
        return tlist;
    }

    /// <summary>
    /// 获取我的排行榜数据
    /// _rankJson 和 oneItemInfo 只能传递一个
    /// </summary>
    public static RankBean GetMyRank(string _rankJson, JsonData oneItemInfo = null)
    {
        var mRankBean = new RankBean();
        try
        {
            if (oneItemInfo == null)
                oneItemInfo = JsonMapper.ToObject(_rankJson.Split('|')[1])["u_rank"];
            mRankBean._id = int.Parse(oneItemInfo["rank"].ToString());
            mRankBean.UID = oneItemInfo["u_id"].ToString();
            mRankBean._name = oneItemInfo["name"].ToString();
            mRankBean._score = int.Parse(oneItemInfo["score"].ToString());
        }
        catch (Exception e) { Debug.LogError(e.Message); }
        // On failure it returns a RankBean holding whatever fields were set, not null.
        return mRankBean;
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    public static List<SlotData> getAwardMap(string _jsonData)
    {
        List<SlotData> datas = new List<SlotData>();
        try
        {
            string _content = _jsonData.Split('|')[1];
            string[] awards = _content.Split(';');
            for (int i = 0; i < awards.Length; i++)
            {
                // Empty segments, such as the one after a trailing ';', are skipped, so
                // "p|1:0:5;3:2:1;" gives two awards.
                if (awards[i].Equals(string.Empty))
                    continue;
                int[] _awards = Util.GetIntArrayFromString(awards[i], ':');
                if (_awards != null && _awards.Length == 3)
                {
                    SlotData _award = new SlotData();
                    _award.Type = _awards[0];
                    _award.ExtraData = _awards[1];
                    _award.Amount = _awards[2];
                    datas.Add(_award);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        return datas;
    }

    public static RankSeasonInfo getLastSeasonInfo(string _jsonData, JsonData _json = null)
    {
        // Reads "pre_rank" where getSeasonInfo reads "cur_rank".
        return getSeasonInfo(string.Empty, JsonMapper.ToObject(_jsonData.Split('|')[1])["pre_rank"]);
    }

    /// <summary>
    /// 获取排行榜
    /// </summary>
    public static RankSeasonInfo getSeasonInfo(string _jsonData, JsonData _json = null)
    {
        var _info = new RankSeasonInfo();
        try
        {
            if (_json == null)
                _json = JsonMapper.ToObject(_jsonData.Split('|')[1])["cur_rank"];

            _info.SeasonID = int.Parse(_json["rank_info"]["season_id"].ToString());
            _info.StartTime = DateTime.Parse(_json["rank_info"]["start_time"].ToString());
            _info.EndTime = DateTime.Parse(_json["rank_info"]["end_time"].ToString());

            Dictionary<int, RankAwardItem> _awardMap = new Dictionary<int, RankAwardItem>();
            for (int i = 0; i < _json["award_info"].Count; i++)
            {
                JsonData item = _json["award_info"][i];
                var _award = new RankAwardItem();
                _award.Rank = int.Parse(item["rank"].ToString());
                _award.AwardContent = item["award"].ToString();
                // Dictionary.Add throws on a repeated rank, which makes the whole call return
                // null.
                _awardMap.Add(_award.Rank, _award);
            }

            _info.RankAwardItems = _awardMap;
            // These helpers catch their own errors, so a bad rank list or player entry leaves
            // those parts empty or partial without nulling the season.
            _info.Ranklist = UpdateCurRankLst(string.Empty, _json["rank_list"], _awardMap);
            _info.myRank = GetMyRank(string.Empty, _json["u_rank"]);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
        return _info;
    }

    public static int GetErrorCode(string _param)
    {
        int _code = 0;
        try
        {
            JsonData _json = JsonMapper.ToObject(_param.Split('|')[1]);
            if (_json.ContainsKey("errcode"))
            {
                // Callers get 0 both when there is no errcode and when the text cannot be parsed.
                // BigWheel compares the result with -100.
                _code = int.Parse(_json["errcode"].ToString());
            }
        }
        catch (Exception e) { Debug.LogError(e.Message); }
        return _code;

    }
}
