/*
 * Turns on each world object whose PlayerPrefs flag, keyed "Map0" plus its index, is nonzero;
 * GoWord loads the scene "World0".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class WordsOpenController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] OpenWorldLvl0Obj;

    public void Load()
    {
        for (byte i = 0; i < OpenWorldLvl0Obj.Length; i++)
        {
            if (PlayerPrefs.GetInt("Map0" + i) != 0)
            {
                OpenWorldLvl0Obj[i].SetActive(true);
            }
        }
    }

    public void GoWord(int id)
    {
        SceneManager.LoadScene("World0");
    }

}
