/*
 * Animates a UI Image's fillAmount from initialValue to finalValue over timeTakenDuringLerp
 * seconds. It raises _FoodCookedEvent once when progress passes foodCookedPercentageTime, and
 * _LerpCompleteEvent at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpFillAmount : MonoBehaviour {

    public float initialValue;
    public float finalValue;
    public float timeTakenDuringLerp;
    private float LerpStartTime;
    private bool lerping;
    public bool StartOnEnable;

    public float foodCookedPercentageTime;
    public CustomEvents _FoodCookedEvent;
    bool _foodCookedEventDone;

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

            GetComponent<Image>().fillAmount = Mathf.Lerp(initialValue, finalValue, percentageCompleteOfLerp);

            // foodCookedPercentageTime is a 0–1 fraction; e.g. 0.8 with a 10-second fill fires at
            // 8 seconds. The flag is never cleared, so a restarted fill does not raise this event
            // again.
            if (!_foodCookedEventDone && percentageCompleteOfLerp >= foodCookedPercentageTime)
            {
                _FoodCookedEvent.Invoke();
                _foodCookedEventDone = true;
            }
            
            // Mathf.Lerp clamps, so the image already shows finalValue when the complete event
            // fires.
            if (percentageCompleteOfLerp >= 1)
            {
                _LerpCompleteEvent.Invoke();
                lerping = false;
            }
        }
    }
}
