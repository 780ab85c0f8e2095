using UnityEngine;

public class CameraUpDown : MonoBehaviour
{
    // True while the camera looks down on the player from above.
    [SerializeField] private bool _cameraUp;

    public bool GetCameraBool()
    {
        return _cameraUp;
    }
}
