/*
 * For each object tagged DragObject that enters this trigger, it shows the linked DropObject,
 * counts one item done and hides the dragged object.
 */
using UnityEngine;

public class Drop_Object : MonoBehaviour
{
    public Cooking_Controller cookingController;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "DragObject")
        {
            col.gameObject.GetComponent<Drag_Object>().DropObject.SetActive(true);
            cookingController.AddItemDone(1);
            col.gameObject.SetActive(false);
        }
    }
}
