/// <summary>
/// Row type for the guide camera table, keyed by Id; CF_RangeX is kept as raw text.
/// </summary>
public class GuideCameraData : Data
{
	[CsvColumn]
	public int Id
	{
		get;
		set;
	}

	[CsvColumn]
	public bool CF_Active
	{
		get;
		set;
	}

	[CsvColumn]
	public bool CF_Now
	{
		get;
		set;
	}

	[CsvColumn]
	public string CF_RangeX
	{
		get;
		set;
	}

	[CsvColumn]
	public bool AutoNextGuide
	{
		get;
		set;
	}
}
