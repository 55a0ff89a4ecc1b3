/*
 * Plays two timed splash panels and then opens the Tutorial scene, chaining each step with Invoke.
 * The first panel shows for 2 s and fades out over 0.5 s. The second fades in at 2.5 s and fades
 * out at 4.5 s, and the scene loads at 5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public GameObject intSplash;
    public GameObject dallezaSplash;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("CloseInt", 2);
    }


    private void CloseInt() {
        FadeOutGUI(intSplash);
        Invoke("OpenDalleza", 0.5f);
    }

    private void OpenDalleza() {
        FadeInGUI(dallezaSplash);
        Invoke("CloseDalleza", 2f);
    }

    private void CloseDalleza() {
         FadeOutGUI(dallezaSplash);
         Invoke("ToTutorial", 0.5f);
    }

    private void ToTutorial() {
        SceneManager.LoadScene("Tutorial");
    }

      private void FadeInGUI(GameObject GUI) {
        GUI.SetActive(true);
        Image[] imgList = GUI.GetComponentsInChildren<Image>();
        Text[] txtList = GUI.GetComponentsInChildren<Text>();
         foreach (Image img in imgList)
         {
             // Images start at alpha 0 so they visibly fade in; texts fade from whatever alpha
             // they have.
             img.GetComponent<CanvasRenderer>().SetAlpha(0);
             img.CrossFadeAlpha(1, 0.5f, false);
         }
         foreach (Text txt in txtList)
         {
             txt.CrossFadeAlpha(1, 0.5f, false);
         }
    }
     private void FadeOutGUI(GameObject GUI) {
        Image[] imgList = GUI.GetComponentsInChildren<Image>();
        Text[] txtList = GUI.GetComponentsInChildren<Text>();
         foreach (Image img in imgList)
         {
             img.CrossFadeAlpha(0, 0.5f, false);
         }
         foreach (Text txt in txtList)
         {
             txt.CrossFadeAlpha(0, 0.5f, false);
         }
         // Deactivates the panel once the 0.5 s fade has finished, so it ends inactive rather than
         // only transparent.
         StartCoroutine(WaitFadeOutAndClose(GUI, 0.5f));
    }

     IEnumerator WaitFadeOutAndClose(GameObject GUI, float delayTime) {
         yield return new WaitForSeconds(delayTime);
         GUI.SetActive(false);
     }



   
}
