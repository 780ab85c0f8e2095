using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Inspector;
using Object = UnityEngine.Object;

public class VillageTests : EngineTest
{
    static void Village(int money, int level = 0)
    {
        PlayerPrefs.SetInt("Money", money);
        PlayerPrefs.SetInt("LevelVillage", level);
        LoadScene("Village");
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Gold => MoneyController.Instance.GetMoney();
    static int Key(string key) => PlayerPrefs.GetInt(key);
    static bool On(object o, string field) => ((GameObject)Get(o, field)).activeSelf;

    [Fact]
    public void GoldSliderFillsTheVillageLevel()
    {
        Village(100);
        var village = Find<LoadLevelBuildVillage>();
        var slider = GameObject.Find("GoldSlider").GetComponent<Slider>();
        var build = Find<BuildNPC>()._panelLevelBuild;
        bool Shows(int l, int i) => build[l].Open[i].HideThisButton.activeSelf;
        Assert.Equal(50, slider.maxValue);
        slider.value = 20;
        village.SetSlider();
        Assert.Equal(("30", "20"), (Shown("PlayerGoldText"), Shown("SetGoldText")));
        village.SetGold();
        Assert.Equal((80, 20, 30f), (Gold, Key("LevelVillageScore"), slider.maxValue));
        Assert.False(Shows(0, 0));

        slider.value = 30;
        village.SetGold();
        Assert.Equal((1, 0, "Level 1"), (Key("LevelVillage"), Key("LevelVillageScore"), Shown("LevelText")));
        Assert.True(GameObject.Find("Room0") != null && GameObject.Find("RoomClosed0") == null);
        Assert.True(Shows(0, 0) && Shows(0, 1) && !Shows(1, 0));
        Assert.Equal(50, slider.maxValue); // 100 missing, 50 gold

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
        open[1].HideThisButton.GetComponent<UpdateBuildButton>().ClickButton();
        Assert.True(Gold == 25 && open[1].HideThisButton.activeSelf && !open[1].ShowObjNPC.activeSelf && !PlayerPrefs.HasKey("BuildNPC0_1"));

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
        var ore = Find<QuestTypeVillage>().Quest[0].ImageNeedLoot = new Sprite();
        var bag = SingletonInventory.Instance;
        bag.AddItem(1, 4);
        quest.Refresh();
        Assert.Equal(("4 / 5", "Quest 1"), (Shown("QuestNeed"), Shown("QuestName")));
        Assert.Same(ore, GameObject.Find("QuestImage").GetComponent<Image>().sprite);
        quest.ClickButton();
        Assert.Equal((0, 4, 0), (Gold, bag.PlayerInventory.HowManyItems(1), Key("VillageQuest")));

        bag.AddItem(1, 1);
        quest.ClickButton();
        Assert.Equal((30, 0, 0, 1), (Gold, bag.PlayerInventory.HowManyItems(1), Key("SeveItemValue0"), Key("VillageQuest")));
        Assert.Equal(("Reward", "Gold + 30"), (Shown("QuestInfoTitle"), Shown("QuestInfoText")));
        Assert.Equal(("0 / 3", "Quest 2"), (Shown("QuestNeed"), Shown("QuestName")));

        bag.AddItem(2, 3);
        quest.ClickButton();
        Assert.Equal((90, 2, false), (Gold, Key("VillageQuest"), quest._objButton.activeSelf));
    }

    [Fact]
    public void WorldQuestPaysGoldAndMineReputation()
    {
        Village(0);
        PlayerPrefs.SetInt("MapQuest00", 1);
        var mob = new Sprite();
        var types = Add<QuestTupe>("WorldQuests");
        types.RevardReputationID = 1;
        types.Quest = new[] { new QuestTupe.Quests(), new QuestTupe.Quests { NeedID = 2, NeedCount = 4, RevardGoldCount = 25, RevardReputation = 7, ImageMoob = mob } };
        var manager = Set(Add<QuestManager>("QuestManager"), ("_infoMessageQuest", Find<InfoMessageQuest>()), ("_quests", types),
            ("_imageNeedLoot", Add<Image>("A")), ("_imageMoob", Add<Image>("WorldMob")), ("_needLoot", Add<Text>("WorldNeed")),
            ("_QuestName", Add<Text>("WorldQuest")), ("_objButton", New("B")));
        GameObject npc = New("NPC"), panel = New("Panel", null, false);
        var world = Set(Add<Word0Controller>("World0"), ("Button", npc), ("_panelQuest", panel), ("_questManager", manager));
        EngineHost.RunFrames(1);
        Assert.Equal(("Quest 2", "0 / 4"), (Shown("WorldQuest"), Shown("WorldNeed")));
        Assert.Same(mob, GameObject.Find("WorldMob").GetComponent<Image>().sprite);

        SingletonInventory.Instance.AddItem(2, 3);
        world.NPCQuestOpen();
        Assert.Equal(("3 / 4", true, false), (Shown("WorldNeed"), panel.activeSelf, npc.activeSelf));
        manager.ClickButton();
        world.NPCQuestClose();
        Assert.Equal((0, 1, false, true), (Gold, Key("MapQuest00"), panel.activeSelf, npc.activeSelf));

        SingletonInventory.Instance.AddItem(2, 1);
        manager.ClickButton();
        Assert.Equal((25, 0, 2, false), (Gold, SingletonInventory.Instance.PlayerInventory.HowManyItems(2), Key("MapQuest00"), manager._objButton.activeSelf));
        Assert.Equal(("Reward", "Gold + 25\nReputation + 7"), (Shown("QuestInfoTitle"), Shown("QuestInfoText")));
        Assert.Equal(7, Key("MinesScores1")); // experience = reputation
    }

    [Fact]
    public void MinePanelsOpenInTurnResetAndTeleport()
    {
        Village(0);
        var mines = Find<MinesShowController>();
        var panels = mines._minePanelMine;
        panels[1].Click();
        panels[0].Click();
        Assert.False(PlayerPrefs.HasKey("Mine0") || PlayerPrefs.HasKey("Mine1"));

        ((byte[])Get(MinesShowUIController.Instance, "_levelsMines"))[0] = 1;
        panels[0].Click();
        Assert.Equal(1, Key("Mine0"));
        Assert.True(On(panels[0], "_openMine") && !On(panels[0], "_button") && !On(panels[1], "_imageLock") && On(panels[1], "_button"));
        Assert.Equal("1/1", ((Text)Get(panels[1], "_needoreText")).text);
        panels[1].Click();
        Assert.Equal(1, Key("Mine1"));
        Assert.Equal("0/1", ((Text)Get(panels[2], "_needoreText")).text);

        mines.ResetMine(1);
        mines.HideMine(2);
        Assert.True(!panels[1].gameObject.activeSelf && On(panels[1], "_button") && !On(panels[1], "_openMine") && !panels[2].gameObject.activeSelf);
        mines.LoadMine(1);
        Assert.True(panels[1].gameObject.activeSelf && On(panels[1], "_openMine") && panels[2].gameObject.activeSelf);
        panels[1].Click();
        Assert.Equal((1, "Mine"), (GameControllerStatic.CurLevel, SceneManager.GetActiveScene().name));
    }

    [Fact]
    public void SavedWorldMapsShowAndLeadToWorld0()
    {
        PlayerPrefs.SetInt("Map01", 1);
        Village(0);
        var worlds = Find<WordsOpenController>();
        var maps = (GameObject[])Get(worlds, "OpenWorldLvl0Obj");
        Assert.True(!maps[0].activeSelf && maps[1].activeSelf);
        worlds.GoWord(1);
        Assert.Equal("World0", SceneManager.GetActiveScene().name);
    }
}
