/*
 * Fades every collected sprite from transparent to opaque over one second when enabled. After
 * stepDisable, it fades them back out and then destroys the object, with Update running both fades
 * from the shared start and end alpha fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class LerpFootStepAlpha : MonoBehaviour
{
    private float initialAlpha;
    private float finalAlpha;
    int lerpDuration = 1;
    private float currentTime;
    private bool islerping;
    public List<SpriteRenderer> footSteps = new List<SpriteRenderer>();
    bool isReverse;
    private void OnEnable()
    {

        foreach (SpriteRenderer t in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            footSteps.Add(t);
        }
        currentTime = 0;
        stepEnable();
    }


    void Update()
    {
        if (islerping)
        {
            currentTime += Time.deltaTime;
            // With lerpDuration at 1, normalizedTime equals the seconds elapsed. Mathf.Lerp clamps
            // values past 1, so the last frame lands exactly on finalAlpha.
            float normalizedTime = currentTime / lerpDuration;
            for (int i = 0; i < footSteps.Count; i++)
            {
                Color foot = footSteps[i].color;
                foot.a = Mathf.Lerp(initialAlpha, finalAlpha, normalizedTime);
                footSteps[i].color = foot;
            }

            if (normalizedTime >= 1f)
            {
                currentTime = 0;
                islerping = false;
                if (isReverse)
                {
                    // Only the fade-out ends by destroying the object.
                    Destroy(gameObject);
                }
            }
        }
    }

    void stepEnable()
    {
        initialAlpha = 0;
        finalAlpha = 1;
        islerping = true;
    }

    public void stepDisable()
    {
        isReverse = true;
        initialAlpha = 1;
        finalAlpha = 0;
        islerping = true;
    }
}
