/*
 * Runs the startup screen: no sleep, normal time and a fixed resolution. It then reaches the main
 * menu by one of three paths: a long intro on first launch, a short one on later returns, or
 * straight to level select when DirectLS is set. Each path activates Mainmenu before calling
 * through MainMenuController.MMC, and the two intro paths deactivate this object at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class loading : MonoBehaviour
{
    public GameObject Mainmenu;
    public GameObject fadePanel;
    public GameObject disclaimer;
    void Start()
    {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1f;
        Screen.SetResolution(1024, 576, true);

        if (!MainMenuController.DirectLS)
            StartCoroutine(st());
        else DirectLS();

        // This fade call runs on every path, before any coroutine wait has finished.
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
    }

    IEnumerator st()
    {
        if (!MainMenuController.isSecondLoad)
        {
            yield return new WaitForSeconds(2f);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(1);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            disclaimer.SetActive(false);
            yield return new WaitForSeconds(1);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(1f);
            Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(true);
            // Activating Mainmenu runs MainMenuController.OnEnable, which sets MMC before the
            // calls below.
            Mainmenu.SetActive(true);
            // Set so the next visit to this scene takes the short path.
            MainMenuController.isSecondLoad = true;
            MainMenuController.MMC.Start_MainMenu();
            MainMenuController.MMC.CallMainMenuAd();
            for (int i = 0; i < MainMenuController.MMC.MMItems.Length; i++)
            {
                MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().delay);
            }
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();


            this.gameObject.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(0f);
            // Hides only the child named Text first; the whole disclaimer goes a second later.
            disclaimer.transform.Find("Text").gameObject.SetActive(false);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(1f);
            disclaimer.SetActive(false);
            this.GetComponent<Image>().enabled = false;
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(true);
            Mainmenu.SetActive(true);

            MainMenuController.MMC.Start_MainMenu();
            MainMenuController.MMC.CallMainMenuAd();
            for (int i = 0; i < MainMenuController.MMC.MMItems.Length; i++)
            {
                MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().delay);
            }
            this.gameObject.SetActive(false);
        }
    }

    void DirectLS()
    {
        disclaimer.SetActive(false);
        // Hides this object's own Image at once, with no fade on this path.
        this.GetComponent<Image>().enabled = false;
        Mainmenu.SetActive(true);
        MainMenuController.MMC.Start_MainMenu();
        Mainmenu.GetComponent<MainMenuController>().LSPanel.SetActive(true);
        SC_Manager.SC_Instance.RateUsPanelEvent();
        Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(false);
        // Cleared so a later load shows the normal intro.
        MainMenuController.DirectLS = false;
    }
}
