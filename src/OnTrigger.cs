/*
 * Fires triggerEnter or triggerExit when the other collider's tag or name is listed. A match in
 * either list is enough, and with both lists empty nothing fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnTrigger : MonoBehaviour {

    public CustomEvents triggerEnter;
    public CustomEvents triggerExit;
    public List<string> tagsToDetect = new List<string>();
    /// <summary>
    /// Names must match exactly, including case, because List.Contains uses ordinary string
    /// equality.
    /// </summary>
    public List<string> NameToDetect = new List<string>();

    void OnTriggerEnter(Collider col)
    {
        if (tagsToDetect.Contains(col.gameObject.tag) || NameToDetect.Contains(col.gameObject.name))
        {
            triggerEnter.Invoke();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (tagsToDetect.Contains(col.gameObject.tag) || NameToDetect.Contains(col.gameObject.name))
        {
            triggerExit.Invoke();
        }
    }
}
