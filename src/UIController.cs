/*
 * Central scene UI controller, reachable through the static UC set in Awake. Start freezes time
 * with Time.timeScale 0. When no Toturial object is assigned, Start runs the intro at once;
 * otherwise StartShashka must be called to run it. Each frame Update mirrors the static
 * carExitBtn, which EnterCar and EnterRaft set in DriveMode, into the exit button's visibility,
 * and drives a hold-to-fill loading bar for GameManager's current interactable. The other methods
 * are button handlers for pausing, inventory, level end, scene loading and steering mode, most of
 * which play a click and toggle EasyTween panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    public static UIController UC = null;                   // So that UI_Controller can be called by other scripts

    private GameManager gm;
    //==========================================================================
    //Controls UI
    //==========================================================================
    [Header("==================== Controls UI ====================")]
    public GameObject controls;
    public GameObject InGameUI;
    public GameObject vehicleControls;

    /// <summary>
    /// Static, so it keeps its value across scene loads; Start resets it.
    /// </summary>
    public static bool isSteering = false;
    public GameObject steerUI_Car;               //Electric
    public GameObject buttonUI_Car;              //Electric

    //==========================================================================
    //Important Panels
    //==========================================================================
    [Header("==================== Important Panels ====================")]
    public GameObject LevelCompletePanel;
    public GameObject LevelFailedPanel;
    public GameObject PausePanel;
    public GameObject FadePanel;
    public GameObject loading;
    public GameObject levelTitle;
    public GameObject Tutorial_Intro_Panel;
    public GameObject blockedAreaText;

    //==========================================================================
    //Game Texts
    //==========================================================================

    public GameObject cash_text_UI;
    public GameObject people_text_UI;

    public GameObject lockPick_Count_UI;
    public Text throw_Count_UI;
    public Text gunAmmo_Count_UI;

    //Enter Car UI
    public GameObject EnterCarDoor_UI;
    public GameObject ExitCarDoor_UI;

    //Lock Pick UI
    public GameObject LockPick_UI;

    public GameObject SummaryPoint;
    //==========================================================================
    //Inventory UI
    //==========================================================================

    [Header("==================== Inventory UI ====================")]

    public GameObject InventoryPanel;

    public Image[] Detail_Section;     //01. Melee, 02. Bows, 03. Firearms, 04. Throwables

    public Sprite noWeaponImage;

    public AudioClip buttonPress;
    public GameObject unityad;

    //==========================================================================
    //Virtual Simulator
    //==========================================================================
    [Header("========== Virtual Simulator ==========")]

    //Automatic Loading Bar
    public GameObject InteractionButton;
    public GameObject LB_LoadingBarBG;
    public Image LB_LoadingBarImage;
    /// <summary>
    /// Fill rate per second of scaled time: 0.2 fills an empty bar in 5 s. Draining uses ten times
    /// this rate, so a full bar empties in 0.5 s.
    /// </summary>
    private float LB_LoadingBarSpeed = 0.2f;
    /// <summary>
    /// Not set in this class; Update fills the bar while it is true and drains it while it is
    /// false.
    /// </summary>
    [HideInInspector] public bool LB_Loading;
    /// <summary>
    /// Latches once progress reaches 1; while set, Update neither fills nor drains the bar.
    /// </summary>
    [HideInInspector] public bool LB_LoadingBarFull;
    [HideInInspector] public float LB_LoadingFillAmount;
    /// <summary>
    /// Bar progress, normally 0 to 1; it can step slightly past either end before the limit
    /// branches run.
    /// </summary>
    [HideInInspector] public float LB_tParam;


    public GameObject timer;

    public GameObject Toturial;

    void Awake()
    {
        // Assigned in Awake so other scripts can use UC from their own Start.
        UC = gameObject.GetComponent<UIController>();       // So that UI_Controller can be called by other scripts
    }

    void Start()
    {
        // The scene starts frozen; ResumeGame or OpenCloseInventory sets the time scale back to 1.
        Time.timeScale = 0f;

        gm =  GameObject.Find("GameManager").GetComponent<GameManager>();

        isSteering = false;
        // Both statics are reset here because static values survive scene reloads.
        carExitBtn = false;

        if(Toturial == null)
        {
            // With a Toturial assigned, the intro waits until StartShashka is called.
            StartCoroutine("StartingShashka");
        }

        Cursor.visible = true;
    }

    public void StartShashka()
    {
        StartCoroutine("StartingShashka");
    }


    void Update()
    {

        //ENTER CAR UI
        if(carExitBtn)
        {
            // SetActive is called only when the state differs, so steady frames change nothing.
            if(!ExitCarDoor_UI.activeInHierarchy)
            {
                ExitCarDoor_UI.SetActive(true);
            }
        }

         else
                {
                    if(ExitCarDoor_UI.activeInHierarchy)
                    {
                        ExitCarDoor_UI.SetActive(false);
                    }
            }

//AUTOMATIC LOADING BAR
        if (gm.CurrentInteractableObject)
        {
            // Runs only while an interactable is current. At Time.timeScale 0, deltaTime is 0 and
            // the bar holds still.
            if (LB_Loading)
            {
                if (LB_tParam < 1 && !LB_LoadingBarFull)
                {
                    // At 60 fps each frame adds about 0.0167 × 0.2 ≈ 0.0033, so reaching 1 takes
                    // about 300 frames, or 5 s.
                    LB_tParam += Time.deltaTime * LB_LoadingBarSpeed;
                    // Lerp from 0 to 1 clamps its parameter, so the fill equals tParam kept within
                    // 0 to 1.
                    LB_LoadingFillAmount = Mathf.Lerp(0, 1, LB_tParam);
                    LB_LoadingBarImage.fillAmount = LB_LoadingFillAmount;
                }

                else if (LB_tParam >= 1 && !LB_LoadingBarFull)
                {
                    // The flag is set before the callback, so WorkingOnTable_LB_Complete fires
                    // only once per fill.
                    LB_LoadingBarFull = true;
                    gm.CurrentInteractableObject.WorkingOnTable_LB_Complete();
                }
            }

            else
            {
                if (LB_tParam > 0 && !LB_LoadingBarFull)
                {
                    LB_tParam -= Time.deltaTime * (LB_LoadingBarSpeed * 10);
                    LB_LoadingFillAmount = Mathf.Lerp(0, 1, LB_tParam);
                    LB_LoadingBarImage.fillAmount = LB_LoadingFillAmount;
                }

                else if (LB_tParam <= 0 && !LB_LoadingBarFull)
                {
                    // Once the bar is drained, this branch repeats every frame, hiding the
                    // background and stopping the interactable's audio if it has any.
                    LB_LoadingBarBG.SetActive(false);
                    if (gm.CurrentInteractableObject.audioS)
                    {
                        gm.CurrentInteractableObject.audioS.Stop();
                    }
                }
            }

        }


    }

    //==========================================================================
    //Game Tutorials
    //==========================================================================

    public IEnumerator StartingShashka()
    {
        // Without a cutscene, the fade panel is toggled, the player camera enabled and the intro
        // panel opened. With a cutscene, the fade is toggled and cutscene 0 is started through
        // CutSceneManager_New on the GameManager object.
        if(!gm.GetComponent<CutSceneManager_New>().hasCutscene)
        {
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(0f);
        gm.player_Cam.GetComponent<Camera>().enabled = true;        
        Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        else
        {
            yield return new WaitForSeconds(0f);
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();      
            gm.GetComponent<CutSceneManager_New>().StartCutScenes(0);      
        }

       
    }


    //==========================================================================
    //PAUSE/RESUME GAME
    //==========================================================================

    public void PauseGame()
    {
        controls.SetActive(false);
        Time.timeScale = 0f;
        gm.player.GetComponent<vThirdPersonInput>().PauseGame(0);
        StartCoroutine("PauseAd");

       // CarCamera is found by name; its listener is muted only if that object exists.
       if(GameObject.Find("CarCamera") != null)
       {    
       GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = false;
       }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // The same toggle call opens and closes PausePanel, so PauseGame and ResumeGame must
        // alternate to keep the panel in step with the time scale.
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }

    public IEnumerator PauseAd()
    {        
        // Waits zero seconds and only logs a message.
        yield return new WaitForSeconds(0f);
        Debug.Log("Pause Ad");
    }


    public void ResumeGame()
    {
        controls.SetActive(true);
        Time.timeScale = 1;
        gm.player.GetComponent<vThirdPersonInput>().PauseGame(1);
        gm.OnResumeAnimations(false);
        if(GameObject.Find("CarCamera") != null)
        {    
       GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = true;
       }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    //==========================================================================
    //Level Complete/Level Failed
    //==========================================================================

    public void LevelComplete()
    {
        SummaryPoint.SetActive(false);
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
        gm.minimapCam.SetActive(false);
        LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        // Unlocks the next level only when progress has not passed this one and the index is below
        // 10. At level 3 with LevelsUnlocked 3 the value becomes 4; with LevelsUnlocked 5 it stays
        // 5; at level 10 it never changes.
        if (PlayerPrefs.GetInt("LevelsUnlocked") <= Application.loadedLevel && Application.loadedLevel < 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", Application.loadedLevel + 1);
        }

        StartCoroutine("LevelCompleteAd");
    }

    public IEnumerator LevelCompleteAd()
    {   
        yield return new WaitForSeconds(0f);
        Debug.Log("Gameplay Ad");    
    }

    public void LevelFailed()
    {
        // The GUIManager on the minimap camera is disabled only on failure, not on completion.
        GameManager.GM.minimapCam.GetComponent<GUIManager>().enabled = false;
        SummaryPoint.SetActive(false);
        InGameUI.SetActive(false);
        vehicleControls.SetActive(false);
        StartCoroutine("LevelFailedAd");
        LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public IEnumerator LevelFailedAd()
    {
        yield return new WaitForSeconds(0f);
        Debug.Log("Gameplay Ad");
    }

    //==========================================================================
    //Loading Scenes
    //==========================================================================

    public void LoadNextLevel()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Build index 10 is treated as the last level and goes to GameFinishLoading; any other
        // index goes to Loading.
        if(Application.loadedLevel == 10)
        {
            StartCoroutine("GameFinishLoading");
        }
        else
        {
            StartCoroutine("Loading");
        }

    }

    public IEnumerator loading1Ad()
    {
        yield return new WaitForSeconds(0f);
        Debug.Log("Loading 1");
    }

    public IEnumerator Loading()
    {
        // Unscaled animation and WaitForSecondsRealtime let this sequence proceed even while
        // Time.timeScale is 0.
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        yield return new WaitForSecondsRealtime(0f);
        StartCoroutine(loading1Ad());
        yield return new WaitForSecondsRealtime(0f);
        // The static flag survives the scene load, so MainMenuController can read it once scene 0
        // is up.
        MainMenuController.DirectLS = true;
        // The async load is not awaited; the coroutine ends right after starting it.
        SceneManager.LoadSceneAsync(0);

    }

    public IEnumerator GameFinishLoading()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        // Cleared before returning to scene 0, with the loading screen shown for 3 real seconds
        // first.
        MainMenuController.isSecondLoad = false;        
        yield return new WaitForSecondsRealtime(3f);
        SceneManager.LoadScene(0);
    }

    public void Restart()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Reloads the current build index, which resets all scene state; the statics isSteering and
        // carExitBtn are reset by Start.
        SceneManager.LoadScene(Application.loadedLevel);
    }

    public void GoToMainMenu()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Loads build index 0, the same scene Loading and GameFinishLoading return to.
        SceneManager.LoadScene(0);
    }

    //==========================================================================
    //Vehicle Controls
    //==========================================================================
    public static bool carExitBtn;
    //  CAR DRIVE STEERING
    public void ChangeDriveInput()
    {
        // Each call flips between the steering-wheel UI and the button UI, keeping isSteering
        // matched to whichever is shown.
        if(isSteering)
        {
            isSteering = false;
            steerUI_Car.SetActive(false);
            buttonUI_Car.SetActive(true);
        }else
        {
            isSteering = true;
            steerUI_Car.SetActive(true);
        buttonUI_Car.SetActive(false);
        }

    }

    //==========================================================================
    //Inventory UI
    //==========================================================================
    public void OpenCloseInventory()
    {
         GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Only a scale of exactly 1 pauses. Any other value, such as 0 at start or after
        // PauseGame, takes the else branch and resumes at 1.
        if (Time.timeScale == 1)
        {
            gm.player.GetComponent<vThirdPersonInput>().PauseGame(0);
            Time.timeScale = 0f;
        }
        else
        {            
            gm.player.GetComponent<vThirdPersonInput>().PauseGame(1);
            Time.timeScale = 1f;            
        }

        // The same toggle call opens and closes the panel, so its state follows the number of
        // calls rather than the time scale.
        InventoryPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void CloseAllDetailPanels()
    {
         GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Hides every detail section image's object.
        foreach(Image x in Detail_Section)
        {
            x.gameObject.SetActive(false);
        }
    }
}
