/*
 * Menu button handlers: one loads the Street scene, the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManagerr : MonoBehaviour
{
   public void StartGame()
   {
        SceneManager.LoadScene("Street");
   }
   public void QuitGame()
   {
       Application.Quit();
   }
}
