using UnityEngine;
using Pathfinding;

/// <summary>
/// Keeps an enemy at its guard spot and chases the player inside the radius.
/// </summary>
public class Guard : MonoBehaviour
{
    public GameObject player;
    public Transform guardPos;
    public float radius = 5;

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
                GuardBehaviour();
            }
        }
    }

    void GuardBehaviour()
    {
        // Resends the same spot each time the agent arrives, so it stays put.
        ai.destination = guardPos.position;
        ai.SearchPath();
    }

    void ChaseBehaviour()
    {
        ai.destination = player.transform.position;
        ai.SearchPath();
    }
}
