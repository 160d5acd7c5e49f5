/*
 * Builds a fixed scene, wired by hand, and runs it a frame at a time for the host loop and the
 * tests. Each Frame sets the static input and time, then sends Update and then FixedUpdate to
 * every registered object. It then moves bodies by their velocity and works out the player's
 * contacts with enemies. _touching carries contacts from one frame to the next, so enter and exit
 * messages go out once per contact.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene, wired as the Inspector would, and runs it a frame at a time.
/// </summary>
public class Scene
{
    /// <summary>
    /// Seconds per frame, so 50 frames make one second and a body at velocity 3 moves 0.06 a frame.
    /// </summary>
    public const float Step = 0.02f;

    public readonly GameObject player, mover, guard, patrol, wander;
    public readonly Slider health, evolution;
    public int frame;

    /// <summary>
    /// Every object made by Add, in creation order, which is also the order in which messages reach
    /// them.
    /// </summary>
    private readonly List<GameObject> _objects = new List<GameObject>();
    private readonly List<GameObject> _enemies = new List<GameObject>();
    private readonly HashSet<GameObject> _touching = new HashSet<GameObject>();

    public Scene()
    {
        // The quit flag is static and outlives a scene, so without this reset a scene built after
        // one that quit would stop on its first frame.
        Application.quitRequested = false;

        var healthBar = Add("HealthBar");
        health = healthBar.AddComponent<Slider>();
        healthBar.AddComponent<HealthBar>().slider = health;
        var evolutionBar = Add("EvolutionBar");
        evolution = evolutionBar.AddComponent<Slider>();
        evolutionBar.AddComponent<EvolutionBar>().slider = evolution;

        player = Add("player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        var character = player.AddComponent<CharacterController>();
        character.healthBar = healthBar;
        character.evolutionBar = evolutionBar;
        Add("camera").AddComponent<CameraController>().player = player;

        mover = Add("mover");
        mover.AddComponent<Rigidbody2D>();
        mover.AddComponent<PlayerMovement>();

        guard = Enemy("guard", new Vector3(8, 0, 0));
        var guarding = guard.AddComponent<Guard>();
        guarding.player = player;
        guarding.guardPos = Spot(8, 0);
        patrol = Enemy("patrol", new Vector3(0, 20, 0));
        var patrolling = patrol.AddComponent<Patrol>();
        patrolling.player = player;
        patrolling.patrolWaypoints = new[] { Spot(0, 20), Spot(3, 20), Spot(3, 23) };
        wander = Enemy("wander", new Vector3(-30, -30, 0));
        wander.AddComponent<Wander>().player = player;

        // Start goes out only after every field is wired, so no script sees an unset reference;
        // enemies added later through Enemy get Update and FixedUpdate but never Start.
        foreach (var o in _objects)
        {
            o.SendMessage("Start");
        }
    }

    /// <summary>
    /// Puts an enemy with a pathfinding agent into the scene; the scene's own three also get their script.
    /// </summary>
    public GameObject Enemy(string name, Vector3 at)
    {
        var enemy = Add(name);
        enemy.tag = "Enemy";
        enemy.transform.position = at;
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<StraightPathAgent>();
        _enemies.Add(enemy);
        return enemy;
    }

    /// <summary>
    /// Runs one frame with this input; false once the game has quit.
    /// </summary>
    public bool Frame(float horizontal, float vertical, bool click, bool escape)
    {
        frame++;
        Input.horizontal = horizontal;
        Input.vertical = vertical;
        Input.mouseButton0 = click;
        Input.escapeDown = escape;
        Time.deltaTime = Step;

        foreach (var o in _objects)
        {
            o.SendMessage("Update");
        }
        foreach (var o in _objects)
        {
            o.SendMessage("FixedUpdate");
        }
        // Bodies move only here, after both passes, so a velocity set this frame already moves the
        // body this frame: velocity (3, 0) adds 0.06 to x.
        foreach (var o in _objects)
        {
            var body = o.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                o.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Step;
            }
        }

        // Touching is being under one unit apart in the plane; a destroyed enemy parts at once.
        foreach (var enemy in _enemies)
        {
            var apart = enemy.transform.position - player.transform.position;
            // A destroyed enemy compares equal to null, so it counts as not near and gets its exit
            // messages on the frame it went.
            bool near = enemy != null && new Vector2(apart.x, apart.y).magnitude < 1;
            // HashSet.Add returns false for an enemy already touching, so enter is sent once per
            // contact; Remove likewise sends the exits once.
            if (near && _touching.Add(enemy))
            {
                player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = enemy });
            }
            if (!near && _touching.Remove(enemy))
            {
                player.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = enemy });
                player.SendMessage("OnTriggerExit2D", enemy.GetComponent<Collider2D>());
            }
            if (near)
            {
                player.SendMessage("OnTriggerStay2D", enemy.GetComponent<Collider2D>());
            }
        }
        // This uses the engine-style equality, so destroyed objects drop out and get no more
        // messages, while _enemies keeps them for State.
        _objects.RemoveAll(o => o == null);
        return !Application.quitRequested;
    }

    public string State()
    {
        return $"{frame}: player {At(player)} facing {player.transform.localScale.x}"
            + $" health {health.value}/{health.maxValue} evolution {evolution.value}/{evolution.maxValue}"
            + $" mover {At(mover)} " + string.Join(" ", _enemies.Select(e => e.name + " " + (e == null ? "eaten" : At(e))));
    }

    private static string At(GameObject o)
    {
        // Invariant formatting keeps the point as the decimal mark: (3, -1.5) prints as (3.00,
        // -1.50).
        return System.FormattableString.Invariant($"({o.transform.position.x:F2}, {o.transform.position.y:F2})");
    }

    private GameObject Add(string name)
    {
        var o = new GameObject(name);
        _objects.Add(o);
        return o;
    }

    private static Transform Spot(float x, float y)
    {
        // The spot is not registered through Add, so it gets no messages and never moves, and
        // serves as a fixed mark for a post or waypoint.
        var spot = new GameObject("spot").transform;
        spot.position = new Vector3(x, y, 0);
        return spot;
    }
}
