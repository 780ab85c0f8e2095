/*
 * Holds the button object that DungeonsTouch creates, shows, hides and wires up for teleporting.
 */
using UnityEngine;

public class BottonTeleportDung : MonoBehaviour
{
    public GameObject _button;
}
