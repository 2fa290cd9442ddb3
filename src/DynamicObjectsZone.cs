/*
 * Counts objects whose names contain "D_" as they enter and leave a trigger volume, and completes
 * the zone once enough are inside. Entry clears DoNotDrop and sets isOnDropZone on any
 * DynamicObjectScript, hides the player's action button and runs CheckZoneRequirements. Completion
 * turns the player toward the zone and invokes TriggerEnterEvents a quarter second later. Exit
 * only removes the object from the list; GM is cached in Start from GameManager.GM.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;

public class DynamicObjectsZone : MonoBehaviour {
    GameManager GM;
    public List<GameObject> crates;
    public List<GameObject> cars;
    /// <summary>
    /// Completion needs crates.Count at least Requiredcrates and cars.Count exactly requiredCars;
    /// for example, Requiredcrates 3 with requiredCars 0 and an empty cars list completes on the
    /// third distinct crate entering.
    /// </summary>
    public int Requiredcrates;
    int currentCrates ;
    public int requiredCars;
    int currentCars;
    bool zoneCompleted;

    [Serializable]
    public class TriggerEvents : UnityEvent { }
    [SerializeField]
    public TriggerEvents TriggerEnterEvents;

    [SerializeField]
    public TriggerEvents TriggerExitEvents;

    // Use this for initialization
    void Start () {
        GM = GameManager.GM;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            AddCrates(col);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            RemoveCrates(col);
        }
    }

    public void AddCrates(Collider col)
    {
        if (col.GetComponent<DynamicObjectScript>())
        {
            // With DoNotDrop cleared, the next environment collision while carried releases the
            // object instead of keeping it held.
            col.GetComponent<DynamicObjectScript>().DoNotDrop = false;
        }
        // A crate already in the zone, entering again or through another collider, counts once.
        if (!crates.Contains(col.gameObject))
        {
            crates.Add(col.gameObject);
        }
        CheckZoneRequirements();
        if (col.GetComponent<DynamicObjectScript>())
        {
            col.GetComponent<DynamicObjectScript>().isOnDropZone = true;
        }
        GM.player.GetComponent<PlayerScript>().saz.Action_button.gameObject.SetActive(false);
        
    }

    public void RemoveCrates(Collider col)
    {
        Debug.Log("Remove Crates");
        // Removal does not re-check requirements or reset zoneCompleted, so a completed zone stays
        // completed after crates leave.
        crates.Remove(col.gameObject);
    }

    public void CheckZoneRequirements()
    {
        // The zone completes once, when enough crates are in; requirements are checked only when
        // a crate enters.
        if (!zoneCompleted && crates.Count >= Requiredcrates && cars.Count ==  requiredCars)
        {
            zoneCompleted = true;
            GameManager.GM.PlayerLookAt(this.gameObject.transform);
            StartCoroutine(_wait());
        }
    }

    IEnumerator _wait()
    {
        yield return new WaitForSeconds(0.25f);
        TriggerEnterEvents.Invoke();
    }
}
