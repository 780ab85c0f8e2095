/*
 * Singleton set in Awake that returns a room prefab by index; the id must be within the array.
 */
using UnityEngine;

public class RespRoomSingleton : MonoBehaviour
{
    public static RespRoomSingleton Instance;


    [SerializeField] private GameObject[] PrefabsRoom;

    public void Awake()
    {
        Instance = this;
    }


    public GameObject GetRoomPrefabs(byte id)
    {
        return PrefabsRoom[id];
    }
}
