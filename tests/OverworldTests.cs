/*
 * Tests that build small levels by hand in the test host and check overworld play through them.
 * They cover click-to-move with a follower and camera, berry pickups, bush searches, music zones,
 * level exits, the level-select map, the prologue, a secret key sequence, the credits and
 * tutorials. Each test loads a scene by name, adds the objects and components it needs through
 * World and a few local helpers, then moves the fox or feeds input and runs time forward.
 * Assertions read component state, saved slot data and the active scene name. Every test that ends
 * by checking Host.Errors also requires that no errors were logged along the way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OverworldTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>A box collider of the given size (a trigger if asked) at a new object.</summary>
    static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = true, string tag = "Untagged")
    {
        // World.Obj makes the named object at the given position with the given tag, and the
        // collider is added on top of it.
        GameObject go = World.Obj(name, tag: tag, at: at);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Trigger is the default because zones, exits and level markers are walked into; pass
        // false for solid ground or walls.
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A level's database and fox at the origin, its "Black Screen" fade and an exit at x 10 to the next level.</summary>
    static void LevelWithExit(string next)
    {
        // A level database and the fox are needed before the exit can save and load.
        World.Database();
        World.Player(Vector3.zero);
        GameObject black = World.Obj("Black Screen");
        black.AddComponent<Image>().color = Color.black;
        // The fade time of 0.25 s lets WalkOut's first 0.2 s run stop only after the image is off,
        // as it asserts.
        black.AddComponent<FadeScript>().fadeTime = 0.25f;
        // The exit box is 2 units wide at x 10, so setting the fox at (10, 0, 0) places it inside.
        LoadNextLevel exit = Box("LevelExit", new Vector3(10, 0, 0), new Vector3(2, 2, 2)).AddComponent<LoadNextLevel>();
        exit.levelToLoad = next;
        exit.checkpointName = "- Den Entrance -";
        exit.checkpointID = 1;
    }

    /// <summary>Runs until the level's fade has cleared, then walks the fox into the exit.</summary>
    static void WalkOut()
    {
        Host.Run(0.2f);
        // The fade must be over before the fox walks out, so a fade that never clears fails here
        // rather than later.
        Assert.False(GameObject.Find("Black Screen").GetComponent<Image>().enabled);
        // The fox is teleported rather than walked, and the next run lets the exit's trigger fire
        // and its load finish.
        GameObject.FindWithTag("Player").transform.position = new Vector3(10, 0, 0);
        Host.Run(0.2f);
    }

    [Fact]
    public void J12_MovingAbout_ClickMovesFox_FollowerAndCameraFollow_CameraOrbitsAndZooms()
    {
        Host.LoadScene("Level One");
        World.Music();
        GameObject player = World.Player(Vector3.zero);
        CameraMovement rig = World.Camera();
        // The ground goes on World.Ground, which the click raycast lands on.
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false).layer = World.Ground;
        GameObject wall = Box("Wall", new Vector3(0, 2.5f, -4.33f), new Vector3(4, 1, 1), false);
        // Layer 9 is the only layer in ObjectFade's mask below, since 1 << 9 selects layer 9
        // alone.
        wall.layer = 9;
        MeshRenderer wallMesh = wall.AddComponent<MeshRenderer>();
        // RayPoint is parented to the rig's first child.
        World.Obj("RayPoint", rig.transform.GetChild(0).gameObject);
        rig.gameObject.AddComponent<ObjectFade>().layerMask = 1 << 9;
        GameObject minimap = World.Obj("MinimapCamera", at: new Vector3(0, 0, -20));
        minimap.AddComponent<OverworldCamera>().foxPortrait = player;
        GameObject wolf = World.Follower(0);
        wolf.transform.position = new Vector3(-2, 0, 0);
        AnimalAudio audio = wolf.GetComponent<AnimalAudio>();
        audio.moving = new AudioClip();
        Animator wolfAnim = wolf.GetComponentInChildren<Animator>();
        GrassTrail trail = wolfAnim.gameObject.AddComponent<GrassTrail>();
        trail.grassParticleSystem = World.Add<ParticleSystem>("GrassParticles", wolf).gameObject;
        Host.Run(0.1f);
        // With the fox at the origin the wall's mesh is hidden; after the fox moves to (6, 0, 4)
        // it shows again at 237.
        Assert.False(wallMesh.enabled);

        // The world point (6, 0, 4) is turned into a screen position so that the click lands on
        // the ground there.
        Vector3 click = Camera.main.WorldToScreenPoint(new Vector3(6, 0, 4));
        Host.MouseAt(click.x, click.y);
        Host.Press(KeyCode.Mouse0);
        Host.Run(1f);
        // One second in, the fox, the wolf, the wolf's walking sound and its grass particles are
        // all active.
        Assert.True(player.GetComponentInChildren<Animator>().GetBool("isMoving"));
        Assert.True(wolfAnim.GetBool("isMoving"));
        Assert.True(audio.audioSource.isPlaying);
        Assert.True(trail.grassParticleSystem.GetComponent<ParticleSystem>().emission.enabled);

        Host.Run(4f);
        Assert.True(Vector3.Distance(player.transform.position, new Vector3(6, 0, 4)) < 0.05f);
        // The follower stops about 1.5 units from the fox, not on top of it.
        Assert.InRange(Vector3.Distance(wolf.transform.position, player.transform.position), 1.4f, 1.6f);
        Assert.False(wolfAnim.GetBool("isMoving"));
        Assert.False(audio.audioSource.isPlaying);
        Assert.False(trail.grassParticleSystem.GetComponent<ParticleSystem>().emission.enabled);
        Assert.True(Vector3.Distance(rig.transform.position, player.transform.position) < 0.05f);
        Assert.True(wallMesh.enabled);
        // The minimap camera follows only the fox's x and keeps y 0 and z -20.
        Assert.Equal(new Vector3(player.transform.position.x, 0, -20), minimap.transform.position);

        // Holding the right mouse button enables orbiting: one second of Mouse X at 1 gives a yaw
        // of 12.5 degrees, while the pitch stays at 30 and the scroll brings the camera to about
        // 5.8 to 6 units from the rig.
        Host.Hold(KeyCode.Mouse1, true);
        Host.SetAxis("Mouse X", 1);
        Host.SetAxis("Mouse ScrollWheel", 1);
        Host.Run(1f);
        Assert.Equal(12.5f, rig.transform.eulerAngles.y, 1);
        Assert.Equal(30f, rig.transform.eulerAngles.x, 1);
        Assert.InRange(Vector3.Distance(rig.transform.position, Camera.main.transform.position), 5.8f, 6f);

        // A rig looking up (pitch -10, as a load may leave it) keeps that pitch when the player looks about.
        rig.transform.rotation = Quaternion.Euler(-10, 0, 0);
        // The rotation is written straight to the transform, so SetRotation is called before any
        // input is read.
        rig.SetRotation();
        Host.SetAxis("Mouse X", 0);
        Host.SetAxis("Mouse Y", 1);
        Host.Step();
        // eulerAngles reports a pitch of -10 as 350, so the range 350 to 350.5 means the pitch
        // held.
        Assert.InRange(rig.transform.eulerAngles.x, 350f, 350.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J13_PickUpBerry_GoesToInventoryWithNotice_FullInventoryTakesNothing()
    {
        Host.LoadScene("Level One");
        World.Level(Vector3.zero);
        // Going by the asserts, the second argument becomes the item id: this berry yields id 1
        // and the far one id 2.
        PickupClass berry = World.Berry(0, 1, new Vector3(3, 0, 0));
        PickupClass far = World.Berry(1, 2, new Vector3(30, 0, 0));
        Host.Step();
        // Only the berry within reach shows its pickup prompt; the one at x 30 does not.
        Assert.True(berry.pickupUI.enabled);
        Assert.False(far.pickupUI.enabled);

        Host.Press(KeyCode.E);
        Host.Run(0.2f);
        CurrentInventory inventory = CurrentInventory.instance;
        Assert.Equal(1, inventory.currentItems[0].itemID);
        // Exactly one inventory slot is filled by the single pickup.
        Assert.Single(inventory.slotFilled.FindAll(f => f));
        Assert.Equal("Picked Up x1 Strawberry", ActionNotification.instance.GetComponent<Text>().text);
        Assert.False(berry.enabled || berry.pickupUI.enabled);
        Assert.False(berry.GetComponentInChildren<MeshRenderer>().enabled);
        // Picking up hides the berry and sets Search on the bush it came from, while the far berry
        // stays enabled.
        Assert.True(berry.parentBush.GetComponent<Animator>().GetBool("Search"));
        Assert.True(far.enabled);

        // The count starts at 1 because the strawberry already holds a slot, so this fills every
        // remaining slot with item 3.
        for (int i = 1; i < inventory.inventoryLimit; i++) inventory.LoadItemToInventory(3);
        // The far berry's parent is moved within reach so that E now targets it.
        far.transform.parent.position = new Vector3(0, 0, 3);
        Host.Step();
        Host.Press(KeyCode.E);
        Host.Run(0.2f);
        // With no free slot the berry stays enabled and visible, and its id never enters the
        // inventory.
        Assert.True(far.enabled);
        Assert.True(far.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.DoesNotContain(inventory.currentItems, item => item.itemID == 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J14_SearchBush_PromptInsideOnly_EOnceHidesItForGood()
    {
        Host.LoadScene("Level One");
        // The fox starts at x 10, out of the bush's reach, so pressing E there leaves the prompt
        // hidden.
        World.Level(new Vector3(10, 0, 0));
        GameObject prompt = World.Berry(0, 1, Vector3.zero).parentBush.GetComponent<SearchBush>().searchWarning;
        Host.Step();
        Host.Press(KeyCode.E);
        Host.Run(0.1f);
        Assert.False(prompt.activeSelf);

        Transform player = GameObject.FindWithTag("Player").transform;
        player.position = Vector3.zero;
        Host.Run(0.1f);
        // Walking into the bush shows the prompt.
        Assert.True(prompt.activeSelf);
        Host.Press(KeyCode.E);
        Host.Run(0.1f);
        // One search with E hides the prompt.
        Assert.False(prompt.activeSelf);

        player.position = new Vector3(10, 0, 0);
        Host.Run(0.1f);
        player.position = Vector3.zero;
        Host.Run(0.1f);
        // Leaving and coming back does not bring the prompt back once the bush has been searched.
        Assert.False(prompt.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J16_Music_ZoneCrossFadesToBadgerThemeAndBack_BattleStartAndEnd()
    {
        // A music volume of 50 shows up as an AudioSource volume of 0.5.
        PlayerPrefs.SetInt("musicVolume", 50);
        Host.LoadScene("Level Two");
        MusicManager music = World.Music();
        AudioSource level = music.levelMusic.GetComponent<AudioSource>(), badger = music.badgerPosseTheme.GetComponent<AudioSource>();
        AudioSource[] battle = { music.battleMusic.GetComponent<AudioSource>(), music.battleMusic2.GetComponent<AudioSource>() };
        Transform player = World.Player(Vector3.zero).transform;
        // The zone is a 6-unit trigger at x 20, away from the fox's start at the origin.
        Box("BadgerZone", new Vector3(20, 0, 0), new Vector3(6, 6, 6)).AddComponent<MusicTrigger>();
        Host.Run(2f);
        Assert.Equal(0.5f, level.volume, 3);

        player.position = new Vector3(20, 0, 0);
        Host.Run(4f);
        // Four seconds inside are enough for the level music to reach 0 and the badger theme 0.5,
        // which becomes the active source.
        Assert.Equal((0f, 0.5f), (level.volume, badger.volume));
        Assert.Same(badger, music.activeAudioSource);

        player.position = Vector3.zero;
        Host.Run(4f);
        Assert.Equal((0.5f, 0f), (level.volume, badger.volume));

        // In and out again before the badger theme is up: the level music comes back all the same.
        player.position = new Vector3(20, 0, 0);
        // After only 1.5 s inside, the cross-fade is still under way when the fox leaves.
        Host.Run(1.5f);
        player.position = Vector3.zero;
        Host.Run(4f);
        Assert.Equal((0.5f, 0f), (level.volume, badger.volume));

        music.BattleStart();
        Host.Run(4f);
        Assert.Equal(0f, level.volume);
        // Either of the two battle tracks may be the one chosen, so the test checks the louder of
        // the two and that the active source is one of them.
        Assert.Equal(0.5f, System.Math.Max(battle[0].volume, battle[1].volume));
        Assert.Contains(music.activeAudioSource, battle);

        music.BattleEnd();
        Host.Run(4f);
        // Ending the battle restores the level music and silences both battle tracks.
        Assert.Equal((0.5f, 0f, 0f), (level.volume, battle[0].volume, battle[1].volume));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J17_LevelExit_SavesNextLevelAndLoadsMap_AfterLevelThreeCompletesGameAndLoadsCredits()
    {
        Host.LoadScene("Level Two");
        World.SaveManager();
        LevelWithExit("Level Three");
        // Member 1 is added by hand; the saved flags show members 0 and 1 collected and member 2
        // not.
        PartyDatabase.instance.members[1].inParty = true;
        WalkOut();
        Assert.Equal("Overworld", Scene);
        PlayerData saved = ReadSave(1);
        // The exit saves the next level together with its own checkpoint name and id into slot 1,
        // and loads the Overworld.
        Assert.Equal(("Level Three", "- Den Entrance -", 1), (saved.loadedLevelName, saved.checkPointName, saved.checkPointID));
        Assert.Equal(new[] { true, true, false }, saved.partyMembersCollected.GetRange(0, 3));
        Assert.False(saved.isGameComplete);

        Host.LoadScene("Level Three");
        // An empty next-level name on Level Three ends the game and loads Credits.
        LevelWithExit("");
        GameObject.Find("Black Screen").GetComponent<FadeScript>().fadeTime = 0.3f; // a step that doesn't divide 1
        WalkOut();
        Assert.Equal("Credits", Scene);
        saved = ReadSave(1);
        // Here the save keeps Level Three and records "- Wolf Den Center -" with id 9, not the
        // exit's checkpoint values.
        Assert.Equal(("Level Three", "- Wolf Den Center -", 9), (saved.loadedLevelName, saved.checkPointName, saved.checkPointID));
        Assert.True(saved.isGameComplete);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J18_LevelSelectMap_MarkersFromSave_PendingLevelLoadsWithPartyInventoryFollowers()
    {
        PlayerData pending = new PlayerData
        {
            loadedLevelName = "Level Two", gameMinutes = 30, checkPointID = 1, checkPointName = "- Den Entrance -",
            partyMembersCollected = new List<bool> { true, false, true }, inventoryIds = new List<int> { 2, 3 }, followerIds = new List<int> { 0 },
        };
        WriteSave(1, pending);
        World.FollowerPrefabs();
        // When Level Two loads, this builds a level with respawn point 1 at (30, 0, 5), matching
        // the pending save's checkPointID of 1.
        World.OnLoad("Level Two", () => { World.Level(Vector3.zero); World.RespawnPoint(1, new Vector3(30, 0, 5)); });
        Host.LoadScene("Overworld");
        World.SaveManager();
        Host.Step();
        GameObject paw = World.Obj("Pawprint");
        paw.AddComponent<BoxCollider>();
        paw.AddComponent<Rigidbody>();
        Animator pawAnim = paw.AddComponent<Animator>();
        PawprintSpawn map = paw.AddComponent<PawprintSpawn>();
        map.levelOneText = World.Add<Animator>("LevelOneBanner").gameObject;
        map.levelTwoText = World.Add<Animator>("LevelTwoBanner").gameObject;
        map.levelThreeText = World.Add<Animator>("LevelThreeBanner").gameObject;
        // Each map marker starts in the opposite state to the one asserted below, so the assert
        // shows that the save set every one of them.
        map.completedStar = World.Obj("Star1", active: false, at: new Vector3(5, 0, 0));
        map.completedStar2 = World.Obj("Star2");
        map.oneText = World.Obj("OneText");
        map.oneComplete = World.Obj("OneComplete", active: false);
        map.twoText = World.Obj("TwoText", active: false);
        map.twoComplete = World.Obj("TwoComplete");
        map.threeText = World.Obj("ThreeText");
        map.loadingScreen = World.Obj("LoadingScreen", active: false);
        // With a timer of 1, the level loads within the 1.2 s run after the click.
        map.timer = 1;
        Box("LevelTrigger1", new Vector3(5, 0, 0), new Vector3(2, 2, 2), tag: "Level Trigger 1");
        Box("LevelTrigger2", new Vector3(10, 0, 0), new Vector3(2, 2, 2), tag: "Level Trigger 2");
        Host.Run(0.1f);
        // For a pending Level Two save: Star1 and the level-one complete mark show, level two's
        // text shows, and every other marker is hidden.
        Assert.Equal(new[] { true, false, false, true, true, false, false },
            System.Array.ConvertAll(new[] { map.completedStar, map.completedStar2, map.oneText, map.oneComplete, map.twoText, map.twoComplete, map.threeText }, g => g.activeSelf));
        // The paw is placed on level trigger 1, and its animator and level one's banner are set to
        // played.
        Assert.Equal(new Vector3(5, 0, 0), paw.transform.position);
        Assert.True(pawAnim.GetBool("Played 2"));
        Assert.True(map.levelOneText.GetComponent<Animator>().GetBool("Played"));
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.1f);
        // A click while on trigger 1 does not open the loading screen for this save.
        Assert.False(map.loadingScreen.activeSelf);

        paw.transform.position = new Vector3(10, 0, 0);
        Host.Step();
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.1f);
        // On trigger 2 the click opens the loading screen.
        Assert.True(map.loadingScreen.activeSelf);
        Host.Run(1.2f);

        Assert.Equal("Level Two", Scene);
        GameObject player = GameObject.FindWithTag("Player");
        // The fox spawns at the respawn point whose id matches the save's checkpoint.
        Assert.Equal(new Vector3(30, 0, 5), player.transform.position);
        Assert.Equal("- Den Entrance -", player.GetComponent<LastCheckpointEncountered>().lastCheckpointName);
        Assert.Equal(30f, SaveManager.instance.localGameMinutes);
        Assert.True(PartyDatabase.instance.members[2].inParty);
        Assert.Equal(new[] { 2, 3 }, CurrentInventory.instance.currentItems.GetRange(0, 2).ConvertAll(i => i.itemID));
        // The single follower id 0 in the save is spawned as the wolf cub clone.
        Assert.Equal("OverworldWolfCub(Clone)", Assert.Single(player.GetComponent<OverworldFollowers>().followers).name);
        Assert.Equal("Autosave complete!", ActionNotification.instance.GetComponent<Text>().text);
        // The autosave after loading writes the follower ids back unchanged.
        Assert.Equal(new List<int> { 0 }, ReadSave(1).followerIds);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J19_Prologue_ClicksFadePanelsAndTypeCaptions_EndsInOverworld()
    {
        Host.LoadScene("PrologueScene");
        PrologueSceneMovement prologue = World.Add<PrologueSceneMovement>("Slides");
        prologue.fadeSpeed = 0.1f;
        // Seven hinges but only six comics and captions: the loop breaks at i 6, so the last hinge
        // has a caption but no entry in those arrays.
        prologue.slideHinges = new GameObject[7];
        prologue.comicImages = new GameObject[6];
        prologue.text = new GameObject[6];
        for (int i = 0; i < 7; i++)
        {
            PrologueText caption = World.Add<PrologueText>("Hinge" + i, prologue.gameObject);
            prologue.slideHinges[i] = caption.gameObject;
            caption.dialogueLine = "Panel " + i;
            caption.timePerLetter = 0.01f;
            caption.text = World.Add<Text>("Caption" + i, caption.gameObject);
            if (i == 6) break;
            prologue.text[i] = caption.text.gameObject;
            prologue.comicImages[i] = World.Add<Image>("Comic" + i, caption.gameObject).gameObject;
        }
        // At 0.01 s a letter, the seven letters of "Panel 0" are typed well within 0.5 s.
        Host.Run(0.5f);
        Assert.Equal("Panel 0", prologue.text[0].GetComponent<Text>().text);

        Host.Press(KeyCode.Mouse0);
        Host.Run(0.2f);
        Host.Press(KeyCode.Mouse0);
        Host.Run(1f);
        Assert.True(prologue.comicImages[0].GetComponent<Image>().color.a < 0.01f);
        Assert.True(prologue.text[0].GetComponent<Text>().color.a < 0.01f);
        Assert.Equal("Panel 1", prologue.text[1].GetComponent<Text>().text);
        Assert.Equal(1f, prologue.comicImages[1].GetComponent<Image>().color.a);
        // Panel 1 is fully opaque and typed, while panel 2 has typed nothing yet.
        Assert.Equal("", prologue.text[2].GetComponent<Text>().text);

        for (int click = 1; click < 7; click++)
        {
            // The scene stays PrologueScene after every 2.1 s wait; the Overworld loads only after
            // the seventh click of this loop.
            Host.Run(2.1f);
            Assert.Equal("PrologueScene", Scene);
            Host.Press(KeyCode.Mouse0);
        }
        Host.Run(0.1f);
        Assert.Equal("Overworld", Scene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J20_SecretSequence_BADGER_LoadsAnimationTest_WrongKeyStartsOver()
    {
        Host.LoadScene("Overworld");
        World.Add<SuperSecret>("Secret");
        Host.Step();
        // Each key gets a frame of its own, and one extra frame follows the sequence so that a
        // resulting scene load can take effect.
        void Type(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                Host.Press(key);
                Host.Step();
            }
            Host.Step();
        }
        // The wrong W key makes the sequence start over, so the R that follows does not complete
        // it.
        Type(KeyCode.B, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.G, KeyCode.E, KeyCode.R);
        Assert.Equal("Overworld", Scene);
        // The exact B A D G E R sequence loads AnimationTest.
        Type(KeyCode.B, KeyCode.A, KeyCode.D, KeyCode.G, KeyCode.E, KeyCode.R);
        Assert.Equal("AnimationTest", Scene);
    }

    [Fact]
    public void J21_Credits_ScrollUpThenReturnToMainMenu()
    {
        Host.LoadScene("Credits");
        World.Add<Credits>("Credits").creditsTime = 3;
        CreditsScrolling scrolling = World.Add<CreditsScrolling>("Scroller");
        scrolling.speed = 2;
        scrolling.credits = World.Obj("CreditsText");
        // At speed 2, sixty frames move the credits up by 2 each frame, to y 120.
        for (int frame = 0; frame < 60; frame++) Host.Step();
        Assert.Equal(new Vector3(0, 120, 0), scrolling.credits.transform.position);
        // The scene is still Credits 1.9 s after those frames and Main Menu by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal("Credits", Scene);
        Host.Run(0.2f);
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void J22_Tutorials_ZonePromptOnce_BannerLines_CombatBannerPausesUntilEnter_BeepFollowsEffectsVolume()
    {
        // A sound-effects setting of 30 becomes the beep's volume of 0.3, as checked at the end.
        PlayerPrefs.SetInt("soundEffects", 30);
        Host.LoadScene("Level One");
        MusicManager music = World.Music();
        Transform player = World.Player(Vector3.zero).transform;
        // The move zone is a 4-unit trigger at x 10.
        TutorialUI zone = Box("MoveTutorialZone", new Vector3(10, 0, 0), new Vector3(4, 4, 4)).AddComponent<TutorialUI>();
        Animator prompt = World.Add<Animator>("MovePrompt");
        zone.UIText = prompt.gameObject;
        // A second zone on the ground: the ground is no player, so a right click elsewhere leaves it unplayed.
        TutorialUI grounded = Box("SearchTutorialZone", new Vector3(-10, 0, 0), new Vector3(4, 4, 4)).AddComponent<TutorialUI>();
        Animator groundedPrompt = World.Add<Animator>("SearchPrompt");
        grounded.UIText = groundedPrompt.gameObject;
        Box("Ground", new Vector3(-10, -2, 0), new Vector3(40, 1, 40), trigger: false);
        TutorialBanner banner = World.Add<TutorialBanner>("TutorialBanner");
        banner.anim = banner.gameObject.AddComponent<Animator>();
        banner.textObject = World.Add<Text>("BannerText", banner.gameObject).gameObject;
        banner.tutorials = new[] { "Click to move", "Press E to search" };
        GameObject box = World.Obj("CombatTutorialBox");
        Animator boxAnim = box.AddComponent<Animator>();
        Text boxText = World.Add<Text>("Text", box);
        CombatTutorials combat = World.Add<CombatTutorials>("CombatTutorials");
        combat.tutorialBox = box;
        combat.textTutorials = new[] { "Pick a cell to move to", "Pick an enemy" };
        TutorialBeep beep = World.Add<AudioSource>("TutorialBeep").gameObject.AddComponent<TutorialBeep>();
        beep.musicManager = music;
        Host.Step();

        player.position = new Vector3(10, 0, 0);
        Host.Step();
        Assert.True(prompt.GetBool("Open"));
        player.position = Vector3.zero;
        Host.Step();
        player.position = new Vector3(10, 0, 0);
        Host.Step();
        // Walking out and back in does not reopen the prompt, since a zone shows it only once.
        Assert.False(prompt.GetBool("Open"));

        banner.OpenTutorialBanner();
        Assert.Equal(("Click to move", true), (banner.textObject.GetComponent<Text>().text, banner.anim.GetBool("Show")));
        Host.Press(KeyCode.Mouse1);
        Host.Step();
        // A right click closes the banner, clearing Show and setting Close.
        Assert.Equal((false, true), (banner.anim.GetBool("Show"), banner.anim.GetBool("Close")));
        player.position = new Vector3(-10, 0, 0);
        Host.Step();
        // The fox entering the second zone opens its prompt.
        Assert.True(groundedPrompt.GetBool("Open"));
        banner.OpenTutorialBanner();
        // Each opening of the banner shows the next tutorial line.
        Assert.Equal("Press E to search", banner.textObject.GetComponent<Text>().text);
        banner.ForceTutorialClose();
        Host.Step();
        banner.OpenTutorialBanner();
        // Both lines have now been used, so a third opening leaves Show off.
        Assert.False(banner.anim.GetBool("Show"));

        combat.OpenBanner();
        Assert.Equal(("Pick a cell to move to", true), (boxText.text, boxAnim.GetBool("Open")));
        Host.Run(1.1f);
        // Left open for 1.1 s, the combat box pauses the game with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
        Host.Press(KeyCode.Return);
        Host.Step();
        // Return resumes time and closes the box.
        Assert.Equal((1f, false), (Time.timeScale, boxAnim.GetBool("Open")));
        combat.OpenBanner();
        Host.Run(0.5f);
        Host.Press(KeyCode.Return); // closed before its pause is due: the game runs on
        Host.Run(1f);
        Assert.Equal((1f, false), (Time.timeScale, boxAnim.GetBool("Open")));
        combat.OpenBanner();
        // The third OpenBanner call opens nothing, because both combat lines have been shown.
        Assert.False(boxAnim.GetBool("Open"));

        Assert.Equal(0.3f, beep.GetComponent<AudioSource>().volume, 3);
        music.effectsVolume = 0.8f;
        Host.Step();
        // A change to effectsVolume reaches the beep's volume on the next frame.
        Assert.Equal(0.8f, beep.GetComponent<AudioSource>().volume);
        Assert.Empty(Host.Errors);
    }
}
