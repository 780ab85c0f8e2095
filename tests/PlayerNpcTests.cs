using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerNpcTests : EngineTest
{
    static T With<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Inspector.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    static T Add<T>(params object[] fields) where T : Component => With(Inspector.Add<T>(typeof(T).Name), fields);

    static Collider Tagged(string tag)
    {
        var c = Inspector.Add<BoxCollider>(tag);
        c.tag = tag;
        return c;
    }

    static ParticleSystem Fx(Component owner, string fx, string at)
    {
        var p = Inspector.Add<ParticleSystem>(fx);
        p.gameObject.AddComponent<MeshRenderer>();
        With(owner, fx, p, at, p.transform);
        return p;
    }

    [Fact]
    public void JoystickWalksThePlayerAndAShotFreezesIt()
    {
        var move = Add<PlayerMoveController2>();
        var body = move.gameObject.AddComponent<Rigidbody>();
        var anim = move.gameObject.AddComponent<Animator>();
        With(move, "anim", anim, "myRigitbody", body, "_moveSpeed", 5f, "attackTime", 0.1f);
        move.AttackPlayer = Inspector.New("Muzzle", move.transform).transform;
        move.AttackPlayer.localPosition = new Vector3(0, 0, 1);
        move.distanceBullet = EngineHost.MakePrefab(Inspector.New("Bullet")).transform;
        void Stick(float x, float y) { CnInputManager.SetAxis("Horizontal", x); CnInputManager.SetAxis("Vertical", y); }
        Vector3 Last() => new Vector3(anim.GetFloat("LastMoveX"), 0, anim.GetFloat("LastMoveY"));
        float d = (float)System.Math.Sqrt(0.5);

        Stick(1, 1);
        EngineHost.RunFrames(1);
        Assert.Equal(new Vector3(5 * d, 0, 5 * d), body.velocity);
        Assert.Equal(body.velocity * 0.02f, move.transform.position);
        Assert.Equal((1f, 1f, true), (anim.GetFloat("MoveX"), anim.GetFloat("MoveY"), anim.GetBool("PlayerMoving")));
        Assert.Equal(new Vector3(d, 0, d), Last());

        Stick(0, 0);
        EngineHost.RunFrames(1);
        Vector3 stop = move.transform.position;
        Assert.Equal((Vector3.zero, false, new Vector3(d, 0, d)), (body.velocity, anim.GetBool("PlayerMoving"), Last()));

        move.ShootLaser();
        Assert.Equal(stop + new Vector3(0, 0, 1), GameObject.Find("Bullet(Clone)").transform.position);
        Stick(-1, 0);
        EngineHost.RunFrames(4);
        Assert.Equal(stop, move.transform.position);
        EngineHost.RunFrames(3);
        Assert.Equal((new Vector3(-5, 0, 0), new Vector3(-1, 0, 0)), (body.velocity, Last()));
    }

    [Fact]
    public void PlayerInNpcZoneOpensItsDialogAndButton()
    {
        var panels = new[] { Inspector.New("Smith"), Inspector.New("Healer", null, false) };
        var zone = Add<NPCTouch>();
        zone._nPCController = Add<NPCController>("_panelsNPC", panels);
        zone._idNpc = 1;
        var open = zone.gameObject.AddComponent<NPCOpenButton>();
        var button = open._openButton = Inspector.New("Open", null, false);
        var player = Tagged("Player");
        EngineHost.RunFrames(1);

        zone.SendMessage("OnTriggerEnter", Tagged("Enemy"));
        Assert.False(panels[1].activeSelf || button.activeSelf);
        zone.SendMessage("OnTriggerEnter", player);
        Assert.Equal((false, true, true), (panels[0].activeSelf, panels[1].activeSelf, button.activeSelf));
        zone.SendMessage("OnTriggerExit", player);
        Assert.False(panels[1].activeSelf || button.activeSelf);
    }

    [Fact]
    public void MusicPlaysARandomClipWheneverNoneIsPlaying()
    {
        var audio = Add<AudioSource>();
        var clips = new[] { AudioClip.Create("A", 4, 1, 100, false), AudioClip.Create("B", 4, 1, 100, false) };
        With(audio.gameObject.AddComponent<MusicManager>(), "_musicManager", clips);
        var heard = new HashSet<AudioClip>();
        for (int i = 0; i < 30; i++)
        {
            EngineHost.RunFrames(1);
            Assert.True(audio.isPlaying);
            heard.Add(audio.clip);
        }
        Assert.Equal(2, heard.Count);
    }

    [Fact]
    public void NpcSwapsAnimatorFramesForItsSkinSheet()
    {
        Sprite S(string name) => new Sprite { name = name };
        Sprite walk1 = S("walk0"), walk2 = S("walk0");
        EngineHost.AddResource("Npc/Bob1", S("idle0"));
        EngineHost.AddResource("Npc/Bob1", walk1);
        EngineHost.AddResource("Npc/Bob2", walk2);
        var image = Add<SpriteRenderer>();
        var npc = image.gameObject.AddComponent<Npc>();
        npc.Name = "Bob";
        image.sprite = S("walk0");

        EngineHost.RunFrames(1);
        Assert.Same(walk1, image.sprite);
        npc.Skin = "2";
        EngineHost.RunFrames(1);
        Assert.Same(walk2, image.sprite);
        var run = image.sprite = S("run0");
        EngineHost.RunFrames(1);
        Assert.Same(run, image.sprite);
    }

    [Fact]
    public void PresentationHelpersFollowCameraPlayerAndCalls()
    {
        var player = Inspector.New("Player").transform;
        player.position = new Vector3(3, 4, 3);
        var mode = Add<CameraUpDown>("_cameraUp", true);
        Add<GameController>("_player", player, "_cameraUpDown", mode);
        var cam = Add<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(1, 10, 1);
        var mob = Add<SeePlayer>();
        var anim = mob.gameObject.AddComponent<Animator>();
        With(mob.gameObject.AddComponent<MobAnimWalkHide>(), "anim", anim);

        var ores = Add<SingletonOre>("_soundDelOre", Add<AudioSource>());
        var mobs = Add<SingletonMob>();
        var lvl = Add<SingletonPlayerLvlUp>("_positionPlayerDown", player);
        var fx = new[] { Fx(ores, "_effect", "_positionObj"), Fx(mobs, "_effectHurtMob", "_positionObj"),
            Fx(mobs, "_effectDieMob", "_positionDieMob"), Fx(lvl, "_effectLvlUp", "_positioneffectLvlUp") };
        var oreHit = Fx(ores, "_effectBreakingOre", "_positionBreakingOre");
        var slider = Inspector.New("Slider");
        Add<SliderSingletonController>("_sliderObj", slider);

        var popup = Inspector.New("SkillUp");
        var skills = Add<SkillsController>("_skills", new float[1], "_player", player, "_skillUpAnim", popup,
            "_skillUpText", Add<Text>(), "_soundLvlUp", Add<AudioSource>());
        var damage = Add<DamageText>("_texts", new[] { Add<Text>() }, "_player", player);
        var hp = Add<Slider>();
        var idle = Add<OreAttackIdle>("_sound", new[] { Add<AudioSource>() },
            "_damageText", damage, "_skillsController", skills, "_sliderOre", hp, "DamagePick", (short)3);
        var ore = Add<Ore>();
        ore.transform.position = new Vector3(5, 0, 5);
        var weapon = Add<Weapon1>("_attackIdle", idle);
        EngineHost.RunFrames(1);

        mob.SendMessage("OnBecameInvisible");
        Assert.False(anim.enabled);
        mob.SendMessage("OnBecameVisible");
        Assert.Equal((true, new Vector3(-70, -180, 0)), (anim.enabled, mob.transform.eulerAngles));
        With(mode, "_cameraUp", false);
        mob.SendMessage("OnBecameVisible");
        Assert.Equal(new Vector3(0, 45, 0), mob.transform.eulerAngles);

        SingletonOre.Instance.ShowEffectDieOre(new Vector3(1, 0, 2));
        SingletonMob.Instance.ShowEffectHurtMob(new Vector3(2, 0, 2));
        SingletonMob.Instance.ShowEffectDieMob(new Vector3(3, 0, 2));
        SingletonPlayerLvlUp.Instance.ShowEffectLvlUp();
        Assert.All(fx, p => Assert.True(p.isPlaying));
        Assert.Equal(new[] { new Vector3(1, 0, 2), new Vector3(2, 0, 2), new Vector3(3, 0, 2), player.position },
            fx.Select(p => p.transform.position));

        skills.RefreshPositionText();
        Assert.Equal(new Vector3(2, 2, 6), popup.transform.position);
        SliderSingletonController.Instance.HideSlider();
        Assert.False(slider.activeSelf);

        idle.SetOreCollision(ore);
        weapon.OnTriggerEnter(Tagged("Player"));
        Assert.False(ore._newOre);
        weapon.OnTriggerEnter(Tagged("OCollision"));
        Assert.Equal((4, 4f, true, ore.transform.position), (ore.HPcurrent, hp.value, oreHit.isPlaying, oreHit.transform.position));

        foreach (var type in new[] { typeof(InfoMessage), typeof(InfoMessageQuest) })
        {
            var panel = Inspector.New("Panel", null, false);
            Text title = Add<Text>(), text = Add<Text>();
            dynamic box = With(Inspector.New("Info").AddComponent(type), "_panelObj", panel, "_titleText", title, "_infoText", text);
            box.OpenInfo("Full bag");
            Assert.Equal("Info", title.text);
            box.OpenInfoAddTitle("Quest", "Bring ore");
            Assert.Equal(("Quest", "Bring ore", true), (title.text, text.text, panel.activeSelf));
            box.CloseInfo();
            Assert.False(panel.activeSelf);
        }
    }
}
