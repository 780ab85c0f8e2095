using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillsTests : EngineTest
{
    [Fact]
    public void UseSkillRaisesSavesLoadsAndShowsIt()
    {
        var skills = Inspector.Add<SkillsController>("Skills");
        var texts = new[] { Inspector.Add<Text>("T0"), Inspector.Add<Text>("T1") };
        var upText = Inspector.Add<Text>("Up");
        var anim = Inspector.New("SkillUp", null, false);
        Inspector.Set(skills, "_skills", new float[2]);
        Inspector.Set(skills, "_skillText", texts);
        Inspector.Set(skills, "_skillUpText", upText);
        Inspector.Set(skills, "_skillUpAnim", anim);
        Inspector.Set(skills, "_soundLvlUp", Inspector.Add<AudioSource>("Sound"));

        // One chance in 20 at level 0: only the roll that hits raises the skill.
        int tries = 0;
        while (skills._skills[1] == 0 && tries++ < 1000)
        {
            Assert.False(anim.activeSelf);
            skills.UseSkill(1);
        }
        Assert.Equal(0.1f, skills._skills[1]);
        Assert.Equal("Click mining +0.1%", upText.text);
        Assert.True(anim.activeSelf);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("Skills1"));

        skills._skills[1] = 0;
        skills.LoadSkills();
        skills.RefreshSkillsText();
        Assert.Equal("0.1%", texts[1].text);
        Assert.Equal("0%", texts[0].text);
    }
}
