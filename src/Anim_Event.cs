/*
 * Hooks for an Animator's animation events: one fires a configurable event, the other two freeze
 * or resume playback and hide or show an optional CanvasGroup.
 */
using UnityEngine;

public class Anim_Event : MonoBehaviour
{
    public CustomEvents AnimEvent;
    public void CallAnimEvent()
    {
        AnimEvent.Invoke();
    }

    public void PauseAnim()
    {
        if (GetComponent<CanvasGroup>())
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
        GetComponent<Animator>().speed = 0;
    }
    public void ResumeAnim()
    {
        if (GetComponent<CanvasGroup>())
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }
        GetComponent<Animator>().speed = 1;
    }
}
