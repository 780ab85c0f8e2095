/*
 * Sprite tables for ores and loot items; CheastMenu indexes the ore sprites by ore ID minus one.
 */
using UnityEngine;

public class OreImageItem : MonoBehaviour
{
    public Sprite[] ItemOreImage;
    public Sprite[] ItemLootImage;
}
