/*
 * Forwards touches from any collider whose tag contains "OCollision" to the idle attack handler.
 */
using UnityEngine;
public class Weapon1 : MonoBehaviour
{
    [SerializeField]
    private OreAttackIdle _attackIdle;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Contains("OCollision"))
        {
            Debug.Log("11");
            _attackIdle.AttackColission();
        }
    }
}
