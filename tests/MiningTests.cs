/*
 * Drives the Mine scene through mining. An ore's trigger selects it and shows the attack button,
 * clicks and a timed swing wear down its HP, and breaking it heals the player, drops pooled loot
 * and adds mine experience. Further tests cover loot and item pickups filling and saving the
 * inventory, a full inventory, mine levels, and how an ore's id sets its HP and loot. Each test
 * loads the scene and reads state through components, PlayerPrefs keys and members fetched by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MiningTests : EngineTest
{
    /// <summary>
    /// Loads the Mine scene and returns the object tagged Player; every test here starts with it.
    /// </summary>
    private static GameObject LoadMine()
    {
        LoadScene("Mine");
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Children of Map in scene order; tests use 0 and 1 as the first two ores.
    /// </summary>
    private static Ore OreAt(int i) => GameObject.Find("Map").transform.GetChild(i).GetComponent<Ore>();

    /// <summary>
    /// Includes inactive children and gives null when the slot holds no item, which the pickup test
    /// asserts.
    /// </summary>
    private static ItemOnObject Slot(Inventory inv, int i) => inv.SlotContainer.transform.GetChild(i).gameObject.GetComponentInChildren<ItemOnObject>(true);

    [Fact]
    public void MiningAnOreBreaksItDropsLootHealsAndGivesExperience()
    {
        GameObject player = LoadMine();
        var idle = player.GetComponent<OreAttackIdle>();
        var attack = player.GetComponent<PlayerAttack>();
        var slider = GameObject.Find("OreSlider").GetComponent<Slider>();
        var button = (GameObject)Get(player.GetComponent<PlayerTouch>(), "_clickUIObj");
        // Set below the maximum so the heal on breaking the ore shows: 50 becomes 60.
        player.GetComponent<PlayerHealth>()._playerCurHP = 50;
        Ore ore = OreAt(0);
        Assert.Equal(1, ore._idOreLoot);

        // Entering selects the ore: it gains a second material, the attack button shows, and the
        // slider is set to its 9 HP.
        player.SendMessage("OnTriggerEnter", ore.GetComponent<Collider>());
        Assert.Equal(2, ore.GetComponent<MeshRenderer>().materials.Length);
        Assert.True(button.activeSelf);
        Assert.Same(ore, idle._oreCollision);
        Assert.Equal(9f, slider.maxValue);
        Assert.Equal(9f, slider.value);

        // The HP trace: 9 to 7 by the first click plus 1.1 s, 7 to 6 for two clicks in a row, 6 to
        // 5 for a click after another 1.1 s, then 8 s of swing take 5 to 1, one HP per 2 s.
        attack.ClickAttack();
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(7, ore.HPcurrent);
        attack.ClickAttack();
        attack.ClickAttack();
        Assert.Equal(6, ore.HPcurrent);
        EngineHost.RunSeconds(1.1f);
        attack.ClickAttack();
        Assert.Equal(5, ore.HPcurrent);
        EngineHost.RunSeconds(8);
        Assert.Equal(1, ore.HPcurrent);
        Assert.Equal(1f, slider.value);
        // The last point breaks it: the ore is deactivated, the button hides and the target
        // clears.
        attack.ClickAttack();

        Assert.False(ore.gameObject.activeSelf);
        Assert.False(button.activeSelf);
        Assert.Null(idle._oreCollision);
        Assert.Equal(60, player.GetComponent<PlayerHealth>()._playerCurHP);
        // Loot comes from LootPool child 1, carries ore number 1 with the Copper ore material and
        // lands where the ore stood; mine 0 gains one experience point, shown in the popup.
        GameObject loot = GameObject.Find("LootPool").transform.GetChild(1).gameObject;
        Assert.True(loot.activeSelf);
        Assert.Equal((byte)1, Get(loot.GetComponent<Loot>(), "OreNumber"));
        Assert.Equal("Copper ore", loot.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(ore.transform.position, loot.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("MinesScores0"));
        Assert.Equal("1", GameObject.Find("Popup1").GetComponent<Text>().text);

        // The next ore at once: the broken ore's swing stops, so one loop hits every 4 s.
        player.SendMessage("OnTriggerEnter", OreAt(1).GetComponent<Collider>());
        attack.ClickAttack();
        EngineHost.RunSeconds(8);
        Assert.Equal(5, OreAt(1).HPcurrent);
    }

    [Fact]
    public void LeavingTheOreStopsTheSwingAndClearsTheTarget()
    {
        GameObject player = LoadMine();
        Ore ore = OreAt(0);
        // Click, then leave at once: exit clears the target, drops the second material, hides the
        // button and resets collisionAttack to 0.
        player.SendMessage("OnTriggerEnter", ore.GetComponent<Collider>());
        player.GetComponent<PlayerAttack>().ClickAttack();
        player.SendMessage("OnTriggerExit", ore.GetComponent<Collider>());
        Assert.Null(player.GetComponent<OreAttackIdle>()._oreCollision);
        Assert.Single(ore.GetComponent<MeshRenderer>().materials);
        Assert.False(((GameObject)Get(player.GetComponent<PlayerTouch>(), "_clickUIObj")).activeSelf);
        Assert.Equal(0, player.GetComponent<AttackMode>().collisionAttack);

        // Back in range without a click: a loop left running would hit it.
        EngineHost.RunSeconds(2);
        player.SendMessage("OnTriggerEnter", ore.GetComponent<Collider>());
        EngineHost.RunSeconds(6);
        Assert.False(ore._newOre);
    }

    [Fact]
    public void LootAndGiveItemGoIntoTheInventoryAndAreSaved()
    {
        GameObject player = LoadMine();
        Inventory inv = SingletonInventory.Instance.PlayerInventory;
        var loot = GameObject.Find("LootPool").transform.GetChild(0).GetComponent<Loot>();
        // The same pooled loot is picked up twice with ore id 2; each pickup deactivates it, and
        // both stack in slot 0 with value 2, saved under the slot-0 keys.
        for (int i = 0; i < 2; i++)
        {
            loot.gameObject.SetActive(true);
            loot.SetIdOre(2);
            loot.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Assert.False(loot.gameObject.activeSelf);
        }
        Assert.Equal(2, Slot(inv, 0).item.itemValue);
        Assert.Equal(2, PlayerPrefs.GetInt("SeveItemID0"));
        Assert.Equal(2, PlayerPrefs.GetInt("SeveItemValue0"));

        var give = GameObject.Find("Pickup").GetComponent<GiveItem>();
        // An ore's collider gives nothing: slot 1 stays empty and the GiveItem survives the frame.
        give.SendMessage("OnTriggerEnter", OreAt(0).GetComponent<Collider>());
        EngineHost.RunFrames(1);
        Assert.Null(Slot(inv, 1));
        Assert.True(give != null);
        // The player's collider puts item 5 in slot 1 and destroys the GiveItem; the frame lets
        // Unity's deferred Destroy finish so the == null check holds.
        give.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        EngineHost.RunFrames(1);
        Assert.Equal(5, Slot(inv, 1).item.itemID);
        Assert.Equal(5, PlayerPrefs.GetInt("SeveItemID1"));
        Assert.True(give == null);
    }

    [Fact]
    public void AFullInventoryStacksButTakesNoNewItem()
    {
        LoadMine();
        Inventory inv = SingletonInventory.Instance.PlayerInventory;
        // All eight slots hold one item each: slot 7 holds item 4 and the rest hold item 1.
        for (int i = 0; i < 8; i++) inv.addItemToInventoryLoad(i, i == 7 ? 4 : 1, 1);
        inv.updateItemList();

        // Item 4 stacks 1 + 2 = 3 in slot 7 and is saved; item 2 finds no free slot, so none is
        // added.
        SingletonInventory.Instance.AddItem(4, 2);
        SingletonInventory.Instance.AddItem(2, 1);
        Assert.Equal(3, Slot(inv, 7).item.itemValue);
        Assert.Equal(3, PlayerPrefs.GetInt("SeveItemValue7"));
        Assert.Equal(0, inv.HowManyItems(2));
    }

    [Fact]
    public void MineExperienceAddsTheCountAndLevelsUp()
    {
        LoadMine();
        var mines = MinesShowUIController.Instance;
        var slider = GameObject.Find("MineSlider0").GetComponent<Slider>();
        var panel = (GameObject)Get(mines, "_panelLvlUp");
        // After AddMine(3) the score, slider and popup show 3, and there is no boss level yet.
        mines.RefreshMine();
        mines.AddMine(3);
        Assert.Equal(3, PlayerPrefs.GetInt("MinesScores0"));
        Assert.Equal(3f, slider.value);
        Assert.Equal("3", GameObject.Find("Popup1").GetComponent<Text>().text);
        Assert.Empty(MobsRespLevels.Instance.BossLevel);

        // 3 + 27 = 30 points take mine 0 to level 1: its score resets to 0, the slider max becomes
        // 60 and one boss level is added.
        mines.AddMine(27);
        Assert.Equal(1, mines.GetMinesLvl(0));
        Assert.Equal(1, PlayerPrefs.GetInt("MinesLevel0"));
        Assert.Equal(0, PlayerPrefs.GetInt("MinesScores0"));
        Assert.Equal("1", GameObject.Find("MineLevel0").GetComponent<Text>().text);
        Assert.Equal(60f, slider.maxValue);
        Assert.Single(MobsRespLevels.Instance.BossLevel);
        Assert.True(GameObject.Find("LvlUpEffect").GetComponent<ParticleSystem>().isPlaying);
        // The level-up panel stays hidden at 1.8 s and shows by 2.1 s.
        EngineHost.RunSeconds(1.8f);
        Assert.False(panel.activeSelf);
        EngineHost.RunSeconds(0.3f);
        Assert.True(panel.activeSelf);
    }

    [Theory]
    [InlineData(19, 45, 19, 19)]
    [InlineData(20, 97, 45, 20)]
    public void OreHPAndLootIdFollowTheId(byte id, short hp, byte lootId, int material)
    {
        LoadMine();
        // Only the expected index is filled, so the loot's material must come from that slot:
        // index 19 for id 19, 20 for id 20.
        var db = new Material[21];
        db[material] = new Material { name = "M" + material };
        LoadMaterialThisLvl.Instance.MaterialDB = db;
        Ore ore = OreAt(0);
        ore._idOreLoot = id;
        Assert.Equal(hp, ore.GetMaxHP());

        // One HP short of the maximum keeps the ore active, and the last point breaks it. Id 19
        // gives 45 HP and loot 19; id 20 gives 97 HP and loot 45.
        ore.uronOre((short)(hp - 1));
        Assert.True(ore.gameObject.activeSelf);
        ore.uronOre(1);
        Assert.False(ore.gameObject.activeSelf);
        GameObject loot = GameObject.Find("LootPool").transform.GetChild(1).gameObject;
        Assert.Equal(lootId, Get(loot.GetComponent<Loot>(), "OreNumber"));
        Assert.Same(db[material], loot.GetComponent<MeshRenderer>().material);
    }
}
