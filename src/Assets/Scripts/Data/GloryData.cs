/// <summary>
/// Achievement record plus one extra RewardEndlessGold integer column.
/// </summary>
public class GloryData : AchievementData
{
	[CsvColumn]
	public int RewardEndlessGold
	{
		get;
		set;
	}
}
