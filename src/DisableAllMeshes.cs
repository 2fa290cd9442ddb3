/*
 * At start, hides every Renderer on this object and its children, and keeps them in the public
 * array.
 */
using UnityEngine;

public class DisableAllMeshes : MonoBehaviour
{
    public Renderer[] renderers;
    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in renderers)
        {
            rend.enabled = false;
        }
    }
}
