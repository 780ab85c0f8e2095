/*
 * Shows the assigned button while an object whose tag contains "Player" is inside this trigger,
 * and hides it again when that object leaves.
 */
using UnityEngine;
public class NPCOpenButton : MonoBehaviour
{
    public GameObject _openButton;

    private void OnTriggerEnter(Collider collision)
    {
            if (collision.gameObject.tag.Contains("Player"))
            {
                _openButton.SetActive(true);
                Debug.Log("1111");
            }
    }
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag.Contains("Player"))
        {
            _openButton.SetActive(false);
        }
    }
}
