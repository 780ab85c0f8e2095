using UnityEngine;

// Класс для хранения данных о комнатах
public class RoomData
{
    /// <summary>
    /// Plain class, not a component, so it is created with new.
    /// </summary>
    public string Name;
    public float X;
    public float Y;
}
