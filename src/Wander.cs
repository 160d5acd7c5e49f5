using UnityEngine;
using Pathfinding;

/// <summary>
/// Moves to a random point near the current position each time the agent arrives.
/// </summary>
public class Wander : MonoBehaviour
{
    public GameObject player;
    private Transform _startTransform;
    public float radius = 20f;

    IAstarAI ai;

    // Start is called before the first frame update
    void Start()
    {
        ai = GetComponent<IAstarAI>();
    }

    Vector3 WanderBehaviour()
    {
        Vector3 randPoint = Random.insideUnitSphere * radius;
        // Zeroes z, so the offset lies in the game's x and y plane.
        randPoint.z = 0;
        randPoint += ai.position;

        return randPoint;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ai.pathPending && (ai.reachedEndOfPath || !ai.hasPath))
        {
            ai.destination = WanderBehaviour();
            ai.SearchPath();
        }
    }
}
