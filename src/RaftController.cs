/*
 * Steers a raft from a virtual stick while the player object is active. The vertical axis pushes
 * the rigidbody and drives the player's Speed animation, and the horizontal axis turns it. A
 * random splash clip plays whenever nothing is playing and the raft moves, and touching a
 * LevelCompleteTarget completes the level.
 */
using UnityEngine;

public class RaftController : MonoBehaviour
{
    public TouchController leftStick;
    public GameObject player;
    public AudioClip[] splashAudio;
    public int inputMultiplier = 100;

    private Animator playerAnimator;
    private float speed;
    private Rigidbody myRigidbody;
    private AudioSource myAudio;
    private bool onShore = false;
   // Use this for initialization
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        playerAnimator = player.GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(player.activeInHierarchy)
        {
            speed = leftStick.GetAxis("Vertical");
        playerAnimator.SetFloat("Speed", speed);

        // At full stick (1), inputMultiplier 100 and 60 fps (deltaTime ≈ 0.0167), the forward
        // force is 1 × 120 × 100 × 0.0167 ≈ 200 per frame.
        myRigidbody.AddRelativeForce(0, 0, speed * 120 * inputMultiplier * Time.deltaTime);
        myRigidbody.AddRelativeTorque(0, (leftStick.GetAxis("Horizontal") * 25) * inputMultiplier * Time.deltaTime, 0);

        if(!myAudio.isPlaying && speed != 0)
        {
            // Random.Range with ints excludes the upper bound, so the index stays within
            // splashAudio.
            myAudio.PlayOneShot(splashAudio[Random.Range(0,splashAudio.Length)]);
        }

        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("LevelCompleteTarget"))
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().LevelComplete_Direct(1);
            // Deactivating the target keeps the level from completing twice.
            col.gameObject.SetActive(false);
        }
    }
}
