using UnityEngine;

/// <summary>
/// Picks mining or melee for the attack button from what the player touches.
/// </summary>
public class AttackMode : MonoBehaviour
{
    // Set by PlayerTouch: 0 nothing, 1 ore, 2 monster, 3 herb, 4 crystal.
    public byte collisionAttack;
    [SerializeField] private PlayerAttack _playerAttack;

    public void RefreshAttack()
    {
        // Ore and nothing mean the pick; monsters, herbs and crystals mean melee.
        _playerAttack._pickOrAttack = collisionAttack >= 2;
    }
}
