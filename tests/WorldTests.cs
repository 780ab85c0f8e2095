/*
 * Loads the Mine scene before each test and checks the encounter areas. When an area comes into
 * view it rolls one encounter from the current Random state, spawning chests, dungeon entrances,
 * bosses or waves of mobs as its children. Roll resets Area0 and seeds Random so each case repeats
 * exactly. Other tests cover leaving an area, decorations, the dungeon teleport and room
 * registration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a freshly loaded scene.
    /// </summary>
    public WorldTests() => LoadScene("Mine");

    static GameControllerEarth Area => GameObject.Find("Area0").GetComponent<GameControllerEarth>();

    /// <summary>
    /// Direct children only, which is what the area spawned.
    /// </summary>
    static Transform[] Spawned(GameControllerEarth area) => area.transform.Cast<Transform>().ToArray();

    /// <summary>
    /// True when p lies within x of c on the x axis and within z on the z axis; y is ignored.
    /// </summary>
    static bool In(Vector3 p, Vector3 c, float x, float z) => System.Math.Abs(p.x - c.x) <= x && System.Math.Abs(p.z - c.z) <= z;

    // Area0 (an 8x8 box at (10,0,2)) as before its first roll, then in view with the seed.
    static GameControllerEarth Roll(int seed)
    {
        var area = Area;
        // Clears earlier spawns and stops both coroutines so no earlier wave keeps spawning.
        foreach (Transform t in area.transform) Object.Destroy(t.gameObject);
        area.StopCoroutine("RespUpdate");
        area.StopCoroutine("PlayerCheckCur");
        (area.resp, area.EnemyToMap) = (false, 0);
        // The frame lets the deferred Destroy remove the children before rolling.
        EngineHost.RunFrames(1);
        Random.InitState(seed);
        area.SendMessage("OnBecameVisible");
        return area;
    }

    [Fact]
    public void AreasRollTheirEncounterOnceInView()
    {
        // By 2 s both areas have rolled, and one of them has started a slime wave.
        EngineHost.RunSeconds(2);
        var areas = Object.FindObjectsOfType(typeof(GameControllerEarth)).Cast<GameControllerEarth>().ToArray();
        Assert.Equal(2, areas.Length);
        Assert.All(areas, a => Assert.True(a.resp));
        Assert.Contains(areas.SelectMany(Spawned), t => t.name == "Slime(Clone)");
    }

    [Theory]
    [InlineData(14, "Chest", 1, null)]
    [InlineData(14, "", 0, "RaresLevel")]
    [InlineData(20, "Dungeon", 1, null)]
    [InlineData(20, "", 0, "DungeonsLevel")]
    [InlineData(1, "Golem", 1, null)]
    [InlineData(1, "", 0, "BossLevel")]
    [InlineData(3, "Crystal", 3, null)]
    [InlineData(0, "Slime", 3, null)]
    [InlineData(10, "", 0, null)]
    public void AreaRollsOneEncounterWhenVisible(int seed, string kind, int count, string emptied)
    {
        ((byte[])Get(MinesShowUIController.Instance, "_levelsMines"))[0] = 1;
        // Mine 0 is set to level 1 and the mob lists refreshed; emptying one list makes the same
        // seed roll nothing.
        MobsRespLevels.Instance.RefreshMobs();
        if (emptied != null) ((IList)Get(MobsRespLevels.Instance, emptied)).Clear();
        var area = Roll(seed);
        EngineHost.RunSeconds(5);

        var spawned = Spawned(area);
        // Seeds 14, 20 and 1 give one chest, dungeon or golem; 3 and 0 give three crystals or
        // slimes; 10 gives nothing yet still marks the area rolled.
        Assert.Equal(count, spawned.Length);
        foreach (var t in spawned)
        {
            Assert.Equal(kind + "(Clone)", t.name);
            Vector3 p = t.position;
            // A dungeon sits exactly at the area's (10, 2); anything else lies in its 8x8 box at y
            // 0.
            if (kind == "Dungeon") Assert.True(p.x == 10 && p.z == 2);
            else Assert.True(In(p, area.transform.position, 4, 4) && p.y == 0, p.ToString());
            if (t.GetComponent<AiMobEvil3>() is AiMobEvil3 ai) Assert.Same(area.Resp, ai.walkZone);
        }
        // EnemyToMap counts only the spawned objects that have AiMobEvil3.
        Assert.Equal(spawned.Count(t => t.GetComponent<AiMobEvil3>()), area.EnemyToMap);
        Assert.True(area.resp);
    }

    [Fact]
    public void LeavingStopsTheWaveRemovesItsMobsAndRollsAgain()
    {
        var player = GameObject.Find("Player");
        var area = Roll(0);
        // A second visible call right after the roll still yields a single mob at 1.6 s.
        area.SendMessage("OnBecameVisible");
        EngineHost.RunSeconds(1.6f);
        Assert.Single(Spawned(area));
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(2, Spawned(area).Length);

        // The check at 4 s finds the player 50 away; the third mob was due at 4.5.
        player.transform.position = new Vector3(60, 0, 0);
        EngineHost.RunSeconds(1);
        Assert.Empty(Spawned(area));
        Assert.Equal(0, area.EnemyToMap);
        Assert.False(area.resp);
        EngineHost.RunSeconds(2);
        Assert.Empty(Spawned(area));

        // Back in range with seed 0 the wave starts over: one mob at 1.6 s, three by 4.6 s.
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
        var sprites = (Sprite[])Get(RespRandomObjToMap.Instance, "_sprites");
        var spots = Object.FindObjectsOfType(typeof(RespRandomObjMap)).Cast<RespRandomObjMap>().ToArray();
        Assert.Equal(2, spots.Length);
        foreach (var spot in spots)
        {
            var sr = (SpriteRenderer)Get(spot, "_Sprite");
            Vector3 p = sr.transform.position;
            Assert.Contains(sr.sprite, sprites);
            // Each decoration's sprite lies within 2 of its spot, at y -0.71.
            Assert.True(In(p, spot.transform.position, 2, 2) && p.y == -0.71f, p.ToString());
        }
    }

    [Fact]
    public void DungeonButtonWarpsIntoTheMapOfItsLevel()
    {
        var entrance = Roll(20).GetComponentInChildren<DungeonsTouch>();
        var player = GameObject.Find("Player").GetComponent<Collider>();
        var oldMap = GameObject.Find("Map");
        // An ore's collider adds nothing. The player's collider creates the button child, and
        // entering again keeps a single child.
        entrance.SendMessage("OnTriggerEnter", Object.FindObjectOfType<Ore>().GetComponent<Collider>());
        Assert.Equal(0, entrance.transform.childCount);
        entrance.SendMessage("OnTriggerEnter", player);
        GameObject shown = entrance.GetComponentInChildren<BottonTeleportDung>()._button;
        Assert.True(shown.activeSelf);
        entrance.SendMessage("OnTriggerExit", player);
        Assert.False(shown.activeSelf);
        entrance.SendMessage("OnTriggerEnter", player);
        Assert.True(shown.activeSelf);
        Assert.Equal(1, entrance.transform.childCount);

        // The click hides the button and sets CurLevel to 2. Within three frames the old map and
        // entrance are gone, the player remains, and a new Map sits under Level(Clone).
        shown.GetComponent<Button>().onClick.Invoke();
        Assert.False(shown.activeSelf);
        Assert.Equal(2, GameControllerStatic.CurLevel);
        EngineHost.RunFrames(3);
        Assert.True(oldMap == null && entrance == null && player != null);
        var map = GameObject.Find("Map");
        Assert.Equal("Level(Clone)", map.transform.parent.name);
        Assert.All(map.GetComponentsInChildren<Ore>(), o => Assert.Same(Resources.Load<Material>("OreMaterials/" + o._idOreLoot), o.GetComponent<MeshRenderer>().material));
        Assert.Subset(new HashSet<byte> { 3, 4, 5 }, map.GetComponentsInChildren<Ore>().Select(o => o._idOreLoot).ToHashSet());
        Assert.Equal("Lava floor", GameObject.Find("Floor").GetComponent<SpriteRenderer>().sprite.name);
        Assert.All(Object.FindObjectsOfType(typeof(GameControllerEarth)), a => Assert.True(((GameControllerEarth)a).resp));
    }

    [Fact]
    public void RoomsRegisterAndPlaceOnTheirGrid()
    {
        var room = Object.FindObjectOfType<RoomParent>();
        var rooms = (List<RoomParent>)Get(RoomManager.Instance, "_rooms");
        // One room is registered, centred at (10, -0.7, 10).
        Assert.Equal(new[] { room }, rooms);
        Assert.Equal(new Vector3(10, -0.7f, 10), room.GetRoomCenter());
        Assert.Equal("Hall", RespRoomSingleton.Instance.GetRoomPrefabs(1).name);

        // With the manager destroyed, a new room does not join the list fetched earlier, which
        // keeps its single entry.
        Object.Destroy(RoomManager.Instance.gameObject);
        EngineHost.RunFrames(1);
        Inspector.Add<RoomParent>("Alone");
        EngineHost.RunFrames(1);
        Assert.Single(rooms);
    }
}
