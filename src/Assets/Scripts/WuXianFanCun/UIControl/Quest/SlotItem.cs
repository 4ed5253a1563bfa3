/*
 * One serializable reel entry holding an id and a probability.
 */
using UnityEngine;

[System.Serializable]
public class SlotItem
{
    public int id;
    public float Probability;
}
