/*
 * When its renderer becomes visible, the object snaps to a fixed angle if the camera flag is set,
 * and otherwise turns toward the player.
 */
using UnityEngine;

public class SeePlayer : MonoBehaviour
{
    Vector3 _rotUpCamers = new Vector3(-70, -180, 0);

    private void OnBecameVisible()
    {
        if (GameController.Instance._cameraUpDown.GetCameraBool())
        {
            if (transform.eulerAngles != _rotUpCamers)
                transform.eulerAngles = _rotUpCamers;
        }
        else
        {
            transform.LookAt(GameController.Instance.GetPlayerPosition());
            // Keeps only the yaw from LookAt so that the object stays upright.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
    }
}
