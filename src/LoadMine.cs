/*
 * Loads the level's ore materials in Awake, before any Start, then spawns mobs in Start.
 */
using UnityEngine;

public class LoadMine : MonoBehaviour
{
    [SerializeField] private LoadMaterialThisLvl _loadMaterialThisLvl;
    [SerializeField] private MobsRespLevels _mobsRespLevels;

    private void Awake()
{
    _loadMaterialThisLvl.LoadMaterial();
}
   
     void Start()
    {
        _mobsRespLevels.LoadMobs();
    }

   
}
