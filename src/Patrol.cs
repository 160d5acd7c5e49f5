using UnityEngine;
using Pathfinding;

/// <summary>
/// Cycles through waypoints in order and chases the player within the radius.
/// </summary>
public class Patrol : MonoBehaviour
{
    public GameObject player;
    public Transform[] patrolWaypoints;
    public float radius = 10f;

    /// <summary>
    /// Index of the next waypoint; wraps to 0 after the last one.
    /// </summary>
    private int _destPoint;

    IAstarAI ai;

    // Start is called before the first frame update
    void Start()
    {
        ai = GetComponent<IAstarAI>();
    }

    // Update is called once per frame
    void Update()
    {
        // for now, lets make enemies chase players if within 'radius'. Can adjust with variables.
        if (Vector3.Distance(player.transform.position, gameObject.transform.position) <= radius)
        {
            // chase / attack mode for the enemy, follows the player when the enemy reaches its target
            if (!ai.pathPending && (ai.reachedEndOfPath || !ai.hasPath))
            {
                ChaseBehaviour();
            }
        }
        else
        {
            // patrol around the area the enemy is guarding
            if (!ai.pathPending && (ai.reachedEndOfPath || !ai.hasPath))
            {
                PatrolBehaviour();
            }
        }
    }

    void PatrolBehaviour()
    {
        // With no waypoints the agent stays still unless chasing.
        if(patrolWaypoints.Length == 0)
        {
            return;
        }

        ai.destination = patrolWaypoints[_destPoint].position;
        ai.SearchPath();

        // With 3 waypoints the order is 0, 1, 2, 0 and so on.
        if(_destPoint >= patrolWaypoints.Length - 1)
        {
            _destPoint = 0;
        }
        else
        {
            _destPoint++;
        }
    }

    /// <summary>
    /// Targets where the player is right now; the path is refreshed only after the agent arrives.
    /// </summary>
    void ChaseBehaviour()
    {
        ai.destination = player.transform.position;
        ai.SearchPath();
    }
}
