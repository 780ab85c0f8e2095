/*
 * Runs the player's melee attack against whichever mob, herb or crystal target has been set. An
 * attack call starts a coroutine only when none is running. The coroutine plays the animation or
 * movement attack, waits 0.4 seconds, then damages the first non-null target in that order. It
 * also updates floating text and a shared health slider. Herb and crystal hits need a skill level
 * at least equal to the target's requirement, and separate setters supply the targets and the
 * slider's range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaleAttack : MonoBehaviour
{
    [SerializeField] private Animator _animatorDown;
    [SerializeField] private HurtEnemyMaleDown _hurtEnemyMaleDown;
    [SerializeField] private PlayerTouch _playerTouch;
    [SerializeField] private PlayerTouch _playerTouch2;
    public short _maleDamage;
    [SerializeField] private CameraUpDown _cameraUpDown;
    [SerializeField] private PlayerMoveController2 _playerMoveController2;
    [SerializeField] private SpriteRenderer _malePlayerUP;
    [SerializeField] private DamageText _damageText;
    [SerializeField] private SkillsController _skillsController;
    private EnemyHealthManager _target;
    private AlchemyHealth _targetHerbs;
    private AlchemyHealth _targetCrystals;
    [SerializeField] private AudioSource _sword;

    private bool PauseAttackBool = false;
    [SerializeField] Slider _slideMob;
   

    public void MaleAttackStart()
    {
        MaleAttackDown();
    }

    public void MaleAttackDown()
    {
        // The flag blocks overlapping attacks; it is cleared only at the coroutine's end, so calls
        // within 0.4 seconds are dropped.
        if (!PauseAttackBool)
        {
            PauseAttackBool = true;
            StartCoroutine(PauseAttackDown());
        }
    }


    private IEnumerator PauseAttackDown()
    {
        if (!_cameraUpDown.GetCameraBool())
        {
            _animatorDown.SetTrigger("Fire");
        }
        else
        {
            _playerMoveController2.AttackUse();
        }
        // The sword sound plays only for a mob target, checked before the wait.
        if (_target != null)
        {
            _sword.Play();
        }
        yield return new WaitForSeconds(0.4f);
        // Targets are read again after the wait, so a target set or cleared during it decides what
        // gets hit.
        if (_target != null)
        {
            _target.TakeDamage(_maleDamage);
            _damageText.MobTextNumber(_maleDamage, _target.transform);
            _slideMob.value = _target.CurrentHealth;
        }
        else if (_targetHerbs != null)
        {
            // Herbs check skill index 3 and crystals index 1; with need 3 and skill 2 the text
            // reads "lvl 3 herbalism needed" and nothing is damaged.
            if (_targetHerbs._needSkill <= _skillsController._skills[3])
            {
                _targetHerbs.TakeDamage();
                _damageText.MobTextNumber(1, _targetHerbs.transform);
                _slideMob.value = _targetHerbs._currentHealth;
            }
            else
            {
                _damageText.TextDend("lvl " + _targetHerbs._needSkill + " herbalism needed", _targetHerbs.transform);
            }
        }
        else if (_targetCrystals != null)
        {
            if (_targetCrystals._needSkill <= _skillsController._skills[1])
            {
                _targetCrystals.TakeDamage();
                _damageText.MobTextNumber(1, _targetCrystals.transform);
                _slideMob.value = _targetCrystals._currentHealth;
            }
            else
            {
                _damageText.TextDend("lvl " + _targetCrystals._needSkill + " mining needed", _targetCrystals.transform);
            }
        }
        PauseAttackBool = false;
    }

    public void SpriteMale (byte id)
    {
        // Loads the sprite named male plus the ID from Resources, such as male2 for 2.
        _malePlayerUP.sprite = Resources.Load<Sprite>("male"+id);
    }

    public void SetMobCollision(EnemyHealthManager MobCollision)
    {
        // Shows the bar again: a dead mob or a used-up herb hid it.
        _slideMob.gameObject.SetActive(true);
        // Sets only the slider; the attack target comes separately from SetTargetMob.
        _slideMob.maxValue = MobCollision.StartingHealth;
        _slideMob.value = MobCollision.CurrentHealth;
    }

    public void SetHerbCollision(AlchemyHealth HerbCollision)
    {
        _slideMob.gameObject.SetActive(true);
        _slideMob.maxValue = HerbCollision._maxHealth;
        _slideMob.value = HerbCollision._currentHealth;
    }


    public void SetTargetMob(EnemyHealthManager mob)
    {
        _target = mob;
    }

    public void SetTargetHerb(AlchemyHealth herb)
    {
        _targetHerbs = herb;
    }

    public void SetTargetCrystal(AlchemyHealth crystal)
    {
        _targetCrystals = crystal;
    }
}
