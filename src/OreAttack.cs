/*
 * Handles an attack press: with the attack flag off it attacks once, with it on it starts one
 * repeating coroutine and later presses go to the idle-attack component. Each attack is the Fire
 * animator trigger or the movement controller's attack, depending on the camera state. The loop
 * attacks, waits one second, calls the idle component's collision hook, then waits three more,
 * stopping once the flag clears or the target is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OreAttack : MonoBehaviour
{
    [SerializeField]
    private bool _attackBool =false;
    [SerializeField]
    private bool _attacOne = false;
    [SerializeField]
    private CameraUpDown _cameraUpDown;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private PlayerMoveController2 _playerMoveController2;
    [SerializeField]
    private GameObject _orTestDie; //если обьект существует 
    [SerializeField]
    private OreAttackIdle _attackIdle;

    public void Attack()
    {
        if (_attackBool)
        {
            // _attacOne keeps a second loop from starting; nothing here resets it, so it must be
            // cleared via SetAttackOne.
            if (!_attacOne)
            {
                StartCoroutine("IdleAttack");
                _attacOne = true;
            }
            else
            {
                _attackIdle.AttackClick();
            }
        }
        else
        {
            if (!_cameraUpDown.GetCameraBool())
            {
                _animator.SetTrigger("Fire");
            }
            else
            {
                _playerMoveController2.AttackUse();
            }
        }
    }

    public IEnumerator IdleAttack()
    {
        while (true)
        {
            if (!_attackBool)
            {
                break;
            }    
            // Unity's overloaded == treats a destroyed target as null, which ends the loop and
            // clears the flag.
            if(_orTestDie == null)
            {
                SetAttackBool(false);
            break;
            }
            //анимация атаки 
            if (!_cameraUpDown.GetCameraBool())
            {

                _animator.SetTrigger("Fire");
            }
            else
            {
                _playerMoveController2.AttackUse();

            }
            yield return new WaitForSeconds(1);
            //чтобы проскоить атаку идля если все равно включен метод в помошь для тех кто часто нажимает по слайму
            _attackIdle.AttackColission();
            // Flag and target are rechecked after the wait because either can change while
            // suspended.
            if (!_attackBool)
            {
                break;
            }
            if (_orTestDie == null)
            {
                SetAttackBool(false);
                break;
            }
            yield return new WaitForSeconds(3);

           
        }
    }

    public void SetAttackBool(bool attackBool)
    {
        _attackBool = attackBool;
    }
    public void SetOrTesteDie(GameObject orTestDie)
    {
        _orTestDie = orTestDie;
    }
    public void SetAttackOne(bool attackOne)
    {
        _attacOne = attackOne;
    }

}
