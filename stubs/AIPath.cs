// Stand-in for the A* pathfinding plug-in's AIPath: walks straight toward its target, facing it.
using UnityEngine;

public class AIPath : MonoBehaviour
{
    public Transform target;
    public bool canMove = true;
    public float speed = 3;
    public float endReachedDistance = 0.5f;

    void Update()
    {
        if (!canMove || target == null)
        {
            return;
        }
        Vector3 toTarget = target.position - transform.position;
        if (toTarget.magnitude <= endReachedDistance)
        {
            return;
        }
        transform.rotation = Quaternion.LookRotation(new Vector3(toTarget.x, 0, toTarget.z));
        // Moves straight at the target, through anything in between, unlike the plug-in's AIPath,
        // which follows a computed path.
        transform.position += toTarget.normalized * Mathf.Min(speed * Time.deltaTime, toTarget.magnitude - endReachedDistance);
    }
}
