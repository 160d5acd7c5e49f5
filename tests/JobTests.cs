/*
 * Drives whole scenes through Frame and checks movement, facing, contact damage, eating,
 * evolution, quitting, the mover and the three enemy kinds against fixed frame counts. Counts
 * convert to seconds at Scene.Step, so 50 frames make one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;

// The stand-in's input and time are static, so all tests stay in this one class and never run in parallel.
public class JobTests
{
    /// <summary>
    /// Holds the same input for every frame, never presses Escape, and ignores whether the game is
    /// still running.
    /// </summary>
    private static void Run(Scene scene, int frames, float horizontal = 0, float vertical = 0, bool click = false)
    {
        for (int i = 0; i < frames; i++)
        {
            scene.Frame(horizontal, vertical, click, false);
        }
    }

    /// <summary>
    /// Fifty frames at full right input give x 3, a speed of 3 a second; diagonal input moves 3 on
    /// each axis, so one step covers 3 times root 2 times Step.
    /// </summary>
    [Fact]
    public void PlayerMovesAtRunSpeedClampsAFasterBodyAndFacesItsInput()
    {
        var scene = new Scene();
        var body = scene.player.transform;
        Run(scene, 50, 1);
        Assert.Equal(3, body.position.x, 3);
        Assert.Equal(1, body.localScale.x);

        var before = body.position;
        Run(scene, 1, 1, 1);
        Assert.Equal(3 * MathF.Sqrt(2) * Scene.Step, Vector3.Distance(before, body.position), 4);

        // Faster than 3, so this step only clamps: it keeps going up and right, but faces left.
        before = body.position;
        // The clamped velocity keeps its direction of (3, 3), so x still gains 3 over root 2 times
        // Step while the scale already reads -1; the idle frame after it shows that the facing is
        // kept.
        Run(scene, 1, -1);
        Assert.Equal(3 / MathF.Sqrt(2) * Scene.Step, body.position.x - before.x, 4);
        Assert.Equal(-1, body.localScale.x);
        Run(scene, 1);
        Assert.Equal(-1, body.localScale.x);
    }

    /// <summary>
    /// Player and biter both start at the origin, and one hit leaving 90 shows health starts at
    /// 100: at 45 frames (0.9 s) only the entering ten is gone, and at 55 a full second has passed.
    /// </summary>
    [Fact]
    public void TouchingAnEnemyCostsTenAtOnceThenTenEachFullSecondButNeverBelowZero()
    {
        var scene = new Scene();
        scene.Enemy("biter", new Vector3(0, 0, 0));
        Run(scene, 45);
        Assert.Equal(90, scene.health.value);
        Run(scene, 10);
        Assert.Equal(80, scene.health.value);
        Run(scene, 600);
        Assert.Equal(0, scene.health.value);

        // Of two enemies touching, one leaves: the other still hurts.
        scene = new Scene();
        var leaver = scene.Enemy("leaver", new Vector3(0, 0, 0));
        scene.Enemy("stayer", new Vector3(0, 0, 0));
        Run(scene, 1);
        leaver.transform.position = new Vector3(50, 50, 0);
        // Both enemies entered on the first frame, so 100 less 20 is 80; the stayer's full second
        // then takes ten more.
        Run(scene, 55);
        Assert.Equal(70, scene.health.value);
    }

    [Fact]
    public void EatingHealsUpToMaxAddsAPointAndRemovesTheEnemyOnce()
    {
        var scene = new Scene();
        var food = scene.Enemy("food", new Vector3(0, 0, 0));
        Run(scene, 1);
        // One frame first puts the food in the trigger; three clicked frames still give one point,
        // and health reads 100 although the contact cost ten.
        Run(scene, 3, click: true);
        Assert.True(food == null);
        Assert.Equal(100, scene.health.value);
        Assert.Equal(1, scene.evolution.value);
        Assert.EndsWith("food eaten", scene.State());

        // An enemy that has left the trigger is out of reach.
        var passer = scene.Enemy("passer", new Vector3(0, 0, 0));
        Run(scene, 1);
        passer.transform.position = new Vector3(50, 50, 0);
        // This frame sends the exit messages, so the later clicks find nothing in reach.
        Run(scene, 1);
        Run(scene, 3, click: true);
        Assert.True(passer != null);
        Assert.Equal(1, scene.evolution.value);
    }

    [Fact]
    public void FivePointsRaiseTheSpeedToFourAndTenToFiveWithPointsCappedAtTen()
    {
        var scene = new Scene();
        // Eleven foods are one more than the cap of ten; the single right-moving frame after each
        // batch of clicks measures the speed, where 4 times Step is 0.08.
        for (int i = 0; i < 11; i++)
        {
            scene.Enemy("food", new Vector3(0, 0, 0));
        }
        Run(scene, 6, click: true);
        float x = scene.player.transform.position.x;
        Run(scene, 1, 1);
        Assert.Equal(4 * Scene.Step, scene.player.transform.position.x - x, 4);

        Run(scene, 6, click: true);
        x = scene.player.transform.position.x;
        Run(scene, 1, 1);
        Assert.Equal(5 * Scene.Step, scene.player.transform.position.x - x, 4);
        Assert.Equal(10, scene.evolution.value);
    }

    [Fact]
    public void EscapeQuitsTheGame()
    {
        var scene = new Scene();
        Assert.True(scene.Frame(0, 0, false, false));
        Assert.False(scene.Frame(0, 0, false, true));
    }

    [Fact]
    public void SimpleMovementSetsTheVelocityWithNoClamp()
    {
        var scene = new Scene();
        // Diagonal input gives 2.5 on each axis, a speed of about 3.54 that stays unclamped.
        Run(scene, 50, 1, 1);
        Assert.Equal(2.5, scene.mover.transform.position.x, 3);
        Assert.Equal(2.5, scene.mover.transform.position.y, 3);
    }

    [Fact]
    public void GuardStaysAtItsSpotUntilThePlayerComesWithinFive()
    {
        var scene = new Scene();
        Run(scene, 100);
        Assert.Equal(8, scene.guard.transform.position.x);
        // Alone for 100 frames the player stays at the origin, eight from the guard; 52 frames at
        // 0.06 bring x to about 3.12, just inside five.
        Run(scene, 52, 1);
        Run(scene, 50);
        Assert.InRange(scene.guard.transform.position.x, 5, 6.5);
    }

    [Fact]
    public void PatrolVisitsItsWaypointsInOrderAndChasesWithinTen()
    {
        var scene = new Scene();
        var waypoints = scene.patrol.GetComponent<Patrol>().patrolWaypoints;
        var visited = new List<int>();
        for (int i = 0; i < 400; i++)
        {
            Run(scene, 1);
            // Logs a waypoint when the patrol comes within 0.2 of it and it differs from the last
            // one logged, so staying at a spot counts once.
            int at = Array.FindIndex(waypoints, w => Vector3.Distance(w.position, scene.patrol.transform.position) < 0.2f);
            if (at >= 0 && (visited.Count == 0 || visited[^1] != at))
            {
                visited.Add(at);
            }
        }
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, visited.Take(5));

        // 240 frames up put the player near y 14.4, within ten of the route, and the range 12 to
        // 16 then expects the patrol near the player.
        Run(scene, 240, 0, 1);
        Run(scene, 400);
        Assert.InRange(scene.patrol.transform.position.y, 12, 16);
    }

    [Fact]
    public void WanderHeadsForRandomPointsWithinTwentyInItsPlane()
    {
        var scene = new Scene();
        var agent = scene.wander.GetComponent<IAstarAI>();
        var start = agent.position;
        var last = agent.destination;
        int targets = 0;
        bool upOrDown = false;
        for (int i = 0; i < 1000; i++)
        {
            Run(scene, 1);
            // A changed destination marks a new target, and its offset from where the enemy stands
            // after this frame must be at most 20 and flat in z.
            if (Vector3.Distance(agent.destination, last) > 0)
            {
                var offset = agent.destination - agent.position;
                Assert.True(offset.magnitude <= 20 && offset.z == 0);
                upOrDown |= offset.y != 0;
                last = agent.destination;
                targets++;
            }
        }
        Assert.True(targets > 1 && upOrDown);
        Assert.NotEqual(start.x, agent.position.x);
    }
}
