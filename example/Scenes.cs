using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Inspector;

/// <summary>
/// The scenes' objects, as the editor would lay them out, with small made-up data: the Village,
/// the Mine and World0 share the player, its interface and the loaders; the Mine and World0 share
/// the level.
/// </summary>
public static class Scenes
{
    public static readonly string[] OreNames = { "Copper ore", "Iron ore", "Silver ore", "Gold ore", "Ruby" };
    public static readonly string[] NpcNames = { "Smith", "Healer", "Miner", "Trader" };
    private static GameObject _chestSignal;

    public static void Register()
    {
        EngineHost.RegisterScene("Village", Village);
        EngineHost.RegisterScene("Mine", Mine);
        EngineHost.RegisterScene("World0", World0);
    }

    /// <summary>
    /// The assets that Resources serves: items, ore materials, each level's floor, the dungeon's
    /// button and the NPCs' skins (blank sprites named as the frames they replace).
    /// </summary>
    public static void AddAssets()
    {
        var items = ScriptableObject.CreateInstance<ItemDataBaseList>();
        for (int id = 1; id <= OreNames.Length; id++)
        {
            items.itemList.Add(new Item { itemID = id, itemName = OreNames[id - 1], itemDesc = "Ore to sell", itemIcon = new Sprite { name = "ore" + id }, maxStack = 99 });
            EngineHost.AddResource("OreMaterials/" + id, new Material { name = OreNames[id - 1] });
        }
        items.itemList.Add(new Item { itemID = 33, itemName = "Herb", itemDesc = "A healing herb", maxStack = 99 });
        EngineHost.AddResource("ItemDatabase", items);
        string[] floors = { "Stone floor", "Sand floor", "Lava floor" };
        for (int level = 0; level < floors.Length; level++) EngineHost.AddResource("Floor/" + level, new Sprite { name = floors[level] });
        var teleport = Add<BottonTeleportDung>("ButtonOpenDungeon");
        teleport._button = Add<Button>("_button", teleport.transform).gameObject;
        teleport._button.SetActive(false);
        EngineHost.AddResource("Dungeons/ButtonOpenDungeon", teleport.gameObject);
        foreach (string npc in NpcNames)
            foreach (string skin in new[] { "1", "2" })
                foreach (string frame in new[] { "idle0", "idle1" }) EngineHost.AddResource("Npc/" + npc + skin, new Sprite { name = frame });
    }

    public static void Village()
    {
        Transform ui = Common().transform;
        var hide = Add<TownHideObj>("TownHideObj", ui);
        Set(hide, "_hideObj", new[] { New("MineOnlyButton", ui) });
        var worlds = Add<WordsOpenController>("Worlds", ui);
        Set(worlds, "OpenWorldLvl0Obj", new[] { New("Map00", ui), New("Map01", ui, false) });

        // Three mines, each opened by the level of the one before; the first is open, the second
        // unlocked.
        var teleport = Add<ButtonManagerTown>("ButtonManagerTown", ui);
        var panels = new MinePanelMine[3];
        for (int i = 2; i >= 0; i--)
        {
            panels[i] = Add<MinePanelMine>("MinePanel" + i, ui);
            Set(panels[i], ("_idItem", (byte)i), ("_openMineLocation", (byte)i), ("_IDNeedTypeOre", (byte)(i == 0 ? 0 : i - 1)),
                ("_loced", i < 2), ("_open", i == 0), ("_imageLock", New("Lock", panels[i].transform, i == 2)),
                ("_button", New("Open", panels[i].transform, i == 1)), ("_openMine", New("Opened", panels[i].transform, i == 0)), ("NextLevel", i < 2 ? panels[i + 1] : null),
                ("_needoreText", Add<Text>("Need", panels[i].transform)), ("_sound", Sound(ui)), ("_buttonManagerTown", teleport));
        }
        var mines = Set(Add<MinesShowController>("MinesShow", ui), "_minePanelMine", panels);

        // The village: two levels of two buildings, each with an NPC to talk to and upgrade.
        var level = Add<LoadLevelBuildVillage>("VillageLevel", ui);
        var build = Add<BuildNPC>("BuildNPC", ui);
        var update = Add<UpdateNPC>("UpdateNPC", ui);
        var rooms = new LoadLevelBuildVillage.OpenLevelRoom[2];
        var levels = new BuildNPC.PanelLevelBuild[2];
        var npcs = new UpdateNPC.NPC[2];
        var talk = Add<NPCController>("NPCController", ui);
        var dialogs = new GameObject[4];
        for (byte i = 0; i < 2; i++)
        {
            rooms[i] = new LoadLevelBuildVillage.OpenLevelRoom { HideObj = New("RoomClosed" + i, ui), ShowObj = New("Room" + i, ui, false) };
            levels[i] = new BuildNPC.PanelLevelBuild { Open = new BuildNPC.PanelBuildings[2] };
            npcs[i] = new UpdateNPC.NPC { LevelNPC = new UpdateNPC.NPCLevel[2] };
            for (byte j = 0; j < 2; j++)
            {
                var buildButton = Add<UpdateBuildButton>("Build" + i + "_" + j, ui);
                Set(buildButton, ("_updateLvl", i), ("_updateId", j), ("_buildNPC", build));
                buildButton.gameObject.SetActive(false);
                dialogs[i * 2 + j] = New("Dialog" + (i * 2 + j), ui, false);
                levels[i].Open[j] = new BuildNPC.PanelBuildings { Cost = (ushort)(20 + 20 * i + 10 * j), HideThisButton = buildButton.gameObject, ShowObjNPC = VillageNpc(i, j, talk, ui) };
                var upButton = Add<UpdateNPCButton>("Upgrade" + i + "_" + j, ui);
                Set(upButton, ("_updateLvl", i), ("_updateId", j), ("_updateNPC", update));
                upButton.gameObject.SetActive(false);
                npcs[i].LevelNPC[j] = new UpdateNPC.NPCLevel { ButtonObjNPC = upButton.gameObject, TextCostBotton = Add<Text>("Cost", upButton.transform), Cost = 15, MaxLevel = 3 };
            }
        }
        Set(talk, "_panelsNPC", dialogs);
        Set(level, ("_buildNPC", build), ("_levelsOpenRoom", rooms), ("_levelSlider", Add<Slider>("LevelSlider", ui)),
            ("_levelSliderSetGold", Add<Slider>("GoldSlider", ui)), ("_textSetGold", Add<Text>("SetGoldText", ui)),
            ("_textPlayerGold", Add<Text>("PlayerGoldText", ui)), ("_levelText", Add<Text>("LevelText", ui)), ("_sound", Sound(ui)));
        Set(build, ("_loadLevelBuildVillage", level), ("_updateNPC", update), ("_sound", Sound(ui)), ("_panelLevelBuild", levels));
        Set(update, ("_loadLevelBuildVillage", level), ("_buildNPC", build), ("_NPC", npcs), ("_sound", Sound(ui)));

        // Two village quests: bring ore for gold.
        var questTypes = Add<QuestTypeVillage>("VillageQuests", ui);
        questTypes.Quest = new[]
        {
            new QuestTypeVillage.Quests { NeedID = 1, NeedCount = 5, RevardGoldCount = 30, ImageNeedLoot = new Sprite { name = OreNames[0] } },
            new QuestTypeVillage.Quests { NeedID = 2, NeedCount = 3, RevardGoldCount = 60, ImageNeedLoot = new Sprite { name = OreNames[1] } },
        };
        var quest = Add<QuestManagerVillage>("QuestManagerVillage", ui);
        Set(quest, ("_quests", questTypes), ("_infoMessageQuest", Object.FindObjectOfType<InfoMessageQuest>()),
            ("_imageNeedLoot", Add<Image>("QuestImage", ui)), ("_needLoot", Add<Text>("QuestNeed", ui)),
            ("_QuestName", Add<Text>("QuestName", ui)), ("_objButton", New("QuestButton", ui)));

        // The shop: a buy panel of three items and a one-slot sell inventory.
        var shop = Add<ShopInventory>("Shop", ui);
        Inventory buyPanel = MakeInventory("ShopInventory", ui, 3);
        var slots = new GameObject[3];
        var costs = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            slots[i] = buyPanel.SlotContainer.transform.GetChild(i).gameObject;
            Set(slots[i].AddComponent<ShopSlotsBuy>(), "_shopInventory", shop).enabled = false;
            costs[i] = Add<Text>("Price", slots[i].transform);
            costs[i].gameObject.SetActive(false);
        }
        Set(shop, ("PanelInventoryBuy", buyPanel), ("Slot", slots), ("CostSlot", costs), ("idItem", new byte[] { 1, 2, 0 }),
            ("costItem", new byte[] { 5, 12, 0 }), ("_infoItem", Add<Text>("ShopInfo", ui)), ("_sound", Sound(ui)),
            ("_soundBuy", Sound(ui)), ("_soundNoBuy", Sound(ui)));
        Inventory sell = MakeInventory("SellInventory", ui, 1);
        var seller = Add<ShopSellInventory>("ShopSell", ui);
        Set(seller, ("ItemsInInventory", sell), ("AllCost", Add<Text>("SellCost", ui)), ("PlayerGold", Add<Text>("SellGold", ui)), ("_soundSell", Sound(ui)));

        var town = Add<LoadManagerTown>("LoadManagerTown", ui);
        Set(town, ("_wordsOpenController", worlds), ("_minesShowController", mines), ("_inventorySell", sell),
            ("_inventoryChest", MakeInventory("StorageChest", ui, 6)), ("_hideButtonTown", New("TownButton", ui)),
            ("_loadLevelBuildVillage", level), ("_buildNPC", build), ("_updateNPC", update), ("_questManagerVillage", quest));
    }

    public static void Mine()
    {
        Transform ui = Common().transform;
        Transform spawn = New("PlayerResp").transform;
        spawn.position = new Vector3(2, 0, -1);
        Set(Level<MapGenerationStart>(ui), "PlayerResp", spawn);

        // A pit, a pickup, decorations, the rooms and a signpost that faces the camera.
        Add<PlayerDie>("Pit").gameObject.AddComponent<BoxCollider>().transform.position = new Vector3(-4, 0, 6);
        Pickup("Pickup", 5).transform.position = new Vector3(6, 0, -2);
        Set(Add<RespRandomObjToMap>("Decorations"), "_sprites", new[] { new Sprite { name = "Rock" }, new Sprite { name = "Bones" }, new Sprite { name = "Mushroom" } });
        for (int i = 0; i < 2; i++)
        {
            var spot = Add<BoxCollider>("DecorationSpot" + i);
            spot.transform.position = new Vector3(-6 + 14 * i, 0, 8);
            spot.size = new Vector3(4, 1, 4);
            Set(spot.gameObject.AddComponent<RespRandomObjMap>(), ("_collider", spot), ("_Sprite", Add<SpriteRenderer>("Decoration", spot.transform)));
        }
        Add<RoomManager>("RoomManager");
        Set(Add<RespRoomSingleton>("RoomPrefabs"), "PrefabsRoom", new[] { EngineHost.MakePrefab(New("Cave")), EngineHost.MakePrefab(New("Hall")) });
        var room = Add<RoomParent>("Room");
        (room.X, room.Y, room.Width, room.Height) = (1, 1, 10, 10);
        Add<SeePlayer>("Signpost").gameObject.AddComponent<SpriteRenderer>();

        var chest = Add<CheastAdd>("CheastAdd", ui);
        var gained = Add<SpriteRenderer>("ChestAdd", ui);
        gained.gameObject.SetActive(false);
        Set(chest, ("_cheastPanel", New("ChestAddPanel", ui, false)), ("_cheastAdd", gained),
            ("ClickCheast", New("ClickChest", ui, false)), ("CheastInventory", Object.FindObjectOfType<CheastInventory>()),
            ("_gameController", Object.FindObjectOfType<GameController>()), ("_signalCheas", _chestSignal));
    }

    public static void World0()
    {
        Transform ui = Common().transform;
        Level<MapGenerationMob>(ui);

        // The world quest: bring what the mine gives for gold and reputation in mine 1.
        var quests = Add<QuestTupe>("WorldQuests", ui);
        quests.RevardReputationID = 1;
        quests.Quest = new[]
        {
            new QuestTupe.Quests { NeedID = 33, NeedCount = 3, RevardGoldCount = 20, RevardReputation = 5, ImageNeedLoot = new Sprite { name = "Herb" }, ImageMoob = new Sprite { name = "Slime" } },
            new QuestTupe.Quests { NeedID = 5, NeedCount = 2, RevardGoldCount = 50, RevardReputation = 10, ImageNeedLoot = new Sprite { name = OreNames[4] }, ImageMoob = new Sprite { name = "Golem" } },
        };
        var manager = Add<QuestManager>("QuestManager", ui);
        Set(manager, ("_infoMessageQuest", Object.FindObjectOfType<InfoMessageQuest>()), ("_quests", quests),
            ("_imageNeedLoot", Add<Image>("WorldQuestImage", ui)), ("_imageMoob", Add<Image>("WorldQuestMob", ui)),
            ("_needLoot", Add<Text>("WorldQuestNeed", ui)), ("_QuestName", Add<Text>("WorldQuestName", ui)), ("_objButton", New("WorldQuestButton", ui)));
        Set(Add<Word0Controller>("Word0Controller", ui), ("Button", New("QuestNPCButton", ui)), ("_panelQuest", New("QuestPanel", ui, false)), ("_questManager", manager));
    }

    // The level of GameControllerStatic.CurLevel: every level's data, its loaders, the loot pool and
    // the ore effects, and its root (tagged IM) with the map and two areas, which a dungeon's warp
    // replaces with a copy of the same root whose map is a MapGeneration.
    private static T Level<T>(Transform ui) where T : MonoBehaviour
    {
        var db = ScriptableObject.CreateInstance<MinesLevelDB>();
        var all = new RangeResp { Min = 0, Max = 100 };
        db.MinesOre = new[]
        {
            new Levels
            {
                _rangeResp = all,
                Ores = new[]
                {
                    new OreResp { OreID = new byte[] { 1 }, _rangeResp = new RangeResp { Min = 0, Max = 49 } },
                    new OreResp { OreID = new byte[] { 2 }, _rangeResp = new RangeResp { Min = 50, Max = 79 } },
                    new OreResp { OreID = new byte[] { 3, 4 }, _rangeResp = new RangeResp { Min = 80, Max = 99 } },
                },
            },
            new Levels
            {
                _rangeResp = all,
                Ores = new[]
                {
                    new OreResp { OreID = new byte[] { 2 }, _rangeResp = new RangeResp { Min = 0, Max = 59 } },
                    new OreResp { OreID = new byte[] { 3 }, _rangeResp = new RangeResp { Min = 60, Max = 99 } },
                },
            },
            new Levels
            {
                _rangeResp = all,
                Ores = new[]
                {
                    new OreResp { OreID = new byte[] { 4 }, _rangeResp = new RangeResp { Min = 0, Max = 69 } },
                    new OreResp { OreID = new byte[] { 3, 5 }, _rangeResp = new RangeResp { Min = 70, Max = 99 } },
                },
            },
        };
        var materials = Add<LoadMaterialThisLvl>("LoadMaterialThisLvl", ui);
        Set(materials, ("MaterialDB", new Material[20]), ("_minesLevelDB", db));

        // What the areas spawn, the same in every level: a slime, a herb and a crystal, a chest, a
        // dungeon to level 2, and a boss from mine level 1.
        var spawn = new MobsRespLevels.RespLevel
        {
            Objs = new[]
            {
                new MobsRespLevels.RespObj { Prefab = Mob("Slime", 20), Type = MobsRespLevels.RespType.Mob },
                new MobsRespLevels.RespObj { Prefab = Node("Herb", "Herbs", 33, 3), Type = MobsRespLevels.RespType.Herb },
                new MobsRespLevels.RespObj { Prefab = Node("Crystal", "Crystals", 5, 1), Type = MobsRespLevels.RespType.Herb },
                new MobsRespLevels.RespObj { Prefab = EngineHost.MakePrefab(New("Chest")), Type = MobsRespLevels.RespType.Rare },
                new MobsRespLevels.RespObj { Prefab = Dungeon(2), Type = MobsRespLevels.RespType.Dungeon },
                new MobsRespLevels.RespObj { Prefab = Mob("Golem", 80), Type = MobsRespLevels.RespType.Boss, NeedLevel = 1 },
            },
        };
        var spawns = Add<MobsRespLevels>("MobsRespLevels", ui);
        Set(spawns, "_levels", new[] { spawn, spawn, spawn });

        // The loot pool and the ore effects.
        Transform pool = New("LootPool").transform;
        var loot = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            loot[i] = New("Loot" + i, pool, false).transform;
            loot[i].gameObject.AddComponent<Loot>();
            loot[i].gameObject.AddComponent<MeshRenderer>();
            loot[i].gameObject.AddComponent<BoxCollider>();
        }
        var breaking = Add<ParticleSystem>("BreakingOre");
        breaking.gameObject.AddComponent<MeshRenderer>();
        var effect = Add<ParticleSystem>("OreDieEffect");
        Set(Add<SingletonOre>("SingletonOre"), ("_effect", effect), ("_effectBreakingOre", breaking), ("_positionObj", effect.transform),
            ("_positionBreakingOre", breaking.transform), ("_soundDelOre", Sound(ui)), ("_oreLoot", loot), ("_loadMaterialThisLvl", materials),
            ("MinesShowUIController", Object.FindObjectOfType<MinesShowUIController>()));

        // The root: its loader, six ore blocks (each with the child a swing hits), the floor and
        // two areas.
        var light = new Material { name = "Light" };
        GameObject Root<TMap>() where TMap : MonoBehaviour
        {
            GameObject root = New("Level");
            root.tag = "IM";
            Set(Add<LoadMine>("LoadMine", root.transform), ("_loadMaterialThisLvl", materials), ("_mobsRespLevels", spawns));
            var map = Add<TMap>("Map", root.transform);
            for (int i = 0; i < 6; i++)
            {
                var block = Add<Ore>("Ore" + i, map.transform);
                block.tag = "Ore";
                block.transform.localPosition = new Vector3(i % 3 * 2, 0, i / 3 * 2 + 2);
                block.gameObject.AddComponent<MeshRenderer>();
                block.gameObject.AddComponent<BoxCollider>();
                Set(block, "_lightMaterial", light);
                Add<BoxCollider>("Hit", block.transform).tag = "OCollision";
            }
            Set(map, ("_minesLevelDB", db), ("_flotImage", Add<SpriteRenderer>("Floor", root.transform)));
            for (int i = 0; i < 2; i++)
            {
                var area = Add<GameControllerEarth>("Area" + i, root.transform);
                area.transform.position = new Vector3(i == 0 ? 10 : -10, 0, 2);
                area.gameObject.AddComponent<SpriteRenderer>();
                var box = area.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(8, 1, 8);
                area.Resp = box;
                area.timeResp = 1.5f;
            }
            return root;
        }
        T scene = Root<T>().GetComponentInChildren<T>();
        var restart = Object.FindObjectOfType<RestartLevelController>();
        restart.NewGame = EngineHost.MakePrefab(Root<MapGeneration>());
        restart.RespMap = New("RespMap");
        return scene;
    }

    // The player, its interface, the loaders and the music that every scene has.
    private static GameObject Common()
    {
        GameObject camera = New("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        var cameraUp = camera.AddComponent<CameraUpDown>();
        GameObject canvas = New("Canvas");
        Transform ui = canvas.transform;

        // The player and its attacks.
        GameObject player = New("Player");
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        var anim = player.AddComponent<Animator>();
        var body = player.AddComponent<Rigidbody>();
        var move = player.AddComponent<PlayerMoveController2>();
        var health = player.AddComponent<PlayerHealth>();
        var touch = player.AddComponent<PlayerTouch>();
        var oreAttack = player.AddComponent<OreAttack>();
        var idle = player.AddComponent<OreAttackIdle>();
        var melee = player.AddComponent<MaleAttack>();
        var attack = player.AddComponent<PlayerAttack>();
        var mode = player.AddComponent<AttackMode>();
        var skills = Add<SkillsController>("Skills", ui);
        var damageText = Add<DamageText>("DamageText", ui);
        GameObject clickButton = New("ClickButton", ui, false);
        Slider mobSlider = Add<Slider>("MobSlider", ui), oreSlider = Add<Slider>("OreSlider", ui);
        Set(move, ("anim", anim), ("myRigitbody", body), ("AttackPlayer", player.transform),
            ("distanceBullet", EngineHost.MakePrefab(New("Bullet")).transform), ("attackTime", 0.5f));
        var weapon = Add<Weapon1>("Weapon", player.transform);
        weapon.gameObject.AddComponent<BoxCollider>();
        Set(weapon, "_attackIdle", idle);
        Set(health, "_playerHPSlider", Add<Slider>("HPSlider", ui));
        Set(touch, ("_oreAttack", oreAttack), ("_weapon", idle), ("_clickUIObj", clickButton), ("_maleAttack", melee), ("_attackMode", mode));
        Set(oreAttack, ("_cameraUpDown", cameraUp), ("_animator", anim), ("_playerMoveController2", move), ("_attackIdle", idle));
        Set(idle, ("_sound", new[] { Sound(ui), Sound(ui) }), ("_soundClick", Sound(ui)), ("_playerTouch", touch), ("_damageText", damageText),
            ("_pickPlayerUP", Add<SpriteRenderer>("Pick", player.transform)), ("_skillsController", skills), ("_playerHealth", health), ("_sliderOre", oreSlider));
        Set(melee, ("_animatorDown", anim), ("_playerTouch", touch), ("_maleDamage", (short)5), ("_cameraUpDown", cameraUp),
            ("_playerMoveController2", move), ("_malePlayerUP", Add<SpriteRenderer>("Sword", player.transform)), ("_damageText", damageText),
            ("_skillsController", skills), ("_sword", Sound(ui)), ("_slideMob", mobSlider));
        Set(attack, ("_maleAttack", melee), ("_oreAttack", oreAttack), ("_attackMode", mode));
        Set(mode, "_playerAttack", attack);
        Set(damageText, ("_texts", new[] { Add<Text>("Damage0", ui), Add<Text>("Damage1", ui), Add<Text>("Damage2", ui) }), ("_player", player.transform));
        Set(skills, ("_skills", new float[4]), ("_skillUpAnim", New("SkillUp", ui, false)), ("_skillUpText", Add<Text>("SkillUpText", ui)),
            ("_skillText", new[] { Add<Text>("Skill0", ui), Add<Text>("Skill1", ui), Add<Text>("Skill2", ui), Add<Text>("Skill3", ui) }),
            ("_player", player.transform), ("_soundLvlUp", Sound(ui)));

        var restart = Add<RestartLevelController>("RestartLevel", ui);
        Set(restart, "PaneMenuClose", New("MenuPanel", ui, false));
        var game = Add<GameController>("GameController");
        Set(game, ("DiePlayerController", restart), ("_cameraUpDown", cameraUp), ("_player", player.transform), ("_fadePanel", New("Fade", ui, false)));

        // Mine levels, the effects and the sliders that mobs and ores share.
        var mines = Add<MinesShowUIController>("MinesUI", ui);
        Set(mines, ("_levelsMines", new byte[3]), ("_scoresMines", new ushort[3]), ("_scoresMinesMax", new ushort[3]),
            ("_levelsMinesText", new[] { Add<Text>("MineLevel0", ui), Add<Text>("MineLevel1", ui), Add<Text>("MineLevel2", ui) }),
            ("_levelsMinesSliders", new[] { Add<Slider>("MineSlider0", ui), Add<Slider>("MineSlider1", ui), Add<Slider>("MineSlider2", ui) }),
            ("_levelsobj", new[] { New("Mine0", ui), New("Mine1", ui), New("Mine2", ui) }), ("_player", player.transform),
            ("_panelLvlUp", New("LevelUpPanel", ui, false)));
        var popups = new[] { Add<Text>("Popup0", ui), Add<Text>("Popup1", ui), Add<Text>("Popup2", ui) };
        Set(mines, ("_textNumberText", popups), ("_textNumber", System.Array.ConvertAll(popups, t => t.gameObject)));
        Set(Add<SingletonPlayerLvlUp>("PlayerLvlUp", ui), ("_effectLvlUp", Add<ParticleSystem>("LvlUpEffect")),
            ("_positioneffectLvlUp", GameObject.Find("LvlUpEffect").transform), ("_positionPlayer", player.transform),
            ("_positionPlayerDown", player.transform), ("_soundLvlUp", Sound(ui)));
        var hurt = Add<ParticleSystem>("HurtEffect");
        var die = Add<ParticleSystem>("DieEffect");
        Set(Add<SingletonMob>("SingletonMob"), ("_effectHurtMob", hurt), ("_positionObj", hurt.transform), ("_effectDieMob", die),
            ("_positionDieMob", die.transform), ("PlayerHealth", health));
        Set(Add<SliderSingletonController>("SliderSingleton", ui), "_sliderObj", mobSlider.gameObject);

        // Gold, the inventories and the panels that show them.
        var money = Add<MoneyController>("Money", ui);
        Set(money, "_textMoney", Add<Text>("MoneyText", ui));
        Inventory inventory = MakeInventory("PlayerInventory", ui, 8);
        Inventory equipment = MakeInventory("CharacterSystem", ui, 2);
        equipment.EquipmentInv = true;
        var bag = Add<SingletonInventory>("SingletonInventory", ui);
        GameObject shopPanel = New("ShopPanel", ui, false);
        shopPanel.AddComponent<Image>();
        Set(bag, ("PlayerInventory", inventory), ("MoneyController", money), ("_panelInventory", inventory.transform),
            ("_panelInventoryPosition", inventory.transform), ("_giveLoot", Sound(ui)),
            ("_panelInventoryOpen", new[] { shopPanel, New("SellPanel", ui, false) }),
            ("_panelInventoryClose", new[] { New("EquipmentPanel", ui) }), ("_panelInventoryClose2", new[] { New("StatsPanel", ui) }));

        var info = Add<InfoMessage>("InfoMessage", ui);
        Set(info, ("_sound", Sound(ui)), ("_panelObj", New("InfoPanel", ui, false)), ("_infoText", Add<Text>("InfoText", ui)), ("_titleText", Add<Text>("InfoTitle", ui)));
        Set(Add<InfoMessageQuest>("InfoMessageQuest", ui), ("_sound", Sound(ui)), ("_panelObj", New("QuestInfoPanel", ui, false)),
            ("_infoText", Add<Text>("QuestInfoText", ui)), ("_titleText", Add<Text>("QuestInfoTitle", ui)));

        // Chests: the list, the menu that opens one, and what it gave.
        var chestInfo = Add<CheastInfo>("CheastInfo", ui);
        chestInfo.ImageOre = new Image[6];
        chestInfo.TextOre = new Text[6];
        chestInfo.Obj = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            chestInfo.Obj[i] = New("Reward" + i, chestInfo.transform, false);
            chestInfo.ImageOre[i] = Add<Image>("Image", chestInfo.Obj[i].transform);
            chestInfo.TextOre[i] = Add<Text>("Count", chestInfo.Obj[i].transform);
        }
        chestInfo.gameObject.SetActive(false);
        var oreImages = Add<OreImageItem>("OreImageItem", ui);
        oreImages.ItemOreImage = System.Array.ConvertAll(OreNames, n => new Sprite { name = n });
        var chests = Add<CheastInventory>("CheastInventory", ui);
        var menu = Add<CheastMenu>("CheastMenu", ui);
        Set(menu, ("_CheastItem", Add<Text>("ChestName", ui)), ("CheastInventory_", chests), ("_sound", Sound(ui)),
            ("_cheastInfo", chestInfo), ("_oreImageItem", oreImages), ("_singletonInventory", bag));
        GameObject chestPrefab = EngineHost.MakePrefab(New("Chest"));
        var options = chestPrefab.AddComponent<ChestOptions>();
        options.SpriteCheast = chestPrefab.AddComponent<Image>();
        options.SpriteTarget = New("Target", chestPrefab.transform, false);
        Set(chests, ("_spriteCheast", new[] { new Sprite { name = "Wooden chest" }, new Sprite { name = "Iron chest" } }),
            ("_cheastPrefab", chestPrefab), ("_respCheast", New("ChestList", ui).transform),
            ("_nameCheast", new[] { "Wooden chest", "Iron chest" }), ("_cheastMenu", menu), ("_ShowInfo", New("ChestInfoPanel", ui, false)));

        // The ad rewards: a damage bonus and a daily chest.
        New("Ads").AddComponent<ADSInitialize>();
        var reward = Add<RewardAdd>("RewardAdd", ui);
        var chestPanel = New("CheastPanel", ui, false);
        _chestSignal = New("ChestSignal", ui, false);
        Set(reward, ("_sound", Sound(ui)), ("_cheastMenu", menu), ("_infoMessage", info), ("TimeA", Add<Text>("BonusTime", ui)),
            ("ShestOpen", New("ChestOpen", ui, false)), ("ShestClose", New("ChestClose", ui)), ("_buttonObj", Add<Button>("BonusButton", ui)),
            ("CheastSignal", _chestSignal), ("CheastPanel", chestPanel), ("_imageDamage", New("DamageImage", ui, false)),
            ("_imagePresent", New("PresentImage", ui)), ("_oreAttackIdle", idle), ("Chest2Open", New("DailyOpen", ui, false)),
            ("Chest2Close", New("DailyClose", ui)));

        Set(Add<LoadManager>("LoadManager", ui), ("_singletonInventory", bag), ("_playerHealth", health), ("_rewardAdd", reward),
            ("_oreAttackIdle", idle), ("_playerInventory", inventory), ("_characterSystem", equipment),
            ("_playerInventoryInfo", MakeInventory("InventoryInfo", ui, 1)), ("_playerInventoryUse", MakeInventory("InventoryUse", ui, 1)),
            ("_moneyController", money), ("_minesShowUIController", mines), ("_skillsController", skills),
            ("_josticBugFix", New("JoystickFix", ui, false)), ("_textBetaTest", Add<Text>("BetaText", ui)));

        // Two blank two-second clips.
        Set(Add<AudioSource>("Music").gameObject.AddComponent<MusicManager>(), "_musicManager",
            new[] { AudioClip.Create("Theme", 88200, 1, 44100, false), AudioClip.Create("Echoes", 88200, 1, 44100, false) });
        return canvas;
    }

    /// <summary>An inventory: its panel, a slot container and the slots, each with its cover.</summary>
    public static Inventory MakeInventory(string name, Transform parent, int slots)
    {
        var inventory = Add<Inventory>(name, parent);
        inventory.SlotContainer = New("Slots", New("Panel", inventory.transform).transform);
        for (int i = 0; i < slots; i++)
        {
            var slot = Add<Image>("Slot" + i, inventory.SlotContainer.transform);
            Add<SlotCover>("Cover", slot.transform);
        }
        inventory.width = slots;
        inventory.height = 1;
        inventory.slotSize = 50;
        return inventory;
    }

    public static AudioSource Sound(Transform parent) => Add<AudioSource>("Sound", parent);

    // A mob prefab: it wanders, chases, hits and drops a herb, copper or a ruby now and then.
    private static GameObject Mob(string name, int health)
    {
        GameObject mob = EngineHost.MakePrefab(New(name));
        mob.tag = "Monster";
        mob.AddComponent<BoxCollider>();
        var ai = mob.AddComponent<AiMobEvil3>();
        var anim = mob.AddComponent<Animator>();
        Set(ai, ("_animEnemy", anim), ("_rigidbodyEnemy", mob.AddComponent<Rigidbody>()),
            ("_spriteEnemy", mob.AddComponent<SpriteRenderer>()), ("canMove", true), ("moveSpeed", 1f), ("walkTime", 2f), ("waitTime", 1f));
        Set(mob.AddComponent<MobAnimWalkHide>(), "anim", anim);
        var enemy = mob.AddComponent<EnemyHealthManager>();
        Set(enemy, ("MaxHealth", health), ("_addDungeonScore", (byte)2), ("Loot1", Drop("HerbDrop", 33)), ("RateLoot1", (ushort)3000),
            ("Loot2", Drop("CopperDrop", 1)), ("RateLoot2", (ushort)6000), ("Loot3", Drop("RubyDrop", 5)), ("RateLoot3", (ushort)300));
        return mob;
    }

    // A herb or a crystal: three hits give one item and raise a skill.
    private static GameObject Node(string name, string tag, byte item, byte skill)
    {
        GameObject node = EngineHost.MakePrefab(New(name));
        node.tag = tag;
        node.AddComponent<BoxCollider>();
        Set(node.AddComponent<AlchemyHealth>(), ("_maxHealth", (byte)3), ("_idLoot", item), ("_addDungeonScore", (byte)1), ("_addSkills", skill));
        return node;
    }

    // A dungeon's entrance: its trigger shows the button that warps to the level.
    private static GameObject Dungeon(byte level)
    {
        GameObject dungeon = EngineHost.MakePrefab(New("Dungeon"));
        dungeon.AddComponent<BoxCollider>();
        Set(dungeon.AddComponent<DungeonsTouch>(), "_IDDung", level);
        return dungeon;
    }

    // A pickup: the player's touch gives one item.
    private static GameObject Pickup(string name, byte item)
    {
        var pickup = Add<GiveItem>(name);
        pickup._itemID = item;
        pickup.gameObject.AddComponent<BoxCollider>();
        return pickup.gameObject;
    }

    private static GameObject Drop(string name, byte item) => EngineHost.MakePrefab(Pickup(name, item));

    // A villager: hidden until built, its zone opens its dialog and talk button; it wears its skin.
    // The villagers stand in a row apart from each other and from the player's start.
    private static GameObject VillageNpc(int level, int index, NPCController talk, Transform ui)
    {
        GameObject npc = New("NPC" + level + "_" + index, ui, false);
        npc.AddComponent<BoxCollider>();
        var touch = npc.AddComponent<NPCTouch>();
        (touch._nPCController, touch._idNpc) = (talk, (byte)(level * 2 + index));
        npc.transform.position = new Vector3(-6 + 4 * touch._idNpc, 0, 4);
        npc.AddComponent<NPCOpenButton>()._openButton = New("Talk" + touch._idNpc, ui, false);
        npc.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "idle0" };
        npc.AddComponent<Npc>().Name = NpcNames[touch._idNpc];
        return npc;
    }
}
