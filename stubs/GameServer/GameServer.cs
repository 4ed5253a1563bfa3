// Stand-in for the game's server (the real one is not rebuilt). ServerLogic talks to it in process.
// It keeps accounts, names, mailboxes, endless-mode scores, the big wheel and redeem codes in memory
// and computes every reply from the requests, in the shapes JsonUtil and the callers parse, wrapped
// in the envelope they split: "<request name>|<payload>". It never reads the clock: each request
// brings the caller's time, and its one Random is seeded, so a run can be repeated.
// Error payloads are {"errcode":N}: -1 unknown user, mail or code, -2 code already used,
// -10 name taken, -11 badly formed name, -100 no more wheel draws today.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

public class GameServer
{
    public class Reply
    {
        public bool Ok;
        public string Text;
    }

    class Mail
    {
        public int Id;
        public string Sender, Title, Content, Attachment;
        public DateTime SendTime;
    }

    class Player
    {
        public string Uid, Name = string.Empty;
        public List<Mail> Mails = new List<Mail>();
        public DateTime WheelDay;
        public int WheelDraws;
        public HashSet<string> Redeemed = new HashSet<string>();
    }

    class Prize
    {
        public string Content, Name;
        public int Left, Weight;   // Left -1: no limit
    }

    class Score
    {
        public string Uid, Name;
        public int Value, Order;
    }

    static GameServer instance;

    public static GameServer Instance
    {
        get { return instance ?? (instance = new GameServer()); }
        set { instance = value; }
    }

    public const int WheelDrawsPerDay = 5;
    static readonly DateTime FirstSeasonStart = new DateTime(2017, 7, 24);   // a Monday; seasons last a week
    static readonly string[] NameHeads = { "飞翔", "狂暴", "冷静", "无敌", "孤独", "神秘", "疯狂", "沉默", "闪电", "钢铁" };
    static readonly string[] NameTails = { "猎人", "枪手", "战士", "游侠", "狙击手", "医生", "队长", "少校", "骑士", "浪人" };
    static readonly string[] RankAwards = { "1:1:500", "1:2:300", "1:3:200", "1:4:100", "1:4:100", "1:4:100", "1:4:100", "1:4:100", "1:4:100", "1:4:100" };
    static readonly Dictionary<string, string> RedeemCodes = new Dictionary<string, string>
    {
        { "ZOMBIE2017", "0:0:5000;1:0:50;" },
        { "WELCOME", "17:0:3;" },
        { "VIP888", "1:0:200;20:0:500;" },
    };
    static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

    readonly Random random = new Random(20170725);
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Dictionary<int, List<Score>> seasonScores = new Dictionary<int, List<Score>>();
    readonly List<Prize> wheel = new List<Prize>
    {
        new Prize { Content = "0:0:500", Name = "金币", Left = -1, Weight = 30 },
        new Prize { Content = "1:0:10", Name = "钻石", Left = -1, Weight = 15 },
        new Prize { Content = "0:0:1000", Name = "金币", Left = -1, Weight = 20 },
        new Prize { Content = "17:0:1", Name = "抽奖券", Left = -1, Weight = 15 },
        new Prize { Content = "0:0:2000", Name = "金币", Left = -1, Weight = 10 },
        new Prize { Content = "1:0:20", Name = "钻石", Left = -1, Weight = 8 },
        new Prize { Content = "16:1:1", Name = "手机", Left = 1, Weight = 1 },
        new Prize { Content = "0:0:5000", Name = "金币", Left = -1, Weight = 5 },
        new Prize { Content = "1:0:50", Name = "钻石", Left = -1, Weight = 3 },
        new Prize { Content = "17:0:2", Name = "抽奖券", Left = -1, Weight = 8 },
        new Prize { Content = "20:0:100", Name = "无尽币", Left = -1, Weight = 10 },
        new Prize { Content = "16:2:1", Name = "充电宝", Left = 3, Weight = 2 },
    };
    int nextUid = 100001;
    int nextMailId = 1;
    int nextScoreOrder = 1;

    public Reply GetRndName()
    {
        List<string> names = new List<string>();
        while (names.Count < 10)
        {
            string name = NameHeads[random.Next(NameHeads.Length)] + NameTails[random.Next(NameTails.Length)];
            if (names.Contains(name) || IsNameTaken(name))
                name += random.Next(10, 100);
            if (!names.Contains(name) && !IsNameTaken(name))
                names.Add(name);
        }
        return Ok("GetRndName", Json(new { u_name = names }));
    }

    // Reply {"u_id":"100001","u_name":"..."}.
    public Reply Regist(string userName, DateTime now)
    {
        if (string.IsNullOrEmpty(userName) || userName.Length > 8 || !userName.All(char.IsLetterOrDigit) || userName.All(char.IsDigit))
            return Error("Regist", -11);
        if (IsNameTaken(userName))
            return Error("Regist", -10);
        Player player = new Player { Uid = (nextUid++).ToString(), Name = userName };
        players.Add(player.Uid, player);
        SendMail(player.Uid, "系统", "欢迎", "欢迎来到僵尸战场，祝你好运！", string.Empty, now);
        SendMail(player.Uid, "系统", "新手礼物", "送你1000金币，快去升级武器吧！", "0:0:1000", now);
        return Ok("Regist", Json(new { u_id = player.Uid, u_name = player.Name }));
    }

    // Puts a mail into a player's box. attachment "type:extra:amount" (Item_Type) or "" for none.
    public void SendMail(string uid, string sender, string title, string content, string attachment, DateTime now)
    {
        GetPlayer(uid).Mails.Add(new Mail { Id = nextMailId++, Sender = sender, Title = title, Content = content, Attachment = attachment, SendTime = now });
    }

    public Reply GetMailLst(string uid)
    {
        Player player = GetPlayer(uid);
        if (player == null)
            return Error("GetMailLst", -1);
        var mail = player.Mails.OrderByDescending(m => m.Id).Select(m => new
        {
            ID = m.Id,
            SEND_ID = m.Sender,
            RECEIVE_ID = uid,
            TITLE = m.Title,
            CONTENT = m.Content,
            SEND_TIME = Date(m.SendTime),
            ATTACHMENT = m.Attachment,
        });
        return Ok("GetMailLst", Json(new { mail }));
    }

    // mailIds: "12" or "12;13;". The mails leave the box (the client grants the attachments);
    // the reply is the ids actually accepted, "12;13", or an error when none was there.
    public Reply AcceptMailAward(string uid, string mailIds)
    {
        List<int> accepted = RemoveMails(uid, mailIds);
        if (accepted.Count == 0)
            return Error("AcceptMailAward", -1);
        return Ok("AcceptMailAward", string.Join(";", accepted));
    }

    public Reply DeleteMail(string uid, string mailIds)
    {
        if (GetPlayer(uid) == null)
            return Error("DeleteMail", -1);
        return Ok("DeleteMail", string.Join(";", RemoveMails(uid, mailIds)));
    }

    // The two activities run for the current season (1 = big wheel, 4 = endless; the url is what
    // the activity page calls back with).
    public Reply GetActivityCenterInfo(DateTime now)
    {
        DateTime start = SeasonStart(SeasonAt(now));
        DateTime end = start.AddDays(7);
        var activity_list = new[] { 1, 4 }.Select(id => new
        {
            id,
            url = id.ToString(),
            pic = "Active_" + id,
            st = Date(start),
            et = Date(end),
        });
        return Ok("GetActivityCenterInfo", Json(new { activity_list }));
    }

    public Reply GetPKInfo()
    {
        var @as = wheel.Select((p, i) => new { id = i + 1, content = p.Content, name = p.Name, num = p.Left });
        return Ok("GetPKInfo", Json(new { pk_award = new[] { new { tt = "Cu", @as } } }));
    }

    // One draw: the prize goes to the player's mailbox; reply {"result": index of the prize 0..11}.
    public Reply PKLottery(string uid, DateTime now)
    {
        Player player = GetPlayer(uid);
        if (player == null)
            return Error("PKLottery", -1);
        if (player.WheelDay != now.Date)
        {
            player.WheelDay = now.Date;
            player.WheelDraws = 0;
        }
        if (player.WheelDraws >= WheelDrawsPerDay)
            return Error("PKLottery", -100);
        player.WheelDraws++;
        int roll = random.Next(wheel.Where(p => p.Left != 0).Sum(p => p.Weight));
        int result = 0;
        while (wheel[result].Left == 0 || roll >= wheel[result].Weight)
        {
            if (wheel[result].Left != 0)
                roll -= wheel[result].Weight;
            result++;
        }
        Prize prize = wheel[result];
        if (prize.Left > 0)
            prize.Left--;
        SendMail(uid, "系统", "幸运大转盘", "恭喜你在大转盘中获得：" + prize.Name, prize.Content, now);
        return Ok("PKLottery", Json(new { result }));
    }

    // Keeps the player's best score of the current season; reply {"rank":n,"score":s}.
    public Reply UpdateRankInfo(string uid, string name, int score, DateTime now)
    {
        Player player = GetPlayer(uid);
        if (player == null)
            return Error("UpdateRankInfo", -1);
        player.Name = name ?? string.Empty;
        int season = SeasonAt(now);
        if (season < 1)
            return Error("UpdateRankInfo", -1);
        List<Score> scores;
        if (!seasonScores.TryGetValue(season, out scores))
            seasonScores[season] = scores = new List<Score>();
        Score mine = scores.FirstOrDefault(s => s.Uid == uid);
        if (mine == null)
            scores.Add(mine = new Score { Uid = uid, Value = -1 });
        mine.Name = player.Name;
        if (score > mine.Value)
        {
            mine.Value = score;
            mine.Order = nextScoreOrder++;
        }
        return Ok("UpdateRankInfo", Json(new { rank = Ranked(season).IndexOf(mine) + 1, score = mine.Value }));
    }

    // Reply {"cur_rank": season or null, "pre_rank": season or null}.
    public Reply GetRankSeasonInfo(string uid, DateTime now)
    {
        int season = SeasonAt(now);
        return Ok("GetRankSeasonInfo", Json(new { cur_rank = Season(season, uid), pre_rank = Season(season - 1, uid) }));
    }

    // Reply "type:extra:amount;type:extra:amount;", each code good once per player.
    public Reply GetRedeemCode(string uid, string code)
    {
        string key = (code ?? string.Empty).Trim().ToUpperInvariant();
        string awards;
        if (!RedeemCodes.TryGetValue(key, out awards))
            return Error("GetRedeemCode", -1);
        Player player = GetPlayer(uid ?? string.Empty, true);
        if (!player.Redeemed.Add(key))
            return Error("GetRedeemCode", -2);
        return Ok("GetRedeemCode", awards);
    }

    object Season(int season, string uid)
    {
        if (season < 1)
            return null;
        List<Score> ranked = Ranked(season);
        int mine = ranked.FindIndex(s => s.Uid == uid);
        Player player = string.IsNullOrEmpty(uid) ? null : GetPlayer(uid);
        return new
        {
            rank_info = new { season_id = season, start_time = Date(SeasonStart(season)), end_time = Date(SeasonStart(season + 1)) },
            award_info = RankAwards.Select((award, i) => new { rank = i + 1, award }),
            rank_list = ranked.Take(20).Select((s, i) => new { rank = i + 1, u_id = s.Uid, name = s.Name, score = s.Value }),
            u_rank = new
            {
                rank = mine + 1,
                u_id = uid ?? string.Empty,
                name = player == null ? string.Empty : player.Name,
                score = mine < 0 ? 0 : ranked[mine].Value,
            },
        };
    }

    List<Score> Ranked(int season)
    {
        List<Score> scores;
        if (!seasonScores.TryGetValue(season, out scores))
            return new List<Score>();
        return scores.OrderByDescending(s => s.Value).ThenBy(s => s.Order).ToList();
    }

    static int SeasonAt(DateTime now)
    {
        if (now < FirstSeasonStart)
            return 0;
        return (int)((now - FirstSeasonStart).TotalDays / 7) + 1;
    }

    static DateTime SeasonStart(int season)
    {
        return FirstSeasonStart.AddDays(7 * (season - 1));
    }

    List<int> RemoveMails(string uid, string mailIds)
    {
        List<int> removed = new List<int>();
        Player player = GetPlayer(uid);
        if (player == null)
            return removed;
        foreach (string part in (mailIds ?? string.Empty).Split(';'))
        {
            int id;
            if (int.TryParse(part, out id) && player.Mails.RemoveAll(m => m.Id == id) > 0)
                removed.Add(id);
        }
        return removed;
    }

    // A uid this server has not seen (the game was saved before the server restarted) is taken as
    // an account with an empty mailbox; an empty uid is no account.
    Player GetPlayer(string uid, bool allowEmpty = false)
    {
        if (uid == null || (uid.Length == 0 && !allowEmpty))
            return null;
        Player player;
        if (!players.TryGetValue(uid, out player))
            players.Add(uid, player = new Player { Uid = uid });
        return player;
    }

    bool IsNameTaken(string name)
    {
        return players.Values.Any(p => p.Name == name);
    }

    static string Date(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    static string Json(object value)
    {
        return JsonSerializer.Serialize(value, JsonOptions);
    }

    static Reply Ok(string request, string payload)
    {
        return new Reply { Ok = true, Text = request + "|" + payload };
    }

    static Reply Error(string request, int code)
    {
        return new Reply { Ok = false, Text = request + "|" + Json(new { errcode = code }) };
    }
}
