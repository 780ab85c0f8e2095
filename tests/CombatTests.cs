/*
 * Drives combat in the Mine scene: melee swings against spawned mobs and gathering nodes, mob
 * wandering and chasing within a walk zone, player death and the return to the Village, loot
 * rolls, and how AttackMode chooses between mining and fighting. Each test gets a freshly loaded
 * Mine from the constructor and advances the engine clock through EngineHost, so the timings in
 * the assertions are part of what is checked. Damage numbers are read from DamageText's array of
 * texts at its current index, and the mine score is read from the MinesScores0 PlayerPrefs key.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so these fields point into that test's own
    /// loaded Mine.
    /// </summary>
    private readonly GameObject _player;
    private readonly PlayerAttack _attack;

    public CombatTests()
    {
        LoadScene("Mine");
        _player = GameObject.Find("Player");
        _attack = _player.GetComponent<PlayerAttack>();
    }

    // 0 the slime, 1 the herb, 2 the crystal of the Mine's MobsRespLevels (by default one unit from the player).
    private GameObject Spawn(int index, Vector3? at = null) =>
        Object.Instantiate(((MobsRespLevels.RespLevel[])Get(MobsRespLevels.Instance, "_levels"))[0].Objs[index].Prefab,
            at ?? _player.transform.position + new Vector3(1, 0, 0), Quaternion.identity);

    /// <summary>
    /// The default 0.45 seconds lets one swing's hit land before the next click. Shorter waits
    /// check timing within a swing.
    /// </summary>
    private void Swing(float seconds = 0.45f)
    {
        _attack.ClickAttack();
        EngineHost.RunSeconds(seconds);
    }

    /// <summary>
    /// The parameter is only a local: it is overwritten with the found DamageText. The entry at
    /// _textNumber is read as the latest text shown.
    /// </summary>
    private static string LastText(DamageText d = null) =>
        ((Text[])Get(d = Object.FindObjectOfType<DamageText>(), "_texts"))[(byte)Get(d, "_textNumber")].text;

    private static int Score => PlayerPrefs.GetInt("MinesScores0");

    /// <summary>
    /// Counts live transforms by exact name. Instantiated copies carry the "(Clone)" suffix.
    /// </summary>
    private static int Count(string name) => Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name);

    [Fact]
    public void MeleeKillsASpawnedMobThatDropsLootAndGivesExperience()
    {
        // Two seconds give the Mine's spawner time to create a slime.
        EngineHost.RunSeconds(2);
        GameObject mob = GameObject.Find("Slime(Clone)");
        var enemy = mob.GetComponent<EnemyHealthManager>();
        enemy.Loot1 = EngineHost.MakePrefab(new GameObject("Coin"));
        // A rate of 9999 is at the top of the roll range used in the loot test, so the coin drops
        // when the slime dies.
        enemy.RateLoot1 = 9999;
        _player.transform.position = mob.transform.position + new Vector3(1, 0, 0);
        // Entering the slime's trigger shows its health bar full at 20 and sets collisionAttack to
        // 2.
        _player.SendMessage("OnTriggerEnter", mob.GetComponent<Collider>());
        var slider = GameObject.Find("MobSlider").GetComponent<Slider>();
        Assert.NotNull(GameObject.Find("ClickButton"));
        Assert.Equal((20f, 20f), (slider.maxValue, slider.value));
        Assert.Equal(2, _player.GetComponent<AttackMode>().collisionAttack);

        // Two clicks, the second with no wait, land no hit within 0.3 seconds. Together they land
        // one hit of 5 by 0.9 seconds.
        Swing(0.3f);
        Swing(0);
        Assert.Equal(20, enemy.currentHealth);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(15, enemy.currentHealth);
        Assert.Equal(15f, slider.value);
        Assert.Equal("5", LastText());
        Assert.Same(_player.transform, mob.GetComponent<AiMobEvil3>().player);
        Assert.True(GameObject.Find("HurtEffect").GetComponent<ParticleSystem>().isPlaying);

        // Three more full swings of 5 each take the remaining 15 health and destroy the slime,
        // which hides the bar.
        for (int i = 0; i < 3; i++) Swing();
        Assert.True(mob == null);
        Assert.False(slider.gameObject.activeSelf);
        // Entering a new mob's trigger shows the bar again.
        _player.SendMessage("OnTriggerEnter", Spawn(0).GetComponent<Collider>());
        Assert.True(slider.gameObject.activeSelf);
        var die = GameObject.Find("DieEffect").GetComponent<ParticleSystem>();
        Assert.True(die.isPlaying);
        // The coin drops at the spot where the death effect plays.
        Assert.Equal(die.transform.position, GameObject.Find("Coin(Clone)").transform.position);
        // Passes once AddMine adds its count.
        Assert.Equal(2, Score);
    }

    [Theory]
    [InlineData(1, 3, "herbalism", 33)]
    [InlineData(2, 1, "mining", 5)]
    public void NodeNeedsItsSkillThenGivesItsItemWhenUsedUp(int index, int skill, string name, int item)
    {
        var node = Spawn(index).GetComponent<AlchemyHealth>();
        node._needSkill = 2;
        // For the herb (skill 3) this sets index 1, and for the crystal (skill 1) it sets index 3.
        // A high level in the other skill must not count.
        SkillsController.Instance._skills[4 - skill] = 5;
        EngineHost.RunFrames(1);
        _player.SendMessage("OnTriggerEnter", node.GetComponent<Collider>());
        var bar = GameObject.Find("MobSlider");
        Swing();
        // Below level 2 a swing deals nothing, the message names the missing skill, and the node
        // keeps its 3 health.
        Assert.Equal("lvl 2 " + name + " needed", LastText());
        Assert.Equal(3, node._currentHealth);

        // At exactly the needed level, each swing takes 1 of the node's 3 health.
        SkillsController.Instance._skills[skill] = 2;
        Swing();
        Assert.Equal("1", LastText());
        Assert.Equal(2, node._currentHealth);
        Swing();
        Swing();
        // The third hit uses the node up.
        Assert.True(node == null);
        _player.SendMessage("OnTriggerEnter", Spawn(index).GetComponent<Collider>());
        Assert.True(bar.activeSelf);
        // The used-up node gives one item and adds 1 to the score.
        Assert.Equal(1, SingletonInventory.Instance.PlayerInventory.HowManyItems(item));
        Assert.Equal(1, Score);
    }

    [Fact]
    public void MobWandersInsideItsZone()
    {
        var zone = GameObject.Find("Area0").GetComponent<Collider>();
        var ai = Spawn(0, zone.transform.position).GetComponent<AiMobEvil3>();
        ai.walkZone = zone;
        Bounds b = zone.bounds;
        float outside = 0, reach = 0;
        int walking = 0;
        // 1000 steps of 0.02 seconds simulate 20 seconds of wandering.
        for (int i = 0; i < 1000; i++)
        {
            EngineHost.Step(0.02f);
            Vector3 p = ai.transform.position;
            // Each term is positive only beyond a face of the box, so the running maximum records
            // the worst overshoot and stays 0 while the mob is inside.
            outside = new[] { outside, b.min.x - p.x, p.x - b.max.x, b.min.z - p.z, p.z - b.max.z }.Max();
            reach = System.Math.Max(reach, (p - b.center).magnitude);
            if (ai.isWalking) walking++;
        }
        // The mob may stray at most 0.1 past the bounds on x or z, must get at least 2 from the
        // centre, and walks in between a fifth and four fifths of the steps.
        Assert.InRange(outside, 0f, 0.1f);
        Assert.InRange(reach, 2f, 5.8f);
        Assert.InRange(walking, 200, 800);
    }

    [Fact]
    public void MobChasesHitsInReachAndGoesHomeWhenThePlayerIsFar()
    {
        var zone = GameObject.Find("Area0").GetComponent<Collider>();
        Vector3 home = zone.transform.position;
        // Spawned 5 units away and angered, the mob closes to between 1.4 and 1.5 units within 3
        // seconds without hitting.
        var ai = Spawn(0, _player.transform.position + new Vector3(5, 0, 0)).GetComponent<AiMobEvil3>();
        ai.walkZone = zone;
        ai.MobAngry();
        var health = _player.GetComponent<PlayerHealth>();
        EngineHost.RunSeconds(3f);
        Assert.Equal(100, health._playerCurHP);
        Assert.InRange((ai.transform.position - _player.transform.position).magnitude, 1.4f, 1.5f);
        // Hits of 10 then land once a second, at about 3.5 and 4.5 seconds. ReginirationHP adds
        // 10.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(90, health._playerCurHP);
        EngineHost.RunSeconds(1f);
        Assert.Equal(80, health._playerCurHP);
        health.ReginirationHP();
        Assert.Equal(90, health._playerCurHP);

        // With the player moved 3 units off, no hit lands in 1.5 seconds.
        _player.transform.position = ai.transform.position + new Vector3(0, 0, 3);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(90, health._playerCurHP);

        // At 25 units, within one frame the mob drops its target and steps toward the zone's
        // centre.
        _player.transform.position = ai.transform.position + new Vector3(0, 0, 25);
        float before = (ai.transform.position - home).magnitude;
        EngineHost.RunFrames(1);
        Assert.Null(ai.player);
        Assert.True((ai.transform.position - home).magnitude < before);
        // With no zone there is no home: the mob keeps the chase.
        ai.walkZone = null;
        ai.MobAngry();
        EngineHost.RunFrames(1);
        Assert.Same(_player.transform, ai.player);
        // Regeneration stops at 100: 95 plus 10 gives 100, not 105.
        health._playerCurHP = 95;
        health.ReginirationHP();
        Assert.Equal(100, health._playerCurHP);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeathStopsTimeFadesAndLoadsTheVillage(bool trap)
    {
        var health = _player.GetComponent<PlayerHealth>();
        // A pit trap disables the player; the other path lets one 10-point mob hit take the last
        // 10 HP. Either way, time stops and Fade shows.
        if (trap)
        {
            GameObject.Find("Pit").SendMessage("OnTriggerEnter", _player.GetComponent<Collider>());
            Assert.False(_player.activeSelf);
        }
        else
        {
            health._playerCurHP = 10;
            Spawn(0).GetComponent<AiMobEvil3>().MobAngry();
            EngineHost.RunSeconds(1.1f);
            Assert.Equal(0, health._playerCurHP);
        }
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Fade"));
        // The Village loads between 2.2 and 2.4 seconds after death, with timeScale back at 1.
        EngineHost.RunSeconds(2.2f);
        Assert.Equal("Mine", SceneManager.GetActiveScene().name);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal("Village", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LootDropsWhenTheRollReachesItsRateAndOnlyOnce()
    {
        var enemy = Spawn(0, new Vector3(10, 0, 10)).GetComponent<EnemyHealthManager>();
        EngineHost.RunFrames(1);
        // Seeding, drawing and reseeding gives the test the roll GiveLoot draws next. One roll is
        // compared with all three rates: a rate equal to the roll drops, one below it does not.
        Random.InitState(7);
        int roll = Random.Range(0, 10000);
        Random.InitState(7);
        (enemy.Loot1, enemy.RateLoot1) = (EngineHost.MakePrefab(new GameObject("AtRoll")), (ushort)roll);
        (enemy.Loot2, enemy.RateLoot2) = (EngineHost.MakePrefab(new GameObject("BelowRoll")), (ushort)(roll - 1));
        (enemy.Loot3, enemy.RateLoot3) = (EngineHost.MakePrefab(new GameObject("Top")), 9999);
        enemy.GiveLoot();
        Assert.Equal((1, 0, 1), (Count("AtRoll(Clone)"), Count("BelowRoll(Clone)"), Count("Top(Clone)")));

        // With the rate above any roll, the first 20-point hit kills the slime and drops AtRoll
        // once. The second hit drops nothing more, so there are two clones in all.
        enemy.Loot2 = enemy.Loot3 = null;
        enemy.RateLoot1 = 10000;
        enemy.TakeDamage(20);
        enemy.TakeDamage(20);
        EngineHost.RunFrames(1);
        Assert.True(enemy == null);
        Assert.Equal(2, Count("AtRoll(Clone)"));
        // Passes once AddMine adds its count.
        Assert.Equal(2, Score);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, false)]
    [InlineData(2, true)]
    [InlineData(3, true)]
    [InlineData(4, true)]
    public void AttackModeMinesOreOrNothingAndFightsTheRest(byte code, bool melee)
    {
        var mode = _player.GetComponent<AttackMode>();
        // _pickOrAttack starts opposite to the expected value, which shows that RefreshAttack
        // writes it: true for codes 2 to 4, false for 0 and 1.
        _attack._pickOrAttack = !melee;
        mode.collisionAttack = code;
        mode.RefreshAttack();
        Assert.Equal(melee, _attack._pickOrAttack);
    }
}
