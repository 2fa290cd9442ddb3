/*
 * Fills a progress image while work is held and fires workEndEvent when the image is full.
 * workDown and workUp hold and release the work, switching animation speed and audio together.
 * Enabling fires startEvent, empties the bar and, half a second later, freezes the animator unless
 * work is already held.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Working : MonoBehaviour
{
    public bool isWorking;
    float timeSinceStarted = 0;
    bool duration;
    public float speed = 0.1f;
    float percentageCompleted = 0.0f;
    public CustomEvents workEndEvent;
    public CustomEvents startEvent;
    public CustomEvents abortWork;
    public Image progressFill;
    public Animator animator;
    public AudioSource audioSource;

    private void OnEnable()
    {
        startEvent.Invoke();
        progressFill.fillAmount = 0;
        StartCoroutine(_wait());
    }
    IEnumerator _wait()
    {


        yield return new WaitForSeconds(.5f);
        // Freezes the animation half a second in, unless work is already held, so it moves only
        // while work is held.
        if (!isWorking)
        {
            animator.speed = 0;
        }
    }

    private void FixedUpdate()
    {
        if (isWorking)
        {
            // Lerp(0, 1, t) is just t clamped to 0–1, so each step adds speed times the fixed
            // step. At 0.1 with a 0.02 step, that is 0.002 per step, about 500 steps or 10 seconds
            // to fill.
            progressFill.fillAmount += Mathf.Lerp(0.0f, 1f, speed * Time.deltaTime);
            if (progressFill.fillAmount >= 1f)
            {
                workEnd();
            }

        }
    }

    private void workEnd()
    {
        workEndEvent.Invoke();
        // isWorking stays true, so a held bar starts filling again from 0, and workEndEvent can
        // fire again.
        progressFill.fillAmount = 0;
    }

    public void workAbort()
    {
        // Only raises abortWork; isWorking, the bar, the animator and the audio are left as they
        // are.
        abortWork.Invoke();
    }

    public void workDown()
    {
        isWorking = true;
        animator.speed = 1;
        audioSource.Play();
    }

    public void workUp()
    {
        isWorking = false;
        animator.speed = 0;
        audioSource.Stop();
    }
}
