/*
 * Moves the crosshair with the assigned player's keys during play. It fires automatically whenever
 * a collider tagged Trencher enters its trigger. A shot may jam. Otherwise it kills the trencher
 * in the sights and locks firing for rateOfFire seconds, after which a reload sound plays.
 */
using UnityEngine;

public class Sniper : MonoBehaviour
{
    [Header("Stats")]
    public Player _player;
    public float speed = 10;

    [Header("SniperGun Stats")]
    public float rateOfFire = 2;

    [Header("keyboard Command")]
    public KeyCode up =  KeyCode.UpArrow;
    public KeyCode left = KeyCode.LeftArrow;
    public KeyCode down = KeyCode.DownArrow;
    public KeyCode right = KeyCode.RightArrow;
    public KeyCode actionOne = KeyCode.Space;
    public KeyCode actionTwo = KeyCode.LeftAlt;

    [Header("audio")]
    public AudioClip[] audioSpari;
    public AudioClip carrelloVuoto;
    public AudioClip ricarica;

    private GameObject nelMirino;
    private AudioSource _audio;
    private SpriteRenderer _crossair;
    private bool canShoot = true;

    void Awake() {
        _audio = GetComponent<AudioSource>();
         _crossair = GetComponentInChildren<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites the inspector keys with the player's bindings; GameManager assigns _player
        // before this runs.
        up = _player.up;
        left = _player.left;
        down = _player.down;
        right = _player.right;
        actionOne = _player.actionOne;
        actionTwo = _player.actionTwo;

        _crossair.color = _player.label;
    }

    /// <summary>
    /// Uses Time.deltaTime, which inside FixedUpdate equals the fixed step, so speed is in units
    /// per second.
    /// </summary>
    void FixedUpdate() {
        if(GameManager.instance.gameStarted) {
       
        if(Input.GetKey(up)) transform.Translate(Vector3.forward * speed * Time.deltaTime); 
        
        if(Input.GetKey(left)) transform.Translate(Vector3.right * -speed * Time.deltaTime);
        
        if(Input.GetKey(right)) transform.Translate(Vector3.right * speed * Time.deltaTime);

        if(Input.GetKey(down)) transform.Translate(Vector3.forward * -speed * Time.deltaTime);
        
        }
        
            
    }

    void Shoot() {
        if(canShoot) {            
                // Range 0..6, so a jam (value 1) happens one time in seven and only plays the
                // empty-click clip.
                int jamming = Random.Range(0,7);
                if(jamming != 1) {
                    _audio.clip = audioSpari[Random.Range(0, audioSpari.Length)];
                _audio.Play();
                
                // canShoot is cleared only on a fired shot, but the reset below is scheduled for
                // jams too.
                canShoot = false;
                
                 // Die destroys the trencher and spawns a replacement, so the reference is
                 // dropped.
                 if(nelMirino != null) {
                 nelMirino.GetComponent<Trencher>().Die();
                nelMirino = null;
                }
                } else {
                    _audio.clip = carrelloVuoto;
                    _audio.Play();
                }
            Invoke("ResetDelayShoot", rateOfFire);
        
        } else {
            // While reloading, a trigger only clicks and schedules nothing.
            _audio.clip = carrelloVuoto;
            _audio.Play();
        }
        
        
    }

    void ResetDelayShoot() {
        canShoot = true;
        _audio.clip = ricarica;
        _audio.Play();
    }
    private void OnTriggerEnter(Collider other) {
        
        if(other.gameObject.CompareTag("Trencher")) {
           
            
            nelMirino = other.gameObject;
            Shoot();
        }
    }
    private void OnTriggerExit(Collider other) {
        if(other.gameObject.CompareTag("Trencher")) {
            nelMirino = null;
        }
    }
}
