/// <summary>
/// Row type for the endless levels table, keyed by BaseLevelId, with float scale values and a quest
/// objective parameter.
/// </summary>
public class EndlessLevelsData : Data
{
	[CsvColumn]
	public int BaseLevelId
	{
		get;
		set;
	}

	[CsvColumn]
	public string BaseLevelName
	{
		get;
		set;
	}

	[CsvColumn]
	public float DamageScale
	{
		get;
		set;
	}

	[CsvColumn]
	public float LifeScale
	{
		get;
		set;
	}

	[CsvColumn]
	public float ScoreScale
	{
		get;
		set;
	}

	[CsvColumn]
	public float QuestObjectiveParam
	{
		get;
		set;
	}
}
