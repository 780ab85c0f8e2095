/*
 * Exercises village progress through MoneyController and PlayerPrefs. It covers paying gold into
 * the village level, building and upgrading NPCs, village and world quests that trade items for
 * gold, mine panels that open in turn, and the scene changes from mine panels and world maps. Most
 * tests set Money and LevelVillage through the Village helper before loading, then act through
 * buttons or controller methods and check gold, saved keys and which objects show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class VillageTests : EngineTest
{
    /// <summary>
    /// Writes the keys before the scene loads so the start code reads them.
    /// </summary>
    static void Village(int money, int level = 0)
    {
        PlayerPrefs.SetInt("Money", money);
        PlayerPrefs.SetInt("LevelVillage", level);
        LoadScene("Village");
    }

    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Gold => MoneyController.Instance.GetMoney();
    static int Key(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// Reads a GameObject member by name and tells whether it is active.
    /// </summary>
    static bool On(object o, string field) => ((GameObject)Get(o, field)).activeSelf;

    [Fact]
    public void GoldSliderFillsTheVillageLevel()
    {
        Village(100);
        var village = Find<LoadLevelBuildVillage>();
        var slider = GameObject.Find("GoldSlider").GetComponent<Slider>();
        var build = Find<BuildNPC>()._panelLevelBuild;
        bool Shows(int l, int i) => build[l].Open[i].HideThisButton.activeSelf;
        // Level 0 takes 50 points. The slider max is the smaller of the points missing and the
        // gold held: 50 here, 30 once 20 are paid.
        Assert.Equal(50, slider.maxValue);
        slider.value = 20;
        // With the slider at 20 the texts read 30 and 20.
        village.SetSlider();
        Assert.Equal(("30", "20"), (Shown("PlayerGoldText"), Shown("SetGoldText")));
        // Paying 20 moves gold from 100 to 80 and the score to 20, and still shows no build
        // button.
        village.SetGold();
        Assert.Equal((80, 20, 30f), (Gold, Key("LevelVillageScore"), slider.maxValue));
        Assert.False(Shows(0, 0));

        slider.value = 30;
        // 20 + 30 = 50 reaches level 1: the score resets, room 0 opens, and level 0's two build
        // buttons show.
        village.SetGold();
        Assert.Equal((1, 0, "Level 1"), (Key("LevelVillage"), Key("LevelVillageScore"), Shown("LevelText")));
        Assert.True(GameObject.Find("Room0") != null && GameObject.Find("RoomClosed0") == null);
        Assert.True(Shows(0, 0) && Shows(0, 1) && !Shows(1, 0));
        Assert.Equal(50, slider.maxValue); // 100 missing, 50 gold

        // Level 1 takes 100: 99 stays below, and 99 + 5 = 104 reaches level 2 with the score at 0.
        village.AddScoreLevel(99);
        Assert.Equal(1, village._level);
        village.AddScoreLevel(5);
        Assert.Equal((2, 0), (village._level, Key("LevelVillageScore")));
    }

    [Fact]
    public void BuildButtonBuildsWithEnoughGold()
    {
        Village(25, 1);
        var open = Find<BuildNPC>()._panelLevelBuild[0].Open;
        var upgrade = Find<UpdateNPC>()._NPC[0].LevelNPC[0];
        // Clicking NPC 1 changes nothing: gold stays 25, its button still shows and no key is
        // saved.
        open[1].HideThisButton.GetComponent<UpdateBuildButton>().ClickButton();
        Assert.True(Gold == 25 && open[1].HideThisButton.activeSelf && !open[1].ShowObjNPC.activeSelf && !PlayerPrefs.HasKey("BuildNPC0_1"));

        // NPC 0 costs 20 (25 to 5), is saved and shown, and its upgrade button appears at 15 gold.
        open[0].HideThisButton.GetComponent<UpdateBuildButton>().ClickButton();
        Assert.Equal((5, 1), (Gold, Key("BuildNPC0_0")));
        Assert.True(!open[0].HideThisButton.activeSelf && open[0].ShowObjNPC.activeSelf && upgrade.ButtonObjNPC.activeSelf);
        Assert.Equal("15 gold", upgrade.TextCostBotton.text);
    }

    [Fact]
    public void UpgradeButtonRaisesTheNPCToItsMax()
    {
        PlayerPrefs.SetInt("BuildNPC0_0", 1);
        PlayerPrefs.SetInt("UpdateNPC0_0", 1);
        Village(20, 1);
        var npc = Find<UpdateNPC>()._NPC[0].LevelNPC[0];
        var button = npc.ButtonObjNPC.GetComponent<UpdateNPCButton>();
        // Level 1 to 2 costs 15 (20 to 5). The next click with 5 gold does nothing. After +10 the
        // upgrade to 3 costs 15 again, and at that level the button hides.
        button.ClickButton();
        Assert.Equal((2, 2, 5, true), (npc.Level, Key("UpdateNPC0_0"), Gold, npc.ButtonObjNPC.activeSelf));
        button.ClickButton();
        Assert.Equal((2, 2, 5, true), (npc.Level, Key("UpdateNPC0_0"), Gold, npc.ButtonObjNPC.activeSelf));
        MoneyController.Instance.AddMoney(10);
        button.ClickButton();
        Assert.Equal((3, 3, 0, false), (npc.Level, Key("UpdateNPC0_0"), Gold, npc.ButtonObjNPC.activeSelf));
    }

    [Fact]
    public void VillageQuestPaysGoldForItemsUntilTheLast()
    {
        Village(0);
        var quest = Find<QuestManagerVillage>();
        var bag = SingletonInventory.Instance;
        bag.AddItem(1, 4);
        // Refresh shows 4 of the 5 needed item 1, with its sprite; the click with only 4 pays
        // nothing.
        quest.Refresh();
        Assert.Equal(("4 / 5", "Quest 1"), (Shown("QuestNeed"), Shown("QuestName")));
        Assert.Equal("Copper ore", GameObject.Find("QuestImage").GetComponent<Image>().sprite.name);
        quest.ClickButton();
        Assert.Equal((0, 4, 0), (Gold, bag.PlayerInventory.HowManyItems(1), Key("VillageQuest")));

        bag.AddItem(1, 1);
        // With 5 the quest takes them all, pays 30, saves slot 0 as empty and moves on to quest 2,
        // which needs 3.
        quest.ClickButton();
        Assert.Equal((30, 0, 0, 1), (Gold, bag.PlayerInventory.HowManyItems(1), Key("SeveItemValue0"), Key("VillageQuest")));
        Assert.Equal(("Reward", "Gold + 30"), (Shown("QuestInfoTitle"), Shown("QuestInfoText")));
        Assert.Equal(("0 / 3", "Quest 2"), (Shown("QuestNeed"), Shown("QuestName")));

        bag.AddItem(2, 3);
        // Quest 2 pays 60 (30 to 90), and as the last quest it hides the button.
        quest.ClickButton();
        Assert.Equal((90, 2, false), (Gold, Key("VillageQuest"), quest._objButton.activeSelf));
    }

    [Fact]
    public void WorldQuestPaysGoldAndMineReputation()
    {
        LoadScene("World0");
        var manager = Find<QuestManager>();
        var world = Find<Word0Controller>();
        GameObject npc = (GameObject)Get(world, "Button"), panel = (GameObject)Get(world, "_panelQuest");
        Assert.Equal(("Quest 1", "0 / 3", "Slime"), (Shown("WorldQuestName"), Shown("WorldQuestNeed"), GameObject.Find("WorldQuestMob").GetComponent<Image>().sprite.name));

        SingletonInventory.Instance.AddItem(33, 2);
        // Opening shows the panel and hides the NPC button; closing reverses both.
        world.NPCQuestOpen();
        Assert.Equal(("2 / 3", true, false), (Shown("WorldQuestNeed"), panel.activeSelf, npc.activeSelf));
        // Two of the three items pay nothing.
        manager.ClickButton();
        world.NPCQuestClose();
        Assert.Equal((0, 0, false, true), (Gold, Key("MapQuest00"), panel.activeSelf, npc.activeSelf));

        SingletonInventory.Instance.AddItem(33, 1);
        // The third item 33 completes quest 1: 20 gold, the items taken, MapQuest00 = 1 and 5
        // reputation.
        manager.ClickButton();
        Assert.Equal((20, 0, 1), (Gold, SingletonInventory.Instance.PlayerInventory.HowManyItems(33), Key("MapQuest00")));
        Assert.Equal(("Reward", "Gold + 20\nReputation + 5"), (Shown("QuestInfoTitle"), Shown("QuestInfoText")));
        Assert.Equal(("Quest 2", "0 / 2", "Golem"), (Shown("WorldQuestName"), Shown("WorldQuestNeed"), GameObject.Find("WorldQuestMob").GetComponent<Image>().sprite.name));
        Assert.Equal(5, Key("MinesScores1")); // experience = reputation
        SingletonInventory.Instance.AddItem(5, 2);
        // Two of item 5 finish quest 2 for 50 more gold, and the button hides.
        manager.ClickButton();
        Assert.Equal((70, 2, false), (Gold, Key("MapQuest00"), manager._objButton.activeSelf));
    }

    [Fact]
    public void MinePanelsOpenInTurnAndReset()
    {
        Village(0);
        var mines = Find<MinesShowController>();
        var panels = mines._minePanelMine;
        // Neither panel opens before mine 0 has a level.
        panels[2].Click();
        panels[1].Click();
        Assert.False(PlayerPrefs.HasKey("Mine1") || PlayerPrefs.HasKey("Mine2"));

        ((byte[])Get(MinesShowUIController.Instance, "_levelsMines"))[0] = 1;
        panels[1].Click();
        Assert.Equal(1, Key("Mine1"));
        Assert.True(On(panels[1], "_openMine") && !On(panels[1], "_button") && !On(panels[2], "_imageLock") && On(panels[2], "_button"));
        Assert.Equal("0/1", ((Text)Get(panels[2], "_needoreText")).text);

        // ResetMine hides panel 1 and returns it to its button, HideMine hides panel 2, and
        // LoadMine shows both again.
        mines.ResetMine(1);
        mines.HideMine(2);
        Assert.True(!panels[1].gameObject.activeSelf && On(panels[1], "_button") && !On(panels[1], "_openMine") && !panels[2].gameObject.activeSelf);
        mines.LoadMine(1);
        Assert.True(panels[1].gameObject.activeSelf && On(panels[1], "_openMine") && panels[2].gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void OpenMinePanelLeadsIntoItsMine(int mine)
    {
        // Mines 1 up to the given mine are saved as opened so that mine's panel can be clicked.
        for (int i = 1; i <= mine; i++) PlayerPrefs.SetInt("Mine" + i, 1);
        Village(0);
        Find<MinesShowController>()._minePanelMine[mine].Click();
        // Two frames let the Mine scene load and start.
        EngineHost.RunFrames(2);
        Assert.Equal((mine, "Mine"), (GameControllerStatic.CurLevel, SceneManager.GetActiveScene().name));
        var map = Find<MapGenerationStart>();
        var level = ((MinesLevelDB)Get(map, "_minesLevelDB")).MinesOre[mine];
        // Every ore id belongs to an entry of the chosen mine's level, and the floor is Floor/
        // followed by the mine number.
        Assert.All(map.GetComponentsInChildren<Ore>(), o => Assert.Contains(level.Ores, e => e.OreID.Contains(o._idOreLoot)));
        Assert.Same(Resources.Load<Sprite>("Floor/" + mine), GameObject.Find("Floor").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void FirstAndSavedWorldMapsShowAndLeadToWorld0OfTheLevel()
    {
        PlayerPrefs.SetInt("Map01", 1);
        // Map01 saved and CurLevel 2: both map buttons show, and World0 keeps level 2 with ore ids
        // 3 to 5.
        GameControllerStatic.CurLevel = 2;
        Village(0);
        var worlds = Find<WordsOpenController>();
        var maps = (GameObject[])Get(worlds, "OpenWorldLvl0Obj");
        Assert.True(maps[0].activeSelf && maps[1].activeSelf);
        worlds.GoWord(0);
        EngineHost.RunFrames(1);
        Assert.Equal(("World0", 2), (SceneManager.GetActiveScene().name, GameControllerStatic.CurLevel));
        Assert.All(GameObject.Find("Map").GetComponentsInChildren<Ore>(), o => Assert.Contains(o._idOreLoot, new byte[] { 3, 4, 5 }));
        Assert.Equal("Lava floor", GameObject.Find("Floor").GetComponent<SpriteRenderer>().sprite.name);
    }
}
