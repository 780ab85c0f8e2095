/*
 * Exposes the instance that last ran Awake through a static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class OreGetHPStatic : MonoBehaviour
{
    public static OreGetHPStatic Instance;

    [SerializeField] private GameController _gameController;


    public void Awake()
    {
        Instance = this;
    }
}
