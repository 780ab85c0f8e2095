/*
 * Holds shared mob references and two reusable particle effects. Each Show call moves its single
 * emitter to the given position and replays it, so a second call restarts the same emitter rather
 * than adding another one.
 */
using UnityEngine;

public class SingletonMob : MonoBehaviour
{
    public static SingletonMob Instance;
    public PlayerDistanceAttack _playerDistanceAttack;

    [SerializeField]
    private ParticleSystem _effectHurtMob;
    [SerializeField]
    private Transform _positionObj;

    [SerializeField]
    private ParticleSystem _effectDieMob;
    [SerializeField]
    private Transform _positionDieMob;
    
    public PlayerHealth PlayerHealth;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowEffectHurtMob(Vector3 position)
    {
        // The passed position is written as a local position, so it equals the world position only
        // when the parent adds no transform.
        _positionObj.localPosition = position;
        _effectHurtMob.Play();
    }

    public void ShowEffectDieMob(Vector3 position)
    {
        _positionDieMob.localPosition = position;
        _effectDieMob.Play();
    }
}
