// Stand-in for the A* pathfinding package: the agent interface with the members that the enemies in
// src/ call, and one agent that walks a straight path, since this stand-in has no obstacles.
using UnityEngine;

namespace Pathfinding;

public interface IAstarAI
{
    Vector3 position { get; }
    Vector3 destination { get; set; }
    bool pathPending { get; }
    bool reachedEndOfPath { get; }
    bool hasPath { get; }

    void SearchPath();
}

/// <summary>
/// Takes the destination as the path's end on SearchPath, ready at once, and walks its object
/// toward it at a fixed speed each Update.
/// </summary>
public class StraightPathAgent : MonoBehaviour, IAstarAI
{
    public float speed = 2f;
    public float endReachedDistance = 0.1f;

    private Vector3 _end;

    public Vector3 position => gameObject.transform.position;
    public Vector3 destination { get; set; }
    public bool pathPending => false;
    public bool reachedEndOfPath => hasPath && Vector3.Distance(position, _end) <= endReachedDistance;
    public bool hasPath { get; private set; }

    public void SearchPath()
    {
        _end = destination;
        hasPath = true;
    }

    void Update()
    {
        if (!hasPath)
        {
            return;
        }

        Vector3 toEnd = _end - position;
        float step = speed * Time.deltaTime;
        gameObject.transform.position = toEnd.magnitude <= step ? _end : position + toEnd.normalized * step;
    }
}
