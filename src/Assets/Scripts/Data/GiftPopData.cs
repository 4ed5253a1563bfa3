/*
 * Row type keyed by Id that ties a Type and LevelZone to a GiftID with a float Probability.
 */
using System;

public class GiftPopData : Data
{
	[CsvColumn]
	public int Id
	{
		get;
		set;
	}

	[CsvColumn]
	public int Type
	{
		get;
		set;
	}

	[CsvColumn]
	public int LevelZone
	{
		get;
		set;
	}

	[CsvColumn]
	public int GiftID
	{
		get;
		set;
	}

	[CsvColumn]
	public float Probability
	{
		get;
		set;
	}
}
