/*
 * Applies damage to the ore the player is touching, which SetOreCollision stores in _oreCollision.
 * AttackColission hits with DamagePick and plays a random sound. AttackClick hits with DamageClick
 * at most once per second, gated by _timer and the TimePause coroutine. Each hit shows a damage
 * number, uses a skill and updates the ore HP slider; at zero HP the touch state is released and
 * the player regains health. RefreshClickDamage must run after BaseDamage or BonusDamage change
 * for both damage values to follow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OreAttackIdle : MonoBehaviour
{
    private bool _timer;
    [SerializeField] private AudioSource[] _sound;
    [SerializeField] private AudioSource _soundClick;

    [HideInInspector] private GameObject _colliderAttack;

    private int SoundRand;

    public Ore _oreCollision;
    [SerializeField] private PlayerTouch _playerTouch;
    
    public short BaseDamage = 2;
    public short DamagePick;
    public short BonusDamage;
    public short DamageClick;

    [SerializeField] private DamageText _damageText;

    [SerializeField] private SpriteRenderer _pickPlayerUP;

    [SerializeField] private SkillsController _skillsController;
    
    [SerializeField] private PlayerHealth _playerHealth;
    [SerializeField] private Slider _sliderOre;

    public void AttackColission()
    {
        if (_oreCollision != null)
        {
            // The int overload of Random.Range excludes the max, so any source in _sound may play;
            // the array must not be empty.
            SoundRand = Random.Range(0, _sound.Length);
            _sound[SoundRand].Play();
            
            _oreCollision.uronOre(DamagePick);
            _damageText.OreTextNumber(DamagePick, false);
            _skillsController.UseSkill(0);
            RefreshHP();
        }
    }

    public void AttackClick()
    {
        // The cooldown below starts even when no ore is touched or the click sound is still
        // playing, so such a click also uses up the second.
        if (!_timer)
        {
            if (!_soundClick.isPlaying)
            {
                if (_oreCollision != null)
                {
                    _soundClick.Play();
                    
                    _oreCollision.uronOre(DamageClick);
                    _damageText.OreTextNumber(DamageClick, false);
                    _skillsController.UseSkill(1);
                    RefreshHP();
                }
            }

            StartCoroutine(TimePause());
            _timer = true;
        }
    }

    private void RefreshHP()
    {
        _sliderOre.value = _oreCollision.HPcurrent;
        if (_oreCollision.HPcurrent <= 0)
        {
            // PlayerTouch.DieOre releases the ore target and hides the click UI before the player
            // heals.
            _playerTouch.DieOre();
            _playerHealth.ReginirationHP();
        }
    }

    public void RefreshClickDamage()
    {
        // E.g. base 2 plus bonus 1 gives DamagePick 3 and DamageClick 1, because integer division
        // rounds down.
        DamagePick = (short) (BaseDamage + BonusDamage);
        DamageClick = (short) (DamagePick / 2);
    }

    ///////////////Collider
    private IEnumerator TimePause()
    {
        yield return new WaitForSeconds(1f);
        _timer = false;
    }
    
    public void ShowColliderAttack()
    {
        _colliderAttack.SetActive(true);
    }
    public void HideColliderAttack()
    {
        _colliderAttack.SetActive(false);
    }


    public void SetOreCollision(Ore OreCollision)
    {
        _oreCollision = OreCollision;

        if (OreCollision != null)
        {
            _sliderOre.maxValue = _oreCollision.GetMaxHP();
            // When _newOre is set, the slider shows the ore's current HP; otherwise it starts
            // full.
            if (_oreCollision._newOre)
            {
                _sliderOre.value = _oreCollision.HPcurrent;
            }
            else
            {
                _sliderOre.value = _sliderOre.maxValue;
            }
        }
    }
    public void NewSpritePick(byte id)
    {
        // Loads a sprite named "pick" plus the id from a Resources folder, e.g. id 3 loads
        // "pick3"; a missing asset yields null.
        _pickPlayerUP.sprite = Resources.Load<Sprite>("pick" + id);
    }
    /// <summary>
    /// Performs the same steps as SetOreCollision and also takes an Ore.
    /// </summary>
    public void SetMobCollision(Ore OreCollision)
    {
        _oreCollision = OreCollision;

        if (OreCollision != null)
        {
            _sliderOre.maxValue = _oreCollision.GetMaxHP();
            if (_oreCollision._newOre)
            {
                _sliderOre.value = _oreCollision.HPcurrent;
            }
            else
            {
                _sliderOre.value = _sliderOre.maxValue;
            }
        }
    }
}
