/*
 * Builds each scene in code when Host loads it: Register maps three scene names to builder
 * methods, and each builder creates GameObjects, sizes their colliders, adds the game's components
 * and fills their fields, either directly or through Set, which takes a field name and a value and
 * returns the component so calls chain. Prefabs are made with Host.Prefab and handed to the
 * components that spawn them. The static hand textures are the only state shared between builders,
 * and MainMenu and Castle recreate them before making any button. Within a builder, a helper's
 * captured objects must exist before the helper is first called.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the three scenes from the game's components, wired as the
/// Inspector would wire them. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Masks below are built as 1 &lt;&lt; layer: ground gives 256 for AlignToGround, player gives
    /// 512 for the eyes' target and wall gives 1024 for what blocks their sight.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, WallLayer = 10;

    /// <summary>
    /// Only stores builders by name; the names must match those passed to Host.Load,
    /// LoadSceneButton's sceneName and EndGame's sceneName.
    /// </summary>
    public static void Register()
    {
        Host.Register("MainMenu", MainMenu);
        Host.Register("Castle", Castle);
        Host.Register("GameOver", GameOver);
    }

    /// <summary>
    /// worldPositionStays is false, so x, y, z are local to the parent, and world coordinates when
    /// there is none.
    /// </summary>
    static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static BoxCollider Box(GameObject g, float x, float y, float z, bool isTrigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// One AudioSource per name, in argument order, so the returned array lines up with the names;
    /// each clip is empty apart from its name.
    /// </summary>
    static AudioSource[] Sources(GameObject g, params string[] clips) => clips.Select(c =>
    {
        AudioSource s = g.AddComponent<AudioSource>();
        s.clip = new AudioClip { name = c };
        return s;
    }).ToArray();

    static void Audio(params string[] names)
    {
        // Only MenuTheme loops, and every sound keeps the default volume of 1.
        Obj("AudioManager", 0, 0, 0).AddComponent<AudioManager>().sounds = names
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, loop = n == "MenuTheme" }).ToArray();
    }

    static Renderer Look(GameObject g)
    {
        Renderer r = g.AddComponent<Renderer>();
        // Each call makes its own Material, so changing one object's material leaves the others
        // alone.
        r.material = new Material();
        return r;
    }

    // A clickable object: its first child is the mesh, and the mesh's first child the icon.
    static GameObject Button(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject button = Obj(name, x, y, z, parent);
        // The collider sits on the root, which is the object callers add the button component to.
        Box(button, 1, 0.5f, 0.2f);
        GameObject mesh = Obj(name + "Mesh", 0, 0, 0, button.transform);
        Look(mesh);
        // The icon is 0.1 nearer than the mesh to a camera on negative z, such as the menu camera
        // at z = -10.
        Look(Obj(name + "Icon", 0, 0, -0.1f, mesh.transform));
        return button;
    }

    static GameObject HoverButton(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject button = Button(name, x, y, z, parent);
        ButtonBehavior b = button.AddComponent<ButtonBehavior>();
        b.pressForce = 0.2f;
        // Reads the static textures, so the builder must set them before its first button.
        b.openedHand = openedHand;
        b.closedHand = closedHand;
        return button;
    }

    static GameObject Effect(string name, float destroyTime)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystem>();
        // DestroyObject gets destroyTime; the result of Host.Prefab is returned so callers hold
        // the prefab.
        effect.AddComponent<DestroyObject>().Set("destroyTime", destroyTime);
        return Host.Prefab(effect);
    }

    /// <summary>
    /// Shared by every button of the scene being built; each builder makes a new pair.
    /// </summary>
    static Texture2D openedHand, closedHand;

    static void MainMenu()
    {
        openedHand = new Texture2D(32, 32) { name = "OpenedHand" };
        closedHand = new Texture2D(32, 32) { name = "ClosedHand" };
        Audio("MenuTheme", "ButtonSound", "OpenMenuButton", "CloseMenuButton", "MenuArrow", "OptionArrow", "StartGame");
        GameObject lookAt = Obj("CameraLookAt", 0, 0, 0);
        GameObject camera = Obj("Main Camera", 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera's MenuBehavior gets the look-at point at the origin, and the title is given
        // the camera to look at.
        camera.AddComponent<MenuBehavior>().cameraLookAt = lookAt.transform;
        Obj("Title", 0, 3, 0).AddComponent<TitleBehavior>().titleLookAt = camera.transform;
        // A bare object that PostProcessButton, ConfirmButton and ResetSettings all receive.
        GameObject postProcess = Obj("PostProcess", 0, 0, 0);

        // The scene name must match one given to Host.Register.
        HoverButton("Play", -3, 0, 0).AddComponent<LoadSceneButton>().Set("sceneName", "Castle");
        HoverButton("Quit", 3, 0, 0).AddComponent<QuitGameButton>();

        // The settings panel rides on the Settings button's mesh, which eases to lerpTo.
        GameObject settings = Button("Settings", 0, -2, 0);
        // Set up like HoverButton, but with MenuButton in place of ButtonBehavior.
        MenuButton menuButton = settings.AddComponent<MenuButton>();
        menuButton.pressForce = 0.2f;
        menuButton.openedHand = openedHand;
        menuButton.closedHand = closedHand;
        GameObject lerpTo = Obj("SettingsPanel", 0, 0, -6);
        // The target is at z = -6, four units in front of the menu camera; its box starts
        // disabled.
        Box(lerpTo, 4, 3, 0.1f).enabled = false;
        menuButton.lerpTo = lerpTo.transform;
        // Child 0 is the mesh, because Button parents the mesh to the button before anything else.
        Transform panel = settings.transform.GetChild(0);
        Button("Back", -1.5f, 1.2f, 0, panel).AddComponent<BackButton>();

        // Both pages sit on this pivot, which the arrows turn by their angleToAdd of -30 or 30.
        GameObject pivot = Obj("SettingsPivot", 0, 0, 0, panel);
        GameObject[] pages = { Obj("Page1", 0, 0, 0, pivot.transform), Obj("Page2", 0, 0, 0, pivot.transform) };
        Material activeMat = new Material(), deactiveMat = new Material();
        // Captures pivot, pages and both materials, which must exist before it is called; arrows
        // and difficulty buttons share the same two materials.
        ArrowBehavior Arrow(string name, float x, int angleToAdd, int pageToAdd, int buttonMultiplier)
        {
            ArrowBehavior arrow = Button(name, x, -1.2f, 0, panel).AddComponent<ArrowBehavior>()
                .Set("angleToAdd", angleToAdd).Set("pageToAdd", pageToAdd).Set("buttonMultiplier", buttonMultiplier)
                .Set("activeMat", activeMat).Set("deactiveMat", deactiveMat);
            arrow.settingsPivot = pivot.transform;
            arrow.pages = pages;
            return arrow;
        }

        // Slider is a local function declared after this use, which C# allows.
        SettingsBar volumeBar = Slider("Volume", 0.5f, true), mouseBar = Slider("Mouse", -0.5f, false);
        SettingsBar Slider(string name, float y, bool isVolumeBar)
        {
            GameObject slider = Obj(name + "Slider", 0.5f, y, 0, pages[0].transform);
            // At scale 0.01 a local offset of -25 per slot is -0.25 in world space, so slots 0 to
            // 4 sit from 0 to -1.0, and the handle's 10-unit box is 0.1 wide.
            slider.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            GameObject handle = Obj(name + "Bar", 0, 0, 0, slider.transform);
            Box(handle, 10, 10, 10);
            SettingsBar bar = handle.AddComponent<SettingsBar>();
            bar.isVolumeBar = isVolumeBar;
            bar.openedHand = openedHand;
            bar.closedHand = closedHand;
            bar.sliderPivot = Obj(name + "Pivot", 0, 0, 0, slider.transform).transform;
            bar.sliderPositions = Enumerable.Range(0, 5).Select(i => Obj(name + "Slot" + i, -25 * i, 0, 0, slider.transform).transform).ToArray();
            return bar;
        }

        GameObject runButton = Button("RunButton", -1, 0.5f, 0, pages[0].transform);
        // The two option objects are passed in this order, ShiftRuns before CtrlRuns, and likewise
        // PostProcessOn before PostProcessOff below.
        runButton.AddComponent<RunButtonBehavior>().Set("keys", new[] { Obj("ShiftRuns", 0, 0, 0, runButton.transform), Obj("CtrlRuns", 0, 0, 0, runButton.transform) });
        GameObject postProcessButton = Button("PostProcessButton", -1, -0.5f, 0, pages[0].transform);
        postProcessButton.AddComponent<PostProcessButton>().Set("postProcess", postProcess)
            .Set("options", new[] { Obj("PostProcessOn", 0, 0, 0, postProcessButton.transform), Obj("PostProcessOff", 0, 0, 0, postProcessButton.transform) });

        // Five entries each, all at the same spot on page two.
        GameObject[] difficulties = Enumerable.Range(0, 5).Select(i => Obj("Difficulty" + i, 0, 0.5f, 0, pages[1].transform)).ToArray();
        GameObject[] questions = Enumerable.Range(0, 5).Select(i => Obj("Question" + i, 0, 0, 0, pages[1].transform)).ToArray();
        // Up adds 1 with clampValue 4, Down adds -1 with clampValue 0, the last and first index of
        // the five-entry arrays.
        GameObject difficultyUp = Difficulty("DifficultyUp", 1, 1, 4);
        Difficulty("DifficultyDown", -1, -1, 0);
        GameObject Difficulty(string name, float x, int valueToAdd, int clampValue)
        {
            GameObject arrow = Button(name, x, 0.5f, 0, pages[1].transform);
            arrow.AddComponent<SelectDifficultyButton>().Set("valueToAdd", valueToAdd).Set("clampValue", clampValue)
                .Set("difficulties", difficulties).Set("difficultyQuestions", questions)
                .Set("activeMat", activeMat).Set("deactiveMat", deactiveMat);
            return arrow;
        }

        // Made after the pages' controls, so those start before the arrows hide page two.
        ArrowBehavior next = Arrow("NextPage", 1.5f, -30, 1, 1);
        Arrow("PreviousPage", -1.5f, 30, -1, 0);
        ConfirmButton confirm = Button("Confirm", 1.5f, 1.2f, 0, panel).AddComponent<ConfirmButton>();
        confirm.postProcess = postProcess;
        // Both ConfirmButton and ResetSettings get the next-page arrow as pageArrow.
        confirm.pageArrow = next.gameObject;
        Button("Reset", 0.5f, 1.2f, 0, panel).AddComponent<ResetSettings>().Set("pageArrow", next.gameObject)
            .Set("runButton", runButton).Set("postProcessButton", postProcessButton).Set("volumeBar", volumeBar.gameObject)
            .Set("mouseBar", mouseBar.gameObject).Set("difficulty", difficultyUp);
    }

    static void Castle()
    {
        openedHand = new Texture2D(32, 32) { name = "OpenedHand" };
        closedHand = new Texture2D(32, 32) { name = "ClosedHand" };
        Audio("ButtonSound", "PauseSound", "StartGame", "StarDoorUnlocked", "PeachScream");
        GameObject postProcess = Obj("PostProcess", 0, 0, 0);
        // GameManager receives the same post-process object that the menu scene gives its own
        // buttons.
        Obj("GameManager", 0, 0, 0).AddComponent<GameManager>().Set("postProcess", postProcess);
        GameObject castleMusic = Obj("CastleMusic", 0, 0, 0);
        AudioSource music = Sources(castleMusic, "CastleMusic")[0];
        music.loop = true;
        music.Play(); // Joue au réveil, comme dans la scène

        GameObject ground = Obj("Ground", 0, -0.5f, 0);
        ground.layer = GroundLayer;
        // Centred at y = -0.5 and 1 tall, so the top surface is y = 0, 200 by 200.
        Box(ground, 200, 1, 200);
        GameObject wall = Obj("Wall", 0, 1.5f, -6);
        wall.layer = WallLayer;
        // Spans y 0 to 3 at z = -6; WallLayer is the obstacle mask of both pursuers' eyes.
        Box(wall, 20, 3, 1);

        // Mario, his camera and what the camera carries.
        GameObject mario = Obj("Mario", 0, 1, 0);
        // Player layer is the eyes' target mask.
        mario.tag = "Player";
        mario.layer = PlayerLayer;
        mario.AddComponent<SphereCollider>();
        MarioBehavior marioBehavior = mario.AddComponent<MarioBehavior>();
        MarioActions actions = mario.AddComponent<MarioActions>();
        GameObject followPoint = Obj("CameraFollowPoint", 0, 0.7f, 0, mario.transform);
        // Mario's model aligns to the ground layer only (mask 256).
        Obj("MarioModel", 0, -0.5f, 0, mario.transform).AddComponent<AlignToGround>().terrainMask = 1 << GroundLayer;

        // The camera stays at the root; MarioCamera copies the follow point's position each
        // update, so it sits 0.7 above Mario's centre, at y = 1.7 at the start.
        GameObject camera = Obj("Main Camera", 0, 1.7f, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        MarioController controller = Obj("MarioController", 0, 0, 0).AddComponent<MarioController>();
        controller.marioCamera = camera.AddComponent<MarioCamera>();
        controller.cameraFollowPoint = followPoint.transform;
        controller.mario = marioBehavior;
        // Children of the camera take offsets in camera space: the lantern is 0.3 right, 0.3 down
        // and 0.5 ahead.
        GameObject heldLantern = Obj("HeldLantern", 0.3f, -0.3f, 0.5f, camera.transform);
        Animator lanternAnimator = heldLantern.AddComponent<Animator>();
        LanternBehavior lantern = heldLantern.AddComponent<LanternBehavior>();
        // Made with only a name and a position; no reference to it is kept here.
        Obj("PeachTarget", 0, 0, 0, heldLantern.transform);
        lantern.lanternLight = Obj("LanternLight", 0, 0, 0, heldLantern.transform).AddComponent<Light>();
        lantern.cameraPivot = camera.transform;
        Obj("ToadAttackPos", 0, -0.4f, 0.6f, camera.transform);
        GameObject jumpscareSpawner = Obj("JumpscareSpawner", 0, 0, 1, camera.transform);
        Obj("KeySpawner", 0.4f, -0.4f, 0.6f, camera.transform);

        actions.interactText = Obj("InteractText", 0, 0, 0).AddComponent<TextMeshProUGUI>();
        // MarioActions counts its text timer only while this text is enabled.
        actions.interactText.enabled = false;
        actions.toadAttackButton = Obj("ToadAttackButton", 0, 0, 0).AddComponent<Image>();
        actions.toadAttackButton.enabled = false;
        GameObject pauseMenu = Obj("PauseMenu", 0, 0, 0);
        actions.Set("pauseMenu", pauseMenu);
        HoverButton("Resume", 0, 0.5f, 2, pauseMenu.transform).AddComponent<ResumeButton>().pauseMenu = pauseMenu;
        HoverButton("BackToMenu", 0, -0.5f, 2, pauseMenu.transform).AddComponent<LoadSceneButton>().Set("sceneName", "MainMenu");
        // Deactivated after its buttons are added, so GameObject.Find cannot reach Resume or
        // BackToMenu until Escape shows the menu.
        pauseMenu.SetActive(false);

        Obj("PlayerLastPos", 0, 0, 0);
        // Three goals for Peach at z = 40; two for the toads at z = -30.
        foreach (Vector3 p in new[] { new Vector3(0, 0, 40), new Vector3(30, 0, 40), new Vector3(-30, 0, 40) })
            Obj("PeachGoal", p.x, p.y, p.z).AddComponent<PeachGoal>();
        foreach (Vector3 p in new[] { new Vector3(20, 0, -30), new Vector3(-20, 0, -30) })
            Obj("ToadGoal", p.x, p.y, p.z).AddComponent<ToadGoal>();
        // Every Interactable built below shares this roomGoal.
        GameObject roomGoal = Obj("RoomGoal", 10, 0, 10);

        // Prefabs: Peach, the toads and what they spawn.
        GameObject itemParticles = Effect("ItemParticles", 1);
        GameObject explosion = Effect("Explosion", 1);
        GameObject peachSpawner = Effect("PeachSpawner", 1);
        GameObject toadSpawner = Effect("ToadSpawner", 1);
        GameObject peach = Pursuer("Peach");
        peach.AddComponent<PeachBehavior>().Set("peachHeadIdle", Obj("HeadIdle", 0, 1.5f, 0, peach.transform))
            .Set("peachHeadChase", Obj("HeadChase", 0, 1.5f, 0, peach.transform))
            .Set("peachFOV", Eyes<PeachFOV>(peach))
            .sources = Sources(peach, "PeachPlayerLost", "PeachFoundPlayer", "PeachSurprised", "PeachScreamer", "PeachChaseMusic");
        // The back-reference is set after both components exist on the same object.
        peach.GetComponent<PeachFOV>().Set("pb", peach.GetComponent<PeachBehavior>());
        // The result of Host.Prefab is unused; the same peach reference is handed to the lantern
        // below.
        Host.Prefab(peach);
        GameObject toad = Pursuer("Toad");
        GameObject toadAttack = new GameObject("ToadAttack");
        // The attack's Rigidbody is kinematic.
        toadAttack.AddComponent<Rigidbody>().isKinematic = true;
        toadAttack.AddComponent<ToadAttack>().Set("explosion", explosion.GetComponent<ParticleSystem>()).Set("toad", toad).Set("toadSpawner", toadSpawner);
        Obj("ToadHead", 0, 0, 0, Obj("ToadModel", 0, 0, 0, toadAttack.transform).transform);
        // Made before the toad's setup, since ToadBehavior is given toadAttack.
        Host.Prefab(toadAttack);
        toad.AddComponent<ToadBehavior>().Set("toadHeadIdle", Obj("HeadIdle", 0, 1, 0, toad.transform))
            .Set("toadHeadChaseTop", Obj("HeadChaseTop", 0, 1, 0, toad.transform))
            .Set("toadHeadChaseBottom", Obj("HeadChaseBottom", 0, 1, 0, toad.transform))
            .Set("toadFOV", Eyes<ToadFOV>(toad)).Set("toadAttack", toadAttack)
            .sources = Sources(toad, "ToadPlayerLost", "ToadFoundPlayer", "ToadSawPlayer", "ToadScreamer", "ToadSteps");
        toad.GetComponent<ToadFOV>().Set("tb", toad.GetComponent<ToadBehavior>());
        Host.Prefab(toad);
        GameObject shownKey = Host.Prefab(new GameObject("BowserKey"));
        // The renderer goes on the object returned by Host.Prefab.
        Look(shownKey);
        GameObject jumpscare = Host.Prefab(new GameObject("PeachJumpscare"));
        jumpscare.AddComponent<Animator>();

        // The lantern to take starts the game.
        Material[] skies = { new Material { name = "DaySky" }, new Material { name = "NightSky" } };
        // Index 0 is the skybox at load; the lantern receives both materials.
        RenderSettings.skybox = skies[0];
        GameObject lanternToTake = Interactable("Lantern", "Lantern", 0, roomGoal);
        // The lantern carries one spawn point for Peach and three for the toads, against two toad
        // goals.
        lanternToTake.GetComponent<Interactable>()
            .Set("peachSpawnerPoint", Obj("PeachSpawnerPoint", 0, 0, 45).transform)
            .Set("toadSpawnerPoints", new[] { Obj("ToadSpawnerPoint", 25, 0, -30).transform, Obj("ToadSpawnerPoint", -25, 0, -30).transform, Obj("ToadSpawnerPoint", 0, 0, -40).transform })
            .Set("peach", peach).Set("peachSpawner", peachSpawner).Set("toad", toad).Set("toadSpawner", toadSpawner)
            .Set("woodenBoards", new[] { Obj("Board1", 0, 1, -5), Obj("Board2", 0, 1, 5) })
            .Set("skyboxMaterials", skies)
            .Set("lanternAnimator", lanternAnimator).Set("castleMusic", music);

        Interactable("Key", "Key", 4, roomGoal).GetComponent<Interactable>().Set("bowserKey", shownKey);
        // The star is tagged Item and has itemsNeeded 1.
        Interactable("Star", "Item", 8, roomGoal).GetComponent<Interactable>().Set("itemsNeeded", 1);
        // KeyDoor needs 1 key and has keyDoorNumber 1; StarDoor needs 1 item and has keyDoorNumber
        // 0.
        Door("KeyDoor", 12, 1, 0, 1, "The door is locked. You need a key.");
        Door("StarDoor", 16, 0, 1, 0, "You need a star to open this door.");
        GameObject Door(string name, float x, int keysNeeded, int itemsNeeded, int keyDoorNumber, string text)
        {
            GameObject door = Interactable(name, "Door", x, roomGoal);
            door.AddComponent<Animator>();
            door.GetComponent<Interactable>().Set("keysNeeded", keysNeeded).Set("itemsNeeded", itemsNeeded)
                .Set("keyDoorNumber", keyDoorNumber).Set("textToDisplay", text).Set("sources", Sources(door, name + "Locked", name + "Open", name + "Close"));
            return door;
        }
        GameObject chest = Interactable("Chest", "Chest", 20, roomGoal);
        chest.AddComponent<Animator>();
        Sources(chest, "ChestLid");
        // MarioActions.ExitChest reaches the chest through hidingSpot.parent, so HidingSpot must
        // stay a direct child of the object with the Interactable.
        Obj("HidingSpot", 0, 0.2f, 0, chest.transform);
        GameObject Interactable(string name, string tag, float x, GameObject goal)
        {
            // At y = 1.7 and z = 2, each sits at the height of the camera, in line along x; the
            // lantern's box face is 1.5 ahead of the starting camera, within the 3-unit interact
            // ray.
            GameObject g = Obj(name, x, 1.7f, 2);
            g.tag = tag;
            Box(g, 1, 1, 1);
            Obj(name + "Center", 0, 0, 0, g.transform);
            Interactable interactable = g.AddComponent<Interactable>().Set("itemParticles", itemParticles);
            interactable.roomGoal = goal;
            return g;
        }

        // Rooms, the end, and the overlays.
        GameObject eastWing = Obj("EastWing", 30, 0, 10);
        // EastWing starts inactive and goes to LoadArea; WestWing starts active and goes to
        // DeloadArea.
        eastWing.SetActive(false);
        Trigger("LoadArea", 24).AddComponent<LoadArea>().areaToLoad = new[] { eastWing };
        Trigger("DeloadArea", 28).AddComponent<DeloadArea>().areaToDeload = new[] { Obj("WestWing", -30, 0, 10) };
        // The EndGame trigger's scene name must match the GameOver registration.
        Trigger("EndGame", 40).AddComponent<EndGame>().Set("peachJumpscare", jumpscare).Set("peachJumpscareSpawner", jumpscareSpawner.transform).sceneName = "GameOver";
        GameObject Trigger(string name, float x)
        {
            GameObject t = Obj(name, x, 1.6f, 0);
            // Unity's built-in layer 2 is Ignore Raycast, which raycasts with the default mask
            // pass through.
            t.layer = 2;
            // A 1 by 3 by 6 trigger volume, standing across the x axis at the given x.
            Box(t, 1, 3, 6, true);
            return t;
        }

        Image ice = Obj("IceOverlay", 0, 0, 0).AddComponent<Image>();
        ice.color = new Color(1, 1, 1, 0); // transparent until a toad comes near
        // CloseToGhost is given a distance of 30.
        ice.gameObject.AddComponent<CloseToGhost>().Set("distance", 30);
        GameObject canvas = Obj("Canvas", 0, 0, 0);
        canvas.AddComponent<CanvasBehavior>().Set("collectedKeyPos", Obj("CollectedKeyPos", 0, 0, 5, canvas.transform).transform)
            .Set("keyPos", Obj("KeyPos", 8, 4, 0, canvas.transform).transform)
            .Set("marioArmPos", Obj("MarioArmPos", 0, -3, 5, canvas.transform).transform)
            .Set("armPos", Obj("ArmPos", 6, 0, 0, canvas.transform).transform);
        Obj("HideOnStart", 0, 0, 0).AddComponent<HideOnStart>().hasToHide = true;
        // Tagged ObjToHide and placed at the same point as Peach's spawner.
        GameObject marker = Obj("SpawnMarker", 0, 0, 45);
        marker.tag = "ObjToHide";
        Look(marker);
    }

    /// <summary>
    /// NavMeshAgent and Animator, with a trigger sphere of radius 1.5 as the body.
    /// </summary>
    static GameObject Pursuer(string name)
    {
        GameObject p = new GameObject(name);
        p.AddComponent<NavMeshAgent>();
        p.AddComponent<Animator>();
        SphereCollider body = p.AddComponent<SphereCollider>();
        body.isTrigger = true;
        body.radius = 1.5f;
        return p;
    }

    /// <summary>
    /// Both eyes see 120 degrees, target the player layer (512) and are blocked by walls (1024);
    /// the new() constraint is the one AddComponent requires.
    /// </summary>
    static T Eyes<T>(GameObject pursuer) where T : MonoBehaviour, new()
    {
        T eyes = pursuer.AddComponent<T>();
        eyes.Set("viewAngle", 120f).Set("targetMask", (LayerMask)(1 << PlayerLayer)).Set("obstacleMask", (LayerMask)(1 << WallLayer));
        return eyes;
    }

    static void GameOver()
    {
        Audio("PeachJumpscare", "MarioScream");
        GameObject screen = Obj("GameOverScreen", 0, 0, 0);
        screen.AddComponent<Image>().material = new Material();
        // GameOver gets the screen object that carries the image.
        Obj("GameOver", 0, 0, 0).AddComponent<GameOver>().gameOverScreen = screen;
    }
}
