using UnityEngine;

/// <summary>
/// Gives the scene's scripts the player, the camera mode, the death handler and the fade panel.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public RestartLevelController DiePlayerController;
    public CameraUpDown _cameraUpDown;
    [SerializeField] private Transform _player;
    [SerializeField] private GameObject _fadePanel;

    private void Awake()
    {
        Instance = this;
    }

    public Transform GetPlayerPosition()
    {
        return _player;
    }

    public void FadeToBlack()
    {
        _fadePanel.SetActive(true);
    }
}
