using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTablesTests
{
    [Fact]
    public void EveryTableLoadsWithoutWarningAndAnswersTheJobsLookups()
    {
        TestGame.Fresh();
        List<string> problems = new List<string>();
        // Any warning, error or exception logged while the tables load counts as a problem. The
        // handler is removed in the finally so it does not outlive the test.
        LogCallback log = (text, stack, type) => { if (type != LogType.Log) problems.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            // Reading every public static property forces each table to load.
            foreach (PropertyInfo p in typeof(DataManager).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Assert.NotNull(p.GetValue(null));
            DataManager.GetAttackDefenceFactor(0, 0);
            DataManager.GetLevelSpawners(1);
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
        Assert.Empty(problems);

        // Weapon id 5903 resolves to base weapon 59.
        Assert.Equal(59, DataManager.GetBaseWeaponData(5903).Id);
        WeaponUpgrades first = DataManager.WeaponUpgrades.GetObject(DataManager.GetBaseWeaponData(11).Id);
        Assert.NotNull(DataManager.WeaponUpgrades.GetObject(first.ToId));
        // Every HudType except None needs its own row.
        foreach (HudType type in System.Enum.GetValues(typeof(HudType)))
            if (type != HudType.None) Assert.NotNull(DataManager.HudCsvDatas.GetObject(type.ToString()));
    }
}
