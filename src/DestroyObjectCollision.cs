using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.name == "Van")
        {
            Destroy(col.gameObject);
            // The collider is disabled after the first "Van", so this acts only once.
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }

}
