using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A drop target under a DragToPanelManager: takes only its own image and reports it placed.
/// </summary>
public class DropMe : MonoBehaviour, IDropHandler
{
    public DragToPanelManager DPM;
    public GameObject myImage;

    public void OnDrop(PointerEventData eventData)
    {
        // Another image is refused, and an image already taken is not counted again.
        if (myImage == null || eventData.pointerDrag != myImage || myImage.transform.parent == transform)
            return;

        myImage.transform.parent = transform;
        myImage.transform.localPosition = Vector3.zero;
        DPM.ImageDroppedInPlace();
    }
}
