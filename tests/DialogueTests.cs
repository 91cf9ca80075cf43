/*
 * Drives overworld dialogue and cutscenes through frames. Scene builds a level whose fox triggers
 * dialogue, plus a speech-bubble canvas; Trigger places a DialogueCheck box at a z on the fox's
 * path and adds the script under test. Enter teleports the fox in, Click right-clicks to advance a
 * line, and the assertions check the bubble text, the bubble sprite per speaker, the bubble's
 * screen position over the speaker and the return of NavMesh control. Party joins are checked
 * through followers, PartyDatabase and PartyNotification. The fields are set only by Scene, so it
 * runs before any helper (inside World.OnLoad in the load test), and setup ends with Host.Step
 * before the fox moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Dialogue triggers, cutscenes, and played dialogue restored on load.</summary>
public class DialogueTests : GameTest
{
    /// <summary>
    /// The fox and the bubble parts, read by the helpers and the assertions.
    /// </summary>
    GameObject player, bubble, tip;
    Text text;

    /// <summary>
    /// A level whose fox triggers dialogue (CanTriggerDialogue, voice, "Fox" speech point), the
    /// DialogueCanvas (child 0 the bubble: image; tail, text, continue prompt; shown as Level One
    /// opens, so the cutscenes find its text in Start) and MouseInput's portraits.
    /// </summary>
    void Scene()
    {
        World.Level(Vector3.zero);
        player = GameObject.FindWithTag("Player");
        player.AddComponent<CanTriggerDialogue>();
        player.AddComponent<AudioSource>();
        player.AddComponent<AnimalAudio>();
        // The speech point's loadString "Fox" names the fox for the cutscenes.
        World.Add<SpeechPoint>("SpeechPoint", player).loadString = "Fox";
        // The bubble is a child of the canvas tagged DialogueCanvas.
        bubble = World.Obj("SpeechBubble", World.Obj("DialogueCanvas", tag: "DialogueCanvas"));
        bubble.AddComponent<Image>();
        World.Obj("Tail", bubble);
        text = World.Add<Text>("Text", bubble);
        // The continue prompt starts hidden and is shown only once a line has finished typing.
        tip = World.Obj("Continue", bubble, false);
        // One portrait per entry of World.Animals, in the same order, so portraits[member] gives
        // that member's portrait in AssertJoined.
        World.Add<MouseInput>("MouseInput").portraits = Array.ConvertAll(World.Animals, a => new Sprite { name = a });
    }

    /// <summary>An overworld animal waiting in the scene, not yet following.</summary>
    static GameObject Animal(int id, Vector3 at = default)
    {
        GameObject animal = World.Follower(id);
        animal.transform.position = at;
        // Movement and NavMeshAgent are turned off so the animal stays at `at`. AssertJoined
        // expects a join to turn both back on.
        animal.GetComponent<OverworldPartyMovement>().enabled = false;
        animal.GetComponent<NavMeshAgent>().enabled = false;
        return animal;
    }

    static Transform Point(GameObject animal) => animal.GetComponentInChildren<SpeechPoint>().transform;

    /// <summary>
    /// For example, Lines(3) is "l0\nl1\nl2", one line per speech.
    /// </summary>
    static string Lines(int n) => string.Join("\n", Enumerable.Range(0, n).Select(i => "l" + i));

    /// <summary>A dialogue trigger box (3 wide) at z on the fox's path, with the script its index calls.</summary>
    static T Trigger<T>(int index, float z) where T : Component
    {
        DialogueCheck check = World.DialogueTrigger(index);
        check.transform.position = new Vector3(0, 0, z);
        // The box is 3 wide, as in the summary.
        World.Trigger(check.gameObject, 3);
        return check.gameObject.AddComponent<T>();
    }

    /// <summary>A PlayDialogue trigger at z 20: speakingId gives each line's speaker.</summary>
    PlayDialogue Talk(int index, string lines, int[] speakingId, params GameObject[] speakers)
    {
        PlayDialogue talk = Trigger<PlayDialogue>(index, 20);
        talk.dialogue = new TextAsset { text = lines };
        talk.speakingId = speakingId.ToList();
        talk.animalsSpeaking = speakers.ToList();
        return talk;
    }

    /// <summary>A cutscene trigger at z 20 (First combat, Badger, Snake, Owl) wired as the scene wires it.</summary>
    T Cutscene<T>(int index, string lines, params GameObject[] speakers) where T : MonoBehaviour
    {
        T cut = Trigger<T>(index, 20);
        // The cutscene types share field names but no common type, so dynamic sets the fields by
        // name at run time.
        dynamic d = cut;
        d.player = player;
        // playerModel is set only on types that declare it: GetField returns null otherwise, and
        // ?. skips the call.
        typeof(T).GetField("playerModel")?.SetValue(cut, player.transform.GetChild(0).gameObject);
        d.speechPanel = bubble;
        d.tipText = tip;
        d.timePerLetter = 0.01f;
        d.dialogue = new TextAsset { text = lines };
        // The speech points follow the order of the speakers argument.
        d.animalSpeechPoints = Array.ConvertAll(speakers, Point);
        return cut;
    }

    /// <summary>Animals in a row at z 30 (child 0 the model) and waypoints 4 ahead of them.</summary>
    static (GameObject[], GameObject[]) Walkers(int animals, int points)
    {
        GameObject[] walkers = new GameObject[animals];
        for (int i = 0; i < animals; i++)
            World.Add<Animator>("Model", walkers[i] = World.Obj("Walker" + i, at: new Vector3(3 * i, 0, 30)));
        return (walkers, Enumerable.Range(0, points).Select(i => World.Obj("Waypoint" + i, at: new Vector3(3 * i, 0, 34))).ToArray());
    }

    /// <summary>The fox walks into the trigger at z; the camera settles.</summary>
    void Enter(float z)
    {
        player.transform.position = new Vector3(0, 0, z);
        // Three seconds let the camera settle and the first line finish typing.
        Host.Run(3f);
    }

    static void Click()
    {
        Host.Press(KeyCode.Mouse1);
        // Half a second is enough for the next short line to finish typing.
        Host.Run(0.5f);
    }

    string BubbleSprite => bubble.GetComponent<Image>().sprite.name;

    void AssertBubbleOver(GameObject animal) =>
        Assert.True(Vector3.Distance(Camera.main.WorldToScreenPoint(Point(animal).position), bubble.transform.position) < 1f);

    void AssertControlBack()
    {
        Assert.False(bubble.activeSelf);
        Assert.True(player.GetComponent<NavMeshMovement>().enabled && player.GetComponent<NavMeshAgent>().enabled);
    }

    void AssertJoined(GameObject animal, int member, string notice, Sprite portrait)
    {
        Assert.True(animal.GetComponent<OverworldPartyMovement>().enabled && animal.GetComponent<NavMeshAgent>().enabled);
        // Exactly one follower entry is this animal, so a join never adds it twice.
        Assert.Single(player.GetComponent<OverworldFollowers>().followers, animal);
        Assert.True(PartyDatabase.instance.members[member].inParty);
        Assert.Equal(notice, PartyNotification.instance.GetComponentInChildren<Text>().text);
        Assert.Same(portrait, PartyNotification.instance.GetComponent<Image>().sprite);
        // The join raises the notification panel through its Animator bool.
        Assert.True(PartyNotification.instance.GetComponent<Animator>().GetBool("showPanel"));
    }

    [Fact]
    public void J23_Dialogue_TypesLinesAdvancesOnRightClickAndTheSpeakerJoins()
    {
        Scene();
        // The cub waits at z 10 for the intro and the wolf at z 20 for the talk. standby is hidden
        // when the talk ends.
        GameObject cub = Animal(0, new Vector3(2, 0, 10)), wolf = Animal(1, new Vector3(2, 0, 20)), standby = World.Obj("StandbyWolf");
        IntroDialogue intro = Trigger<IntroDialogue>(1, 10);
        intro.speechPanel = bubble;
        intro.tipText = tip;
        intro.textBox = text;
        intro.timePerLetter = 0.01f;
        intro.animalSpeechPoints = new[] { Point(cub) };
        // Two lines, both spoken from the cub's point, the only speech point given.
        intro.dialogue = new TextAsset { text = "Help!\nThis way" };
        PlayDialogue talk = Talk(6, "Who are you?\nA friend", new[] { 1, 0 }, player, wolf);
        ActivatePartyMember join = talk.gameObject.AddComponent<ActivatePartyMember>();
        join.animalName = "Grey Wolf";
        join.animalPortrait = new Sprite();
        join.newPartyMember = wolf;
        talk.gameObject.AddComponent<DeactivateCutsceneAnimal>().cutsceneAnimals = new[] { standby };
        Host.Step();

        Enter(10);
        Assert.Equal(("Help!", true), (text.text, tip.activeSelf));
        AssertBubbleOver(cub);
        Click();
        Assert.Equal("This way", text.text);
        Click();
        Assert.False(bubble.activeSelf);
        // The check is marked played, which keeps the intro from running again.
        Assert.True(intro.GetComponent<DialogueCheck>().hasDialogueBeenPlayed);

        // The fox is put straight on the talk trigger, with no settling run.
        player.transform.position = talk.transform.position;
        Host.Press(KeyCode.Mouse1); // a right click while the line is typing is ignored
        Host.Run(0.1f);
        // Control is taken as soon as the dialogue starts, before the first line has typed.
        Assert.False(player.GetComponent<NavMeshMovement>().enabled || player.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(0, talk.currentLine);
        Host.Run(3f);
        Assert.Equal(("Who are you?", "SpeechBubbles/GreyWolf"), (text.text, BubbleSprite));
        AssertBubbleOver(wolf);
        Click();
        Assert.Equal(("A friend", "SpeechBubbles/Fox"), (text.text, BubbleSprite));
        AssertBubbleOver(player);
        Click();
        AssertControlBack();
        AssertJoined(wolf, 1, "Grey Wolf joined the party!", join.animalPortrait);
        Assert.False(standby.activeSelf);
        // After four seconds the notification panel has hidden again.
        Host.Run(4f);
        Assert.False(PartyNotification.instance.GetComponent<Animator>().GetBool("showPanel"));

        player.transform.position = Vector3.zero; // leaving and coming back plays nothing again
        Host.Step();
        Enter(20);
        Assert.False(bubble.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J24_FirstCombatCutscene_FoxAndWolfWalkUpThenTheFightTriggerReturns()
    {
        Scene();
        // The wolf starts at z 30 and the pup at z 22, ahead of the trigger at z 20.
        GameObject wolf = Animal(1, new Vector3(-3, 0, 30)), pup = Animal(0, new Vector3(3, 0, 22));
        // Six lines spoken from the fox, the wolf and the pup.
        FirstCombatCutscene cut = Cutscene<FirstCombatCutscene>(2, Lines(6), player, wolf, pup);
        cut.enemyWolf = wolf;
        cut.wolfModel = wolf.transform.GetChild(0).gameObject;
        cut.wolfAnim = wolf.GetComponentInChildren<Animator>();
        cut.wolfPup = pup;
        cut.wolfPupAnim = pup.GetComponentInChildren<Animator>();
        cut.fightTrigger = World.Obj("FightTrigger");
        cut.movePoint = World.Obj("MovePoint", at: new Vector3(0, 0, 24)).transform;
        cut.enemyWolfMovePoint = World.Obj("WolfPoint", at: new Vector3(0, 0, 28)).transform;
        Host.Step();

        Enter(20);
        Assert.Equal(("l0", "SpeechBubbles/Fox"), (text.text, BubbleSprite));
        // The fight trigger is hidden and control is taken for the whole cutscene.
        Assert.False(cut.fightTrigger.activeSelf || player.GetComponent<NavMeshMovement>().enabled);
        Click();
        Assert.Equal(("l1", "SpeechBubbles/GreyWolf"), (text.text, BubbleSprite));
        Assert.True(Vector3.Distance(player.transform.position, cut.movePoint.position) <= 0.1f);
        for (int i = 0; i < 4; i++) Click();
        Assert.Equal(("l5", "SpeechBubbles/BrownWolf"), (text.text, BubbleSprite));
        Assert.True(Vector3.Distance(wolf.transform.position, cut.enemyWolfMovePoint.position) <= 1f);
        Click();
        AssertControlBack();
        // At the end the fight trigger returns, the pup stays and the cutscene disables itself.
        // The wolf leaves without joining the party.
        Assert.True(cut.fightTrigger.activeSelf && !cut.enabled && pup.activeSelf);
        Assert.False(wolf.activeSelf);
        Assert.False(PartyDatabase.instance.members[1].inParty);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(3, 3, "Badger", "Badger", 11)]
    [InlineData(4, 5, "Snake", "Viper", 10)]
    [InlineData(5, 4, "Owl", "Owl", 8)]
    public void J24_Cutscene_EndsWithItsAnimalJoiningTheParty(int index, int member, string speaker, string joined, int lines)
    {
        Scene();
        // The other speaker is the wolf (1) for the badger scene and the badger (3) for the rest.
        GameObject animal = Animal(member, new Vector3(2, 0, 22)), other = Animal(index == 3 ? 1 : 3, new Vector3(-2, 0, 22));
        // The badger scene lists its animal second; the snake and owl scenes list it third.
        GameObject[] speakers = index == 3 ? new[] { player, animal, other } : new[] { player, other, animal };
        EnterCombatTrigger fight = World.CombatTrigger(9, new Vector3(0, 0, 60));
        // combatTriggered starts true so the last assertion can show that only the owl scene
        // (index 5) clears it.
        fight.combatTriggered = true;
        if (index == 3) Cutscene<BadgerCutscene>(index, Lines(lines), speakers).badger = animal;
        if (index == 4) Cutscene<SnakeCutscene>(index, Lines(lines), speakers).snake = animal;
        if (index == 5)
        {
            OwlCutscene owl = Cutscene<OwlCutscene>(index, Lines(lines), speakers);
            owl.owl = animal;
            owl.fightTrigger = fight;
        }
        Host.Step();

        Enter(20);
        Assert.False(player.GetComponent<NavMeshMovement>().enabled);
        Click();
        Assert.Equal(("l1", "SpeechBubbles/" + speaker), (text.text, BubbleSprite));
        AssertBubbleOver(animal);
        for (int i = 1; i < lines; i++) Click();
        AssertControlBack();
        AssertJoined(animal, member, joined + " joined the party!", MouseInput.instance.portraits[member]);
        Assert.Equal(index != 5, fight.combatTriggered);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1, new[] { 0, 1, 2, 3, 4, 5, -1 })]
    [InlineData(2, new[] { -1, 1, 2, 3, 4, 5, 0 })]
    [InlineData(3, new[] { 0, 1, 2, 3, -1, 5, 0 })]
    public void J24_BadgerMovement_EachBadgerReachesItsWaypointBeforeTheLineCanAdvance(int script, int[] waypointOf)
    {
        Scene();
        // Sixteen lines, all given to speaker 0, the fox.
        PlayDialogue talk = Talk(7, Lines(16), new int[16], player);
        // The cast to MonoBehaviour gives the conditional one type. dynamic then sets animals and
        // waypoint on whichever script was picked.
        dynamic move = script == 1 ? talk.gameObject.AddComponent<BadgerMovementOne>()
            : script == 2 ? talk.gameObject.AddComponent<BadgerMovementTwo>() : (MonoBehaviour)talk.gameObject.AddComponent<BadgerMovementThree>();
        (GameObject[] badgers, GameObject[] points) = Walkers(7, 6);
        Vector3[] start = Array.ConvertAll(badgers, b => b.transform.position);
        move.animals = badgers;
        move.waypoint = points;
        Host.Step();

        Enter(20);
        for (int line = 1; line <= 16; line++)
        {
            // Each pass advances one line; the sixteenth click closes the dialogue.
            Host.Press(KeyCode.Mouse1);
            Host.Run(0.2f);
            if (line == 2)
            {
                Host.Press(KeyCode.Mouse1); // a badger is still walking: the click is ignored
                Host.Run(0.2f);
                Assert.Equal(2, talk.currentLine);
            }
            Host.Run(1.6f, 1f / 25); // at 25 frames a second a step (0.48) is over twice the 0.1 arrival radius
        }

        AssertControlBack();
        for (int i = 0; i < badgers.Length; i++)
            Assert.True(Vector3.Distance(waypointOf[i] < 0 ? start[i] : points[waypointOf[i]].transform.position, badgers[i].transform.position) <= 0.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J24_FinalCutscene_AnimalsTakeTheirMarksRunOffAndTheDialogueEnds()
    {
        Scene();
        PlayDialogue talk = Talk(8, Lines(10), new int[10], player);
        AnimalCutSceneMovement scene = talk.gameObject.AddComponent<AnimalCutSceneMovement>();
        (scene.animals, scene.waypoint) = Walkers(5, 11);
        scene.dummy = World.Obj("DummyPup");
        scene.pup = Animal(0, new Vector3(0, 0, 24));
        Host.Step();
        // The dummy pup is hidden from the start, before the dialogue runs.
        Assert.False(scene.dummy.activeSelf);

        Enter(20);
        Click();
        // After one click, animals 0 to 3 stand on their marks.
        for (int i = 0; i < 4; i++)
            Assert.True(Vector3.Distance(scene.waypoint[i].transform.position, scene.animals[i].transform.position) <= 0.1f);
        for (int i = 0; i < 4; i++) Click(); // line 4: the boss walks to its mark, line 5: it turns and takes the pup
        Assert.False(scene.pup.activeSelf);
        // The dummy stands in for the taken pup while the dialogue goes on.
        Assert.True(scene.dummy.activeSelf && bubble.activeSelf);
        for (int i = 0; i < 3; i++) Click(); // line 8: everyone runs off
        Host.Run(1.5f);
        for (int i = 0; i < 4; i++) // turned on their marks, they still run to the escape waypoints
            Assert.True(Vector3.Distance(scene.waypoint[6 + i].transform.position, scene.animals[i].transform.position) <= 0.1f);
        Host.Run(1.5f);
        // Another 1.5 seconds after reaching the escape points, every animal has been deactivated.
        Assert.All(scene.animals, a => Assert.False(a.activeSelf));
        AssertControlBack();
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J25_LoadSlot_HidesPlayedCutscenesModelsAndRepointsSpeakersToLoadedFollowers()
    {
        // Filled in by the OnLoad callback, which runs only when Level One loads.
        GameObject badger = null, snake = null, wolf = null, standby = null;
        BadgerCutscene badgerScene = null;
        SnakeCutscene snakeScene = null;
        PlayDialogue talk = null;
        World.FollowerPrefabs();
        // Builds the level scene when Level One loads, rather than now.
        World.OnLoad("Level One", () =>
        {
            Scene();
            World.RespawnPoint(1, new Vector3(5, 0, 5));
            badger = Animal(3);
            snake = Animal(5);
            wolf = Animal(1);
            (badgerScene = Cutscene<BadgerCutscene>(3, "", player, badger, wolf)).badger = badger;
            (snakeScene = Cutscene<SnakeCutscene>(4, "", player, badger, snake)).snake = snake;
            talk = Talk(6, "", new[] { 1, 0 }, player, badger);
            talk.gameObject.AddComponent<ActivatePartyMember>().newPartyMember = wolf;
            talk.gameObject.AddComponent<DeactivateCutsceneAnimal>().cutsceneAnimals = new[] { standby = World.Obj("StandbyWolf") };
        });
        Host.LoadScene("Main Menu");
        // The save manager lives on the main menu before the load.
        World.SaveManager();
        Host.Step();
        // The save lists the badger (3) as a follower, along with the dialogue flags the load
        // applies.
        WriteSave(1, new PlayerData
        {
            loadedLevelName = "Level One", checkPointID = 1, dialogueDone = new List<bool> { true, false, true },
            followerIds = new List<int> { 3 }, fightsDone = new List<bool>(), partyMembersCollected = new List<bool>(),
            inventoryIds = new List<int>(), berriesCollected = new List<bool>(),
        });

        // Loads the slot written above as "1.fox".
        SaveManager.instance.LoadGame("1.fox");
        Host.Run(0.1f);

        // The follower spawned from the save, built from the prefabs registered by
        // World.FollowerPrefabs.
        GameObject loaded = GameObject.Find("OverworldBadger(Clone)");
        // The scene's badger, the wolf and the standby are hidden. The snake is left because its
        // cutscene is still unplayed.
        Assert.False(badger.activeSelf || wolf.activeSelf || standby.activeSelf);
        Assert.True(snake.activeSelf && !snakeScene.GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        Assert.True(badgerScene.GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        // The played scenes now point at the loaded badger's speech point and object instead of
        // the hidden one.
        Assert.Same(Point(loaded), badgerScene.animalSpeechPoints[1]);
        Assert.Same(Point(loaded), snakeScene.animalSpeechPoints[1]);
        Assert.Same(loaded, talk.animalsSpeaking[1]);
        Assert.Empty(Host.Errors);
    }
}
