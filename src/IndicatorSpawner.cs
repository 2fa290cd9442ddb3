/*
 * Runs a timed-press mini-game. It spawns indicator prefabs under itself and judges button presses
 * against the indicator whose hit window is open. It counts hits and errors until 20 hits pass the
 * level or 5 errors fail it. A four-step tutorial spawns the indicators in order first, then picks
 * become random.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorSpawner : MonoBehaviour {

    public GameObject[] indicators;
    [HideInInspector]
    public float initialSpawnTime;
    public float waitBetweenSpawnTime;

    public int currentIndicatorIndex = -1;
    public int levelUpScore = 0;

    public GameObject currentChild;
    public int totalError = 0;

    public int currentScore = 0;
    public int noOfIndicatorDone = 0;
    public bool windowOpen;

    public GameObject levelUp;
    public GameObject status;
    public Text rightText;
    public Text errorText;

    public float currentTime;
    public bool startTime;

    public GameObject PianoPlay;
    public Image FadeImg;

    public CustomEvents levelPassedEvent;
    public CustomEvents levelFailedEvent;

    public GameObject[] instructions;
    public GameObject[] gameButton;
    public bool toturialRunning = true;
    public int currentToturialIndex = -1;

    void OnEnable()
    {
        // The starting interval is kept so indicators can scale their midpoint pause as the
        // interval shrinks.
        initialSpawnTime = waitBetweenSpawnTime;
        spawnObj();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // While startTime is on, a new indicator spawns every waitBetweenSpawnTime seconds unless
        // a press or a miss resets the timer first.
        if (startTime)
        {
            currentTime += 1 * Time.deltaTime;
            if (currentTime >= waitBetweenSpawnTime)
            {
                
                spawnObj();
                currentTime = 0;
            }
        }
    }

    public void spawnObj()
    {
        // Tutorial steps 0 to 3 each spawn the matching indicator and lock all buttons until it
        // reaches its midpoint. The fifth call ends the tutorial and spawns a random indicator in
        // the same call.
        if (!toturialRunning)
        {
            {
                // The int overload of Random.Range excludes the upper bound, so every array index
                // can be picked.
                int ind = Random.Range(0, indicators.Length);
                Instantiate(indicators[ind], transform);
            }
        }
        else
        {
            currentToturialIndex++;
            if (currentToturialIndex < 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    gameButton[i].GetComponent<Image>().raycastTarget = false;
                }
                Instantiate(indicators[currentToturialIndex], transform);
            }
            else
            {
                toturialRunning = false;
                spawnObj();
            }
        }
       
    }

    public void KeyPressed(int index)
    {
        // Presses outside an open window are ignored. Inside one, the live indicator is destroyed,
        // the next one spawns whatever the outcome, and the timer restarts.
        if (windowOpen)
        {
            if (index == currentIndicatorIndex)
            {
                if (toturialRunning)
                {
                    instructions[currentToturialIndex].SetActive(false);
                }
                status.GetComponent<Text>().text = "Right";
                increaseScore();
            }
            else
            {
                if (toturialRunning)
                {
                    instructions[currentToturialIndex].SetActive(false);
                }
                status.GetComponent<Text>().text = "Wrong";
                errorCommitted();
            }
            status.SetActive(true);
            Destroy(currentChild);
            spawnObj();
            currentTime = 0;
            windowOpen = false;
        }
    }

    public void indicatorMissed()
    {
        windowOpen = false;
        status.GetComponent<Text>().text = "Missed";
        status.SetActive(true);
        spawnObj();
        errorCommitted();
        currentTime = 0;
    }

    public void errorCommitted()
    {
        totalError++;
        errorText.text = totalError+ " / 5";

        // The fifth error stops timed spawning and hides PianoPlay before the fail event fires.
        if(totalError >= 5)
        {
            PianoPlay.SetActive(false);
            startTime = false;
            levelFailedEvent.Invoke();
        }
    }

    public void increaseScore()
    {
        currentScore++;
        levelUpScore++;
        rightText.text = currentScore + " / 20";

        // Every 5 hits cut the interval by one second, down to one second.
        if(levelUpScore >= 5)
        {
            if (waitBetweenSpawnTime > 1)
            {
                waitBetweenSpawnTime--;
            }
            levelUp.SetActive(true);
            levelUpScore = 0;
        }

        // The level-up check runs first, so hit 20 also shows the fourth level-up before timed
        // spawning stops and the pass event fires.
        if(currentScore>= 20)
        {
            startTime = false;
            levelPassedEvent.Invoke();
        }

    }
}
