/*
 * Public actions that detach the object to the scene root and add a Rigidbody to it.
 */
using UnityEngine;

public class MujheBaapBanaDo : MonoBehaviour {
	public void madeMeRootParent()
	{
		this.transform.parent = null;
	}
	public void AddRbToMe()
	{
		this.gameObject.AddComponent <Rigidbody>();
	}
}
