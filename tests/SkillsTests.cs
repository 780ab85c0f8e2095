/*
 * Checks that using a skill can raise it by 0.1, that the gain is shown and saved, and that
 * loading restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillsTests : EngineTest
{
    [Fact]
    public void UseSkillRaisesSavesLoadsAndShowsIt()
    {
        LoadScene("Mine");
        var skills = SkillsController.Instance;
        var anim = (GameObject)Get(skills, "_skillUpAnim");
        string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

        // One chance in 20 at level 0: only the roll that hits raises the skill.
        int tries = 0;
        // Capped at 1000 tries; the popup stays hidden until a roll hits.
        while (skills._skills[1] == 0 && tries++ < 1000)
        {
            Assert.False(anim.activeSelf);
            skills.UseSkill(1);
        }
        Assert.Equal(0.1f, skills._skills[1]);
        Assert.Equal("Click mining +0.1%", Shown("SkillUpText"));
        Assert.True(anim.activeSelf);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("Skills1"));

        // Zeroed in memory so only the saved value can bring 0.1 back.
        skills._skills[1] = 0;
        skills.LoadSkills();
        skills.RefreshSkillsText();
        Assert.Equal(("0.1%", "0%"), (Shown("Skill1"), Shown("Skill0")));
    }
}
