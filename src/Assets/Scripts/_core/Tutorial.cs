/*
 * Steps through three instruction panels and then returns to the main menu, chaining timers with
 * Invoke. Each panel stays 4 s and fades out over 0.5 s before the next fades in. Phase two starts
 * at 4.5 s, phase three at 9 s, and the menu loads at 13.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public GameObject faseUno;
    public GameObject faseDue;
    public GameObject faseTre;

    // Start is called before the first frame update
    void Start()
    {
        // faseUno is never faded in here, so it must already be visible when the scene starts.
        Invoke("CloseFaseUno", 4);
    }

    private void CloseFaseUno() {
        FadeOutGUI(faseUno);
        Invoke("OpenFaseDue", 0.5f);
    }

     private void OpenFaseDue() {
        FadeInGUI(faseDue);
        Invoke("CloseFaseDue", 4f);
    }

    private void CloseFaseDue() {
         FadeOutGUI(faseDue);
         Invoke("OpenFaseTre", 0.5f);
    }

      private void OpenFaseTre() {
        FadeInGUI(faseTre);
        Invoke("CloseFaseTre", 4f);
    }

    private void CloseFaseTre() {
         FadeOutGUI(faseTre);
         Invoke("ToMainMenu", 0.5f);
    }

    private void ToMainMenu() {
        // The scene name must match one in the build settings.
        SceneManager.LoadScene("MainMenu");
    }

      private void FadeInGUI(GameObject GUI) {
        GUI.SetActive(true);
        Image[] imgList = GUI.GetComponentsInChildren<Image>();
        Text[] txtList = GUI.GetComponentsInChildren<Text>();
         foreach (Image img in imgList)
         {
             // Images start at alpha 0 so they visibly fade in; texts fade from their current
             // alpha.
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
         // Turns the panel off once the 0.5 s fade completes.
         StartCoroutine(WaitFadeOutAndClose(GUI, 0.5f));
    }

     IEnumerator WaitFadeOutAndClose(GameObject GUI, float delayTime) {
         yield return new WaitForSeconds(delayTime);
         GUI.SetActive(false);
     }

}
