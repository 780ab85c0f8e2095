/*
 * Tracks what the player's trigger is touching and passes it to the attack components.
 * OnTriggerEnter checks the tag: ores get a highlight, the ore attack and the weapon target, while
 * monsters, herbs and crystals become melee targets. Each case shows the click UI and sets
 * AttackMode.collisionAttack to 1 through 4, and OnTriggerExit undoes each case and sets it back
 * to 0. Tags are matched with Contains, so any tag holding one of these words counts, and ore,
 * monster, herbs, crystals is the order of precedence. DieOre repeats the ore cleanup without
 * touching the highlight or collisionAttack.
 */
using CnControls;
using UnityEngine;

public class PlayerTouch : MonoBehaviour
{
    [SerializeField] private OreAttack _oreAttack;

    [SerializeField] private OreAttackIdle _weapon;

    private Ore _oldLight;

    private Ore _oreCur;

    [HideInInspector] public EnemyHealthManager target;
    [HideInInspector] public AlchemyHealth _targetHerbs;
    [HideInInspector] public AlchemyHealth _targetCrystals;

    [SerializeField] private GameObject _clickUIObj;

    [SerializeField] private MaleAttack _maleAttack;

    [SerializeField] private AttackMode _attackMode;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Contains("Ore"))
        {
            _oreCur = other.gameObject.GetComponent<Ore>();
            // Runs before the new ore is lit, so a different, previously lit ore is turned off and
            // stops being the weapon target.
            HideOtherLight(_oreCur);
            // Stopping by name only affects coroutines started on _oreAttack with the same string
            // name.
            _oreAttack.StopCoroutine("IdleAttack");
            if (_oreCur != null)
            {
                _oreCur.LightObj(true);
            }
 
            if (!_clickUIObj.activeSelf)
            {
                _clickUIObj.SetActive(true);
            }
            
            _oreAttack.SetAttackBool(true);
            _oreAttack.SetOrTesteDie(other.gameObject);
            _oreAttack.SetAttackOne(false);

            // Set after HideOtherLight, which may clear the weapon's target, so the new ore ends
            // up as the target.
            _weapon.SetOreCollision(_oreCur);
            _attackMode.collisionAttack = 1;
        }
        // mobs
        else if (other.gameObject.tag.Contains("Monster"))
        {
            target = other.gameObject.GetComponent<EnemyHealthManager>();
            // The click UI appears only when the component exists, but the melee target is set
            // either way, possibly to null.
            if (target != null)
            {
                if (!_clickUIObj.activeSelf)
                {
                    _clickUIObj.SetActive(true);
                }

                
            }
            _maleAttack.SetTargetMob(target);
            _maleAttack.SetMobCollision(target);
            _attackMode.collisionAttack = 2;
        }
        else if (other.gameObject.tag.Contains("Herbs"))
        {
            _targetHerbs = other.gameObject.GetComponent<AlchemyHealth>();
            if (_targetHerbs != null)
            {
                if (!_clickUIObj.activeSelf)
                {
                    _clickUIObj.SetActive(true);
                }
            }
            
            _maleAttack.SetTargetHerb(_targetHerbs);
            _maleAttack.SetHerbCollision(_targetHerbs);
            _attackMode.collisionAttack = 3;
        }
        else if (other.gameObject.tag.Contains("Crystals"))
        {
            _targetCrystals = other.gameObject.GetComponent<AlchemyHealth>();
            if (_targetCrystals != null)
            {
                if (!_clickUIObj.activeSelf)
                {
                    _clickUIObj.SetActive(true);
                }
            }
            
            _maleAttack.SetTargetCrystal(_targetCrystals);
            // Crystals go through SetHerbCollision just like herbs.
            _maleAttack.SetHerbCollision(_targetCrystals);
            _attackMode.collisionAttack = 4;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Contains("Ore"))
        {
            if (other.gameObject.GetComponent<Ore>() != null)
            {
                other.gameObject.GetComponent<Ore>().LightObj(false);
            }
            
            _oreAttack.SetAttackBool(false);
            _weapon.SetOreCollision(null);
            if (_clickUIObj.activeSelf)
            {
                _clickUIObj.SetActive(false);
            }

            // Leaving any one kind resets collisionAttack to 0 and hides the click UI, even if
            // another target is still being touched.
            _attackMode.collisionAttack = 0;
        }
        // mobs
        else if (other.gameObject.tag.Contains("Monster"))
        {
            _maleAttack.SetTargetMob(null);
            if (_clickUIObj.activeSelf)
            {
                _clickUIObj.SetActive(false);
            }

            _attackMode.collisionAttack = 0;
        }
        else if (other.gameObject.tag.Contains("Herbs"))
        {
            _maleAttack.SetTargetHerb(null);
            if (_clickUIObj.activeSelf)
            {
                _clickUIObj.SetActive(false);
            }

            _attackMode.collisionAttack = 0;
        }
        else if (other.gameObject.tag.Contains("Crystals"))
        {
            _maleAttack.SetTargetCrystal(null);
            if (_clickUIObj.activeSelf)
            {
                _clickUIObj.SetActive(false);
            }

            _attackMode.collisionAttack = 0;
        }

    }


    public void DieOre()
    {
        _oreAttack.SetAttackBool(false);
        _weapon.SetOreCollision(null);
        if (_clickUIObj.activeSelf)
        {
            _clickUIObj.SetActive(false);
        }
    }

    private void HideOtherLight(Ore OreObj)
    {
        if (_oldLight != null)
        {
            if (OreObj != _oldLight.gameObject)
            {
                if (_oldLight.GetLightBool())
                {
                    _oldLight.LightObj(false);
                    _weapon.SetOreCollision(null);
                }

            }
        }

        // Remembers the ore just entered, possibly null, for the next comparison.
        _oldLight = OreObj;
    }
}
