/*
 * Registers itself with RoomManager on start, draws its bounds as a red wire box in the editor,
 * and reports a center computed from its grid coordinates.
 */
using UnityEngine;

public class RoomParent : MonoBehaviour
{
    public int Width;
    public int Height;
    public float X;
    public float Y;

    private void Start()
    {
        // With no manager present, for example when a room scene is played alone, registration is
        // skipped.
        if (RoomManager.Instance == null)
        {
            Debug.LogWarning("Pressed play in a room and not in the main scene");
            return;
        }
        RoomManager.Instance.RegisterRoom(this);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(Width, Height, 0));
    }

    public Vector3 GetRoomCenter()
    {
        // Grid X and Y are scaled by the room size onto the X and Z axes; X 2 with Width 10 gives
        // 20.
        return new Vector3(X * Width,-0.7f, Y * Height);
    }
}
