/*
 * Keeps skill levels as percentages and stores them in PlayerPrefs under "Skills" plus the index.
 * Each UseSkill call has a chance to raise that skill by 0.1, show a named message, save the
 * value, and play the level-up animation and sound. LoadSkills reads the values back, with 0 when
 * a key is absent, and RefreshSkillsText writes them to the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsController : MonoBehaviour
{
    public static SkillsController Instance;
    public float[] _skills;
    [SerializeField]
    private GameObject _skillUpAnim;
    [SerializeField]
    private Text[] _skillText;
    [SerializeField]
    private Text _skillUpText;
    [SerializeField]
    private Transform _player;
    [SerializeField]
    private AudioSource _soundLvlUp;

    private void Awake()
    {
        Instance = this;
    }

    public void UseSkill(byte skill)
    {
        // The cast binds before the multiplication, so only the whole level counts. At 3.5 the
        // range is 0 to 25, giving a 1 in 26 chance.
        if (Random.Range(0, 20 + (byte)_skills[skill] * 2) == 1)
        {
            // Rounding to one decimal stops float error from building up across repeated 0.1
            // steps.
            _skills[skill] = (float)System.Math.Round(_skills[skill] + 0.1f, 1);

            switch (skill)
            {
                case 0:
                    _skillUpText.text = "Idle mining +0.1%";
                    break;
                case 1:
                    _skillUpText.text = "Click mining +0.1%";
                    break;
                case 2:
                    _skillUpText.text = "Swordsmanship +0.1%";
                    break;
                case 3:
                    _skillUpText.text = "Herbalism +0.1%";
                    break;
            }

            // Skill 0 is saved as "Skills0", the same key LoadSkills reads.
            PlayerPrefs.SetFloat("Skills" + skill, _skills[skill]);
            _skillUpAnim.SetActive(true);
            _soundLvlUp.Play();
        }


    }

    public void LoadSkills()
    {
        for (int i = 0; i < _skills.Length; i++)
        {
            _skills[i] = PlayerPrefs.GetFloat("Skills" + i);
        }
    }

    public void RefreshSkillsText()
    {
        for (int i = 0; i < _skills.Length; i++)
        {
            _skillText[i].text = _skills[i] + "%";
        }
    }

    public void RefreshPositionText()
    {
        // Moves the popup to the player's screen-space position, which suits a screen-space UI
        // object.
        _skillUpAnim.transform.position = Camera.main.WorldToScreenPoint(_player.position);
    }

}
