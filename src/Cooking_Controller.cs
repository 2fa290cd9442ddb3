/*
 * Counts the items reported as dropped. Once the running count equals the target total, it fires
 * the completion event one second later from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cooking_Controller : MonoBehaviour
{
    public int noOfItemsToDrag;
    public int TotalItemsToDrag;
    public CustomEvents drag_Complete;

    void Start()
    {

    }

    void Update()
    {

    }

    public void AddItemDone(int value)
    {
        noOfItemsToDrag += value;
        // This is an exact match: with a value of 1 per call and a total of 3, only the third call
        // starts the wait.
        if (TotalItemsToDrag == noOfItemsToDrag)
        {
            StartCoroutine(_wait());
        }
    }
    private IEnumerator _wait()
    {
        
        yield return new WaitForSeconds(1);
        drag_Complete.Invoke();
    }

    public void CookingComplete()
    {
    }
}
