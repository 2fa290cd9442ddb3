/*
 * Adds amount to the GameManager's cash when the player touches the pickup, then hides it,
 * disables the collider and destroys it two seconds later.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour {

    public float amount;
    private GameManager gm;
	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gm.AddCash(amount);
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponentInParent<Collider>().enabled = false;
            Destroy(gameObject, 2);
        }
    }
}
