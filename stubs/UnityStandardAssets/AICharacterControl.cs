// Stand-in for Unity Standard Assets' AICharacterControl: sends the character's NavMeshAgent to its target.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        [SerializeField] Transform targetTransform;

        // a new target is sent to the agent at once, and again every frame while it is set
        public Transform target
        {
            get { return targetTransform; }
            set { targetTransform = value; SendAgent(); }
        }

        void Update()
        {
            SendAgent();
        }

        void SendAgent()
        {
            if (!enabled || !targetTransform) return;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (agent && agent.enabled) agent.SetDestination(targetTransform.position);
        }
    }
}
