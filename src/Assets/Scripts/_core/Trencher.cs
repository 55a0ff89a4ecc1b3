/*
 * Controls one runner: it moves with its player's keys while play is on and links phones by
 * touching them. The last phone touched is the start of a link. Touching a different phone draws a
 * segment on the start phone's line, reports both positions to GameManager.AddPoint and makes the
 * new phone the start. The trencher's own line stretches each frame from the start phone to its
 * position. Die hands respawning to GameManager and leaves a tomb.
 */
using UnityEngine;

public class Trencher : MonoBehaviour
{
    [Header("Stats")]
    public bool changeColor = true;
    public float speed = 10;
    [Header("keyboard Command")]
    public KeyCode up =  KeyCode.W;
    public KeyCode left = KeyCode.A;
    public KeyCode down = KeyCode.S;
    public KeyCode right = KeyCode.D;
    public KeyCode actionOne = KeyCode.Space;
    public KeyCode actionTwo = KeyCode.LeftAlt;

    public Player _player;

    public Color playerColor;

    public GameObject tombPrefab;

   

    private Renderer _render;
    private Animator _anim;
    /// <summary>
    /// Last phone touched; null until the first phone, after which the trailing line is updated
    /// every frame.
    /// </summary>
    private GameObject inizioCollegamento;
    private GameObject fineCollegamento;

    private LineRenderer _line;

    void Awake() {
        _render = GetComponentInChildren<Renderer>();
        _anim = GetComponentInChildren<Animator>();
         _line = GetComponent<LineRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {

        up = _player.up;
        left = _player.left;
        down = _player.down;
        right = _player.right;
        actionOne = _player.actionOne;
        actionTwo = _player.actionTwo;


        // Reading material gives this renderer its own material instance, so each trencher keeps
        // its own colour.
        if(changeColor) _render.material.color = _player.label;

        if(_line) {
            _line.material.SetColor("_TintColor", _player.label);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Same depth ordering as ChangeSortingLayer: z 0.5 gives order -50.
        _render.sortingOrder = Mathf.RoundToInt(transform.position.z * 100) * -1;
        // Reset each frame and set again if any move key is held, so releasing all keys stops the
        // walk animation.
        _anim.SetBool("isWalking", false);

        if(GameManager.instance.gameStarted) {

            if(Input.GetKey(up)) {
                transform.Translate(Vector3.forward * speed * Time.deltaTime); 
                _anim.SetBool("isWalking", true);
            }
            
            if(Input.GetKey(left)) {
                transform.Translate(Vector3.right * -speed * Time.deltaTime);
                _anim.SetBool("isWalking", true);
            }
            
            if(Input.GetKey(right)) {
                transform.Translate(Vector3.right * speed * Time.deltaTime);
                _anim.SetBool("isWalking", true);
            }

            if(Input.GetKey(down)) {
                transform.Translate(Vector3.forward * -speed * Time.deltaTime);
                _anim.SetBool("isWalking", true);
            }
        }

        if(inizioCollegamento != null) {
            UpdateLine(_line, transform.position);
        }
    }

    
    public void Die() {
        GameManager.instance.RespawnTrencher(_player);
        // The tomb is rotated 90 degrees about x and removed after 15 s.
        GameObject tomb = Instantiate(tombPrefab, transform.position, Quaternion.Euler(new Vector3(90, 0,0)));
        Destroy(tomb, 15);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.CompareTag("Phone")) {
            // AddLineOnPhone must run first, since AddLineOnPlayer reads the start phone it sets.
            AddLineOnPhone(other);
            AddLineOnPlayer();
        }

        
    }

    private void AddLineOnPlayer() {
        Vector3 point = new Vector3(inizioCollegamento.transform.position.x, 2, inizioCollegamento.transform.position.z);
        // Grows the line by two only while it has fewer than two points (0 becomes 2), then pins
        // point 0 to the start phone at height 2; Update moves the last point to the trencher.
        if(_line.positionCount < 2) _line.positionCount += 2;
         _line.SetPosition(0, point);
    }
      private void AddLineOnPhone(Collider other) {
        
        if(inizioCollegamento == null) {
 
            inizioCollegamento = other.gameObject;
            AddLine(inizioCollegamento.GetComponent<LineRenderer>(), other.gameObject.transform.position);
        } else {

     // Touching the start phone again, or a phone at the same position, adds nothing.
     if(other.gameObject.transform.position != inizioCollegamento.transform.position) {
        fineCollegamento = other.gameObject;

        AddLine(inizioCollegamento.GetComponent<LineRenderer>(), fineCollegamento.transform.position);
        AddLine(fineCollegamento.GetComponent<LineRenderer>(), fineCollegamento.transform.position);

         GameManager.instance.AddPoint(inizioCollegamento.transform.position);
         GameManager.instance.AddPoint(fineCollegamento.transform.position);
        
        inizioCollegamento = fineCollegamento;
        }
        }
    }
    /// <summary>
    /// Appends one vertex at the point's x and z, with y fixed at 2.
    /// </summary>
    private void AddLine(LineRenderer line, Vector3 point) {
         Vector3 position = new Vector3(point.x, 2, point.z);
        int newVertex = line.positionCount;
        line.positionCount += 1;
        line.SetPosition(newVertex, position);
    }
    private void UpdateLine(LineRenderer line, Vector3 point) {
         Vector3 position = new Vector3(point.x, 2, point.z);
        int lastVertex = line.positionCount - 1;
        line.SetPosition(lastVertex, position);
    }
}
