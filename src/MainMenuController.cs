/*
 * Drives the main menu and level select, unlocking level buttons from saved progress and loading a
 * level scene asynchronously. Each panel swap sits between two fade toggles one second apart. The
 * static MMC reference lets other scripts reach the active instance, and the static DirectLS,
 * isSecondLoad and currentLevel carry state across scene loads. Coroutines are started by name, so
 * their method names must match the strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public int LevelsUnlocked;
    public AudioClip Button_Sound;
    public GameObject[] MMItems;
    public GameObject MMPanel;
    public GameObject[] LSItems;
    public GameObject LSPanel;
    public GameObject FadePanel;
    public GameObject[] allLevels;
    public GameObject loading;
    public GameObject NG_Splash;
    /// <summary>
    /// Set in OnEnable; loading and SC_Manager call through it.
    /// </summary>
    public static MainMenuController MMC = null;
    public GameObject SettingsPanel;

    public Button lowQ,highQ;

    public int graphicsQuality;
    /// <summary>
    /// loading reads this at start to go straight to level select, and clears it afterward.
    /// </summary>
    public static bool DirectLS;
    /// <summary>
    /// loading sets this after the first full intro, so later returns play the shorter one.
    /// </summary>
    public static bool isSecondLoad;
    
    public static int currentLevel;

    void OnEnable()
    {
        MMC = GetComponent<MainMenuController>();
    }

    public void Start_MainMenu()
    {
        Screen.SetResolution(1024, 576, true);
        Time.timeScale = 1;
        // Defaults to 1, so the first level is open on a fresh install. The saved count must not
        // exceed allLevels.Length.
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);

        // Counts from index 0, so a saved count of 3 enables the first three level buttons.
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }

        
    }

    public void PlayButton()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("MMToLS");
    }

    public void More()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void Rate()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.virtual.family.adventure");
    }

    public void PrivacyPolicy()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://studio.example/privacy.html");
    }
    public IEnumerator MMToLS()
    {
        for (int i = 0; i < MMItems.Length; i++)
        {
            // Each item's PlayAnim runs after its own delay, which staggers the outgoing
            // animations.
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        // The fade is toggled once before the wait and once after the panel swap, so the change
        // happens between the two calls.
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        StartCoroutine("loading1Ad");
        MMPanel.SetActive(false);
        // Each entry into level select goes through the rating prompt's check and played-level
        // tally in SC_Manager.
        SC_Manager.SC_Instance.RateUsPanelEvent();
        LSPanel.SetActive(true);
        loading.SetActive(false); 
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public IEnumerator loading1Ad()
    {
        
        yield return new WaitForSeconds(0);
        Debug.Log("Loading 1");

    }

    public void ExitFromMain()
    {
        FindObjectOfType<exit>().Exit();
    }
    public void BackToMM()
    {
        GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("LSToMM");
    }
    public IEnumerator LSToMM()
    {
        for (int i = 0; i < LSItems.Length; i++)
        {
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        LSPanel.SetActive(false);
        MMPanel.SetActive(true);

        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void LoadLevel(int levelno)
    {
        // Stored statically so it outlives the scene load.
        currentLevel = levelno;
        // Started by name with one argument, matching the int parameter of LoadingLevel.
        StartCoroutine("LoadingLevel", levelno);

    }

    public IEnumerator LoadingLevel(int levelno)
    {
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        LSPanel.SetActive(false);
        MMPanel.SetActive(false);
        loading.SetActive(true);
        StartCoroutine("loading2Ad");
        yield return new WaitForSeconds(1);
        // levelno is used as a build index, so level buttons must pass indices that match the
        // scenes in the build.
        SceneManager.LoadSceneAsync(levelno);
    }
    public IEnumerator loading2Ad()
    {
        
        yield return new WaitForSeconds(0);
        Debug.Log("Loading 2");

    }
    public void CallMainMenuAd()
    {
        StartCoroutine(MainMenuAd());
    }
    public IEnumerator MainMenuAd()
    { 
        Debug.Log("Main MEnu");
        yield return new WaitForSeconds(0);
    }
    public void Settings()
    {
        SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }
    public void LowQ()
    {
        // Only saved here; graphicsQuality picks it up the next time Start_MainMenu runs. The
        // button states keep the current choice from being picked again.
        PlayerPrefs.SetInt("Graphics", 0);
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics", 1);
        lowQ.interactable = true;
        highQ.interactable = false;

    }
}
