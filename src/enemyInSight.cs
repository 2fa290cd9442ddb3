using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// A sight volume that wakes enemies as they enter, puts them back to sleep as they leave, and
/// keeps playerscript.enemiesInSight in sync.
/// </summary>
public class enemyInSight : MonoBehaviour {
	public PlayerScript playerscript;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Called when another in-game object enters this script attached game object's triggerBox.
	/// </summary>
	/// <param name="col">The other in-game objects collider entering this script attached game object's triggerBox.</param>
	void OnTriggerEnter(Collider col)
	{
		// If the collider is flagged up as Enemy.
		if (col.gameObject.CompareTag ("Enemy")) 
		{
            // Enemies with RunCirclesNavMesh are left untouched. Others get animation, navigation,
            // movement, AI and physics switched on.
            if (!col.GetComponent<RunCirclesNavMesh>())
            {
                col.GetComponent<Animator>().enabled = true;
                col.GetComponent<NavMeshAgent>().enabled = true;
                col.GetComponent<ThirdPersonCharacter>().enabled = true;
                col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().enabled = true;
                col.GetComponent<EnemyAI_Alternate>().enabled = true;
                col.GetComponent<Rigidbody>().isKinematic = false;
            }

            // Dead enemies are never added, and no enemy is listed twice.
            if (!playerscript.enemiesInSight.Contains(col.gameObject) && !col.gameObject.GetComponent<EnemyAI_Alternate>().isDead)
			{
				playerscript.enemiesInSight.Add(col.gameObject);
			}
           
		}
	}

	/// <summary>
	/// Called when another in-game object exits this script attached game object's triggerBox.
	/// </summary>
	/// <param name="col">The other in-game objects collider exiting this script attached game object's triggerBox.</param>
	void OnTriggerExit(Collider col)
	{
        if (col.gameObject.CompareTag("Enemy"))
        {
            // An enemy that has detected the player stays awake after leaving sight.
            if (!col.GetComponent<EnemyAI_Alternate>().playerDetected && !col.GetComponent<RunCirclesNavMesh>())
            {
                col.GetComponent<Animator>().enabled = false;
                col.GetComponent<NavMeshAgent>().enabled = false;
                col.GetComponent<ThirdPersonCharacter>().enabled = false;
                col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().enabled = false;
                col.GetComponent<EnemyAI_Alternate>().enabled = false;
                col.GetComponent<Rigidbody>().isKinematic = true;
            }

            // Removed from the list whether or not it was put to sleep.
            if (playerscript.enemiesInSight.Contains(col.gameObject))
            {
                playerscript.enemiesInSight.Remove(col.gameObject);
            }
        }

        if(col.gameObject.CompareTag("Pedestrian"))
        {
            // A pedestrian leaving the volume is deactivated and its node references cleared.
            col.gameObject.SetActive(false);
            col.gameObject.GetComponent<PedestrianBehaviour>().ParentNode = null;
            col.gameObject.GetComponent<PedestrianBehaviour>().currentTargetNode = null;
        }
    }
}
