/*
 * An empty MonoBehaviour: attached to an object, it adds nothing.
 */
using UnityEngine;

public class HurtEnemyMaleDown : MonoBehaviour
{
}
