// Stand-in for the pedestrian system's PedestrianBehaviour: walks a pedestrian from node to node of its route.
using UnityEngine;

public class PedestrianBehaviour : MonoBehaviour
{
    // the route: its children are the nodes, walked in order and round again
    public Transform ParentNode;
    public Transform currentTargetNode;
    public float walkSpeed = 1.2f;
    public float arriveDistance = 0.2f;

    void Update()
    {
        if (!currentTargetNode) currentTargetNode = NearestNode();
        if (!currentTargetNode) return;

        Vector3 goal = currentTargetNode.position;
        Vector3 flat = new Vector3(goal.x - transform.position.x, 0f, goal.z - transform.position.z);
        if (flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
        transform.position = Vector3.MoveTowards(transform.position, goal, walkSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, goal) <= arriveDistance) currentTargetNode = NextNode(currentTargetNode);
    }

    Transform NearestNode()
    {
        if (!ParentNode) return null;
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (Transform node in ParentNode)
        {
            float d = Vector3.Distance(transform.position, node.position);
            if (d < best) { best = d; nearest = node; }
        }
        return nearest;
    }

    Transform NextNode(Transform node)
    {
        for (int i = 0; ParentNode && i < ParentNode.childCount; i++)
            if (ParentNode.GetChild(i) == node) return ParentNode.GetChild((i + 1) % ParentNode.childCount);
        return null;
    }
}
