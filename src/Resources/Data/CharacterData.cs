/*
 * Row of per-character settings read as CsvColumn properties: id, name and type, defence type,
 * hurt, attack and die sound paths, scale factors for freeze time, knock distance and prefab size,
 * and state ids with their triggers kept as raw strings.
 */
using System;
using UnityEngine;

public class CharacterData : Data
{
    public CharacterData() { }

    [CsvColumn]
    public int Id { get; set; }
    [CsvColumn]
    public string Name { get; set; }
    [CsvColumn]
    public int Type { get; set; }
    [CsvColumn]
    public int DefenceType { get; set; }

    [CsvColumn]
    public string HurtSoundPath { get; set; }
    [CsvColumn]
    public string AttackSoundPath { get; set; }
    [CsvColumn]
    public string DieSoundPath { get; set; }

    [CsvColumn]
    public float FreezeTimeScale { get; set; }
    [CsvColumn]
    public float KnockDistanceScale { get; set; }
    [CsvColumn]
    public float PrefabScale { get; set; }
    [CsvColumn]
    public string StateId { get; set; }

    [CsvColumn]
    public string StateTriggers { get; set; }
}
