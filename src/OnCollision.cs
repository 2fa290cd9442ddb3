/*
 * Fires collisionEnter or collisionExit when the other object's tag is in tagsToDetect. With an
 * empty list, nothing fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnCollision : MonoBehaviour
{
    public CustomEvents collisionEnter;
    public CustomEvents collisionExit;
    public List<string> tagsToDetect = new List<string>();

    void OnCollisionEnter(Collision col)
    {
        if (tagsToDetect.Contains(col.gameObject.tag))
        {
            collisionEnter.Invoke();         
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (tagsToDetect.Contains(col.gameObject.tag))
        {
            collisionExit.Invoke();
        }

    }
}
