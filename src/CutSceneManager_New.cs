using UnityEngine;

/// <summary>
/// Sits on the GameManager object; StartCutScenes switches on the level's cutscene of that index.
/// </summary>
public class CutSceneManager_New : MonoBehaviour
{
    public bool hasCutscene;
    public GameObject[] cutScenes;

    public void StartCutScenes(int index)
    {
        cutScenes[index].SetActive(true);
    }
}
