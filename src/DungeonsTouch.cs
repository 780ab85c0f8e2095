/*
 * Shows a teleport button while a collider whose tag contains "Player" is inside this trigger. On
 * the first entry it loads the button prefab from Resources, instantiates it here, parents it to
 * this object and hooks its click to OpenTeleportButton. Later entries reuse that button. Leaving
 * the trigger hides it, and clicking it hides it and warps to the dungeon set in _IDDung.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DungeonsTouch : MonoBehaviour
{
    [SerializeField]
    private BottonTeleportDung _chestTouchPanel;
    
    private bool _buttonCreated;
    [SerializeField]
    private byte _IDDung;

    private void OnTriggerEnter(Collider collision)
    {
        // Contains matches any tag that includes "Player", not only an exact match.
        if (collision.gameObject.tag.Contains("Player"))
        {
            // The flag keeps the prefab from being loaded and instantiated again; without it, each
            // entry would spawn another button with its own listener.
            if (!_buttonCreated)
            {
                GameObject _buttonTeleportPrefab = Resources.Load<GameObject>("Dungeons/ButtonOpenDungeon");
                GameObject buttonTeleport = Instantiate(_buttonTeleportPrefab, transform.position, transform.rotation);
                _chestTouchPanel = buttonTeleport.GetComponent<BottonTeleportDung>();

                _chestTouchPanel._button.GetComponent<Button>().onClick.AddListener(OpenTeleportButton);
                buttonTeleport.transform.SetParent(this.gameObject.transform);
                _buttonCreated = true;
            }
            _chestTouchPanel._button.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag.Contains("Player"))
        {
            // _chestTouchPanel refers to the spawned button only after the first entry has run.
            _chestTouchPanel._button.SetActive(false);
        }
    }

    /// <summary>
    /// Clicking hides the button and warps to this dungeon's level.
    /// </summary>
    public void OpenTeleportButton()
    {
        _chestTouchPanel._button.SetActive(false);
        GameController.Instance.DiePlayerController.WarpDungeon(_IDDung);
    }

}
