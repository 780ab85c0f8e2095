/*
 * Routes an attack click. After refreshing the attack mode, it calls the ore attack when
 * _pickOrAttack is false and the melee attack otherwise. SetAttackType only stores the type byte.
 */
using UnityEngine;


public class PlayerAttack : MonoBehaviour
{
    [SerializeField] private PlayerDistanceAttack _playerDistanceAttack;
    
    [SerializeField] private byte _typeAtack;

    [SerializeField] private MaleAttack _maleAttack;

    [SerializeField] private OreAttack _oreAttack;
    public bool _pickOrAttack;

    public bool _maleOrRange;

    [SerializeField] private AttackMode _attackMode;
    public void ClickAttack()
    {
        _attackMode.RefreshAttack();
        if (_pickOrAttack == false)
        {
            _oreAttack.Attack();
        }
        else
        {
            _maleAttack.MaleAttackStart();
        }
    }

    public void SetAttackType(byte newType)
    {
        _typeAtack = newType;
    }
}
