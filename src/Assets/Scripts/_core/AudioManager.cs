/*
 * Layers background music by the match timer in GameManager.tempo. Only the base track starts
 * audible. Each frame, tracks are switched on as the timer drops below 70, 60 and 30, and this
 * script never switches one back within the scene.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public AudioSource baseAudio;
    public AudioSource intermedioAudio;
    public AudioSource ambienteAudio;
    public AudioSource baseAlternativoAudio;

    private GameManager _gm;

    // Start is called before the first frame update
    void Start()
    {
        // GameManager sets instance in its Awake, which has run by the time any Start runs.
        _gm = GameManager.instance;

        baseAudio.volume = 1;
        intermedioAudio.volume = 0;
        ambienteAudio.volume = 0;
        baseAlternativoAudio.volume = 0;
    }



    // Update is called once per frame
    void Update()
    {

        
        
        if(_gm.tempo < 70) {
            intermedioAudio.volume = 1;
              
        }

         if(_gm.tempo < 60) {
            ambienteAudio.volume = 1;
        }
        
        if(_gm.tempo < 30) {
            baseAudio.volume = 0;
            baseAlternativoAudio.volume = 1;
        }
    }
}
