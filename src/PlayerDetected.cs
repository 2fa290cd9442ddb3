/*
 * Vision trigger for an enemy or a camera. Front, Camera and RunOnSight volumes switch on a line
 * cast, run each physics step from the parent enemy to the player while the player is inside the
 * trigger, and alert only when the first thing the line hits is the player. RearVision instead
 * alerts whenever a standing player not named PoliceDisguise stays inside. After alerting, each
 * path deactivates this object's parent, which ends further detection from it.
 */
using UnityEngine;

public class PlayerDetected : MonoBehaviour {

	public Transform parentEnemyObject;
	public VisionType visionType;
	public enum VisionType {FrontVision, RearVision, Camera, RunOnSight}

	public GameObject caughtText;
	public Transform runOnSightTarget;
	private PlayerScript playerScript;

	//player detected
	public bool castLine;
	public RaycastHit hit;

	private Transform _transform;
	// Use this for initialization
	void Start () {
		playerScript = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<PlayerScript>();
		_transform = this.transform;
	}
	
	void FixedUpdate () {
		
		if (castLine)
		{
			// The line starts 1.3 units above the enemy's position and ends 0.6 above the
			// player's. Any collider first hit in between blocks detection.
			if (Physics.Linecast(new Vector3(parentEnemyObject.position.x, parentEnemyObject.position.y + 1.3f, parentEnemyObject.position.z), new Vector3(playerScript.transform.position.x, playerScript.transform.position.y + 0.6f, playerScript.transform.position.z), out hit))
			{
				if (hit.collider.CompareTag("Player"))
				{
					AlertEnemy();
				}
			}
		}
		
	}

	public void AlertEnemy()
	{
		// FrontVision only alerts the enemy. Camera and RunOnSight also start GameManager's
		// LevelFailed coroutine with 1 or 2 and show caughtText. RearVision has no case here
		// because it alerts through OnTriggerStay.
		switch (visionType)
		{
			case VisionType.FrontVision:
				parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
				_transform.parent.gameObject.SetActive(false);
				break;
			case VisionType.Camera:
				GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 1);
				caughtText.SetActive(true);
				// A camera whose parent has an AICharacterControl also alerts that enemy through
				// EnemyAI_Alternate; otherwise it only deactivates.
				if (parentEnemyObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>())
				{
					parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
					_transform.parent.gameObject.SetActive(false);
				}
				else
				{
					_transform.parent.gameObject.SetActive(false);
				}
				break;
			case VisionType.RunOnSight:
				GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 2);
				if (caughtText)
				{
					caughtText.SetActive(true);
				}
				// RunOnSight does not call PlayerDetected.
				parentEnemyObject.GetComponent<EnemyAI_Alternate>().RunToPoint(runOnSightTarget);
				_transform.parent.gameObject.SetActive(false);
				break;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player") && visionType != VisionType.RearVision)
		{
			castLine = true;
		}
	}
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Player")  && visionType != VisionType.RearVision)
		{
			castLine = false;
		}
	}

	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.CompareTag("Player") && visionType == VisionType.RearVision && !playerScript.vtdc.crouch && col.gameObject.name != "PoliceDisguise")
		{
			parentEnemyObject.GetComponent<EnemyAI_Alternate>().PlayerDetected();
			_transform.parent.gameObject.SetActive(false);
		}
	}
}
