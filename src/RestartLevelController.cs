/*
 * Handles dungeon warps and player death. WarpDungeon closes the menu, stores the new level, then
 * after a brief delay destroys every object tagged "IM" and spawns a new game prefab at RespMap.
 * DiePlayer freezes time, fades to black and then reloads the Village scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class RestartLevelController : MonoBehaviour
{
    public GameObject NewGame;
    public GameObject RespMap;

    [SerializeField] private GameObject PaneMenuClose;

    public void WarpDungeon(byte newLevel)
    {
        PaneMenuClose.SetActive(false);
        GameControllerStatic.CurLevel = newLevel;
        StartCoroutine(WarpNewGame());
    }

    public void DiePlayer()
    {
        Time.timeScale = 0;
        StartCoroutine(PauseResp());
    }

    IEnumerator PauseResp()
    {
        GameController.Instance.FadeToBlack();
        // A realtime wait is needed because timeScale is 0, and a scaled wait would never finish.
        yield return new WaitForSecondsRealtime(2.3f);

        Time.timeScale = 1;
        SceneManager.LoadScene("Village");
        
    }
    
    IEnumerator WarpNewGame()
    {
        yield return new WaitForSeconds(.01f);
        
        GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("IM");
        for (int i = 0; i < allEnemy.Length; i++)
        {
            Destroy(allEnemy[i]);
        }
        
        Instantiate(NewGame, RespMap.transform.position, RespMap.transform.rotation);
    }
}
