/*
 * Plain data holders for ranking seasons: award entries for each rank, and a season record with
 * its time span, rank list and the player's own rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankAwardItem
{
    public int CurSeasonID = 0;
    public int Rank = 0;
    private string awardContent;
    public string AwardContent;
}

public class RankSeasonInfo
{
    public int SeasonID;
    public DateTime StartTime;
    public DateTime EndTime;
    public Dictionary<int, RankAwardItem> RankAwardItems;
    public List<RankBean> Ranklist;
    public RankBean myRank;

    /// <summary>
    /// Every collection and myRank start non-null, so callers can add to them straight away.
    /// </summary>
    public RankSeasonInfo()
    {
        myRank = new RankBean();
        RankAwardItems = new Dictionary<int, RankAwardItem>();
        Ranklist = new List<RankBean>();
    }

    public override string ToString()
    {
        return SeasonID+"\t"+StartTime.ToString()+"\t"+EndTime.ToString();
    }
}
