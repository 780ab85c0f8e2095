using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManagerTown : MonoBehaviour
{
    /// <summary>
    /// The mine scene builds the level in GameControllerStatic.CurLevel, so set it first.
    /// </summary>
    public void Teleport()
    {
        SceneManager.LoadScene("Mine");
    }
}
