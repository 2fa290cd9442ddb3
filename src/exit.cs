/*
 * Keeps one persistent exit panel that Escape or Exit opens, pausing Time.timeScale and the tagged
 * player's controller timeScale; exitclose reverses both. The exitcall and closepanel flags
 * alternate, so each open must be followed by a close before the panel toggles again. The player
 * reference is looked up again whenever it is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class exit : MonoBehaviour
{
    public GameObject ExitPanel;
    public bool exitcall;
    public GameObject Player;
    public bool closepanel;
    /// <summary>
    /// Holds the first surviving object; later copies destroy themselves in Start.
    /// </summary>
    public static GameObject instance;

    void Start()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this.gameObject;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the player lookup below still runs
            // on a duplicate.
            Destroy(this.gameObject);
        }
    

       // Player stays null when nothing is tagged Player; Exit and exitclose retry the lookup.
       if(GameObject.FindGameObjectsWithTag("Player")!=null)
       {
            Player = GameObject.FindGameObjectWithTag("Player");
       }

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !exitcall)
        {
            Exit();
        }
    }

    public void Exit() 
	{
        if (!exitcall)
		{
            ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            exitcall = true;
            // Freezing timeScale also stalls scaled waits, which is why hintLoading switches to
            // real-time waits while it is 0.
            Time.timeScale = 0;
            closepanel = false;
            if (Player != null)
            {
                // The controller is paused through its own timeScale field as well as the global
                // one.
                if (Player.GetComponent<Invector.CharacterController.vTopDownController>())
                {
                    Player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 0;
                }
            }
            else
            {
                if (GameObject.FindGameObjectWithTag("Player"))
                {
                    Player = GameObject.FindGameObjectWithTag("Player");
                    if (Player.GetComponent<Invector.CharacterController.vTopDownController>())
                    {
                         Player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 0;
                    }
                }
            }
            
            
            StartCoroutine(ExitAd());
		}
       
    }

    public void exitclose() 
	{
        if (!closepanel)
        {
            // Clearing exitcall lets Escape open the panel again.
            exitcall = false;
            closepanel = true;
            ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Time.timeScale = 1;

            if (Player != null)
            {
                if (Player.GetComponent<Invector.CharacterController.vTopDownController>())
                {
                    Player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
                }
            }
            else
            {
                if (GameObject.FindGameObjectWithTag("Player"))
                {
                    Player = GameObject.FindGameObjectWithTag("Player");
                    if (Player.GetComponent<Invector.CharacterController.vTopDownController>())
                    {
                         Player.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
                    }
                }
            }
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    IEnumerator ExitAd()
    {
        yield return new WaitForSeconds(0);
        Debug.Log("Exit AD");

    }
}
