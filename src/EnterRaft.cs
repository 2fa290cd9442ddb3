/*
 * Handles getting onto and off a raft, following the same flow as the car version. The trigger
 * shows the enter button and points both the enter and exit buttons at this object, and the
 * transition coroutine fades, swaps objects and calls DriveMode. DriveMode replaces the player's
 * third-person camera with a SmoothFollow camera aimed at the raft's CameraFollowTransform child
 * and toggles raftControllers; it does not switch physics or scripts. The raft body is
 * transform.root, and uicontroller and gm have no lookup in Start, so both must be assigned in the
 * Inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class EnterRaft : MonoBehaviour
{
    public UIController uicontroller;
    public GameManager gm;

    public GameObject[] raftControllers;

    public GameObject[] enabledObjects_Enter;
    public GameObject[] disabledObjects_Enter;

    public GameObject[] enabledObjects_Exit;
    public GameObject[] disabledObjects_Exit;


    void Start()
    {
    }

    public void OnTriggerEnter(Collider col)
    {
        // No lock handling here: the enter button is shown at once, and the exit button is also
        // pointed at this raft so the exit press finds it.
        if (col.gameObject.CompareTag("Player") || (col.gameObject.CompareTag("PlayerCar")))
        {
            uicontroller.EnterCarDoor_UI.SetActive(true);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = gameObject;
            uicontroller.ExitCarDoor_UI.GetComponent<CarDoorButton>().currentCar = gameObject;

        }

    }

    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player") || (col.gameObject.CompareTag("PlayerCar")))
        {
            // Only the enter button is hidden and cleared; the exit button keeps its reference to
            // this raft.
            uicontroller.EnterCarDoor_UI.SetActive(false);
            uicontroller.EnterCarDoor_UI.GetComponent<CarDoorButton>().currentCar = null;
        }

    }

    public void EnterExitRaft(bool enter)
    {
        // The coroutine is started by name, so the string must match EnterExit_Car_Transition
        // exactly.
        StartCoroutine("EnterExit_Car_Transition", enter);
    }

    public void DriveMode(GameObject car, bool enter)
    {
        // Shares the static UIController.carExitBtn with EnterCar, so the exit button appears
        // while on the raft as well.
        UIController.carExitBtn = enter;
        if (enter)
        {

            gm.player.SetActive(false);
            gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled = false;
            // FindChild searches only the raft's direct children and returns null when
            // CameraFollowTransform is absent, which leaves both the follow camera and the minimap
            // without a target.
            gm.car_Cam.GetComponent<SmoothFollow>().target = car.transform.FindChild("CameraFollowTransform");
            gm.car_Cam.GetComponent<SmoothFollow>().enabled = true;
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = car.transform.FindChild("CameraFollowTransform");
            gm.minimapCam.transform.parent = null;
            // The minimap camera is reparented to the raft root and placed at its origin looking
            // straight down (90° about X).
            gm.minimapCam.transform.parent = car.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0, 0, 0);
            gm.minimapCam.transform.localEulerAngles = new Vector3(90, 0, 0);

            // Raft input objects are only live while aboard; RaftController also checks that the
            // player is active before moving.
            for (int i = 0; i < raftControllers.Length; i++)
            {
                raftControllers[i].SetActive(true);
            }
        }
        else
        {
            gm.player.SetActive(true);
            gm.minimapCam.transform.parent = null;

            // Restores the minimap camera under the player camera at (0, 0, 15), tilted 34°,
            // tracking the player.
            gm.minimapCam.transform.parent = gm.player_Cam.transform;
            gm.minimapCam.transform.localPosition = new Vector3(0, 0, 15);
            gm.minimapCam.transform.localEulerAngles = new Vector3(34, 0, 0);
            gm.minimapCam.GetComponent<miniCameraScript>().MiniMapTarget = gm.player.transform;

            for (int i = 0; i < raftControllers.Length; i++)
            {
                raftControllers[i].SetActive(false);
            }

            // SmoothFollow is switched off and the third-person camera back on, undoing the enter
            // branch.
            gm.car_Cam.GetComponent<SmoothFollow>().enabled = false;
            gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled = true;
        }
    }

    /// <summary>
    /// Same timing as the car transition: a 0.7 s fade in, object swaps, a fade out, then the panel
    /// duration returns to 3 s after another 0.7 s.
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

            foreach (GameObject go in enabledObjects_Enter)
            {
                if (go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
                else
                {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in disabledObjects_Enter)
            {
                if (go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
                else
                {
                    go.SetActive(false);
                }
            }

            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // The player is parented to this object before DriveMode deactivates it, so it moves
            // with the raft and reappears at the raft's position on exit.
            gm.player.transform.parent = this.transform;
            // Uses transform.root as the raft, unlike EnterCar, which uses transform.parent.
            DriveMode(this.transform.root.gameObject, true);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3);
        }
        else
        {
            gm.minimapCam.SetActive(false);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(0.7f);
            gm.minimapCam.SetActive(true);

            foreach (GameObject go in enabledObjects_Exit)
            {
                if (go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
                else
                {
                    go.SetActive(true);
                }
            }

            foreach (GameObject go in disabledObjects_Exit)
            {
                if (go.GetComponent<EasyTween>() != null)
                {
                    go.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
                else
                {
                    go.SetActive(false);
                }
            }

            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.player.transform.parent = null;
            DriveMode(this.transform.root.gameObject, false);
            yield return new WaitForSeconds(0.7f);
            uicontroller.FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(3);
        }
    }

}
