using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : EngineTest
{
    static GameObject Prefab(string name) => EngineHost.MakePrefab(Inspector.New(name));

    static GameObject Mob(string name)
    {
        var ai = Inspector.Add<AiMobEvil3>(name);
        var g = ai.gameObject;
        Inspector.Set(Inspector.Set(Inspector.Set(ai, "_animEnemy", g.AddComponent<Animator>()),
            "_rigidbodyEnemy", g.AddComponent<Rigidbody>()), "_spriteEnemy", g.AddComponent<SpriteRenderer>());
        return EngineHost.MakePrefab(g);
    }

    // An area at (10,2,5) whose Resp is an 8x8 box on it, a player at the origin, every list filled.
    static GameControllerEarth Area()
    {
        var lists = Inspector.Add<MobsRespLevels>("Mobs");
        var area = Inspector.Add<GameControllerEarth>("Area");
        area.transform.position = new Vector3(10, 2, 5);
        var box = area.gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(8, 1, 8);
        area.Resp = box;
        area.timeResp = 1.5f;
        Inspector.New("Player").tag = "Player";
        EngineHost.RunFrames(1);
        lists.RaresLevel.Add(Prefab("Chest"));
        lists.DungeonsLevel.AddRange(new[] { Prefab("Dung0"), Prefab("Dung1") });
        lists.BossLevel.Add(Mob("Boss"));
        lists.HerbsLevel.AddRange(new[] { Prefab("Herb0"), Prefab("Herb1") });
        lists.MobsLevel.AddRange(new[] { Mob("Mob0"), Mob("Mob1") });
        return area;
    }

    static bool In(Vector3 p, Vector3 c, float x, float z) => System.Math.Abs(p.x - c.x) <= x && System.Math.Abs(p.z - c.z) <= z;

    static Transform[] Spawned(GameControllerEarth area) => area.transform.Cast<Transform>().ToArray();

    [Theory]
    [InlineData(14, "Chest", 1, null)]
    [InlineData(14, "", 0, "RaresLevel")]
    [InlineData(20, "Dung1", 1, null)]
    [InlineData(20, "", 0, "DungeonsLevel")]
    [InlineData(1, "Boss", 1, null)]
    [InlineData(1, "", 0, "BossLevel")]
    [InlineData(3, "Herb1", 3, null)]
    [InlineData(0, "Mob1", 3, null)]
    [InlineData(10, "", 0, null)]
    public void AreaRollsOneEncounterWhenVisible(int seed, string kind, int count, string emptied)
    {
        var area = Area();
        if (emptied != null) ((IList)Get(MobsRespLevels.Instance, emptied)).Clear();
        Random.InitState(seed);
        area.SendMessage("OnBecameVisible");
        EngineHost.RunSeconds(5);

        var spawned = Spawned(area);
        Assert.Equal(count, spawned.Length);
        foreach (var t in spawned)
        {
            Assert.Equal(kind + "(Clone)", t.name);
            Vector3 p = t.position;
            if (kind.StartsWith("Dung")) Assert.True(p.x == 10 && p.z == 5);
            else Assert.True(In(p, area.transform.position, 4, 4) && p.y == 2, p.ToString());
            if (t.GetComponent<AiMobEvil3>() is AiMobEvil3 ai) Assert.Same(area.Resp, ai.walkZone);
        }
        Assert.Equal(spawned.Count(t => t.GetComponent<AiMobEvil3>()), area.EnemyToMap);
        Assert.True(area.resp);
    }

    [Fact]
    public void LeavingStopsTheWaveRemovesItsMobsAndRollsAgain()
    {
        var area = Area();
        var player = GameObject.Find("Player");
        Random.InitState(0);
        area.SendMessage("OnBecameVisible");
        area.SendMessage("OnBecameVisible");
        EngineHost.RunSeconds(1.6f);
        Assert.Single(Spawned(area));
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(2, Spawned(area).Length);

        // The check at t=4 finds the player 50 away; the third mob was due at 4.5.
        player.transform.position = new Vector3(60, 0, 0);
        EngineHost.RunSeconds(1);
        Assert.Empty(Spawned(area));
        Assert.Equal(0, area.EnemyToMap);
        Assert.False(area.resp);
        EngineHost.RunSeconds(2);
        Assert.Empty(Spawned(area));

        player.transform.position = Vector3.zero;
        Random.InitState(0);
        area.SendMessage("OnBecameVisible");
        EngineHost.RunSeconds(1.6f);
        Assert.Single(Spawned(area));
        EngineHost.RunSeconds(3);
        Assert.Equal(3, Spawned(area).Length);
        Assert.Equal(3, area.EnemyToMap);
    }

    [Fact]
    public void DecorationsTakeARandomSpriteAndPointInTheirCollider()
    {
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        Inspector.Set(Inspector.Add<RespRandomObjToMap>("Pool"), "_sprites", sprites);
        var renderers = Enumerable.Range(0, 3).Select(i =>
        {
            var box = Inspector.Add<BoxCollider>("Deco");
            box.transform.position = new Vector3(i * 20, 0, 7);
            box.size = new Vector3(4, 1, 6);
            var sr = Inspector.Add<SpriteRenderer>("Sprite", box.transform);
            Inspector.Set(Inspector.Set(box.gameObject.AddComponent<RespRandomObjMap>(), "_collider", box), "_Sprite", sr);
            return sr;
        }).ToArray();
        EngineHost.RunFrames(1);

        foreach (var sr in renderers)
        {
            Vector3 p = sr.transform.position;
            Assert.Contains(sr.sprite, sprites);
            Assert.True(In(p, sr.transform.parent.position, 2, 3) && p.y == -0.71f, p.ToString());
        }
        Assert.True(renderers.Select(sr => sr.sprite).Distinct().Count() > 1);
    }

    [Fact]
    public void DungeonEntranceShowsItsButtonWhileThePlayerIsInside()
    {
        var prefab = Inspector.Add<BottonTeleportDung>("ButtonOpenDungeon");
        prefab._button = Inspector.Add<Button>("_button", prefab.transform).gameObject;
        prefab._button.SetActive(false);
        EngineHost.AddResource("Dungeons/ButtonOpenDungeon", prefab.gameObject);
        var entrance = Inspector.Add<DungeonsTouch>("Entrance");
        var player = Inspector.Add<BoxCollider>("Player");
        player.tag = "Player";
        var mob = Inspector.Add<BoxCollider>("Mob");
        EngineHost.RunFrames(1);

        entrance.SendMessage("OnTriggerEnter", mob);
        Assert.Equal(0, entrance.transform.childCount);
        entrance.SendMessage("OnTriggerEnter", player);
        GameObject shown = entrance.GetComponentInChildren<BottonTeleportDung>()._button;
        Assert.True(shown.activeSelf);
        entrance.SendMessage("OnTriggerExit", player);
        Assert.False(shown.activeSelf);
        entrance.SendMessage("OnTriggerEnter", player);
        Assert.True(shown.activeSelf);
        Assert.Equal(1, entrance.transform.childCount);
        shown.GetComponent<Button>().onClick.Invoke();
        Assert.False(shown.activeSelf);
        entrance.SendMessage("OnTriggerEnter", player);
        Assert.True(shown.activeSelf);
    }

    [Fact]
    public void WarpDungeonClearsTheMapAndBuildsTheNewLevel()
    {
        var mats = new[] { new Material(), new Material(), new Material() };
        var all = new RangeResp { Min = 0, Max = 100 };
        var db = ScriptableObject.CreateInstance<MinesLevelDB>();
        db.MinesOre = new byte[] { 1, 1, 2 }.Select(id => new Levels
            { _rangeResp = all, Ores = new[] { new OreResp { OreID = new[] { id }, _rangeResp = all } } }).ToArray();
        Inspector.Add<LoadMaterialThisLvl>("Materials").MaterialDB = mats;
        var gen = Inspector.Add<MapGeneration>("Map");
        Inspector.Set(Inspector.Set(gen, "_minesLevelDB", db), "_flotImage", gen.gameObject.AddComponent<SpriteRenderer>());
        Inspector.Add<Ore>("Ore", gen.transform).gameObject.AddComponent<MeshRenderer>();
        var ctrl = Inspector.Add<RestartLevelController>("Restart");
        ctrl.NewGame = EngineHost.MakePrefab(gen.gameObject);
        ctrl.RespMap = Inspector.New("RespMap");
        ctrl.RespMap.transform.position = new Vector3(0, 0, 30);
        var panel = Inspector.New("Menu");
        Inspector.Set(ctrl, "PaneMenuClose", panel);
        var oldMap = Inspector.New("OldMap");
        oldMap.tag = "IM";
        var keep = Inspector.New("Keep");
        EngineHost.RunFrames(1);

        ctrl.WarpDungeon(2);
        Assert.False(panel.activeSelf);
        Assert.Equal(2, GameControllerStatic.CurLevel);
        EngineHost.RunFrames(3);

        Assert.True(oldMap == null && keep != null);
        var map = GameObject.Find("Map(Clone)");
        Assert.Equal(new Vector3(0, 0, 30), map.transform.position);
        var ore = map.GetComponentInChildren<Ore>();
        Assert.Equal(2, ore._idOreLoot);
        Assert.Same(mats[2], ore.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void RoomsRegisterAndPlaceOnTheirGrid()
    {
        var manager = Inspector.Add<RoomManager>("Rooms");
        var room = Inspector.Add<RoomParent>("Room");
        room.X = 2; room.Width = 10; room.Y = 3; room.Height = 4;
        var prefabs = new[] { Prefab("R0"), Prefab("R1") };
        Inspector.Set(Inspector.Add<RespRoomSingleton>("RoomPrefabs"), "PrefabsRoom", prefabs);
        EngineHost.RunFrames(1);

        var rooms = (List<RoomParent>)Get(manager, "_rooms");
        Assert.Equal(new[] { room }, rooms);
        Assert.Equal(new Vector3(20, -0.7f, 12), room.GetRoomCenter());
        Assert.Same(prefabs[1], RespRoomSingleton.Instance.GetRoomPrefabs(1));

        Object.Destroy(manager.gameObject);
        EngineHost.RunFrames(1);
        Inspector.Add<RoomParent>("Alone");
        EngineHost.RunFrames(1);
        Assert.Single(rooms);
    }
}
