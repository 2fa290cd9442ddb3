/*
 * Fades a UI Image's color from initialColor to finalColor over timeTakenDuringLerp seconds of
 * game time, raising _LerpCompleteEvent once at the end. A fade starts on enable when
 * StartOnEnable is set, or when either StartLerp overload is called, which restarts it from the
 * current time.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorColor : MonoBehaviour {

    public Color initialColor;
    public Color finalColor;
    public float timeTakenDuringLerp = 1;
    private float LerpStartTime;
    private bool lerping;
    public bool StartOnEnable;

    public CustomEvents _LerpCompleteEvent;

    void OnEnable()
    {
        if (StartOnEnable)
        {
            StartLerp();
        }
    }

    public void StartLerp()
    {
        LerpStartTime = Time.time;
        lerping = true;
    }
    public void StartLerp(Color StartingColor, Color EndingColor)
    {
        initialColor = StartingColor;

        finalColor = EndingColor;
        LerpStartTime = Time.time;
        lerping = true;
    }
    public void StopLerp()
    {
        lerping = false;
    }


    // Update is called once per frame
    void FixedUpdate () {
        if (lerping)
        {
            float TimeFromLerpStart = Time.time - LerpStartTime;
            float percentageCompleteOfLerp = TimeFromLerpStart / timeTakenDuringLerp;

            GetComponent<Image>().color = Color.Lerp(initialColor, finalColor, percentageCompleteOfLerp);

            // Color.Lerp clamps t, so with a 1-second fade a step at 1.02 seconds shows exactly
            // finalColor, then fires the event and stops.
            if (percentageCompleteOfLerp >= 1)
            {
                _LerpCompleteEvent.Invoke();
                lerping = false;
            }
        }
    }
}
