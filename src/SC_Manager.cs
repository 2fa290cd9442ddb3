/*
 * Keeps one persistent instance that decides, on each RateUsPanelEvent call, whether to open the
 * rating prompt from saved unlock and play counts. Both prompt buttons disable themselves, close
 * the panel, and after one real-time second hide the root and re-enable. The rate path also turns
 * the prompt off for good and hands off to the main menu's rate action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SC_Manager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Start; any later duplicate destroys itself.
    /// </summary>
    public static SC_Manager SC_Instance;

   
    [Header("========== RateUsPanel ==========")]
    public GameObject RPU_Root;
    public GameObject RPU_Panel;
    public GameObject RPU_RateButton;
    public GameObject RPU_NotNowButton;
    /// <summary>
    /// Static, and reloaded from the isShowRateUs key on every prompt check.
    /// </summary>
    public static bool ShowRateUs=true;
    public int LevelsUnlocked;
    public int RPU_LevelsPlayed;
    
    // Start is called before the first frame update
    void Start()
    {
        if (SC_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            SC_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        ShowRateUs = PlayerPrefsX.GetBool("isShowRateUs", true);
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        RPU_LevelsPlayed = PlayerPrefs.GetInt("PlayedLevelsCount", 0);
    }

    public void RateUsPanelEvent()
    {
        // Reloads the saved values on each call instead of relying on the copies taken in Start.
        ShowRateUs = PlayerPrefsX.GetBool("isShowRateUs", true);
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        RPU_LevelsPlayed = PlayerPrefs.GetInt("PlayedLevelsCount", 0);
        if (ShowRateUs)
        {
            // Exactly two unlocked levels opens the prompt and leaves the counter alone. Otherwise
            // each call adds one: starting from 0, calls raise it to 1, 2 and 3, and the fourth
            // call opens the prompt and resets it to 0.
            if (LevelsUnlocked == 2)
            {
                RPU_Root.SetActive(true);
                RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
            else if (RPU_LevelsPlayed >= 3)
            {
                RPU_LevelsPlayed = 0;
                PlayerPrefs.SetInt("PlayedLevelsCount", RPU_LevelsPlayed);
                RPU_Root.SetActive(true);
                RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
            else
            {
                RPU_LevelsPlayed++;
                PlayerPrefs.SetInt("PlayedLevelsCount", RPU_LevelsPlayed);

            }
        }
    }
   
    public void RPU_NotNow()
    {
        RPU_NotNowButton.GetComponent<Button>().interactable = false;
        RPU_RateButton.GetComponent<Button>().interactable = false;
        RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine("RPU_NotNowWait");
    }
    private IEnumerator RPU_NotNowWait()
    {
        // A real-time wait, so it still finishes while timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        RPU_Root.SetActive(false);
        RPU_NotNowButton.GetComponent<Button>().interactable = true;
        RPU_RateButton.GetComponent<Button>().interactable = true;
    }
    public void RPU_RateUS()
    {
        RPU_NotNowButton.GetComponent<Button>().interactable = false;
        RPU_RateButton.GetComponent<Button>().interactable = false;
        RPU_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine("RPU_RateUsWait");

    }
    private IEnumerator RPU_RateUsWait()
    {
        // Saved before the wait, so the prompt stays off even if the wait never finishes.
        PlayerPrefsX.SetBool("isShowRateUs", false);
        yield return new WaitForSecondsRealtime(1f);
        RPU_Root.SetActive(false);
        RPU_NotNowButton.GetComponent<Button>().interactable = true;
        RPU_RateButton.GetComponent<Button>().interactable = true;
        Rate();
    }

    void Rate()
    {
        MainMenuController.MMC.Rate();
    }
}
