// Stand-in for the minimap package's GUIManager: shows the minimap overlay while enabled.
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public GameObject mapDisplay;

    void OnEnable()
    {
        if (mapDisplay) mapDisplay.SetActive(true);
    }

    void OnDisable()
    {
        if (mapDisplay) mapDisplay.SetActive(false);
    }
}
