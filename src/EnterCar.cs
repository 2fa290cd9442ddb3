/*
 * Lets the player get into and out of a car. Trigger entry points the enter and lock-pick buttons
 * at this object, and CarDoorButton then calls EnterExitCar. That starts a coroutine that fades
 * the screen, swaps scene objects, reparents the player and calls DriveMode to switch cameras,
 * minimap and vehicle scripts. The object sits as a child of the car body, which is reached as
 * transform.parent. Start looks up uicontroller and gm by object name, so objects named
 * GameManager and UIController must exist before any trigger fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using EVP;

public class EnterCar : MonoBehaviour
{
    public UIController uicontroller;
    public GameManager gm;
    /// <summary>
    /// While true, entering the trigger offers only the lock-pick button; CarDoorButton.PickCarLock
    /// clears it.
    /// </summary>
    public bool isLocked;
    /// <summary>
    /// Activated when drive mode starts and deactivated when it ends.
    /// </summary>
    public GameObject[] carControllers;

    /// <summary>
    /// After the entry fade, objects here are switched on, or toggled through their EasyTween if
    /// they have one; the disabled list and the two Exit lists work the same way for their phase.
    /// </summary>
    public GameObject[] enabledObjects_Enter;
    public GameObject[] disabledObjects_Enter;

    public GameObject[] enabledObjects_Exit;
    public GameObject[] disabledObjects_Exit;


    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player") || (col.gameObject.CompareTag("PlayerCar")))
        {
            // Locked case: both buttons are shown, entering stays non-interactable until a lock is
            // picked, and both buttons point at this object so either press reaches it.
            if(isLocked)
            {
                uicontroller.EnterCarDoor_UI.SetActive(true);
                uicontroller.LockPick_UI.SetActive(true);
                uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = gameObject;
                uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = gameObject;
                uicontroller.EnterCarDoor_UI.GetComponent<Button>().interactable = false;
                uicontroller.LockPick_UI.GetComponent<Button>().interactable = true;
            }else
            {
                // Unlocked case: LockPick_UI is not activated here, only made non-interactable,
                // while the enter button is shown and usable.
                uicontroller.EnterCarDoor_UI.GetComponent<Button>().interactable = true;
                uicontroller.LockPick_UI.GetComponent<Button>().interactable = false;
                uicontroller.EnterCarDoor_UI.SetActive(true);
                uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = gameObject;
                uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = gameObject;
            }
           
           

        }

    }

    public void OnTriggerExit(Collider col)
    {
        // The Player or a PlayerCar leaving clears the buttons it was shown on entering.
        if (col.gameObject.CompareTag("Player") || (col.gameObject.CompareTag("PlayerCar")))
        {
            // Both button references are cleared, so a later press has no car to act on until
            // another trigger sets one.
            uicontroller.EnterCarDoor_UI.SetActive(false);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = null;
            uicontroller.LockPick_UI.SetActive(false);
            uicontroller.LockPick_UI.GetComponent<CarDoorButton>().currentCar = null;
           
        }
        
    }

    public void EnterExitCar(bool enter)
    {
                    // The coroutine is started by its string name, so that string must stay
                    // identical to the method name EnterExit_Car_Transition.
                    StartCoroutine("EnterExit_Car_Transition", enter);             
    }

    public void DriveMode(GameObject car, bool enter)
    {
        // UIController.Update polls this static every frame to show or hide the exit button, so it
        // mirrors whether the player is driving.
        UIController.carExitBtn = enter;
        if (enter)
        {
            gm.decreaseDrag();
            gm.player.SetActive(false);
            gm.player_Cam.GetComponent<Camera>().enabled = false;
            gm.player_Cam.GetComponent<AudioListener>().enabled = false;
            // The vehicle camera follows this object's parent; callers pass that same parent as
            // car, so both refer to the car body.
            gm.car_Cam.GetComponent<VehicleCameraController>().target = gameObject.transform.parent;
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = car.transform;
            // After reparenting, the local position and rotation are reset, placing the minimap
            // camera at the car's origin looking straight down (90° about X).
            gm.minimapCam.transform.parent = null;
            gm.minimapCam.transform.parent = car.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0, 0, 0);
            gm.minimapCam.transform.localEulerAngles = new Vector3(90, 0, 0);

            for (int i = 0; i < carControllers.Length; i++)
            {
                carControllers[i].SetActive(true);
            }

            // Clearing isKinematic hands the car to physics. GetComponents only searches the car
            // object itself, so this EnterCar on a child stays enabled while the car's own scripts
            // are switched on.
            car.GetComponent<Rigidbody>().isKinematic = false;
            MonoBehaviour[] scripts = car.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts)
            {
                script.enabled = true;
            }
        }
        else
        {
            // The player is reactivated first. The minimap camera goes back under the player
            // camera at (0, 0, 15), tilted 34°, and tracks the player again.
            gm.player.SetActive(true);
            gm.minimapCam.transform.parent = null;

            gm.minimapCam.transform.parent = gm.player_Cam.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0, 0, 15);
            gm.minimapCam.transform.localEulerAngles = new Vector3(34, 0, 0);
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = gm.player.transform;

            for (int i = 0; i < carControllers.Length; i++)
            {
                carControllers[i].SetActive(false);
            }

            // The parked car is made kinematic and every script on the car object is disabled, so
            // it stays still until the next entry re-enables them.
            car.GetComponent<Rigidbody>().isKinematic = true;
            MonoBehaviour[] scripts = car.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts)
            {
                script.enabled = false;
            }
            gm.player_Cam.GetComponent<Camera>().enabled = true;
            gm.player_Cam.GetComponent<AudioListener>().enabled = true;
        }
    }

    /// <summary>
    /// Enter timing: the minimap is hidden while the fade panel is set to 0.7 s and toggled, and a
    /// 0.7 s scaled wait follows. Objects are then swapped and the panel toggled back. Finally the
    /// player is reparented and DriveMode runs, and after another 0.7 s the panel duration is set
    /// back to 3 s.
    /// </summary>
    IEnumerator EnterExit_Car_Transition(bool enter)
    {
        if (enter)
        {
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);

            // Any empty slot in these arrays makes GetComponent throw, which halts the coroutine
            // midway through the transition.
            foreach (GameObject go in enabledObjects_Enter)
            {
                if(go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }else
                {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in disabledObjects_Enter)
            {
                if(go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }else
                {
                    go.SetActive(false);
                }
            }

            // Environment_main is optional. When it exists, entering hides HomeItems and shows
            // Roof, and exiting reverses both.
            if(FindObjectOfType<Environment_main>())
            {
                FindObjectOfType<Environment_main>().HomeItems.SetActive(false);
                FindObjectOfType<Environment_main>().Roof.SetActive(true);
            }

            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // The player is parented to this object before DriveMode deactivates it, so it rides
            // along with the car and reappears where the car stopped.
            gm.player.transform.parent = this.transform;
            DriveMode(this.transform.parent.gameObject, true);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3);
        }else
        {
            // Mirrors the enter branch with the Exit lists and the Environment_main settings
            // reversed, and unparents the player before DriveMode(false) reactivates it.
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);

            foreach (GameObject go in enabledObjects_Exit)
            {
                if(go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }else
                {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in disabledObjects_Exit)
            {
                if(go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }else
                {
                    go.SetActive(false);
                }
            }

            if(FindObjectOfType<Environment_main>())
            {
                FindObjectOfType<Environment_main>().HomeItems.SetActive(true);
                FindObjectOfType<Environment_main>().Roof.SetActive(false);
            }

            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.player.transform.parent = null;
            DriveMode(this.transform.parent.gameObject, false);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3);
        }
    }
       
}
