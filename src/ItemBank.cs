using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item the game names. getItem(0), the starting sword, is what new crewmates get; weapons
/// drop in the levels their levelNum lists, and "rum", "bomb" and "key" are kept here so a dropped
/// one can be picked up again by name.
/// </summary>
public class ItemBank : MonoBehaviour
{
    public List<Item> items = new List<Item>
    {
        new Item("melee", "pirate_sword", 5f, 0.45f, false, 0, 1.5f, 1f, 55.701f, -1f, new int[1]),
        new Item("melee", "cutlass", 8f, 0.45f, false, 0, 1.5f, 1f, 55.701f, -1f, new int[] { 1, 2, 3 }),
        new Item("ranged", "flintlock", 6f, 1f, false, 0, 0f, 0f, 0f, 1f, new int[] { 1, 2, 3, 4 }),
        new Item("melee", "machete", 10f, 0.4f, false, 0, 1.4f, 1f, 55.701f, -1f, new int[] { 3, 4, 5 }),
        new Item("ranged", "double_pistol", 7f, 1.2f, true, 2, 0f, 0f, 0f, 1f, new int[] { 4, 5, 6 }),
        new Item("melee", "trident", 14f, 0.6f, false, 0, 1.8f, 1f, 45f, -1f, new int[] { 5, 6, 7 }),
        new Item("ranged", "blunderbuss", 9f, 1.5f, true, 3, 0f, 0f, 0f, 1f, new int[] { 6, 7, 8 }),
        new Item("ranged", "musket", 15f, 2f, false, 0, 0f, 0f, 0f, 1f, new int[] { 7, 8, 9, 10 }),
        new Item("melee", "anchor", 20f, 0.8f, false, 0, 1.6f, 1f, 30f, -1f, new int[] { 8, 9, 10 }),
        new Item("other", "rum", 0.0f, 0.5f, false, 0, 0.0f, 0.0f, 0.0f, 1.0f, new int[] { 0 }),
        new Item("other", "bomb", 0.0f, 0.0f, false, 0, 0.0f, 0.0f, 0.0f, 1.0f, new int[] { 0 }),
        new Item("other", "key", 0.0f, 0.0f, false, 0, 0.0f, 0.0f, 0.0f, 1.0f, new int[] { 0 }),
    };

    public Item getItem(int i)
    {
        return items[i];
    }
}
