using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the rooms of the main scene; each room registers itself in its Start.
/// </summary>
public class RoomManager : MonoBehaviour
{
    public static RoomManager Instance;

    [SerializeField] private List<RoomParent> _rooms = new List<RoomParent>();

    private void Awake()
    {
        Instance = this;
    }

    public void RegisterRoom(RoomParent room)
    {
        _rooms.Add(room);
    }
}
