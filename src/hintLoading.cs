/*
 * Shows one hint three seconds after start, chosen in order or at random. It waits in real time
 * while the game is paused, so the hint still appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour
{
    public string[] hints;
    public GameObject hint_text;
    public int hintsIndex;
    public bool isLinear;

  
    void Start()
    {
        StartCoroutine(ShowHints());
    }

    

    public IEnumerator ShowHints()
    {
        if (isLinear)
            hintsIndex++;
        else
            hintsIndex = Random.Range(0, hints.Length);
        if (Time.timeScale == 0) // Which means exit is called
        {
            yield return new WaitForSecondsRealtime(3);
        }
        else // It is play back from exit call
        {
            yield return new WaitForSeconds(3);
        }
        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }
        else
        {
            // Past the end, the index is set to -1, so another linear call would step back to
            // index 0.
            hintsIndex = -1;
        }



    }


}
