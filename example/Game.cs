/*
 * Builds the Game scene in code when the Engine loads it. Build makes the camera, the ground, a
 * wall, the canvas and an inactive Prefabs holder, then calls the section builders in a fixed
 * order. The static fields are state shared by the sections. Player sets player, and Warp, Endings
 * and Crowd read it afterwards, so Player must stay first. The helpers at the end wrap Scenes.Make
 * and return what they build, so calls nest: Hidden(Item(...)) places a trigger pickup,
 * deactivates it and hands it to a Talker's makeAppear list.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The Game scene. The player starts at the origin; x runs right and z away from the camera.
/// </summary>
public static class Game
{
    static StateHandler state;
    /// <summary>
    /// Set by Player and read later: Warp copies player.locked, Endings fills ending1 to ending3,
    /// and Crowd gives it to each Pauncher. Player must therefore run before those sections.
    /// </summary>
    static PlayerHandler player;
    /// <summary>
    /// Shared parents for the sections. canvas holds every UI element made here. prefabs,
    /// deactivated in Build, holds templates such as the firework, the cars and vans, and the
    /// colleague.
    /// </summary>
    static Transform canvas;
    static Transform prefabs;
    /// <summary>
    /// A static initializer runs once for the type, not on each Build. Every load of this scene
    /// therefore reuses this one clip, which the frog game, the colleague's counter and each note
    /// share.
    /// </summary>
    static AudioClip hit = Clip("hit");

    public static void Build()
    {
        state = Make("StateHandler").AddComponent<StateHandler>();
        Make("Main Camera").AddComponent<Camera>();
        // The ground slab is centred half a unit below the origin and stretched to 200 on x and z.
        // Characters and triggers are placed at height 0.5.
        GameObject ground = Make("Ground", null, 0, -0.5f, 0);
        ground.transform.localScale = new Vector3(200, 1, 200);
        ground.AddComponent<Collider>();
        ground.layer = 13;
        // A wall three wide on x, two units toward the camera from the player's start.
        Solid("Wall", 0, -2, 3);
        canvas = Make("Canvas").transform;
        prefabs = Make("Prefabs").transform;
        // Deactivating the holder makes every child inactive in the hierarchy, so templates made
        // under it never appear in the world themselves.
        prefabs.gameObject.SetActive(false);
        Player();
        Items();
        Talkers();
        Warps();
        Endings();
        Crowd();
        Arcades();
        Scenery();
    }

    static void Player()
    {
        GameObject go = Character("Player", 0, 0);
        player = go.AddComponent<PlayerHandler>();
        // An NPC on the player's own object, set up like the walkers but added disabled, so Unity
        // gives it no Update calls until something enables it.
        NPC zombie = go.AddComponent<NPC>();
        zombie.moves = zombie.thinks = true;
        zombie.moveSpeed = 2;
        zombie.thinkThreshold = 0.5f;
        zombie.bobThreshold = 0.4f;
        zombie.enabled = false;
        go.AddComponent<Talker>().portrait = Tex("player portrait");
        go.AddComponent<AudioSource>();
        // A child of the player with its own renderer that starts inactive.
        player.peepBeat = Make("PeepBeat", go.transform);
        player.peepBeat.AddComponent<MeshRenderer>();
        player.peepBeat.SetActive(false);
        player.maxDistance = 100;
        player.moveSpeed = 5;
        player.bobThreshold = 0.4f;
        player.sceneDuration = 2;
        player.fadeSpeed = 2;
        player.sceneFadeSpeed = 2;
        player.textFadeTime = 2;
        player.moveCheckThreshold = 0.5f;
        // Five units up and eight toward the camera side, since z runs away from the camera.
        player.camOffset = new Vector3(0, 5, -8);
        player.cursor = Make("Cursor").transform;
        player.pickup = Clip("pickup");
        player.speak = Clip("speak");
        player.locked = Clip("locked");
        player.paunch = Clip("paunch");
        player.suck = Clip("suck");
        player.paunches = Make("Paunches").AddComponent<ParticleSystem>();
        // Each UI element becomes the canvas's next child in creation order. Unity UI draws later
        // siblings over earlier ones, so Gradient sits at the back and Fade, PaunchFade and
        // PaunchFadeMask cover everything made before them.
        player.gradient = Image("Gradient", canvas);
        player.character = Image("Character", canvas);
        player.textbox = Image("Textbox", canvas);
        player.playerBack = Image("PlayerBack", canvas);
        player.playerSkin = Image("PlayerSkin", canvas);
        player.playerHair = Image("PlayerHair", canvas);
        player.playerBody = Image("PlayerBody", canvas);
        player.playerPants = Image("PlayerPants", canvas);
        // The cast holds because Ui builds its object with a RectTransform. An object from Make
        // would fail it.
        player.itemParent = (RectTransform)Ui("ItemParent", canvas).transform;
        player.itemIcon = Image("ItemIcon", canvas);
        player.scene = Image("Scene", canvas);
        player.fade = Image("Fade", canvas);
        player.paunchFade = Image("PaunchFade", canvas);
        player.paunchFadeMask = Image("PaunchFadeMask", canvas);
        // Parented to the textbox rather than the canvas, so deactivating the textbox hides this
        // text with it.
        player.text = Text("Text", player.textbox.transform);
        player.sceneText = Text("SceneText", canvas);
        // Program's button command looks up the names Bag and Use. Invoking them runs ClickBag and
        // ClickUse on the player.
        player.bag = Ui("Bag", canvas).AddComponent<Button>();
        player.bag.onClick.AddListener(player.ClickBag);
        player.selector = Ui("Use", canvas).AddComponent<Button>();
        player.selector.onClick.AddListener(player.ClickUse);
        player.commander = Ui("Console", canvas).AddComponent<InputField>();
        player.commander.interactable = false;
        player.commander.gameObject.SetActive(false);

        // The firework template sits under the inactive Prefabs holder, with its sprite, trail and
        // explosion as children. The player keeps a reference to it.
        GameObject firework = Make("Firework", prefabs);
        Firework f = firework.AddComponent<Firework>();
        f.flySpeed = 0.1f;
        f.fuse = 1;
        f.sprite = Make("FireworkSprite", firework.transform);
        f.sprite.AddComponent<MeshRenderer>();
        f.trail = Make("Trail", firework.transform).AddComponent<ParticleSystem>();
        f.explode = Make("Explosion", firework.transform).AddComponent<ParticleSystem>();
        player.firework = firework;

        Itemizer itemizer = Make("Itemizer").AddComponent<Itemizer>();
        string[] names = { "scissors", "coffee", "sleeping pills", "sleepy coffee", "coffee cup", "bolt cutters", "can", "umbrella", "wrench", "packet of crisps", "lockpick", "bobby pin", "dino", "bite of sandwich", "gratitude token", "coin", "glasses", "fireworks1", "fireworks2", "fireworks3", "lighter" };
        itemizer.names = names;
        // The three arrays are parallel by index. Each description is "A " plus the name and each
        // texture is named the name plus " icon", so "coffee" gets "A coffee" and "coffee icon".
        itemizer.descriptions = System.Array.ConvertAll(names, n => "A " + n);
        itemizer.textures = System.Array.ConvertAll(names, n => Tex(n + " icon"));
        // Index 0 is scissors, so only its generated description is replaced. Reordering names
        // would move this text to another item.
        itemizer.descriptions[0] = "Sharp scissors, for a haircut";
        player.itemizer = itemizer;
    }

    static void Items()
    {
        // Each pickup is a 0.6-wide trigger at height 0.5 carrying an item name, such as "sleeping
        // pills", spelled as in the itemizer's list.
        Item("Scissors", "scissors", 3, 0);
        Item("Coffee", "coffee", -3, 4);
        Item("Pills", "sleeping pills", -5, 4);
        Item("Mystery", "mystery", 3, 4);
        // C# evaluates the receiver Action(...).makeDisappear before the argument. GameObject.Find
        // therefore runs after the Door trigger exists and finds that same object, so the action
        // lists its own object in makeDisappear.
        Action("Door", 3, -4, "lockpick", "lockpick", "bobby pin").makeDisappear.Add(GameObject.Find("Door"));
        Action("Bin", 6, -4, "can", "can", "");
    }

    static void Talkers()
    {
        // Talk takes the primary lines as an array and every further argument as a secondary line,
        // here two of them.
        Talker korokov = Talk("MrKorokov", 6, 0, new[] { "Oh, hello there", "[Hello, Mr. Korokov]", "Could you find me some scissors?" }, "Thank you, these are perfect", "[Happy to help]");
        // The janitor is a full character whose NPC thinks but keeps the default for moves. Its
        // Talker goes on the same object through the GameObject overload of Talk.
        GameObject janitor = Character("Janitor", -8, 4);
        NPC janitorNpc = janitor.AddComponent<NPC>();
        janitorNpc.thinks = true;
        janitorNpc.thinkThreshold = 1;
        Talker talker = Talk(janitor, new[] { "I'm not opening the storeroom", "[Maybe after a coffee?]" }, "Zzz...");
        talker.associatedNPC = janitorNpc;
        // The storeroom door, two wide at z 7, stands on x -8 between the janitor at z 4 and the
        // hidden lockpick at z 9. The Talker lists the door to disappear and the lockpick to
        // appear.
        talker.makeDisappear.Add(Solid("StoreroomDoor", -8, 7, 2));
        talker.makeAppear.Add(Hidden(Item("Lockpick", "lockpick", -8, 9)));
        // Only primary lines, so the params array of secondary lines is empty.
        Talker guide = Talk("Guide", -3, -4, new[] { "[A note: the crisps are in the cupboard]" });
        guide.makeAppear.Add(Hidden(Item("Crisps", "packet of crisps", -3, -6)));
        // The cupboard stands on the same spot as the hidden crisps, x -3 and z -6. One is listed
        // to appear and the other to disappear.
        guide.makeDisappear.Add(Make("Cupboard", null, -3, 0.5f, -6));
        Talker receptionist = Talk("Receptionist", -6, -4, new[] { "Welcome", "[Thanks]" }, "Enjoy your stay");
        // These are separate lists from makeAppear and makeDisappear. The bell starts hidden and
        // the guestbook visible.
        receptionist.makeAppearOnCollision.Add(Hidden(Make("Bell", null, -6, 1, -5)));
        receptionist.makeDisappearOnCollision.Add(Make("Guestbook", null, -7, 1, -5));
    }

    static void Warps()
    {
        // Two root zones, each holding its own scenery. ZoneB is switched off at the end of this
        // method, so only ZoneA is active at the start.
        GameObject zoneA = Make("ZoneA");
        GameObject zoneB = Make("ZoneB");
        Make("OfficePlant", zoneA.transform, 22, 0.5f, 3);
        Make("StreetLamp", zoneB.transform, 26, 0.5f, 3);
        // WarperA sits in ZoneA at x 20 and WarperB in ZoneB at x 24, and each names the other
        // zone.
        Warper a = Warp("WarperA", zoneA, 20, 0, zoneB);
        a.sceneText1 = "Out on the street";
        a.sceneText2 = "Back in the office";
        Warper b = Warp("WarperB", zoneB, 24, 0, zoneA);
        // WarperB copies A's texts, so both directions carry the same street and office pair.
        b.sceneText1 = a.sceneText1;
        b.sceneText2 = a.sceneText2;
        // A third warper in ZoneA leading to ZoneB. It requires the bolt cutters item and sets
        // only the first scene text.
        Warper gate = Warp("Gate", zoneA, 20, -6, zoneB);
        gate.requires = "bolt cutters";
        gate.sceneText1 = "Through the gate";
        zoneB.SetActive(false);

        // A trigger one unit square at x -12, with its target at (0, 0.5, 12).
        Trigger("Teleporter", -12, 0, 1).AddComponent<Teleporter>().teleportTo = new Vector3(0, 0.5f, 12);

        TimeChanger time = Make("TimeChanger", null, 12, 0.5f, -8).AddComponent<TimeChanger>();
        time.transform.localScale = new Vector3(2, 1, 2);
        time.dayText = "A new day";
        time.nightText = "Night falls";
        time.angleSmoothing = 0.1f;
        time.colourSmoothing = 0.1f;
        time.dayAngleX = 50;
        time.nightAngleX = 190;
        time.dayAngleY = 30;
        time.nightAngleY = 30;
        time.dayColour = new Color(1, 1, 0.9f);
        time.nightColour = new Color(0.2f, 0.2f, 0.5f);
        // The sun starts at the day angles, 50 on x and 30 on y, and takes the day colour just
        // below, matching the day values set above.
        time.sun = Make("Sun", null, 0, 20, 0).transform;
        time.sun.localEulerAngles = new Vector3(50, 30, 0);
        time.sunLight = time.sun.gameObject.AddComponent<Light>();
        time.sunLight.color = time.dayColour;
        time.daySound = Clip("rooster");
        time.nightSound = Clip("owl");

        // The Ender at x -12, z -8 lists a hidden light to appear and a sign to disappear, both
        // two units further along -z.
        Ender ender = Make("Ender", null, -12, 0.5f, -8).AddComponent<Ender>();
        ender.transform.localScale = new Vector3(2, 1, 2);
        ender.makeAppear.Add(Hidden(Make("EnderLight", null, -12, 2, -10)));
        ender.makeDisappear.Add(Make("EnderSign", null, -11, 1, -10));
    }

    static void Endings()
    {
        // Three talkers in a row along z 8, four units apart on x.
        Talk("Barrel1", 12, 8, new[] { "[A burning barrel]" }, "[In go the fireworks]");
        Talk("Boss3", 16, 8, new[] { "I'm the boss here", "[Not for long]" }, "Argh!");
        Talk("FireworksRigged", 20, 8, new[] { "[Fireworks, rigged to blow]" }, "[Fizz...]");
        // Ending builds each one inactive with its own white fade image. Only ending1 sets a
        // reposition point; the other two set one flag each.
        player.ending1 = Ending("Ending1", "The fireworks light up the sky");
        player.ending1.repositionPlayerAt = new Vector3(0, 0.5f, 30);
        player.ending2 = Ending("Ending2", "A hunger for brains");
        player.ending2.zombify = true;
        player.ending3 = Ending("Ending3", "Moo");
        player.ending3.cowify = true;
    }

    static void Crowd()
    {
        // The crowd talker stands at x -20, z 0, and its repositionPlayerAt lies 20 units further
        // along -z.
        Talker crowd = Talk("CrowdTalker", -20, 0, new[] { "[Uh oh, a crowd]" });
        crowd.repositionPlayerAt = new Vector3(-20, 0.5f, -20);
        crowd.mob = Make("Mob");
        // The two punchers stand at x -21 and -19, half a unit short of z -20, either side of that
        // reposition point. They sit under the Mob root, which is deactivated after the loop.
        foreach (float x in new[] { -21f, -19f })
        {
            GameObject puncher = Character("Puncher", x, -19.5f, crowd.mob.transform);
            NPC npc = puncher.AddComponent<NPC>();
            npc.moves = npc.thinks = true;
            npc.thinkThreshold = 1;
            Pauncher pauncher = puncher.AddComponent<Pauncher>();
            pauncher.bobThreshold = 1;
            pauncher.player = player;
        }
        crowd.mob.SetActive(false);
        player.cows = Make("Cows");
        // Two blocks at x -26 and -14 on z -25, stretched to six along z. Each cow gets both in
        // its bouncers array.
        GameObject[] bouncers = { Make("BouncerLeft", null, -26, 0.5f, -25), Make("BouncerRight", null, -14, 0.5f, -25) };
        foreach (GameObject bouncer in bouncers)
        {
            bouncer.transform.localScale = new Vector3(1, 1, 6);
        }
        for (int i = 0; i < 2; i++)
        {
            // With i = 0 this gives Cow1 at x -20, z -25 with direction 2. With i = 1 it gives
            // Cow2 at x -18, z -24 with direction 6.
            Mover mover = Character("Cow" + (i + 1), -20 + 2 * i, -25 + i, player.cows.transform).AddComponent<Mover>();
            mover.move = true;
            mover.direction = 2 + 4 * i;
            mover.moveSpeed = 5;
            mover.bobThreshold = 0.4f;
            mover.bouncers = bouncers;
        }
        player.cows.SetActive(false);
        // Built with Make and AddComponent rather than Talk, so no trigger collider is added here
        // and the portrait is "cow portrait" rather than one named after the object.
        Talker cows = Make("CowsTalker", null, -20, 0.5f, -28).AddComponent<Talker>();
        cows.portrait = Tex("cow portrait");
        cows.strings.AddRange(new[] { "Moo!", "[Cows? Here?]", "Moooo" });
        cows.secondaryStrings.Add("Moo.");
        cows.repositionPlayerAt = new Vector3(-20, 0.5f, -8);
        // makeDisappear holds both the mob and the cows, and the player keeps this talker as
        // cowsTalker.
        cows.makeDisappear.Add(crowd.mob);
        cows.makeDisappear.Add(player.cows);
        player.cowsTalker = cows;
    }

    static void Arcades()
    {
        // One SceneHandler holds the score and countdown texts, and each of the three games below
        // is given the same two.
        SceneHandler scenes = Make("SceneHandler").AddComponent<SceneHandler>();
        scenes.scoreText = Text("Score", canvas);
        scenes.gameText = Text("Countdown", canvas);
        scenes.setActiveAtStart.Add(Hidden(Make("WelcomeSign", null, 0, 2, 3)));
        scenes.setInactiveAtStart.Add(Make("Scaffolding", null, 2, 1, 3));

        // Arcade returns an inactive root at (40, 0, 20), with an entrance Ender at z 14 and an
        // exit at x 34, z 21.
        scenes.arcade1 = Arcade("Arcade1", 40);
        Rescueafrog frog = scenes.arcade1.AddComponent<Rescueafrog>();
        frog.gameTime = 20;
        frog.width = 16;
        frog.depth = 8;
        frog.spawnInterval = 1;
        frog.carSpeed = 4;
        frog.vanSpeed = 2;
        frog.frogOffset = new Vector3(0, 1, 0);
        Transform a1 = scenes.arcade1.transform;
        // Make sets the world position after parenting, so these coordinates are world space, not
        // offsets from the root at (40, 0, 20).
        frog.resetPosition = Make("Reset1", a1, 40, 0.5f, 21).transform;
        frog.startButton = Make("StartButton1", a1, 40, 0.5f, 20).transform;
        frog.startButton.localScale = new Vector3(1.5f, 1, 1.5f);
        // Left starts are at x 48 and right starts at x 32, eight either side of the arcade's x of
        // 40, which is half the width of 16. The vans reuse the same four points.
        frog.leftCarStart1 = Make("LeftCarStart1", a1, 48, 0.5f, 23).transform;
        frog.leftCarStart2 = Make("LeftCarStart2", a1, 48, 0.5f, 25).transform;
        frog.rightCarStart1 = Make("RightCarStart1", a1, 32, 0.5f, 24).transform;
        frog.rightCarStart2 = Make("RightCarStart2", a1, 32, 0.5f, 26).transform;
        frog.leftVanStart1 = Make("LeftVanStart1", a1, 48, 0.5f, 23).transform;
        frog.leftVanStart2 = Make("LeftVanStart2", a1, 48, 0.5f, 25).transform;
        frog.rightVanStart1 = Make("RightVanStart1", a1, 32, 0.5f, 24).transform;
        frog.rightVanStart2 = Make("RightVanStart2", a1, 32, 0.5f, 26).transform;
        // Four spawns at x 38 to 44, two apart, on z 28. ToArray makes them now, during the build,
        // since Select alone would defer the Make calls until the sequence is enumerated.
        frog.frogSpawns = new[] { 38f, 40f, 42f, 44f }.Select(x => Make("FrogSpawn", a1, x, 0.5f, 28).transform).ToArray();
        frog.leftComputerCar = Make("LeftCar", prefabs);
        frog.rightComputerCar = Make("RightCar", prefabs);
        frog.leftComputerVan = Make("LeftVan", prefabs);
        frog.rightComputerVan = Make("RightVan", prefabs);
        // The frog starts at (40, 0.5, 28), the same point as the second spawn.
        frog.frog = Make("Frog", a1, 40, 0.5f, 28);
        // The coin sits at z 14 outside the arcade root, so deactivating the arcade does not
        // deactivate it.
        frog.reward = Hidden(Item("Reward1", "coin", 44, 14));
        frog.startSound = Clip("start");
        frog.hitSound = hit;
        frog.scoreSound = Clip("score");
        frog.scoreText = scenes.scoreText;
        frog.gameText = scenes.gameText;

        scenes.arcade2 = Arcade("Arcade2", 60);
        Whacacolleague whack = scenes.arcade2.AddComponent<Whacacolleague>();
        whack.gameTime = 20;
        whack.startSpawnInterval = 2;
        whack.spawnIntervalInterval = 0.05f;
        whack.width = 8;
        whack.depth = 8;
        whack.resetPosition = Make("Reset2", scenes.arcade2.transform, 60, 0.5f, 21).transform;
        whack.startButton = Make("StartButton2", scenes.arcade2.transform, 60, 0.5f, 20).transform;
        whack.startButton.localScale = new Vector3(1.5f, 1, 1.5f);
        // The colleague template is a full character under the inactive prefabs holder. Its
        // counter footprint is 1.5 by 1.5, and it shares the hit clip.
        GameObject colleague = Character("Colleague", 0, 0, prefabs);
        NPC npc = colleague.AddComponent<NPC>();
        npc.moves = npc.thinks = true;
        npc.moveSpeed = 1;
        npc.thinkThreshold = 1;
        npc.bobThreshold = 0.4f;
        CollideyCounter counter = colleague.AddComponent<CollideyCounter>();
        counter.width = 1.5f;
        counter.depth = 1.5f;
        counter.hit = hit;
        whack.computerNPC = colleague;
        whack.reward = Hidden(Item("Reward2", "gratitude token", 64, 14));
        whack.startSound = Clip("start");
        whack.scoreText = scenes.scoreText;
        whack.gameText = scenes.gameText;

        scenes.arcade3 = Arcade("Arcade3", 80);
        BlockRevolution blocks = scenes.arcade3.AddComponent<BlockRevolution>();
        blocks.gameTime = 10;
        blocks.resetPosition = Make("Reset3", scenes.arcade3.transform, 80, 0.5f, 21).transform;
        blocks.startButton = Make("StartButton3", scenes.arcade3.transform, 80, 0.5f, 20).transform;
        blocks.startButton.localScale = new Vector3(1.5f, 1, 1.5f);
        blocks.startSound = Clip("start");
        blocks.scoreText = scenes.scoreText;
        blocks.gameText = scenes.gameText;
        // Made with no coordinates, so the pusher sits at the world origin rather than at the
        // arcade root.
        blocks.notePusher = Make("NotePusher", scenes.arcade3.transform).AddComponent<NotePusher>();
        blocks.notePusher.speed = 2;
        blocks.notePusher.direction = new Vector3(0, 0, -1);
        // Each pair is an x and a z, giving notes at (80, 1, 30), (83, 1, 32) and (80, 1, 36).
        // Each is two by two, a child of the pusher and points back to the same BlockRevolution.
        float[][] notes = { new[] { 80f, 30 }, new[] { 83f, 32 }, new[] { 80f, 36 } };
        foreach (float[] at in notes)
        {
            NoteBlock note = Make("Note", blocks.notePusher.transform, at[0], 1, at[1]).AddComponent<NoteBlock>();
            note.width = 2;
            note.depth = 2;
            note.upPos = 1;
            note.downPos = 0;
            note.limitZ = 18;
            note.hit = hit;
            note.blockRevolution = blocks;
        }
    }

    static void Scenery()
    {
        // Each pair is an x and a z. In the name, + binds tighter than ?:, so (-4, 8) gives
        // Walker1, (4, 10) gives Walker2 and (0, 40) gives FarWalker.
        foreach (float[] at in new[] { new[] { -4f, 8 }, new[] { 4f, 10 }, new[] { 0f, 40 } })
        {
            GameObject walker = Character(at[1] > 20 ? "FarWalker" : "Walker" + (at[0] > 0 ? 2 : 1), at[0], at[1]);
            NPC npc = walker.AddComponent<NPC>();
            npc.moves = npc.thinks = true;
            npc.moveSpeed = 1;
            npc.thinkThreshold = 0.5f;
            npc.bobThreshold = 0.4f;
            // Character puts the Peep on the child named after the character plus Figure.
            // GetComponentInChildren finds it there, so RandomClothing goes on that child, not the
            // root.
            RandomClothing clothing = walker.GetComponentInChildren<Peep>().gameObject.AddComponent<RandomClothing>();
            clothing.skins = new[] { new Color(1, 0.8f, 0.6f), new Color(0.5f, 0.3f, 0.2f) };
            clothing.hairs = new[] { new Color(0.1f, 0.1f, 0.1f), new Color(0.9f, 0.8f, 0.3f) };
            clothing.shoes = new[] { new Color(0, 0, 0), new Color(1, 1, 1) };
        }
        CityHandler city = Make("City").AddComponent<CityHandler>();
        city.helicopterStartX = 30;
        city.helicopterEndX = -30;
        city.helicopterHeight = 10;
        city.helicopterMinZ = 20;
        city.helicopterMaxZ = 30;
        city.helicopterFrequency = 50;
        city.helicopterSpeed = -10;
        city.helicopter = Make("Helicopter", null, 100, 10, 25);
        // The animated props stand in a row at z 30, two units apart from x -30 to -38.
        Rotate windmill = Make("Windmill", null, -30, 1, 30).AddComponent<Rotate>();
        windmill.rate = 90;
        SinePos buoy = Make("Buoy", null, -32, 1, 30).AddComponent<SinePos>();
        buoy.rate = 90;
        buoy.offset = 0.5f;
        buoy.axes = new Vector3(0, 1, 0);
        GameObject billboard = Make("Billboard", null, -34, 2, 30);
        billboard.AddComponent<MeshRenderer>();
        CycleUV cycle = billboard.AddComponent<CycleUV>();
        cycle.xSegments = 4;
        cycle.ySegments = 2;
        cycle.interval = 0.1f;
        GameObject neon = Make("Neon", null, -36, 2, 30);
        neon.AddComponent<MeshRenderer>();
        Flasher flasher = neon.AddComponent<Flasher>();
        flasher.flashSpeed = 0.1f;
        flasher.delta = 0.5f;
        flasher.red = 1;
        flasher.blue = 1;
        Faller leaf = Make("Leaf", null, -38, 5, 30).AddComponent<Faller>();
        leaf.fallSpeed = -0.01f;
        leaf.fuse = 1;
        // Dawn is the last UI element created on this canvas, so it draws over all the others.
        Image("Dawn", canvas).gameObject.AddComponent<Fader>().fadeSpeed = 1;
    }

    /// <summary>
    /// A character: a controller, puffs of dust and a Peep figure with its left and right parts.
    /// </summary>
    static GameObject Character(string name, float x, float z, Transform parent = null)
    {
        // The root stands at height 0.5 with a 0.5 by 1 by 0.5 controller. The dust, the figure
        // and all ten parts share its world position.
        GameObject go = Make(name, parent, x, 0.5f, z);
        go.AddComponent<CharacterController>().size = new Vector3(0.5f, 1, 0.5f);
        Make("Poofs", go.transform, x, 0.5f, z).AddComponent<ParticleSystem>();
        Peep peep = Make(name + "Figure", go.transform, x, 0.5f, z).AddComponent<Peep>();
        // The colour order matches the five fields below: skin, hair, body, pants, shoes.
        Color[] colours = { new Color(1, 0.8f, 0.6f), new Color(0.4f, 0.2f, 0.1f), new Color(0.2f, 0.4f, 0.8f), new Color(0.2f, 0.2f, 0.3f), new Color(0, 0, 0) };
        peep.peepColour = colours[0];
        peep.hairColour = colours[1];
        peep.bodyColour = colours[2];
        peep.pantColour = colours[3];
        peep.shoeColour = colours[4];
        GameObject[] parts = new GameObject[10];
        // Left parts come first, then right parts, each in the colours' five-step order, so
        // indices 0 to 4 fill the left fields and 5 to 9 the right. Each name is prefixed with the
        // character's, as in PlayerHairLeft.
        string[] names = { "PeepLeft", "HairLeft", "BodyLeft", "PantLeft", "ShoeLeft", "PeepRight", "HairRight", "BodyRight", "PantRight", "ShoeRight" };
        for (int i = 0; i < 10; i++)
        {
            parts[i] = Make(name + names[i], peep.transform, x, 0.5f, z);
            parts[i].AddComponent<MeshRenderer>();
        }
        peep.peepLeft = parts[0];
        peep.hairLeft = parts[1];
        peep.bodyLeft = parts[2];
        peep.pantLeft = parts[3];
        peep.shoeLeft = parts[4];
        peep.peepRight = parts[5];
        peep.hairRight = parts[6];
        peep.bodyRight = parts[7];
        peep.pantRight = parts[8];
        peep.shoeRight = parts[9];
        return go;
    }

    static GameObject Trigger(string name, float x, float z, float size)
    {
        // This overload creates the object at height 0.5; the other adds the trigger to an object
        // that already exists.
        return Trigger(Make(name, null, x, 0.5f, z), size);
    }

    static GameObject Trigger(GameObject go, float size)
    {
        // A trigger box of size by 1 by size: 0.6 for pickups, 1.5 for talkers and actions, and 1
        // for warpers and the teleporter.
        Collider box = go.AddComponent<Collider>();
        box.isTrigger = true;
        box.size = new Vector3(size, 1, size);
        return go;
    }

    static GameObject Solid(string name, float x, float z, float width)
    {
        // Unlike Trigger, this collider is solid, and the width comes from the object's x scale.
        GameObject go = Make(name, null, x, 0.5f, z);
        go.transform.localScale = new Vector3(width, 1, 1);
        go.AddComponent<Collider>();
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        // Deactivates the object and returns it, so a builder call can be wrapped inline.
        go.SetActive(false);
        return go;
    }

    static GameObject Item(string name, string itemName, float x, float z)
    {
        GameObject go = Trigger(name, x, z, 0.6f);
        go.AddComponent<Item>().itemName = itemName;
        return go;
    }

    static ActionHandler Action(string name, float x, float z, string seek, string take, string give)
    {
        // A 1.5-wide trigger holding the item it seeks, the item it takes and the item it gives.
        ActionHandler action = Trigger(name, x, z, 1.5f).AddComponent<ActionHandler>();
        action.seekItem = seek;
        action.takeItem = take;
        action.giveItem = give;
        return action;
    }

    static Talker Talk(string name, float x, float z, string[] lines, params string[] secondary)
    {
        return Talk(Make(name, null, x, 0.5f, z), lines, secondary);
    }

    static Talker Talk(GameObject go, string[] lines, params string[] secondary)
    {
        Talker talker = Trigger(go, 1.5f).AddComponent<Talker>();
        // The portrait texture is named after the object, as in "Guide portrait".
        talker.portrait = Tex(go.name + " portrait");
        talker.strings.AddRange(lines);
        talker.secondaryStrings.AddRange(secondary);
        return talker;
    }

    static Warper Warp(string name, GameObject zone, float x, float z, GameObject other)
    {
        GameObject go = Make(name, zone.transform, x, 0.5f, z);
        go.transform.localScale = new Vector3(2, 1, 2);
        Warper warper = Trigger(go, 1).AddComponent<Warper>();
        // Both lines put ZoneA first and ZoneB second, whichever zone holds the warper. WarperB,
        // in ZoneB, adds other (ZoneA) first and then its own zone. scene1 (street) and scene2
        // (office) follow that order.
        warper.zones.Add(zone.name == "ZoneA" ? zone : other);
        warper.zones.Add(zone.name == "ZoneA" ? other : zone);
        warper.scene1 = Tex("street scene");
        warper.scene2 = Tex("office scene");
        // Reads the player field, so Player must have run.
        warper.locked = player.locked;
        return warper;
    }

    static Ending Ending(string name, string caption)
    {
        Ending ending = Make(name).AddComponent<Ending>();
        ending.delay = 1;
        ending.caption = caption;
        // The image name keeps what follows the first six characters, so "Ending1" gives
        // "FadeOut1". A name shorter than six throws ArgumentOutOfRangeException.
        RawImage white = Image("FadeOut" + name.Substring(6), canvas);
        // Fully transparent white at first. The image object also starts hidden and is listed in
        // makeAppear.
        white.color = new Color(1, 1, 1, 0);
        white.gameObject.AddComponent<FadeOut>().fadeSpeed = 1;
        ending.makeAppear.Add(Hidden(white.gameObject));
        ending.gameObject.SetActive(false);
        return ending;
    }

    static GameObject Arcade(string name, float x)
    {
        GameObject arcade = Make(name, null, x, 0, 20);
        // The entrance stands six units in front of the root, at z 14, and lists the arcade to
        // appear. The exit, six units to the left at z 21, lists it to disappear.
        Ender entrance = Make(name + "Entrance", null, x, 0.5f, 14).AddComponent<Ender>();
        entrance.transform.localScale = new Vector3(2, 1, 2);
        entrance.makeAppear.Add(arcade);
        Ender exit = Make(name + "Exit", null, x - 6, 0.5f, 21).AddComponent<Ender>();
        exit.transform.localScale = new Vector3(1, 1, 2);
        exit.makeDisappear.Add(arcade);
        arcade.SetActive(false);
        return arcade;
    }
}
