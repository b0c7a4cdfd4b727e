/*
 * Drives the Castle and GameOver scenes frame by frame through Host and checks the game against
 * GameManager's static fields, animator flags, object names and the sound lines captured by
 * GameTest. Most tests load with Castle(difficulty), then place Mario with Reach along x and press
 * E. The tests treat x = 4 as the key, 8 as the item, 12 as the KeyDoor, 16 as the StarDoor, 20 as
 * the chest, 24 and 28 as area triggers and 40 as the end of the game. GameManager's fields are
 * static and outlive a scene, so tests set or assert them right after their own load.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class CastleTests : GameTest
{
    [Fact]
    public void GameManagerReadsTheSavedSettingsAndResetsTheCounters()
    {
        // Saved before the load so the scene reads them at start; KeySelected 1 makes LeftControl
        // run and LeftShift sneak, and PostProcessEnabled 1 removes the PostProcess object.
        PlayerPrefs.SetFloat("MouseSpeed", 200);
        PlayerPrefs.SetFloat("Volume", 0.5f);
        PlayerPrefs.SetInt("KeySelected", 1);
        PlayerPrefs.SetInt("PostProcessEnabled", 1);
        // Nonzero before the load, so the last assert proves a new game puts it back to 0.
        GameManager.keysTaken = 5;
        Castle(2);
        Assert.Equal((200f, 0.5f), (GameManager.mouseSensitivity, AudioListener.volume));
        Assert.Equal((KeyCode.LeftControl, KeyCode.LeftShift), (GameManager.runKey, GameManager.sneakKey));
        Assert.Null(Find("PostProcess"));
        // Difficulty 2 comes with a fovDistance of 35, while the default 3 in the next test comes
        // with 40.
        Assert.Equal((2, 35f, 0), (GameManager.difficultySelected, GameManager.fovDistance, GameManager.keysTaken));
    }

    [Fact]
    public void DifficultyIsThreeWhenNoneIsSaved()
    {
        // Loads without Castle(), so no DifficultySelected is saved; GameTest's constructor has
        // already cleared PlayerPrefs.
        Host.Load("Castle");
        Host.Run();
        Assert.Equal((3, 40f), (GameManager.difficultySelected, GameManager.fovDistance));
    }

    [Fact]
    public void AGameBegunAfterACatchInAChestLetsThePlayerMove()
    {
        // Hides in the chest, then loads a fresh castle, checking that the static canMove and
        // isHiding flags do not carry over.
        Castle(0);
        Reach(20);
        Press(KeyCode.E);
        Castle(0);
        Assert.True(GameManager.canMove && !GameManager.isHiding);
    }

    [Fact]
    public void MarioWalksRunsSneaksAndJumpsAndTheLanternFollows()
    {
        Castle(0);
        Animator lantern = Find("HeldLantern").GetComponent<Animator>();
        // Holds the optional modifier and W for 30 frames and returns the distance gained along z;
        // the keys stay held, which is why the caller releases them between gaits.
        float Gait(KeyCode? key)
        {
            if (key.HasValue)
                Host.Hold(key.Value);
            Host.Hold(KeyCode.W);
            float z = Mario.transform.position.z;
            Host.Run(30);
            return Mario.transform.position.z - z;
        }
        float walk = Gait(null);
        Assert.True(GameManager.isMoving && GameManager.isWalking && lantern.GetBool("isWalking"));
        float run = Gait(KeyCode.LeftShift);
        Assert.True(GameManager.isRunning && !GameManager.isWalking && lantern.GetBool("isRunning"));
        Host.Release(KeyCode.LeftShift);
        float sneak = Gait(KeyCode.LeftControl);
        Assert.True(GameManager.isCrouching && !GameManager.isWalking && lantern.GetBool("isSneaking"));
        // Running must cover more than 1.5 times the walking distance, and sneaking less than 0.75
        // times it while still moving.
        Assert.True(run > 1.5f * walk && sneak < 0.75f * walk && sneak > 0);
        Host.Release(KeyCode.LeftControl);
        Host.Release(KeyCode.W);
        Press(KeyCode.Space);
        Host.Run(10);
        // Mario rests at y = 1, so 10 frames into the jump he must be over 0.3 above it; 60 more
        // frames must land him exactly on 1.
        Assert.True(Mario.transform.position.y > 1.3f && !GameManager.isGrounded);
        Host.Run(60);
        Assert.True(Mario.transform.position.y == 1 && GameManager.isGrounded && !GameManager.isMoving);
    }

    [Fact]
    public void MouseTurnsTheViewAndTheWayMarioWalks()
    {
        Castle(0);
        Host.Look(13.5f, 0); // 13.5 x 400 / 60 = 90 degrees
        Host.Run();
        Assert.Equal(90, Camera.main.transform.eulerAngles.y, 2);
        Host.Hold(KeyCode.W);
        Host.Run(30);
        // With the view turned 90 degrees, W carries Mario along +x and leaves z near 0.
        Assert.True(Mario.transform.position.x > 2 && System.Math.Abs(Mario.transform.position.z) < 0.01f);
        Assert.Equal(Find("CameraFollowPoint").transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void LookingUpAndDownStopsShortOfStraight()
    {
        Castle(0);
        // The pitch stops at eulerAngles.x 275, which is -85 degrees wrapped into 0..360, five
        // short of vertical.
        Host.Look(0, 100);
        Host.Run();
        Assert.Equal(275, Camera.main.transform.eulerAngles.x, 2);
    }

    [Fact]
    public void NoRunningWhileCanRunIsOff()
    {
        Castle(0);
        // Switched off after the load, so holding shift below can only walk.
        Mario.GetComponent<MarioActions>().canRun = false;
        Host.Hold(KeyCode.W);
        Host.Hold(KeyCode.LeftShift);
        Host.Run(5);
        Assert.True(GameManager.isWalking && !GameManager.isRunning);
    }

    [Fact]
    public void AlignToGroundTiltsTowardTheGround()
    {
        Castle(0);
        // A ground tilted 20 degrees about z should, after 120 frames, lean the model between 5
        // and 20 degrees.
        Find("Ground").transform.rotation = Quaternion.Euler(0, 0, 20);
        Host.Run(120);
        Assert.InRange(Vector3.Angle(Find("MarioModel").transform.up, Vector3.up), 5, 20);
    }

    [Fact]
    public void TakingTheLanternStartsTheGame()
    {
        Castle(3);
        // E at the spawn point takes the lantern, which starts the game.
        Press(KeyCode.E);
        Host.Run();
        Assert.True(GameManager.gameStarted);
        Assert.Null(Find("Lantern"));
        Assert.Single(Object.FindObjectsOfType<PeachBehavior>());
        // Difficulty 3 gives exactly two toads, with avoidance priorities 50 then 49 in
        // GameManager.toads order.
        Assert.Equal(new[] { 50, 49 }, GameManager.toads.Select(t => t.GetComponent<NavMeshAgent>().avoidancePriority));
        Assert.Equal("NightSky", RenderSettings.skybox.name);
        Assert.NotNull(Find("Board1"));
        Assert.Null(Find("Board2"));
        Assert.False(Find("CastleMusic").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("HeldLantern").GetComponent<Animator>().GetBool("lanternStart"));
        Light light = Find("LanternLight").GetComponent<Light>();
        // The lantern flickers: over ten single frames its intensity takes more than five distinct
        // values.
        Assert.True(Enumerable.Range(0, 10).Select(i => { Host.Run(); return light.intensity; }).Distinct().Count() > 5);
    }

    [Fact]
    public void NoPursuerAtDifficultyZero()
    {
        Castle(0);
        Press(KeyCode.E);
        Host.Run();
        Assert.True(GameManager.gameStarted);
        Assert.Null(The<PeachBehavior>());
        Assert.Empty(GameManager.toads);
    }

    [Fact]
    public void KeysAndItemsCountShowTheKeyAndSendPeach()
    {
        Castle(3);
        Press(KeyCode.E);
        // Taking the key counts it, shows a key under KeySpawner and sends Peach searching toward
        // RoomGoal.
        Reach(4);
        Press(KeyCode.E);
        Assert.Equal(1, GameManager.keysTaken);
        Assert.Equal(1, Find("KeySpawner").transform.childCount);
        Assert.True(The<PeachBehavior>().isSearching);
        Assert.Equal("RoomGoal", GameManager.peachDestination.name);
        Reach(8);
        Press(KeyCode.E);
        Assert.Equal(1, GameManager.itemsTaken);
        Assert.Contains("sound: StarDoorUnlocked", Heard);
    }

    [Fact]
    public void DoorsOpenWithTheirKeyShowTheirTextOtherwiseAndClose()
    {
        Castle(0);
        Animator door = Find("KeyDoor").GetComponent<Animator>();
        TextMeshProUGUI text = Find("InteractText").GetComponent<TextMeshProUGUI>();
        // Without the key the KeyDoor stays locked, plays its locked sound and shows its message,
        // which is gone 150 frames later.
        Reach(12);
        Press(KeyCode.E);
        Assert.Contains("sound: KeyDoorLocked", Heard);
        Assert.True(door.GetBool("isLocked"));
        Assert.True(text.enabled);
        Assert.Equal("The door is locked. You need a key.", text.text);
        Host.Run(150);
        Assert.False(text.enabled);
        // With the key the door opens and the shown key under KeySpawner is used up; at x = 23 its
        // isOpening flag clears.
        Reach(4);
        Press(KeyCode.E);
        Reach(12);
        Press(KeyCode.E);
        Assert.True(door.GetBool("isOpening"));
        Assert.Contains("sound: KeyDoorOpen", Heard);
        Assert.Equal(0, Find("KeySpawner").transform.childCount);
        Reach(23);
        Assert.False(door.GetBool("isOpening"));
    }

    [Fact]
    public void TheShownKeyStaysForADoorOfAnotherNumber()
    {
        Castle(0);
        // Key, item, then StarDoor: the door opens while the shown key stays under KeySpawner.
        foreach (float x in new[] { 4f, 8f, 16f })
        {
            Reach(x);
            Press(KeyCode.E);
        }
        Assert.True(Find("StarDoor").GetComponent<Animator>().GetBool("isOpening"));
        Assert.Equal(1, Find("KeySpawner").transform.childCount);
    }

    [Fact]
    public void DoorsOpenForANearToadButTheKeyDoorNever()
    {
        Castle(2);
        Press(KeyCode.E);
        ToadBehavior toad = The<ToadBehavior>();
        // Forces the toad into its spawn state and marks an item taken; Mario goes to x = 40, away
        // from both doors, so only the toad can open them.
        Host.SetState(toad.GetComponent<Animator>(), "ToadSpawnAnimation");
        GameManager.itemsTaken = 1;
        Reach(40);
        // Beside the KeyDoor the toad opens nothing; beside the StarDoor it opens it, and 10 units
        // further along z lets it close.
        Put(toad, 12, 0, 4);
        Host.Run();
        Assert.False(Find("KeyDoor").GetComponent<Animator>().GetBool("isOpening"));
        Put(toad, 16, 0, 4);
        Host.Run();
        Assert.True(Find("StarDoor").GetComponent<Animator>().GetBool("isOpening"));
        Put(toad, 16, 0, 14);
        Host.Run();
        Assert.False(Find("StarDoor").GetComponent<Animator>().GetBool("isOpening"));
    }

    [Fact]
    public void AChestHidesThePlayerAndEAgainBringsHimOut()
    {
        Castle(0);
        Reach(20);
        Press(KeyCode.E);
        Host.Run(60);
        Transform camera = Camera.main.transform;
        Assert.True(GameManager.isHiding && !GameManager.canMove);
        Assert.Equal("HidingSpot", camera.parent.name);
        Assert.True(camera.localPosition.magnitude < 0.01f);
        Assert.True(Find("Chest").GetComponent<Animator>().GetBool("isOpening"));
        Vector3 at = Mario.transform.position;
        Quaternion view = camera.rotation;
        // While hidden, W and mouse movement for 30 frames must change neither Mario's position
        // nor the camera's rotation.
        Host.Hold(KeyCode.W);
        Host.Look(5, 5);
        Host.Run(30);
        Host.Release(KeyCode.W);
        Assert.Equal((at, view), (Mario.transform.position, camera.rotation));
        // E again leaves the chest: control returns, the camera is unparented and the chest
        // closes.
        Press(KeyCode.E);
        Assert.True(!GameManager.isHiding && GameManager.canMove);
        Assert.Null(camera.parent);
        Assert.False(Find("Chest").GetComponent<Animator>().GetBool("isOpening"));
    }

    [Fact]
    public void EscapePausesAndTheResumeButtonResumes()
    {
        Castle(0);
        Press(KeyCode.Escape);
        // Pausing stops time and audio, turns on Physics.autoSyncTransforms and frees the cursor;
        // with time stopped, W moves nothing.
        Assert.True(Time.timeScale == 0 && AudioListener.pause && Physics.autoSyncTransforms);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Contains("sound: PauseSound", Heard);
        Vector3 at = Mario.transform.position;
        Host.Hold(KeyCode.W);
        Host.Run(10);
        Host.Release(KeyCode.W);
        Assert.Equal(at, Mario.transform.position);
        // Resume undoes every pause setting; pausing again and choosing BackToMenu loads MainMenu.
        Host.Click(Find("Resume"));
        Assert.True(Time.timeScale == 1 && !AudioListener.pause && !Mario.GetComponent<MarioActions>().isMenuOpen);
        Assert.Null(Find("PauseMenu"));
        Press(KeyCode.Escape);
        Host.Click(Find("BackToMenu"));
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void EndGameJumpscaresAndLoadsItsSceneAfterAMoment()
    {
        Castle(0);
        Reach(40);
        Assert.Contains("sound: PeachScream", Heard);
        Assert.NotNull(Find("PeachJumpscare(Clone)"));
        // Counts frames until GameOver is loaded, stopping at 60; the load must come on frame 18
        // to 21.
        int frames = 1;
        for (; Host.sceneName != "GameOver" && frames < 60; frames++)
            Host.Run();
        Assert.InRange(frames, 18, 21);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void GameOverScreamsFadesInAndReturnsToTheMenu()
    {
        Host.Load("GameOver");
        Host.Run();
        Assert.Contains("sound: PeachJumpscare", Heard);
        Assert.Contains("sound: MarioScream", Heard);
        Material screen = Find("GameOverScreen").GetComponent<Image>().material;
        // The screen stays fully transparent for the first 329 frames, passes half opacity within
        // 30 more and returns to MainMenu within 70 after that.
        Host.Run(328);
        Assert.Equal(0, screen.color.a);
        Host.Run(30);
        Assert.True(screen.color.a > 0.5f);
        Host.Run(70);
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void IceOverlayFadesInAndTheCameraShakesNearAToad()
    {
        Castle(2);
        Assert.Equal(0, Find("IceOverlay").GetComponent<Image>().color.a);
        Press(KeyCode.E);
        ToadBehavior toad = The<ToadBehavior>();
        Host.SetState(toad.GetComponent<Animator>(), "ToadSpawnAnimation");
        // Hiding at x = 20 keeps Mario at (20, 1, 0) and the camera fixed, so only the shake can
        // move it.
        Reach(20);
        Press(KeyCode.E); // hidden, the camera stays where it is put
        Host.Run(60);
        Vector3 before = Camera.main.transform.position;
        // The toad is 12 units away along z; by the relation in the comment below, alpha = (30 -
        // 12) / 25 = 0.72, inside the asserted range.
        Put(toad, 20, 1, 12);
        Host.Run();
        float alpha = Find("IceOverlay").GetComponent<Image>().color.a;
        Assert.InRange(alpha, 0.7f, 0.74f);
        // Moved by the random offset (at most 1 an axis) scaled by (30 - closest) / 150 = alpha / 6.
        Assert.InRange(Vector3.Distance(Camera.main.transform.position, before), 0.001f, System.MathF.Sqrt(3) * alpha / 6);
    }

    [Fact]
    public void AreaTriggersLoadAndUnloadRooms()
    {
        Castle(0);
        // EastWing loads at the trigger at x = 24, next to WestWing, and the one at x = 28 unloads
        // WestWing.
        Assert.Null(Find("EastWing"));
        Reach(24);
        Assert.NotNull(Find("EastWing"));
        Assert.NotNull(Find("WestWing"));
        Reach(28);
        Assert.Null(Find("WestWing"));
    }

    [Fact]
    public void HelpersRemoveHideAndAlign()
    {
        Castle(0);
        Assert.False(Find("SpawnMarker").GetComponent<Renderer>().enabled);
        Vector3 key = Find("CollectedKeyPos").transform.position, arm = Find("MarioArmPos").transform.position;
        Assert.Equal(new Vector3(8, 4, 5), key);
        Assert.Equal(new Vector3(6, -3, 5), arm);
        // E at the start spawns item particles, which are gone 63 frames later.
        Press(KeyCode.E);
        Assert.NotNull(Find("ItemParticles(Clone)"));
        Host.Run(63);
        Assert.Null(Find("ItemParticles(Clone)"));
    }

    [Fact]
    public void AudioManagerPlaysOnlyTheNamedSound()
    {
        Castle(0);
        AudioManager audio = The<AudioManager>();
        // Playing one name must leave only that sound's source playing and print its line.
        audio.Play("PauseSound");
        Assert.Equal(new[] { "PauseSound" }, audio.sounds.Where(s => s.source.isPlaying).Select(s => s.name));
        Assert.Contains("sound: PauseSound", Heard);
    }
}
