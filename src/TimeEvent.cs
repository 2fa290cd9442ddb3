/*
 * Invokes timedEvent timeToWait seconds after each enable. With repeatEvent set, it chains a new
 * wait after every invoke.
 */
using UnityEngine;
using System.Collections;

public class TimeEvent : MonoBehaviour
{

    public CustomEvents timedEvent;
    public float timeToWait;
    public bool repeatEvent;
    public bool waitRealTime;

    void OnEnable()
    {
        // Each enable starts a new wait, so enabling twice without a stop runs two waits side by
        // side.
        StartCoroutine(_wait());
    }

    IEnumerator _wait()
    {
        if (waitRealTime)
        {
            // Real time ignores Time.timeScale, so the event still fires while the game is paused.
            yield return new WaitForSecondsRealtime(timeToWait);
        }
        else
        {
            yield return new WaitForSeconds(timeToWait);
        }

        timedEvent.Invoke();
        if (repeatEvent)
        {
            StartCoroutine(_wait());
        }


    }
}
