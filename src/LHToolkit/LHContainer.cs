using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LHToolkit {
	public class LHContainer : MonoBehaviour {
		// GameManager
		public GameManager gameManager;

		// The lock object
		public Transform lockObj;

		// Interaction button, will be shown when container can be activated
		public GameObject interactButton;

		// GUI skin for interactButton
		public GUISkin guiSkin;

		// Sound when container is locked
		public AudioClip soundLocked;

		// Sound when container is unlocked
		public AudioClip soundActivate;

		// GUI objects to enable or disable around the lock minigame
		public GameObject[] GUIToEnable;
		public GameObject[] GUIToDisable;

		// Disable this object after success
		public GameObject[] toDisableAfterSuccess;

		// ActivateFunctions is a function to do after unlocking the container, it can send functions to others
		public ActivateFunctions[] activateFunctions;

		// FailFunctions is a function to do after failing unlock the container, it can send functions to others
		public FailFunctions[] failFunctions;

		// Is the container is locked
		public bool locked = true;

		// The container caption if it's locked
		public string lockedCaption = "Locked Door";
		
		// The container caption if it's unlocked
		public string unlockedCaption = "Open Door";

		// These're GUI caption setting
		public float captionWidth = 300;
		public float captionHeight = 100;

		// What is the activator tag?
		public string activatorTag = "Player";

		// Which button to activate the container?
		public string activateButton = "Fire1";

		// The activate animation name if exists
		public string activateAnimation = "Take 001";

		// How far to detect the activator?
		public float detectDistance = 3f;

		// How wide angle to detect the activator?
		public float detectAngle = 180f;

		// Who's the activator?
		internal GameObject activator;

		// Is the activator detected?
		internal bool activatorDetected;

		// Tracking lock time
		private float timeSinceTap;

		// A tool to require to unlock
		internal string requiredTool = string.Empty;

		// Tracking required tool index
		internal int requiredToolIndex;

		// Tracking container index if there's a bunch of container to unlock
		internal int index;

		// Controls type
		private string controlsType = string.Empty;

		public GameObject textshow;

		public static int picksLeft = 20;
		// Use this for initialization
		public void Start() 
		{
			controlsType = "android";
			print("android");
			
			// Assign the activator
			activator = GameObject.Find("FPS Player");

			// Get the required tool
			if (lockObj) {
				// Only the first lock component found in this order is used. The same order is
				// used in Activate and CheckRequiredTool.
				if (lockObj.GetComponent<LHLock>()) {
					requiredTool = lockObj.GetComponent<LHLock>().requiredTool;
				} else if (lockObj.GetComponent<LHSafeLock>()) {
					requiredTool = lockObj.GetComponent<LHSafeLock>().requiredTool;
				} else if (lockObj.GetComponent<LHBombLock>()) {
					requiredTool = lockObj.GetComponent<LHBombLock>().requiredTool;
				} else if (lockObj.GetComponent<LHPanelLock>()) {
					requiredTool = lockObj.GetComponent<LHPanelLock>().requiredTool;
				}
			}
		}

		// Update is called once per frame
		public void Update() 
		{
		}

		// Detect activator with OnTriggerEnter
		public void OnTriggerEnter(Collider other) {
			if(other.tag == activatorTag){
               interactButton.SetActive(true);
				activatorDetected = true;
				Debug.Log(other.name);
			}
		}
		
		// Detect activator with OnTriggerExit
		public void OnTriggerExit(Collider other) {
			if(other.tag == activatorTag){
               interactButton.SetActive(false);
				activatorDetected = false;
			}
		}

		// Manually detect activator
		public void ManualActivate() {
			// This marks the activator as detected without showing the interact button.
			activatorDetected = true;
		}

		// If container has animation, play it
		public void AnimateContainer() {
			if (GetComponent<Animation>()) {
				if (!GetComponent<Animation>().isPlaying) {
					if (activateAnimation != string.Empty) {
						GetComponent<Animation>().Play(activateAnimation);
					} else {
						GetComponent<Animation>().Play();
					}

					if (soundActivate) {
						GetComponent<AudioSource>().PlayOneShot(soundActivate);
					}
				}

				// Removing the trigger collider stops further trigger enter and exit calls, so the
				// interact button cannot reappear. This only happens when the container has an
				// Animation.
				Destroy(GetComponent<BoxCollider>());
				if(GameObject.Find("hint") != null)
				{
					GameObject.Find("hint").SetActive(false);
				}
			}
		}

		// If unlock fail
		public void FailActivate() {
			foreach (FailFunctions failFunc in failFunctions) {
				// Entries with no receiver or an empty function name are skipped.
				if (failFunc.reciever && !string.IsNullOrEmpty(failFunc.functionName)) {
					failFunc.reciever.SendMessage(failFunc.functionName);
				}
			}
		}

		// If unlock success
		public void Activate() {
			if (locked) {
				if (lockObj) {
					// Detection is cleared before the tool check. If the tool is missing,
					// detection is set back to true so the player can try again without leaving
					// the trigger.
					activatorDetected = false;

					// For inventory system, check if the player has the required item
					if (activator.activeSelf) {
						if (CheckRequiredTool()) {
                            DisableOtherGUI();
							// The lock puzzle spawns 5 units above the activator. The activator is
							// then deactivated, so its own controls and view stay off while the
							// puzzle runs.
							Transform lockInstance = Instantiate(lockObj, new Vector3(activator.transform.position.x, activator.transform.position.y + 5f, activator.transform.position.z), Quaternion.identity);
							if (lockInstance.GetComponent<LHLock>()) {
								lockInstance.GetComponent<LHLock>().lockParent = transform;
								lockInstance.GetComponent<LHLock>().activator = activator;
							} else if (lockInstance.GetComponent<LHSafeLock>()) {
								lockInstance.GetComponent<LHSafeLock>().lockParent = transform;
								lockInstance.GetComponent<LHSafeLock>().activator = activator;
							} else if (lockInstance.GetComponent<LHBombLock>()) {
								lockInstance.GetComponent<LHBombLock>().lockParent = transform;
								lockInstance.GetComponent<LHBombLock>().activator = activator;
							} else if (lockInstance.GetComponent<LHPanelLock>()) {
								lockInstance.GetComponent<LHPanelLock>().lockParent = transform;
								lockInstance.GetComponent<LHPanelLock>().activator = activator;
							}
							activator.SetActive(false);

							// This component is turned off while the lock puzzle owns the
							// interaction.
							enabled = false;
						} else {
							print("You don't have any " + requiredTool);
							activatorDetected = true;
							GetComponent<AudioSource>().PlayOneShot(soundLocked);
						}
					}
				} else {
					print ("This container can't be unlocked");
					GetComponent<AudioSource>().PlayOneShot(soundLocked);
				}
			} else {
				// An unlocked container only runs its activate functions. SendMessage expects the
				// receiver to have a method with that name.
				foreach (ActivateFunctions activateFunc in activateFunctions) {
					if (activateFunc.Reciever && !string.IsNullOrEmpty(activateFunc.FunctionName)) {
						activateFunc.Reciever.SendMessage(activateFunc.FunctionName);
					}
				}
			}
		}

		// Required tool checker
		public bool CheckRequiredTool() {
			bool allow = false;
			// An empty required tool means no tool is needed.
			if (requiredTool != string.Empty) {
				if (lockObj) {
					LHToolkit.Misc.LHInventory inventory = activator.GetComponent<LHToolkit.Misc.LHInventory>();
					// The loop does not stop at the first match, so the last slot holding the tool
					// with a count above zero sets the index.
					for (int i = 0; i < inventory.inventory.Length; i++) {
						if (inventory.inventory[i].tool == requiredTool && inventory.inventory[i].count > 0) {
							allow = true;
							// Activate calls this before Instantiate, so the index is set on the
							// lock prefab before it is cloned. LHLock and LHPanelLock keep it in a
							// static field.
							if (lockObj.GetComponent<LHLock>()) {
								LHLock.requiredToolIndex = i;
							} else if (lockObj.GetComponent<LHSafeLock>()) {
								lockObj.GetComponent<LHSafeLock>().requiredToolIndex = i;
							} else if (lockObj.GetComponent<LHBombLock>()) {
								lockObj.GetComponent<LHBombLock>().requiredToolIndex = i;
							} else if (lockObj.GetComponent<LHPanelLock>()) {
								LHPanelLock.requiredToolIndex = i;
							}
						} 
					}
				}
			} else {
				allow = true;
			}
			return allow;
		}

		public void EnableOtherGUI() {
			foreach (GameObject guiObj in GUIToEnable) {
				guiObj.SetActive(true);
			}
		}

		public void DisableOtherGUI() {
			foreach (GameObject guiObj in GUIToDisable) {
				guiObj.SetActive(false);
			}
		}

		public void DisableIfSuccess() {
			foreach (GameObject disableObj in toDisableAfterSuccess) {
				disableObj.SetActive(false);
			}
		}

		public void LevelComplete() {
			EnableOtherGUI();
			// The coroutine is started by name on the GameManager, and 1 is passed as its single
			// argument.
			gameManager.StartCoroutine("LevelComplete", 1);
		}

		public void LevelFail() {
			EnableOtherGUI();
			gameManager.StartCoroutine("LevelFailed", 1);
		}

		[System.Serializable]
		public class FailFunctions
		{
			public Transform reciever;
			public string functionName;
		}

		[System.Serializable]
		public class ActivateFunctions
		{
			public Transform Reciever;
			public string FunctionName;
		}
	}
}
