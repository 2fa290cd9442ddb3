/*
 * Moves one spawned indicator across the parent IndicatorSpawner's UI area, using the spawner's
 * current spawn interval as its travel time. At set fractions of the path it opens and closes the
 * spawner's hit window and starts color fades. At the midpoint it pauses, either for tutorial
 * prompts or briefly with a glow. It writes the spawner's current index and child directly, so
 * KeyPressed can judge against the live indicator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IndicatorMovement : MonoBehaviour {

    public Vector3 initialPosittion;
    public Vector3 finalPosition;
    public float lerpDuration;
    public float currentTIme;
    private float lerpStartTime;
    private bool isLerping;
    public CustomEvents lerpEndEvent;
    bool initialWindow;
    bool finalWindow;
    public float lerpColorFactor = 0.3f;
    public Color initialColor;
    public Color finalColor;
    IndicatorSpawner parentObj;
    public int currentIndex;
    bool halfwayDone;

    public GameObject glowObj;

    void OnEnable()
    {
        // This is read on every enable, so the travel time follows any speed-up the spawner has
        // made. The parent must carry an IndicatorSpawner.
        parentObj = transform.parent.gameObject.GetComponent<IndicatorSpawner>();
        lerpDuration = parentObj.waitBetweenSpawnTime;
    }

    void Start()
    {
        StartLerp();
    }

    public void StartLerp()
    {
        lerpStartTime = 0;
        currentTIme = 0;
        isLerping = true;
    }

    void Update()
    {
        if (isLerping)
        {
            // Time is summed from deltaTime only while moving, so the midpoint pause does not
            // count toward progress.
            currentTIme += 1 * Time.deltaTime;
            float TimeFromLerpStart = currentTIme - lerpStartTime;
            float percentageCompleteOfLerp = TimeFromLerpStart / lerpDuration;

            GetComponent<RectTransform>().localPosition = Vector3.Lerp(initialPosittion, finalPosition, percentageCompleteOfLerp);

            // With lerpColorFactor 0.3, the window opens at 30% of the path and closes at 70%.
            // Each flag makes its block run once per indicator.
            if (!initialWindow && percentageCompleteOfLerp >= lerpColorFactor)
            {
                parentObj.currentIndicatorIndex = currentIndex;
                parentObj.currentChild = gameObject;
                transform.parent.GetComponent<IndicatorSpawner>().windowOpen = true;
                GetComponent<IndicatorColor>().StartLerp(initialColor, finalColor);


                initialWindow = true;

            }
            // Closing the window here counts as a miss, which makes the spawner record an error
            // and spawn the next indicator.
            if (!finalWindow && percentageCompleteOfLerp >= 1 - lerpColorFactor)
            {
                parentObj.currentIndicatorIndex = -1;
                parentObj.currentChild = null;
                transform.parent.GetComponent<IndicatorSpawner>().windowOpen = false;
                GetComponent<IndicatorColor>().StartLerp(finalColor, initialColor);
                finalWindow = true;
                parentObj.indicatorMissed();
            }

            // At 50% movement stops. In the tutorial, the step's instruction and button are shown
            // and all four buttons are made clickable again. Otherwise _wait resumes movement
            // after a delay.
            if(!halfwayDone && percentageCompleteOfLerp >= 0.5f)
            {
                if (parentObj.toturialRunning)
                {
                    parentObj.instructions[parentObj.currentToturialIndex].SetActive(true);
                    parentObj.gameButton[parentObj.currentToturialIndex].SetActive(true);

                    for (int i = 0; i < 4; i++)
                    {
                        parentObj.gameButton[i].GetComponent<Image>().raycastTarget = true;
                    }

                }
                else
                {
                    StartCoroutine(_wait());
                }
                glowObj.SetActive(true);

                halfwayDone = true;
                isLerping = false;
            }

            if (percentageCompleteOfLerp >= 1)
            {
                Destroy(gameObject);
            }
        }
    }

    IEnumerator _wait()
    {
        // The pause is the current interval divided by the starting one; e.g. 3 / 5 gives 0.6
        // seconds after the spawner has sped up from 5 to 3.
        float waitTime = parentObj.waitBetweenSpawnTime / parentObj.initialSpawnTime;
        yield return new WaitForSeconds(waitTime);
        isLerping = true;
        glowObj.SetActive(false);
    }
}
