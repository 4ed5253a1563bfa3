/// <summary>
/// Row type for the guide table, which DataManager loads without an id field, so rows are reached
/// by index or through Objects, not GetObject. Every int, float and bool column must be filled in
/// every row, since an empty value-type cell aborts the load, while an empty string cell stays
/// empty. Columns match by header name, so their order in the file is free, and a short row leaves
/// its later properties at default. TimeScale is read as an int, so a cell like 0.5 fails to
/// convert.
/// </summary>
public class GuideData : Data
{
	[CsvColumn]
	public int Id
	{
		get;
		set;
	}

	[CsvColumn]
	public int ZoneId
	{
		get;
		set;
	}

	[CsvColumn]
	public int LevelSelect
	{
		get;
		set;
	}

	[CsvColumn]
	public int LevelSelectHeroLevel
	{
		get;
		set;
	}

	[CsvColumn]
	public int LevelEnd
	{
		get;
		set;
	}

	[CsvColumn]
	public int LevelStart
	{
		get;
		set;
	}

	[CsvColumn]
	public int OnlyInBattleLevel
	{
		get;
		set;
	}

	[CsvColumn]
	public float BattleHeroPos
	{
		get;
		set;
	}

	[CsvColumn]
	public string NPCName
	{
		get;
		set;
	}

	[CsvColumn]
	public string NPCGameObject
	{
		get;
		set;
	}

	[CsvColumn]
	public string NPC2GameObject
	{
		get;
		set;
	}

	[CsvColumn]
	public string SoundPath
	{
		get;
		set;
	}

	[CsvColumn]
	public string MoviePath
	{
		get;
		set;
	}

	[CsvColumn]
	public string MusicPath
	{
		get;
		set;
	}

	[CsvColumn]
	public string DialogType
	{
		get;
		set;
	}

	[CsvColumn]
	public float NPCPositionX
	{
		get;
		set;
	}

	[CsvColumn]
	public float NPCPositionY
	{
		get;
		set;
	}

	[CsvColumn]
	public string Text
	{
		get;
		set;
	}

	[CsvColumn]
	public bool TouchScreen
	{
		get;
		set;
	}

	[CsvColumn]
	public string CopyButton
	{
		get;
		set;
	}

	[CsvColumn]
	public bool SrcButtonTouch
	{
		get;
		set;
	}

	[CsvColumn]
	public bool ShowArrow
	{
		get;
		set;
	}

	[CsvColumn]
	public bool ShowFinger
	{
		get;
		set;
	}

	[CsvColumn]
	public bool UseButtonPos
	{
		get;
		set;
	}

	[CsvColumn]
	public int ShowArrowOffsetX
	{
		get;
		set;
	}

	[CsvColumn]
	public int ShowArrowOffsetY
	{
		get;
		set;
	}

	[CsvColumn]
	public float ArrowEulerAngles
	{
		get;
		set;
	}

	[CsvColumn]
	public int LinkNextGuide
	{
		get;
		set;
	}

	[CsvColumn]
	public int TimeScale
	{
		get;
		set;
	}

	[CsvColumn]
	public string SimInput
	{
		get;
		set;
	}

	[CsvColumn]
	public float TouchScreenDelayTime
	{
		get;
		set;
	}

	[CsvColumn]
	public float StartDelayTime
	{
		get;
		set;
	}

	[CsvColumn]
	public string GuideCharacterId
	{
		get;
		set;
	}

	[CsvColumn]
	public int GuideCameraId
	{
		get;
		set;
	}

	[CsvColumn]
	public int ReturnBattleGuideId
	{
		get;
		set;
	}

	[CsvColumn]
	public int BattleHeroState
	{
		get;
		set;
	}
}
