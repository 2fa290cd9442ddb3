using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Holds no behaviour; it only marks an object in the scene.
/// </summary>
public class VirtualShop : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
}
