/*
 * Routes car door presses: entering stores the car in GameManager and plays its parent's sound,
 * exiting reads it back, and both call the car's EnterCar; lock picking spends one pick to unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarDoorButton : MonoBehaviour
{
    public GameObject currentCar;
    GameManager gm;
    // Use this for initialization
    void Start()
    {
        gm = GameManager.GM;
    }

    public void enterexit(bool val)
    {
        if(val)
        {
            gm.currentCar = currentCar;
            currentCar.transform.parent.GetComponent<AudioSource>().Play();
        }else if(!val && GameManager.GM.currentCar)
        {
            // EnterCar's triggers never set the exit button's reference, so on exit it comes from
            // the car stored at entry.
            currentCar = gm.currentCar;
        }
        if(currentCar)
        currentCar.GetComponent<EnterCar>().EnterExitCar(val);
    }

    public void PickCarLock()
    {
        if(gm.lockpickCount > 0)
        {
         gm.RemoveLockPick(1);
        currentCar.GetComponent<EnterCar>().isLocked = false;
        currentCar.GetComponent<AudioSource>().Play();
        gm.uicontroller.LockPick_UI.SetActive(false);
        gm.uicontroller.EnterCarDoor_UI.GetComponent<Button>().interactable = true;
        }
        
    }

   
}
