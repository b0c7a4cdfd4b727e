/*
 * Exercises the three pursuers (Peach, the toads and the ghost) through a test host that steps
 * frames, checking how each hears, sees, patrols, chases, loses and catches Mario. Most tests
 * build the castle through Spawned, which fixes the pursuer's animator state and facing, so every
 * distance and direction is measured from a known pose. Behind then places Mario straight behind
 * that pose with exactly one gait flag set, so only hearing can detect him. The ghost tests load a
 * small scene of their own instead. Assertions read static GameManager state, the Heard sound log
 * and the host's scene name, so each step relies on the frames run before it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PursuerTests : GameTest
{
    // Takes the lantern and returns the pursuer it spawned, held still, facing +z.
    static T Spawned<T>(int difficulty, string lookAround) where T : Component
    {
        Castle(difficulty);
        Press(KeyCode.E);
        Host.Run();
        T pursuer = The<T>();
        Host.SetState(pursuer.GetComponent<Animator>(), lookAround);
        // Identity rotation makes forward +z, so the -z offset in Behind is directly behind the
        // pursuer.
        pursuer.transform.rotation = Quaternion.identity;
        return pursuer;
    }

    // Puts Mario that far behind the pursuer with only the given gait flag set.
    static void Behind(Component pursuer, float distance, Action gait)
    {
        GameManager.canMove = false; // the test sets the gait flags itself
        // Clearing all three flags before gait() leaves exactly one set, so each call tests a
        // single gait.
        GameManager.isRunning = GameManager.isWalking = GameManager.isCrouching = false;
        gait();
        // For example, distance 15 puts Mario 15 units along -z from the pursuer.
        Mario.transform.position = pursuer.transform.position + new Vector3(0, 0, -distance);
        Host.Run();
    }

    [Fact]
    public void PeachChasesOnSightAtHerDifficultySpeedAndCatches()
    {
        PeachBehavior peach = Spawned<PeachBehavior>(3, "");
        Put(peach, 0, 0, 15);
        // Seeding the destination with PlayerLastPos lets the test see it switch to PeachTarget
        // once she sees him.
        GameManager.peachDestination = Find("PlayerLastPos").transform;
        Host.Run(3);
        Assert.True(peach.chasesPlayer && peach.seesPlayer);
        Assert.Contains("sound: PeachFoundPlayer", Heard);
        // At difficulty 3 her chase speed is 14, twice the patrol speed of 7 asserted in
        // PeachPatrolsPeachGoals.
        Assert.Equal(14, peach.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(Find("PeachTarget").transform, GameManager.peachDestination);
        // 120 more frames are enough for her to reach Mario and load GameOver.
        Host.Run(120);
        Assert.Equal("GameOver", Host.sceneName);
    }

    [Fact]
    public void PeachHearsByGaitAndIsDeafAtLowDifficulty()
    {
        PeachBehavior peach = Spawned<PeachBehavior>(3, "PeachLookAroundAnimation");
        // Resets her destination to RoomGoal, and reports a hearing only if it became
        // PlayerLastPos.
        bool Hears(float distance, Action gait)
        {
            GameManager.peachDestination = Find("RoomGoal").transform;
            Behind(peach, distance, gait);
            return GameManager.peachDestination == Find("PlayerLastPos").transform;
        }
        // The pairs bracket each gait's range: running is heard at 35, walking at 15 but not at
        // 25, crouching at 4 but not at 6.
        Assert.True(Hears(35, () => GameManager.isRunning = true));
        Assert.False(Hears(25, () => GameManager.isWalking = true));
        Assert.True(Hears(15, () => GameManager.isWalking = true));
        Assert.False(Hears(6, () => GameManager.isCrouching = true));
        Assert.True(Hears(4, () => GameManager.isCrouching = true));
        // Mario stayed behind her throughout, so every detection above came from hearing.
        Assert.False(peach.seesPlayer);
        GameManager.difficultySelected = 1;
        // At difficulty 1 even running at 4 units goes unheard.
        Assert.False(Hears(4, () => GameManager.isRunning = true));
    }

    [Fact]
    public void PeachPatrolsPeachGoals()
    {
        PeachBehavior peach = Spawned<PeachBehavior>(3, "");
        // At z -100 Mario is far from her, so she picks a PeachGoal and patrols.
        Mario.transform.position = new Vector3(0, 1, -100);
        Put(peach, 10, 0, 10);
        Host.Run();
        Assert.NotNull(GameManager.peachDestination.GetComponent<PeachGoal>());
        Assert.Equal(7, peach.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void AnUnseenHideLosesPeachAtTheRoomGoalASeenOneDoesNot()
    {
        PeachBehavior peach = Spawned<PeachBehavior>(3, "");
        // Reaching 20 and pressing E puts Mario in hiding, as the toad test confirms through
        // isHiding.
        Reach(20);
        Press(KeyCode.E);
        peach.chasesPlayer = true;
        Put(peach, 10, 0, 10);
        peach.transform.rotation = Quaternion.identity;
        Host.Run();
        // Forced to chase while facing +z at (10,0,10), she drops the chase and plays
        // PeachPlayerLost.
        Assert.False(peach.chasesPlayer);
        Assert.Contains("sound: PeachPlayerLost", Heard);
        peach.chasesPlayer = true;
        Put(peach, 20, 0, 8);
        // Turned to face -z from (20,0,8), she keeps chasing, so the outcome turns on her facing
        // and position.
        peach.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        Host.Run();
        Assert.True(peach.chasesPlayer);
        Assert.Equal(3, peach.GetComponent<SphereCollider>().radius);
        Assert.Equal(Find("PeachTarget").transform, GameManager.peachDestination);
    }

    [Fact]
    public void AToadThatCatchesTheHiddenPlayerClingsAndPullsHimOut()
    {
        ToadBehavior toad = Spawned<ToadBehavior>(2, "ToadSpawnAnimation");
        Reach(20);
        Press(KeyCode.E);
        Assert.True(GameManager.isHiding);
        // At (20,0,0) the toad reaches the hidden Mario.
        Put(toad, 20, 0, 0);
        Host.Run();
        // The toad is destroyed and a ToadAttack clone now hangs under ToadAttackPos, while Mario
        // leaves hiding and can move.
        Assert.Null(The<ToadBehavior>());
        Assert.Equal("ToadAttack(Clone)", Find("ToadAttackPos").transform.GetChild(0).name);
        Assert.True(!GameManager.isHiding && GameManager.canMove);
    }

    [Fact]
    public void ToadsPatrolToadGoalsHearAtAnyDifficultyChaseAndCling()
    {
        ToadBehavior toad = Spawned<ToadBehavior>(2, "ToadLookAroundAnimation");
        NavMeshAgent agent = toad.GetComponent<NavMeshAgent>();
        // Straight after spawning, the agent heads for one of the ToadGoal positions.
        Assert.Contains(agent.destination, UnityEngine.Object.FindObjectsOfType<ToadGoal>().Select(g => g.transform.position));
        GameManager.difficultySelected = 0;
        // Unlike Peach at difficulty 1, the toad hears a crouch 3 units away at difficulty 0.
        Behind(toad, 3, () => GameManager.isCrouching = true);
        Host.Run();
        Assert.Equal(Find("PlayerLastPos").transform.position, agent.destination);
        Assert.Contains("sound: ToadScreamer", Heard);
        GameManager.difficultySelected = 2;
        GameManager.canMove = true; // the camera follows Mario, well away from the origin
        // 10 units along +z is in front of the toad's +z facing, so it sees him.
        Mario.transform.position = toad.transform.position + new Vector3(0, 1, 10);
        Host.Run(2);
        Assert.True(toad.chasesPlayer);
        Assert.Equal(10, agent.speed);
        // While chasing, its destination tracks Mario to within 2 units, at speed 10.
        Assert.True(Vector3.Distance(Mario.transform.position, agent.destination) < 2);
        Host.Run(60);
        Assert.Equal("ToadAttack(Clone)", Find("ToadAttackPos").transform.GetChild(0).name);
    }

    /// <summary>
    /// Places a freshly spawned toad at the origin and, two frames later, returns the ToadAttack
    /// that replaced it.
    /// </summary>
    static ToadAttack Clinging()
    {
        ToadBehavior toad = Spawned<ToadBehavior>(2, "ToadSpawnAnimation");
        Put(toad, 0, 0, 0);
        Host.Run(2);
        return The<ToadAttack>();
    }

    [Fact]
    public void PressingEThrowsAClingingToadWhichExplodesAndRespawns()
    {
        ToadAttack attack = Clinging();
        MarioActions actions = Mario.GetComponent<MarioActions>();
        // While a toad clings, running is off, the attack button is on and isAttacked is set.
        Assert.True(!actions.canRun && actions.toadAttackButton.enabled && GameManager.isAttacked);
        // Four presses before a single frame complete the throw; TheThrowDrainsBetweenSlowPresses
        // shows spaced presses do not.
        for (int i = 0; i < 4; i++)
            Press(KeyCode.E);
        Host.Run();
        // A thrown toad is unparented from Mario.
        Assert.Null(attack.transform.parent);
        Assert.True(actions.canRun && !actions.toadAttackButton.enabled && !GameManager.isAttacked);
        Host.Run(50);
        // Destroyed Unity objects compare false, so this checks the attack has exploded and gone.
        Assert.False(attack);
        Assert.NotNull(Find("Explosion(Clone)"));
        // A new toad respawns within 1 unit of some ToadGoal.
        Vector3 respawn = The<ToadBehavior>().transform.position;
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ToadGoal>(), g => Vector3.Distance(g.transform.position, respawn) < 1);
    }

    [Fact]
    public void TheThrowDrainsBetweenSlowPresses()
    {
        ToadAttack attack = Clinging();
        for (int i = 0; i < 6; i++)
        {
            Press(KeyCode.E);
            // Twenty frames between presses let the throw drain, so after six presses the toad
            // still clings.
            Host.Run(20);
        }
        Assert.NotNull(attack.transform.parent);
    }

    // The ghost is not placed in the Castle: the fewest objects it needs.
    static GhostBehavior Ghost()
    {
        Host.Register("Ghost", () =>
        {
            GameObject mario = new GameObject("Mario") { tag = "Player" };
            mario.AddComponent<SphereCollider>();
            mario.transform.position = new Vector3(0, 1, 0);
            GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            // The camera rides on Mario, so it moves when the tests move him.
            camera.transform.SetParent(mario.transform, false);
            // The ground sits on GroundLayer, matching the groundLayer mask set below, so the
            // checker's rays hit it.
            GameObject ground = new GameObject("Ground") { layer = Scenes.GroundLayer };
            ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            ground.transform.position = new Vector3(0, -0.5f, 0);
            // Heard marks a point 20 units behind Mario that serves as peachDestination.
            new GameObject("Heard").transform.position = new Vector3(0, 1, -20);
            // The only PeachGoal sits far off at (50,1,50).
            new GameObject("Goal").AddComponent<PeachGoal>().transform.position = new Vector3(50, 1, 50);
            GameObject ghost = new GameObject("Ghost");
            ghost.transform.position = new Vector3(0, 1, 10);
            ghost.AddComponent<NavMeshAgent>();
            ghost.AddComponent<Animator>();
            ghost.AddComponent<SphereCollider>().isTrigger = true;
            GhostBehavior g = ghost.AddComponent<GhostBehavior>();
            GameObject checker = new GameObject("GroundChecker");
            checker.AddComponent<Renderer>();
            checker.transform.SetParent(ghost.transform, false);
            checker.transform.localRotation = Quaternion.Euler(90, 0, 0);
            g.groundChecker = checker.transform;
            g.rayStart = new[] { ghost.transform };
            g.groundLayer = 1 << Scenes.GroundLayer;
            g.source = ghost.AddComponent<AudioSource>();
            // Clip names match the sound log entries the tests look for, such as "sound:
            // GhostSaw".
            g.clips = new[] { new AudioClip { name = "GhostGaveUp" }, new AudioClip { name = "GhostNear" }, new AudioClip { name = "GhostSaw" } };
        });
        Host.Load("Ghost");
        GameManager.mario = Mario;
        GameManager.isHiding = false;
        GameManager.peachDestination = Find("Heard").transform;
        Host.Run();
        return The<GhostBehavior>();
    }

    [Fact]
    public void TheGhostGoesToAHeardPlaceChasesOnSightGivesUpAndCatches()
    {
        GhostBehavior ghost = Ghost();
        Assert.True(ghost.GetComponentInChildren<Renderer>().enabled);
        // After the first frame the ghost is heading for the Heard point.
        Assert.Equal(Find("Heard").transform.position, ghost.peachGhost.destination);
        // One more frame and it sees Mario, 10 units away, and plays GhostSaw.
        Host.Run();
        Assert.True(ghost.isChasing);
        Assert.Contains("sound: GhostSaw", Heard);
        Host.Run();
        Assert.Equal(8, ghost.peachGhost.speed);
        GameManager.isHiding = true;
        Mario.transform.position = new Vector3(40, 1, 10);
        // Hiding 40 units along +x from its start ends the chase and halves the speed from 8 to 4.
        Host.Run();
        Assert.False(ghost.isChasing);
        Assert.Equal(4, ghost.peachGhost.speed);
        GameManager.isHiding = false;
        ghost.isChasing = true;
        // With Mario in the open and the chase forced, 600 frames are enough for it to catch him.
        Host.Run(600);
        Assert.Equal("GameOver", Host.sceneName);
    }

    [Fact]
    public void TheGhostKeepsChasingAPlayerWhoHidesNear()
    {
        GhostBehavior ghost = Ghost();
        ghost.isChasing = true;
        GameManager.isHiding = true;
        // Hiding at z 35, 25 units from the ghost's start and nearer than the 40 that ended the
        // chase above, does not stop it.
        Mario.transform.position = new Vector3(0, 1, 35);
        Host.Run();
        Assert.True(ghost.isChasing);
    }
}
