/*
 * A kill trigger: any collider whose object name, not tag, contains "Player" is deactivated, and
 * the death handler runs.
 */
using UnityEngine;

public class PlayerDie : MonoBehaviour
{
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name.Contains("Player"))
        {
            collision.gameObject.SetActive(false);
            GameController.Instance.DiePlayerController.DiePlayer();
        }
    }
}
