/*
 * Menu buttons: load scene 1 to play, quit the application, or resume by toggling the player's
 * pause. Start frees the cursor so the buttons can be clicked.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class playGame : MonoBehaviour
{
    public GameObject Player;
    public void PlayGame()
    {
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Debug.Log("QUIT GAME");
        Application.Quit();
    }
    public void ContinueGame()
    {
        Player.GetComponent<PlayerActions>().checkPause();
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
