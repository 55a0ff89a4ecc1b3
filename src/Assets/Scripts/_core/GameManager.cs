/*
 * Runs one match. At Start it shuffles players and spawn points, spawns a trencher for every
 * player after the first and a phone at every spawn point, then counts down before play. The first
 * shuffled player drives the sniper, and trenchers report linked phone positions through AddPoint.
 * The trenchers win once enough distinct points are recorded. The sniper wins when the per-second
 * timer in tempo reaches zero. Other scripts read instance, tempo and gameStarted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake; later ones leave it unchanged.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Seconds left; decremented by UpdateTimer once play begins and read by AudioManager.
    /// </summary>
    public float tempo;
    public float minPosPhoneRand;
    public float maxPosPhoneRand;
    [Header("GUI")]
    public GameObject pregameGUI;
    public GameObject gameGUI;
    public GameObject trencherwinGUI;
    public GameObject sniperwinGUI;
    public Text countdownLabel;
    public Text timerLabel;

    [Header("Audio")]
    public AudioSource sniperwinAudio;
    public AudioSource trencherwinAudio;

    [Header("prefabs")]
    public Player[] players;
    public GameObject trencherPrefab;
    public GameObject phonePrefab;
    public GameObject phoneCollector;
    public Sniper _sniper;
    public GameObject[] spawnPoints;

    private LineRenderer _line;
    /// <summary>
    /// Distinct phone positions reported so far, filled in order up to currentPunto; holds eight
    /// entries.
    /// </summary>
    private Vector3[] puntiConnessi;

    [Header("Game params")]
    public int collegamentiRichiesti = 8;
    public bool gameStarted = false;
    private int countdown = 4;
    private int currentPunto = 0;
    void Awake() {
        
        if(!instance) {
            instance = this;
        }
         _line = GetComponent<LineRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
    
        // InitTrenchers pairs players[i] with spawnPoints[i], so there must be at least as many
        // spawn points as players.
        players = ShufflePlayer(players);
        spawnPoints = ShuffleSpawnPoint(spawnPoints);
        InitTrenchers();
        InitPhones();
        Invoke("CountDownStart", 3);
        // Starts as eight Vector3.zero entries, so CheckPoint treats a point exactly at the origin
        // as already recorded.
        puntiConnessi = new Vector3[]{
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero,
            Vector3.zero
        };


    }



    // Update is called once per frame
    void Update()
    {   if(currentPunto >= collegamentiRichiesti) {
        // EndWin clears gameStarted, so the trencher win fires only once.
        if(gameStarted) {
            EndWin(trencherwinGUI, trencherwinAudio);
        }   
        }

        
    }

    /// <summary>
    /// Counts 4 down by one per call. Called at 3 s and then every 2 s, it shows 3, 2 and 1, and
    /// starts play on the fourth call (at 9 s), when countdown reaches zero.
    /// </summary>
    private void CountDownStart() {
        countdown--;
        if(countdown > 0 ) {
            countdownLabel.text = countdown.ToString();
            Invoke("CountDownStart", 2);
        } else {
            countdown = 3;
            gameStarted = true;
            pregameGUI.SetActive(false);
            gameGUI.SetActive(true);            
             _sniper.gameObject.SetActive(true);
            // The sniper's Start reads _player later, before its first update, so setting it after
            // activation is in time.
            _sniper._player = players[0];
            timerLabel.text = tempo.ToString();
            InvokeRepeating("UpdateTimer", 1f, 1f);
        }
    }

    /// <summary>
    /// Runs every second once play starts; at zero the sniper wins.
    /// </summary>
    private void UpdateTimer() {
         tempo--;
         timerLabel.text = tempo.ToString();
            if(tempo <= 0) {
            CancelInvoke("UpdateTimer");
            EndWin(sniperwinGUI, sniperwinAudio);
            
        }
    }

    
    public void InitTrenchers() {

        // Starts at 1 because players[0] is the sniper.
        for (int i = 1; i < players.Length; i++)
        {
            GameObject spawnPoint = spawnPoints[i];
            GameObject tren = Instantiate(trencherPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
            tren.GetComponent<Trencher>()._player = players[i];
        }
    }

   public void RespawnTrencher(Player _player){
        GameObject spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
            GameObject tren = Instantiate(trencherPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
            tren.GetComponent<Trencher>()._player = _player;
   }

    public void InitPhones() {
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            GameObject spawnPoint = spawnPoints[i];
            GameObject phone =  Instantiate(phonePrefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
           phone.transform.position = new Vector3 (phone.transform.position.x  + Random.Range(minPosPhoneRand, maxPosPhoneRand), phone.transform.position.y , phone.transform.position.z + Random.Range(minPosPhoneRand, maxPosPhoneRand));
            phone.transform.name = "Phone " + i;
            phone.transform.SetParent(phoneCollector.transform);
        }
    }

    /// <summary>
    /// Ignores duplicates and stops once the array is full, so currentPunto never exceeds eight.
    /// </summary>
    public void AddPoint(Vector3 point) {
        //Check
        if(!CheckPoint(point) && currentPunto < puntiConnessi.Length) {
            Debug.Log(currentPunto);
            puntiConnessi[currentPunto] = point;
            currentPunto ++;
            
        }
        
    }

    private bool CheckPoint(Vector3 pointToCheck) {
        for (int i = 0; i < puntiConnessi.Length; i++)
        {
            if(puntiConnessi[i] == pointToCheck) {
                return true;
            }
        }
        return false;
    }

    private void EndWin(GameObject GUI, AudioSource audio) {
        _sniper.gameObject.SetActive(false);
        CancelInvoke("UpdateTimer");
         gameStarted = false;
        gameGUI.SetActive(false);
         FadeInGUI(GUI);
         audio.Play();
    }

     /// <summary>
     /// Images are forced to alpha 0 first so they fade in over 0.5 s; texts fade from their
     /// current alpha.
     /// </summary>
     private void FadeInGUI(GameObject GUI) {
        GUI.SetActive(true);
        Image[] imgList = GUI.GetComponentsInChildren<Image>();
        Text[] txtList = GUI.GetComponentsInChildren<Text>();
         foreach (Image img in imgList)
         {
             img.GetComponent<CanvasRenderer>().SetAlpha(0);
             img.CrossFadeAlpha(1, 0.5f, false);
         }
         foreach (Text txt in txtList)
         {
             txt.CrossFadeAlpha(1, 0.5f, false);
         }
    }

    public void RestartGame() {
        
        SceneManager.LoadScene("Game");
        
    }
    
    public void ReturnToMain() {
        SceneManager.LoadScene("MainMenu");
    }

     /// <summary>
     /// Swaps each index from 1 upward with a random index over the whole array, so index 0 can
     /// still change. Shuffles in place and returns the same array.
     /// </summary>
     public Player[] ShufflePlayer(Player[] toShuffle) {
        for (int i = 1; i < toShuffle.Length; i++)
        {
            int rnd = Random.Range(0, toShuffle.Length);
            Player tmp = toShuffle[rnd];
            toShuffle[rnd] = toShuffle[i];
            toShuffle[i] = tmp;
        }
        return toShuffle;
    }
    public GameObject[] ShuffleSpawnPoint(GameObject[] toShuffle) {
        for (int i = 0; i < toShuffle.Length; i++)
        {
            int rnd = Random.Range(0, toShuffle.Length);
            GameObject tmp = toShuffle[rnd];
            toShuffle[rnd] = toShuffle[i];
            toShuffle[i] = tmp;
        }
        return toShuffle;
    }
}
