/*
 * Checks in one pass that every window type except None has a usable prefab, and that every prefab
 * path named by the data tables or PoolManager loads. Failures are gathered into one list, so a
 * single run reports all of them together.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ViewsTests
{
    [Fact]
    public void EveryWindowHasItsViewAndEveryPrefabTheDataNamesLoads()
    {
        TestGame.Fresh();
        List<string> missing = new List<string>();
        foreach (HudType t in System.Enum.GetValues(typeof(HudType)))
        {
            if (t == HudType.None) continue;
            GameObject hud = Resources.Load<GameObject>("Hud/" + t);
            HudBase hudBase = hud == null ? null : hud.GetComponent<HudBase>();
            // A window counts as missing if its prefab lacks a HudBase or UIPanel, or if its Root
            // has no BaseWin, inactive children included.
            if (hudBase == null || hud.GetComponent<UIPanel>() == null || hudBase.Root.GetComponentInChildren<BaseWin>(true) == null)
                missing.Add("Hud/" + t);
        }

        List<string> paths = new List<string>();
        foreach (HeroData h in DataManager.Heroes.Objects)
            paths.AddRange(new[] { h.PrefabPath, h.PrefabHeadPath, h.UIPrefabPath, h.PrefabShopIconPath, h.PrefabSlotIconPath, h.PrefabGiftIconPath });
        foreach (WeaponData w in DataManager.Weapons.Objects)
            paths.AddRange(new[] { w.PrefabPath, w.IconPrefab, w.BulletPrefab, w.BulletLinePrefab, w.FirePrefabNamePath, w.BreakFirePrefabNamePath });
        foreach (ZombieData z in DataManager.Zombies.Objects)
            paths.AddRange(new[] { z.PrefabPath, z.BulletPath, z.DieRemainsPrefab });
        foreach (LevelData level in DataManager.Levels.Objects)
        {
            // Type 3 levels read their spawners under the ID that Util.GeHardLevelSpawnID gives;
            // other levels use their own ID.
            int id = level.Type == 3 ? Util.GeHardLevelSpawnID(level.Id) : level.Id;
            foreach (LevelSpawnerData s in DataManager.GetLevelSpawners(id).Objects)
                paths.AddRange(new[] { s.PrefabPath, s.LootPrefabPath });
        }
        foreach (StreetData s in DataManager.StreetDatas.Objects) paths.Add(s.Prefab);
        foreach (Preload p in DataManager.PreloadDatas.Objects) paths.Add(p.PrefabPath);
        foreach (ShopData s in DataManager.ShopDatas.Objects) paths.Add(s.ItemPrefab);
        // Every public static string field of PoolManager is taken as a prefab path, except those
        // whose names start with Map_.
        foreach (FieldInfo f in typeof(PoolManager).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (f.FieldType == typeof(string) && !f.Name.StartsWith("Map_")) paths.Add((string)f.GetValue(null));
        paths.Add(PoolManager.Instance.GloryItemFilePath);
        foreach (string path in paths)
            if (!string.IsNullOrEmpty(path) && !missing.Contains(path) && Resources.Load<GameObject>(path) == null) missing.Add(path);

        Assert.Empty(missing);
    }
}
