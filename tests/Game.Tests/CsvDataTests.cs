using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class CsvDataTests
{
    [Fact]
    public void TableReadThroughResourcesGivesRowsAndLookupById()
    {
        string root = TestGame.Fresh();
        Directory.CreateDirectory(Path.Combine(root, "Data"));
        // The rows cover a quoted cell holding a comma, a cell padded with spaces and an empty
        // trailing cell.
        File.WriteAllText(Path.Combine(root, "Data", "States.csv"),
            "Id,StateName,ClassName,StateTime,Param1\n" +
            "1,Idle,IdleState,0.5,\"2,3\"\n" +
            "7, Walk ,FreeMoveState,1,\n");
        Engine.ResourcesRoot = root;

        CsvData<StateData> table = new CsvData<StateData>(Resources.Load<TextAsset>("Data/States").text, "Id");

        Assert.Equal(2, table.Length);
        Assert.Equal("2,3", table[0].Param1);
        StateData walk = table.GetObject(7);
        Assert.Equal("Walk", walk.StateName);
        Assert.Equal(1f, walk.StateTime);
        // An absent id yields null rather than an exception.
        Assert.Null(table.GetObject(2));

        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, yet 0.5 must still parse as 0.5. The finally
        // restores the culture so later tests do not inherit it.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(0.5f, new CsvData<StateData>(Resources.Load<TextAsset>("Data/States").text, "Id")[0].StateTime);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EmptyCellInValueColumnIsRefused()
    {
        // A quoted empty cell in a float column throws, and the message names the column.
        UnityException e = Assert.Throws<UnityException>(() =>
            new CsvData<StateData>("Id,StateName,StateTime\n3,Run,\"\"\n", "Id"));
        Assert.Contains("StateTime", e.Message);
    }
}
