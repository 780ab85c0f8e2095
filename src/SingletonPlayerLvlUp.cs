/*
 * Plays a level-up particle effect at the player's lower marker; Awake publishes the instance for
 * global access.
 */
using UnityEngine;

public class SingletonPlayerLvlUp : MonoBehaviour
{
    public static SingletonPlayerLvlUp Instance;

    [SerializeField]
    private ParticleSystem _effectLvlUp;
    [SerializeField]
    private Transform _positioneffectLvlUp;
    [SerializeField]
    private Transform _positionPlayer;
    [SerializeField]
    private Transform _positionPlayerDown;
    [SerializeField]
    private AudioSource _soundLvlUp;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowEffectLvlUp()
    {
        // The marker's world position is written as a local position, so the two match only when
        // the effect's parent adds no transform.
        _positioneffectLvlUp.localPosition = _positionPlayerDown.position;
        _effectLvlUp.Play();
    }
}
