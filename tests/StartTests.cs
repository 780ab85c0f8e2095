/*
 * Starts scenes on saved or fresh data and checks what the start code builds. The village test
 * seeds PlayerPrefs and expects inventory, equipment, skills, mine panels, village level, built
 * and upgraded NPCs and the quest to be restored. The mine test replays the random rolls of map
 * generation with a fixed seed and compares ore ids and materials. The last test checks which map
 * generator rolls again when Start runs a second time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests : EngineTest
{
    /// <summary>
    /// One token per slot, id x value, or - when empty, joined by spaces.
    /// </summary>
    private static string Slots(Inventory inv) => string.Join(" ", Enumerable.Range(0, inv.SlotContainer.transform.childCount).Select(i =>
    {
        var item = inv.SlotContainer.transform.GetChild(i).gameObject.GetComponentInChildren<ItemOnObject>(true);
        return item == null ? "-" : item.item.itemID + "x" + item.item.itemValue;
    }));

    [Fact]
    public void VillageStartRestoresSavedGame()
    {
        foreach (var (key, value) in new[] { ("Money", 120), ("SeveItemID0", 2), ("SeveItemValue0", 4),
            ("SeveItemNumber2", 2), ("SeveItemID2", 33), ("SeveItemValue2", 1), ("SeveItemNumberE1", 1), ("SeveItemIDE1", 5),
            ("SeveItemValueE1", 1), ("Mine1", 1), ("LevelVillage", 1), ("LevelVillageScore", 30), ("BuildNPC0_0", 1),
            ("UpdateNPC0_0", 1), ("VillageQuest", 1), ("AllOre0", 5), ("AllOre1", 2) })
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetFloat("Skills2", 1.5f);
        LoadScene("Village", 0);
        // Two more mine panels: with one mine opened, panels past index 3 hide.
        var mines = Object.FindObjectOfType<MinesShowController>();
        mines._minePanelMine = mines._minePanelMine.Concat(new[] { Inspector.Add<MinePanelMine>("P3"), Inspector.Add<MinePanelMine>("P4") }).ToArray();
        EngineHost.RunFrames(1);

        Assert.Equal("120", GameObject.Find("MoneyText").GetComponent<Text>().text);
        var load = Object.FindObjectOfType<LoadManager>();
        // AllOre0 = 5 becomes item 1 x5, and AllOre1 = 2 lifts item 2 from 4 to 6; slot 2 holds
        // item 33 from its saved keys.
        Assert.Equal("2x6 1x5 33x1 - - - - -", Slots((Inventory)Get(load, "_playerInventory")));
        // Equipment slot 1 holds item 5 from the E1 keys.
        Assert.Equal("- 5x1", Slots((Inventory)Get(load, "_characterSystem")));
        // The AllOre keys are deleted once applied.
        Assert.False(PlayerPrefs.HasKey("AllOre0") || PlayerPrefs.HasKey("AllOre1"));
        // Only Skills2 was saved, so the other skills load as 0.
        Assert.Equal(new[] { 0, 0, 1.5f, 0 }, Object.FindObjectOfType<SkillsController>()._skills);

        Assert.Equal(new[] { false, true, false }, Object.FindObjectOfType<MinesShowUIController>()._levelsobj.Select(o => o.activeSelf));
        var panels = mines._minePanelMine;
        bool On(int panel, int child) => panels[panel].transform.GetChild(child).gameObject.activeSelf;
        // Panel 1 opened, panel 2 unlocked: Lock, Open, Opened are children 0 to 2.
        Assert.Equal((false, true, false, true), (On(1, 1), On(1, 2), On(2, 0), On(2, 1)));
        // The added P4 is index 4, the only hidden panel.
        Assert.Equal(new[] { true, true, true, true, false }, panels.Select(p => p.gameObject.activeSelf));

        var slider = GameObject.Find("LevelSlider").GetComponent<Slider>();
        // Level 1 with 30 of 100 points.
        Assert.Equal((100f, 30f), (slider.maxValue, slider.value));
        Assert.Equal("Level 1", GameObject.Find("LevelText").GetComponent<Text>().text);
        var build = Object.FindObjectOfType<BuildNPC>()._panelLevelBuild[0].Open;
        // NPC 0 is built, so its build button hides and the NPC shows; NPC 1 isn't, so the reverse
        // holds.
        Assert.Equal((false, true, true, false), (build[0].HideThisButton.activeSelf, build[0].ShowObjNPC.activeSelf,
            build[1].HideThisButton.activeSelf, build[1].ShowObjNPC.activeSelf));
        var npc = Object.FindObjectOfType<UpdateNPC>()._NPC[0].LevelNPC;
        // The upgraded NPC is level 1, and its upgrade button shows the 15 gold cost; the second
        // NPC's button stays hidden.
        Assert.Equal((1, true, "15 gold", false), (npc[0].Level, npc[0].ButtonObjNPC.activeSelf, npc[0].TextCostBotton.text, npc[1].ButtonObjNPC.activeSelf));
        Assert.Equal(1, Object.FindObjectOfType<QuestManagerVillage>()._curentQuest);

        Assert.All((GameObject[])Get(Object.FindObjectOfType<TownHideObj>(), "_hideObj"), o => Assert.False(o.activeSelf));
        Assert.Equal("Beta test version " + Application.version, GameObject.Find("BetaText").GetComponent<Text>().text);
    }

    [Fact]
    public void MineStartBuildsTheMap()
    {
        LoadScene("Mine", 0);
        var loader = Object.FindObjectOfType<LoadMaterialThisLvl>();
        var kept = new Material { name = "kept" };
        // Marks slots 1 and 3 so the test can see which ones the start reloads.
        loader.MaterialDB[1] = kept;
        loader.MaterialDB[3] = kept;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Deactivated before the first frame; the start must reactivate it at PlayerResp.
        player.SetActive(false);
        var map = Object.FindObjectOfType<MapGenerationStart>();
        // Three extra ore blocks, each with a MeshRenderer, give the map more rolls to check.
        for (int i = 6; i < 9; i++) Inspector.Add<Ore>("Ore" + i, map.transform).gameObject.AddComponent<MeshRenderer>();
        EngineHost.RunFrames(1);

        // A single-id entry reloads its slot; a multi-id entry fills only the empty ones.
        foreach (int id in new[] { 1, 2, 4 }) Assert.Same(Resources.Load<Material>("OreMaterials/" + id), loader.MaterialDB[id]);
        Assert.Same(kept, loader.MaterialDB[3]);

        // Replays the rolls (the map's are the scene's first); with seed 1 the 8th falls in the multi-id entry.
        var level = ((MinesLevelDB)Get(map, "_minesLevelDB")).MinesOre[0];
        Random.InitState(1);
        foreach (Transform block in map.transform)
        {
            // The int overload of Random.Range excludes Max. A multi-id entry draws a second
            // number to choose the id.
            int roll = Random.Range((int)level._rangeResp.Min, (int)level._rangeResp.Max);
            var entry = level.Ores.First(o => roll >= o._rangeResp.Min && roll <= o._rangeResp.Max);
            byte id = entry.OreID.Length == 1 ? entry.OreID[0] : entry.OreID[Random.Range(0, entry.OreID.Length)];
            Assert.Equal(id, block.GetComponent<Ore>()._idOreLoot);
            Assert.Same(loader.MaterialDB[id], block.GetComponent<MeshRenderer>().material);
        }
        Assert.Contains(map.GetComponentsInChildren<Ore>(), o => o._idOreLoot > 2);

        Assert.True(player.activeSelf);
        Assert.Equal(GameObject.Find("PlayerResp").transform.position, player.transform.position);
        Assert.Same(Resources.Load<Sprite>("Floor/0"), GameObject.Find("Floor").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void MapGenerationReactivatesAndRollsOnceMobRollsAtEveryStart()
    {
        LoadScene("World0", 0);
        var every = GameObject.Find("Map");
        // Map and a copy of the NewGame template each start with their first block deactivated.
        var newGame = Object.FindObjectOfType<RestartLevelController>().NewGame;
        Blocks(every)[0].gameObject.SetActive(false);
        Blocks(newGame)[0].gameObject.SetActive(false);
        var once = Object.Instantiate(newGame).GetComponentInChildren<MapGeneration>();
        EngineHost.RunFrames(1);

        // In the copy every block, including the deactivated one, is active with an id; in Map all
        // blocks get ids, but the first stays inactive.
        Assert.All(Blocks(once.gameObject), o => Assert.True(o.gameObject.activeSelf && o._idOreLoot != 0));
        Assert.All(Blocks(every), o => Assert.True(o._idOreLoot != 0));
        Assert.False(Blocks(every)[0].gameObject.activeSelf);

        // With the ids zeroed and Start run again, the copy leaves them at 0 while Map rolls new
        // ones.
        foreach (var o in Blocks(once.gameObject).Concat(Blocks(every))) o._idOreLoot = 0;
        once.SendMessage("Start");
        every.SendMessage("Start");
        Assert.All(Blocks(once.gameObject), o => Assert.Equal(0, o._idOreLoot));
        Assert.All(Blocks(every), o => Assert.True(o._idOreLoot != 0));
    }

    /// <summary>
    /// Includes inactive blocks.
    /// </summary>
    private static Ore[] Blocks(GameObject map) => map.GetComponentsInChildren<Ore>(true);
}
