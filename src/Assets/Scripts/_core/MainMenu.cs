/*
 * Button handlers that load the Game or Tutorial scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
   
    public void StartGame() {
        SceneManager.LoadScene("Game");
    }
    
    public void Tutorial() {
        SceneManager.LoadScene("Tutorial");
    }

    
}
