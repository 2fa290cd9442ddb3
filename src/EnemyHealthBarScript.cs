/*
 * Each physics step, scales this object's x by the current health ratio of the HealthManager two
 * parents up and turns it toward the main camera, destroying it at zero health.
 */
using UnityEngine;

public class EnemyHealthBarScript : MonoBehaviour
{
    public GameObject mainCam;
    public int maxHealth;
    public int health;
    public Transform myTransform;
    public HealthManager hm;
    public Vector3 guu;
    void Start ()
    {
        myTransform = GetComponent<Transform> ();
        hm = transform.parent.transform.parent.GetComponent<HealthManager> ();
        maxHealth = hm.health;
        health = hm.health;
        mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
    }


    void FixedUpdate ()
    {
        if (health > 0) {
            health = hm.health;
            // For example, 30 of 120 gives an x scale of 0.25; the float cast keeps this from
            // rounding down to 0.
            guu = new Vector3 (((float)health / maxHealth), 1f, 1f);
            myTransform.localScale = guu;
            myTransform.LookAt (mainCam.transform);
        } else {
            Destroy (gameObject);
        }


    }
}
