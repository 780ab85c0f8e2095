/*
 * Plays random clips from the array back to back: on any frame when nothing is playing, it picks a
 * clip and starts it.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _musicManager;
    private AudioSource _audio;

    private void Start()
    {
        _audio = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (!_audio.isPlaying)
        {
            // The int Random.Range excludes the length, so every index can be picked, and the same
            // clip can repeat.
            _audio.clip = _musicManager[Random.Range(0, _musicManager.Length)];
            _audio.Play();
        }
    }

}
