/*
 * Counts the child DropMe containers that still need an image and fires ActivityCompleteEvents
 * once that count reaches zero. Start collects the containers and gives each one a back-reference
 * to this manager. Each call to ImageDroppedInPlace counts as one drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DragToPanelManager : MonoBehaviour
{
    public List<DropMe> DropImageContainers;
    public int DI_ContainerCount;

    [SerializeField]
    public TriggerEvents ActivityCompleteEvents;

    [Serializable]
    public class TriggerEvents : UnityEvent {}

    private void Start()
    {
        foreach (DropMe container in this.gameObject.GetComponentsInChildren<DropMe>())
        {
            // Appends to the serialized list, so any entries already assigned in the inspector are
            // counted as well.
            DropImageContainers.Add(container);
            container.DPM = this;
        }

        DI_ContainerCount = DropImageContainers.Count;
    }

    public void ImageDroppedInPlace()
    {
        if (DI_ContainerCount > 0)
        {
            DI_ContainerCount -= 1;
        }

        // This check is separate from the decrement. With three containers, the third call fires
        // the events. With zero containers, the first call fires them. Every call after that fires
        // them again.
        if(DI_ContainerCount <= 0)
        {
            ActivityCompleteEvents.Invoke();
        }
    }


}
