/*
 * Checks player movement, village NPCs, music and small presentation helpers in loaded scenes. The
 * joystick test sets the input axes directly and steps frames, comparing Rigidbody velocity,
 * position and Animator parameters. The NPC test builds two NPCs through PlayerPrefs before
 * loading the village. The last test calls effect, UI and weapon helpers one by one and checks
 * what each visibly changes.
 */
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerNpcTests : EngineTest
{
    [Fact]
    public void JoystickWalksThePlayerAndAShotFreezesIt()
    {
        LoadScene("Mine");
        var move = Find<PlayerMoveController2>();
        var body = move.GetComponent<Rigidbody>();
        var anim = move.GetComponent<Animator>();
        Vector3 start = move.transform.position;
        void Stick(float x, float y) { CnInputManager.SetAxis("Horizontal", x); CnInputManager.SetAxis("Vertical", y); }
        Vector3 Last() => new Vector3(anim.GetFloat("LastMoveX"), 0, anim.GetFloat("LastMoveY"));
        // Diagonal input (1, 1) is normalized, so the velocity is about (0.7071, 0, 0.7071),
        // length 1.
        float d = (float)System.Math.Sqrt(0.5);

        Stick(1, 1);
        EngineHost.RunFrames(1);
        Assert.Equal(new Vector3(d, 0, d), body.velocity);
        // One frame moves the player by velocity times 0.02.
        Assert.Equal(start + body.velocity * 0.02f, move.transform.position);
        // MoveX and MoveY keep the raw stick values, while LastMoveX and LastMoveY hold the
        // normalized direction.
        Assert.Equal((1f, 1f, true), (anim.GetFloat("MoveX"), anim.GetFloat("MoveY"), anim.GetBool("PlayerMoving")));
        Assert.Equal(new Vector3(d, 0, d), Last());

        // Releasing the stick stops the body and clears PlayerMoving but keeps the last direction.
        Stick(0, 0);
        EngineHost.RunFrames(1);
        Vector3 stop = move.transform.position;
        Assert.Equal((Vector3.zero, false, new Vector3(d, 0, d)), (body.velocity, anim.GetBool("PlayerMoving"), Last()));

        // The bullet spawns at the player's position. The player then ignores the stick for at
        // least 20 frames and moves left again within 30.
        move.ShootLaser();
        Assert.Equal(stop, GameObject.Find("Bullet(Clone)").transform.position);
        Stick(-1, 0);
        EngineHost.RunFrames(20);
        Assert.Equal(stop, move.transform.position);
        EngineHost.RunFrames(10);
        Assert.Equal((new Vector3(-1, 0, 0), new Vector3(-1, 0, 0)), (body.velocity, Last()));
    }

    [Fact]
    public void BuiltNpcTalksInItsZoneAndWearsItsSkin()
    {
        PlayerPrefs.SetInt("LevelVillage", 1);
        PlayerPrefs.SetInt("BuildNPC0_0", 1);
        PlayerPrefs.SetInt("BuildNPC0_1", 1);
        LoadScene("Village", 2);
        var zone = GameObject.Find("NPC0_1").GetComponent<NPCTouch>();
        var panels = (GameObject[])Get(zone._nPCController, "_panelsNPC");
        GameObject button = zone.GetComponent<NPCOpenButton>()._openButton;
        var player = GameObject.Find("Player").GetComponent<Collider>();
        // The built NPCs' zones lie apart from each other and from the player's start.
        var spots = new[] { player, GameObject.Find("NPC0_0").GetComponent<Collider>(), zone.GetComponent<Collider>() }.Select(c => c.bounds.center).ToList();
        // Each spot lies within 2 units of itself and of no other spot.
        Assert.All(spots, a => Assert.Single(spots, b => Vector3.Distance(a, b) < 2));

        // The zone's own collider opens nothing; only the player's does.
        zone.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
        Assert.False(panels[1].activeSelf || button.activeSelf);
        zone.SendMessage("OnTriggerEnter", player);
        // Of the four panels only index 1 shows, together with the open button.
        Assert.Equal(new[] { false, true, false, false, true }, panels.Append(button).Select(p => p.activeSelf));
        zone.SendMessage("OnTriggerExit", player);
        Assert.False(panels[1].activeSelf || button.activeSelf);

        var image = zone.GetComponent<SpriteRenderer>();
        Sprite Frame(string sheet) => Resources.LoadAll<Sprite>("Npc/" + sheet).Single(s => s.name == "idle0");
        // The sprite follows Skin: idle0 of sheet Healer1, then idle0 of Healer2 one frame after
        // Skin is set to 2. A hand-set sprite with another name survives the next frame.
        Assert.Same(Frame("Healer1"), image.sprite);
        zone.GetComponent<Npc>().Skin = "2";
        EngineHost.RunFrames(1);
        Assert.Same(Frame("Healer2"), image.sprite);
        var run = image.sprite = new Sprite { name = "run0" };
        EngineHost.RunFrames(1);
        Assert.Same(run, image.sprite);
    }

    [Fact]
    public void MusicPlaysARandomClipWheneverNoneIsPlaying()
    {
        LoadScene("Village");
        var audio = GameObject.Find("Music").GetComponent<AudioSource>();
        var heard = new HashSet<AudioClip>();
        // Checked once a second for 20 s: a clip is always playing, and exactly two different
        // clips are heard.
        for (int i = 0; i < 20; i++)
        {
            Assert.True(audio.isPlaying);
            heard.Add(audio.clip);
            EngineHost.RunSeconds(1);
        }
        Assert.Equal(2, heard.Count);
    }

    [Fact]
    public void PresentationHelpersFollowCameraPlayerAndCalls()
    {
        LoadScene("Mine");
        EngineHost.RunSeconds(2);
        var player = GameObject.Find("Player").transform;
        var sign = GameObject.Find("Signpost").transform;
        // Compared as formatted strings so tiny float error around 116.57 doesn't fail the check.
        Assert.Equal(new Vector3(0, 116.57f, 0).ToString(), sign.eulerAngles.ToString());
        // With the camera flag set, becoming visible turns the signpost to (-70, -180, 0).
        Inspector.Set(Find<CameraUpDown>(), "_cameraUp", true);
        sign.SendMessage("OnBecameVisible");
        Assert.Equal(new Vector3(-70, -180, 0), sign.eulerAngles);
        var mob = Find<MobAnimWalkHide>();
        mob.SendMessage("OnBecameInvisible");
        Assert.False(mob.GetComponent<Animator>().enabled);
        mob.SendMessage("OnBecameVisible");
        Assert.True(mob.GetComponent<Animator>().enabled);

        // Each effect moves to the given point and plays; the level-up effect goes to the player.
        SingletonOre.Instance.ShowEffectDieOre(new Vector3(1, 0, 2));
        SingletonMob.Instance.ShowEffectHurtMob(new Vector3(2, 0, 2));
        SingletonMob.Instance.ShowEffectDieMob(new Vector3(3, 0, 2));
        SingletonPlayerLvlUp.Instance.ShowEffectLvlUp();
        var fx = new[] { "OreDieEffect", "HurtEffect", "DieEffect", "LvlUpEffect" }.Select(n => GameObject.Find(n).GetComponent<ParticleSystem>());
        Assert.All(fx, p => Assert.True(p.isPlaying));
        Assert.Equal(new[] { new Vector3(1, 0, 2), new Vector3(2, 0, 2), new Vector3(3, 0, 2), player.position }, fx.Select(p => p.transform.position));

        Find<SkillsController>().RefreshPositionText();
        Assert.Equal(new Vector3(2, -1, 10), ((GameObject)Get(Find<SkillsController>(), "_skillUpAnim")).transform.position);
        SliderSingletonController.Instance.HideSlider();
        // GameObject.Find skips inactive objects, so null means the slider was hidden.
        Assert.Null(GameObject.Find("MobSlider"));

        var ore = Find<Ore>();
        var weapon = player.GetComponentInChildren<Weapon1>();
        Find<OreAttackIdle>().SetOreCollision(ore);
        // Hitting the player's own collider leaves the ore untouched; its child collider costs 2
        // HP, and the slider shows the new HP.
        weapon.OnTriggerEnter(player.GetComponent<Collider>());
        Assert.False(ore._newOre);
        weapon.OnTriggerEnter(ore.transform.GetChild(0).GetComponent<Collider>());
        Assert.Equal((ore.GetMaxHP() - 2, (float)ore.HPcurrent), (ore.HPcurrent, GameObject.Find("OreSlider").GetComponent<Slider>().value));

        foreach (var box in new MonoBehaviour[] { Find<InfoMessage>(), Find<InfoMessageQuest>() })
        {
            // dynamic lets one loop call the same-named methods on both message types.
            dynamic info = box;
            GameObject panel = (GameObject)Get(box, "_panelObj");
            Text title = (Text)Get(box, "_titleText"), text = (Text)Get(box, "_infoText");
            // OpenInfo sets the title to Info; OpenInfoAddTitle sets both title and text and shows
            // the panel.
            info.OpenInfo("Full bag");
            Assert.Equal("Info", title.text);
            info.OpenInfoAddTitle("Quest", "Bring ore");
            Assert.Equal(("Quest", "Bring ore", true), (title.text, text.text, panel.activeSelf));
            info.CloseInfo();
            Assert.False(panel.activeSelf);
        }
    }
}
