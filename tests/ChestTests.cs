/*
 * Covers the chest flow across the Mine and Village scenes: gaining a chest through CheastAdd, its
 * timed reveal and move into ChestList, saving and reloading through the SaveCheast PlayerPrefs
 * key, and opening it through CheastMenu so that CheastInfo and the inventory fill. It also covers
 * RewardAdd's ad-gated damage bonus and daily chest. The helpers read the live scene: Chests lists
 * ChestOptions in ChestList child order, Shown reads the active reward rows, and Sum and Bag turn
 * rewards and inventory into sorted name-plus-count strings so the two can be compared. Private
 * fields are read through Get by name, so renaming them breaks these tests.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ChestTests : EngineTest
{
    /// <summary>
    /// Skips the asset registration that LoadScene does. It runs one frame so that the scene's
    /// start-up code has run before anything is asserted.
    /// </summary>
    static void Reload(string scene) { SceneManager.LoadScene(scene); EngineHost.RunFrames(1); }

    /// <summary>
    /// The order is the child order under ChestList, and the tests index into it: entry 0 is the
    /// earliest remaining chest.
    /// </summary>
    static ChestOptions[] Chests() => GameObject.Find("ChestList").GetComponentsInChildren<ChestOptions>();
    static byte[] Ids() => Chests().Select(c => c.CheastID).ToArray();
    static GameObject Obj(object owner, string field) => (GameObject)Get(owner, field);
    /// <summary>
    /// RewardAdd's messages, such as the failed-video text, are read from this object.
    /// </summary>
    static string InfoText() => GameObject.Find("InfoText").GetComponent<Text>().text;

    // Shown rewards (image, count), their sums by ore, and the ores in the inventory.
    static (string, int)[] Shown(CheastInfo info) => info.Obj.Where(o => o.activeSelf)
        .Select(o => (o.GetComponentInChildren<Image>().sprite?.name, int.Parse(o.GetComponentInChildren<Text>().text))).ToArray();
    /// <summary>
    /// Groups rewards by sprite name and totals the counts. For example, (Iron,2), (Copper,3) and
    /// (Iron,4) give "Copper3,Iron6". Comparing this with Bag assumes that a reward's sprite name
    /// equals the item name it adds.
    /// </summary>
    static string Sum((string, int)[] ores) => string.Join(",", ores.GroupBy(o => o.Item1).Select(g => g.Key + g.Sum(o => o.Item2)).OrderBy(o => o));
    /// <summary>
    /// Each stack gives its own entry. Two stacks of one ore would appear twice, so an equality
    /// with Sum also requires one stack per ore.
    /// </summary>
    static string Bag() => string.Join(",", Find<SingletonInventory>().PlayerInventory.ItemsInInventory.Select(i => i.itemName + i.itemValue).OrderBy(o => o));

    [Fact]
    public void GainedChestShowsThenJoinsTheSavedList()
    {
        LoadScene("Mine");
        var add = Find<CheastAdd>();
        GameObject panel = Obj(add, "_cheastPanel"), prompt = Obj(add, "ClickCheast");
        var chest = (SpriteRenderer)Get(add, "_cheastAdd");
        Assert.False(chest.gameObject.activeSelf);
        // With these arguments the chest comes out as an Iron chest of class 1 with id 0, as
        // asserted once it joins the list.
        add.StartChest(0, 0, 1);
        Assert.True(panel.activeSelf);
        Assert.Equal("Iron chest", chest.sprite.name);
        // The prompt is checked just before and just after the 3-second mark, which pins its delay
        // to that window.
        EngineHost.RunSeconds(2.9f);
        Assert.False(prompt.activeSelf);
        EngineHost.RunSeconds(0.2f);
        Assert.True(prompt.activeSelf && chest.gameObject.activeSelf);

        add.ClickOpen();
        Assert.False(prompt.activeSelf);
        // The same bracketing applies after the click: the chest joins ChestList between 4.9 and
        // 5.1 seconds.
        EngineHost.RunSeconds(4.9f);
        Assert.Empty(Chests());
        EngineHost.RunSeconds(0.2f);
        Assert.True(Obj(add, "_signalCheas").activeSelf && !panel.activeSelf);
        var c = Assert.Single(Chests());
        Assert.Equal((1, 0, "Iron chest", "Iron chest"), ((int)c.CheastClass, (int)c.CheastID, c.NameCheast, c.SpriteCheast.sprite.name));
        // SaveCheast holds one class per chest, in list order. Here that is the single class 1.
        Assert.Equal("[1]", PlayerPrefs.GetString("SaveCheast"));
        Find<RewardAdd>().CloseCheastPanel();
        // Closing the reward panel also hides the chest signal.
        Assert.False(Obj(add, "_signalCheas").activeSelf);
    }

    [Fact]
    public void SavedChestsComeBackAtTheNextStart()
    {
        LoadScene("Village");
        Find<CheastInventory>().AddCheast(1);
        Find<CheastInventory>().AddCheast(0);
        Find<CheastInventory>().AddCheast(1);
        // The chests of classes 1, 0 and 1 come back with ids 0, 1 and 2. The middle one is the
        // class-0 Wooden chest.
        Reload("Village");
        Assert.Equal(new byte[] { 0, 1, 2 }, Ids());
        Chests()[1].ClickButton();
        var menu = Find<CheastMenu>();
        Assert.Equal(("Wooden chest", 0, 1), (menu._CheastItem.text, (int)menu.CheastClass, (int)menu.CheastID));
    }

    [Fact]
    public void OpeningAChestGivesItsRewardsAndRemovesIt()
    {
        LoadScene("Village");
        var chests = Find<CheastInventory>();
        var menu = Find<CheastMenu>();
        var info = (CheastInfo)Get(menu, "_cheastInfo");
        GameObject infoPanel = Obj(chests, "_ShowInfo");
        chests.AddCheast(0);
        chests.AddCheast(1);
        ChestOptions wooden = Chests()[0], iron = Chests()[1];
        // Clicking iron and then wooden moves the highlight. Clicking the selected chest again
        // deselects it and hides the info panel.
        iron.ClickButton();
        wooden.ClickButton();
        Assert.True(wooden.SpriteTarget.activeSelf && infoPanel.activeSelf && !iron.SpriteTarget.activeSelf);
        Assert.Equal(("Wooden chest", 0, 0), (menu._CheastItem.text, (int)menu.CheastClass, (int)menu.CheastID));
        wooden.ClickButton();
        Assert.False(wooden.SpriteTarget.activeSelf || infoPanel.activeSelf);

        // The chest is reselected first because the previous click left nothing selected.
        wooden.ClickButton();
        menu.ButtonUse();
        // One frame runs before Shown reads the reward rows.
        EngineHost.RunFrames(1);
        var ores = Shown(info);
        Assert.True(info.gameObject.activeSelf && !infoPanel.activeSelf);
        // A wooden chest gives 3 or 4 rewards of 2 to 5 units each. The iron chest below gives 3
        // to 6 rewards of 3 to 10 units.
        Assert.InRange(ores.Length, 3, 4);
        Assert.All(ores, o => Assert.True(Scenes.OreNames.Contains(o.Item1) && o.Item2 >= 2 && o.Item2 <= 5));
        Assert.Equal(Sum(ores), Bag());
        // Opening removes the chest from the list, and the save shrinks to the remaining iron
        // chest's class.
        Assert.Equal(new[] { iron }, Chests());
        Assert.Equal("[1]", PlayerPrefs.GetString("SaveCheast"));
        // Closing hides the panel and every reward row, so the next opening starts with none
        // shown.
        info.CloseCheast();
        Assert.False(info.gameObject.activeSelf || info.Obj.Any(o => o.activeSelf));

        iron.ClickButton();
        menu.ButtonUse();
        EngineHost.RunFrames(1);
        Assert.InRange(Shown(info).Length, 3, 6);
        Assert.All(Shown(info), a => Assert.InRange(a.Item2, 3, 10));
        Assert.Empty(Chests());
        Assert.Equal("[]", PlayerPrefs.GetString("SaveCheast"));
    }

    [Fact]
    public void WatchedAdGivesTheDamageBonusForItsCountdown()
    {
        LoadScene("Village");
        // Loading Village and then Mine checks that ADSInitialize is still a single instance after
        // a scene change, and that it is the one held by Instance.
        Reload("Mine");
        Assert.Same(Assert.Single(Object.FindObjectsOfType(typeof(ADSInitialize))), ADSInitialize.Instance);
        var reward = Find<RewardAdd>();
        var idle = Find<OreAttackIdle>();
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            // The failure message follows CurrentUICulture. The culture is restored in finally so
            // that the following assertions, and later tests, see the default.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            reward.DamageBonus();
            Assert.Equal("Не удалось загрузить видео", InfoText());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        reward.DamageBonus();
        Assert.Equal("Can't load video", InfoText());

        // With a rewarded video available, DamageBonus proceeds. DamagePick is 3 during the bonus,
        // and the present, close mark and button are hidden.
        Monetization.MakeAdAvailable("rewardedVideo");
        reward.DamageBonus();
        GameObject open = Obj(reward, "ShestOpen"), close = Obj(reward, "ShestClose"), bonus = Obj(reward, "_imageDamage");
        var button = (Button)Get(reward, "_buttonObj");
        Assert.Equal((3, 1), ((int)idle.DamagePick, (int)idle.DamageClick));
        Assert.True(open.activeSelf && bonus.activeSelf);
        Assert.False(close.activeSelf || button.enabled || Obj(reward, "_imagePresent").activeSelf);

        // The countdown text stays empty at 1.05 seconds and reads 255 at 1.1. Each 1.1-second
        // frame lowers it by one, so 253 frames bring it to 2. One more step reaches 1, where the
        // bonus has ended and DamagePick is back to 2.
        EngineHost.Step(1.05f);
        Assert.Equal("", reward.TimeA.text);
        EngineHost.Step(0.05f);
        Assert.Equal("255", reward.TimeA.text);
        EngineHost.RunFrames(253, 1.1f);
        Assert.True(open.activeSelf && bonus.activeSelf);
        EngineHost.Step(1.1f);
        Assert.Equal("1", reward.TimeA.text);
        Assert.Equal((2, 1), ((int)idle.DamagePick, (int)idle.DamageClick));
        Assert.True(close.activeSelf && button.enabled && Obj(reward, "CheastSignal").activeSelf && !bonus.activeSelf);
    }

    [Fact]
    public void DailyChestNeedsAnAdThenLocksForTwelveHours()
    {
        LoadScene("Village");
        var reward = Find<RewardAdd>();
        var info = (CheastInfo)Get(Find<CheastMenu>(), "_cheastInfo");
        // With no Time key saved, the daily chest starts out ready.
        Assert.True(reward.DailyRewardBool && Obj(reward, "Chest2Close").activeSelf);
        reward.DailyReward();
        Assert.Equal("Can't load video", InfoText());
        // A failed ad saves no time, so the chest stays ready.
        Assert.False(PlayerPrefs.HasKey("Time"));

        Monetization.MakeAdAvailable("rewardedVideo");
        reward.DailyReward();
        // The saved value is _cyrDate's default string form, the same format the theory below
        // writes.
        Assert.Equal(reward._cyrDate.ToString(), PlayerPrefs.GetString("Time"));
        Assert.True(!reward.DailyRewardBool && Obj(reward, "Chest2Open").activeSelf && info.gameObject.activeSelf);
        Assert.Equal(Sum(Shown(info)), Bag());
    }

    [Fact]
    public void NewChestIdFollowsTheLastAfterRemovals()
    {
        LoadScene("Village");
        var chests = Find<CheastInventory>();
        // Three class-1 chests get ids 0, 1 and 2. After id 1 is deleted, the new chest gets 3,
        // one past the last id rather than the freed 1.
        for (int i = 0; i < 3; i++) chests.AddCheast(1);
        chests.DelOneCheast(1);
        chests.AddCheast(1);
        // A frame runs so that removed chests have left ChestList before Ids reads it.
        EngineHost.RunFrames(1);
        Assert.Equal(new byte[] { 0, 2, 3 }, Ids());
        chests.DelOneCheast(3);
        chests.DelOneCheast(0);
        // After 3 and 0 are deleted, the last remaining id is 2, so the new chest is 3 again and
        // the list is 2, 3.
        chests.AddCheast(1);
        EngineHost.RunFrames(1);
        Assert.Equal(new byte[] { 2, 3 }, Ids());
        Assert.Equal("[1,1]", PlayerPrefs.GetString("SaveCheast"));
    }

    [Theory]
    [InlineData(12, true)]
    [InlineData(11, false)]
    public void DailyChestIsReadyTwelveHoursAfterTheSave(int hoursAgo, bool ready)
    {
        var now = System.DateTime.Now;
        // The save time is rounded down to the hour and then moved back. Twelve hours counts as
        // ready and eleven does not, which places the threshold at twelve whole hours.
        PlayerPrefs.SetString("Time", new System.DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(-hoursAgo).ToString());
        LoadScene("Village");
        var reward = Find<RewardAdd>();
        Assert.Equal((ready, ready), (reward.DailyRewardBool, Obj(reward, "Chest2Close").activeSelf));
    }
}
