/*
 * Keeps the game's fixed catalog of story worlds and challenge boards, tracks which world, level
 * and mode is being played, and moves between scenes through a loader scene. Init must run first.
 * It fills missing star goals and builds allChallenges, indexed by each board's save-data ID.
 * ValidatePlayerLevels, the challenge lookups and IncrementChallenge all read that array. The goTo
 * and Load methods set currentMode, currentWorld and currentLevel, build a scene name and pass it
 * to loadLevel, which stores it in nextScene and fades the loadScreen sprite in; when that fade
 * completes, openLoader loads the loader scene. fadeOutLoadScreen later fades the cover out, hides
 * it and flags the level controller's loadComplete, while unlocks go through RollData and are
 * queued in unlockInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using RollSaveData;

/// <summary>
/// All members are static, so the catalog, the current-level state and the loading flag are shared
/// across scene loads rather than owned by any scene object.
/// </summary>
public static class LevelManager {
    /// <summary>
    /// Level controller of the running scene. The challenge lookups and IncrementChallenge
    /// dereference it, so they need it set. openLoader sets it back to null when leaving a paused
    /// game, and deactivateLoadScreen skips it when null.
    /// </summary>
    public static Level levelController = null;
    /// <summary>
    /// Sprite used as the full-screen loading cover. When it is null or destroyed, fadeInLoadScreen
    /// loads the loader scene at once and fadeOutLoadScreen does nothing.
    /// </summary>
    public static PackedSprite loadScreen = null;
    /// <summary>
    /// Per-level counters logged by levelReport. resetLevelStats zeroes all six before each scene
    /// change, so values never carry over from the previous level.
    /// </summary>
    public static int dimTriggerCount = 0;
    public static int characterCount = 0;
    public static int aiGroupCount = 0;
    public static int aiCharacterCount = 0;
    public static int buildingCount = 0;
    public static int destructionPossible = 0;
    /// <summary>
    /// Set while a fade to the loader is under way. loadLevel ignores further requests until
    /// openLoader clears the flag, so the first destination asked for wins.
    /// </summary>
    static bool goingToLoader = false;
    
    //world collection moved here from RollData
	public static WorldInfo[] worlds = new WorldInfo[]{
		new WorldInfo(){title = "Jungle", levels = new LevelInfo[]{
                        new LevelInfo (){timeGoal = 141, starGoals = new int[]{0, 0, 10500}},
                        new LevelInfo(){sceneID = 1, timeGoal = 164, starGoals = new int[]{0, 0, 6500}},
                        new LevelInfo(){sceneID = 2, timeGoal = 255, starGoals = new int[]{0, 0, 11500}}}},
		new WorldInfo(){title = "Arctic", worldID = 1, levels = new LevelInfo[]{
                        new LevelInfo(){sceneID = 3, timeGoal = 147, starGoals = new int[]{0, 0, 15000}},
                        new LevelInfo(){sceneID = 4, timeGoal = 153, starGoals = new int[]{0, 0, 17000}},
                        new LevelInfo(){sceneID = 5, timeGoal = 154, starGoals = new int[]{0, 0, 10500}}}},
		new WorldInfo(){title = "Canyon", worldID = 2, levels = new LevelInfo[]{
                        new LevelInfo(){sceneID = 6, timeGoal = 190, starGoals = new int[]{0, 0, 14500}},
						new LevelInfo(){sceneID = 7, timeGoal = 210, starGoals = new int[]{0, 0, 10500}},
						new LevelInfo(){sceneID = 8, timeGoal = 220, starGoals = new int[]{0, 0, 21000}}}}
	};
    /// <summary>
    /// Scene names for the main menu and the loader. The final destination travels separately in
    /// nextScene.
    /// </summary>
    static string mainMenuID = "RollMenu";
    static string loaderID = "Loader";

    /// <summary>
    /// Index into worlds and challengeLevels for the level being played. Init sets it to -1, and
    /// only this class can write it.
    /// </summary>
    public static int currentWorld
    {
        get;
        private set;
    }

    /// <summary>
    /// Position within currentWorld: a story level in worlds[currentWorld].levels or a board in
    /// challengeLevels[currentWorld]. It is -1 after Init.
    /// </summary>
    public static int currentLevel
    {
        get;
        private set;
    }

    /// <summary>
    /// Selects which catalog the navigation methods read. Only Story and Challenge are handled; in
    /// other modes IsLastLevel is true, NextLevelID and NextWorldID return -1, and replay does
    /// nothing.
    /// </summary>
    public static RollEnums.GameMode currentMode
    {
        get;
        private set;
    }

    /// <summary>
    /// Scene name from the last accepted loadLevel call, still held after openLoader switches to
    /// the loader scene.
    /// </summary>
    public static string nextScene
    {
        get;
        private set;
    }

    /// <summary>
    /// Indexed by the integer value of currentMode, so Story must map to "Story_" and Challenge to
    /// "Challenge_". setBySceneName's substring offsets depend on these prefix lengths.
    /// </summary>
    static string[] modePrefix = {"","Story_","Challenge_"};

    /// <summary>
    /// Start of the load-screen material path; setLoadImage appends the world index and "_Load".
    /// </summary>
    public static string menuMaterialPrefix
    {
        get;
        private set;
    }

    public static string challengeMaterialPrefix
    {
        get;
        private set;
    }

    //starting to track unlocks this way. obsolete? maybe
    public static List<UnlockInfo> unlockInfo
    {
        // Unlocks made since the last ResetUnlockInfo, each recording mode, world and level.
        // UnlockNextStory and IncrementChallenge add only levels that were not already unlocked.
        // Init creates the list, so adding to it before Init throws.
        get;
        private set;
    }

    //These challenges are to be hard-coded, IDs must be unique and match the save data
    public static ChallengeInfo[] allChallenges;
    /// <summary>
    /// One inner array per world, in the same order as worlds. When Init runs, a board's position
    /// sets its levelID and the outer index sets its worldID. Each world holds twenty boards, and
    /// the largest ID, 59, gives allChallenges sixty slots. Boards are addressed two ways: by world
    /// and level here, and by ID in allChallenges and the player's challengeProgress.
    /// </summary>
    public static ChallengeInfo[][] challengeLevels = new ChallengeInfo[][]{
        new ChallengeInfo[]{
            new ChallengeInfo(){ID = 45, name = "Too Easy", description = "Hit at least one of the elephants to win!", requiredIterations = 1},
            new ChallengeInfo(){ID = 26, name = "Alien Aversion", description = "Hit at least one of the aliens to win!", requiredIterations = 1},
            new ChallengeInfo(){ID = 47, name = "Ape Caper", description = "Hit any two of the gorillas to win!", requiredIterations = 2},
            new ChallengeInfo(){ID = 27, name = "Hippo Hoedown", description = "Hit at least two of the hippos to win!", requiredIterations = 2},
            new ChallengeInfo(){ID = 7, name = "Home Invasion", description = "Break at least four huts!", requiredIterations = 4},
            new ChallengeInfo(){ID = 4, name = "Tubular", description = "Squash the chief, his three subjects, and get the boulder all the way through the log to win!", requiredIterations = 4},
            new ChallengeInfo(){ID = 29,name = "Head Games", description = "Hit any of the tikis without hitting any hippos!", requiredIterations = 1},
            new ChallengeInfo(){ID = 8, name = "Hen House", description = "Squash at least three chickens to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 1, name = "Pachyderm Pinball", description = "Squash at least eight elephants to win this challenge!", requiredIterations = 8},
            new ChallengeInfo(){ID = 9, name = "Pacifist", description = "Get in touch with your sensitive side.  Roll to the UFO without hitting anyone.", requiredIterations = 1},
            new ChallengeInfo(){ID = 6, name = "Big Game Hunter", description = "Smash at least one elephant without hitting ANY of the tribesmen!", requiredIterations = 1},
            new ChallengeInfo(){ID = 3, name = "Chicken Pox", description = "Pulverize at least eight chickens to win this challenge!", requiredIterations = 8},
            new ChallengeInfo(){ID = 46, name = "Feeling Jumpy", description = "Hit at least one of the toucans to win!", requiredIterations = 1},
            new ChallengeInfo(){name = "Pottery Barn", description = "Hit all three cooking pots to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 49, name = "The Great Escape", description = "Free at least fifteen abductees from their test tube prisons!", requiredIterations = 15},
            new ChallengeInfo(){ID = 30, name = "Rhino Ruckus", description = "Don't let those rhinos get in your way! Hit any hut!", requiredIterations = 1},
            new ChallengeInfo(){ID = 28, name = "Fall Out", description = "Ambush those gorillas! Hit at least four to win!", requiredIterations = 4},
            new ChallengeInfo(){ID = 5, name = "Headache", description = "Smash the tiki head without hitting ANY of the other characters!", requiredIterations = 1},
            new ChallengeInfo(){ID = 48, name = "Intruder Alert", description = "Squash five of those googly eyed aliens!", requiredIterations = 5},
            new ChallengeInfo(){ID = 2, name = "Long Shot", description = "Mr. Toucan Fancy Pants here thinks he's all that.  BRING HIM DOWN A PEG!", requiredIterations = 1}},
        new ChallengeInfo[]{
            new ChallengeInfo(){ID = 19, name = "The Lost Vikings", description = "Hit all three vikings to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 55,name = "Ice Vice", description = "Those penguins shouldn't be playing with swords!  Hit two to teach a lesson!", requiredIterations = 2},
            new ChallengeInfo(){ID = 12,name = "Free Ride", description = "Hit any penguin or yeti on the iceberg with some help from that whale!", requiredIterations = 1},
            new ChallengeInfo(){ID = 20, name = "Slip And Slide", description = "Hit three yetis to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 24, name = "Yakety Yak", description = "Squash six yaks!", requiredIterations = 6},
            new ChallengeInfo(){ID = 21, name = "Tunnel Vision", description = "Hit at least ten penguins to win this challenge!", requiredIterations = 10},
            new ChallengeInfo(){ID = 54, name = "Winter Splinter", description = "This viking fence builder has gotten out of hand! Smash six fence segments!", requiredIterations = 6},
            new ChallengeInfo(){ID = 36, name = "Hang Ten", description = "Flatten one of the yetis on the cliff by rolling up the ice wave!", requiredIterations = 1},
            new ChallengeInfo(){ID = 53, name = "Big Bullies", description = "Hit two of those yettis without hurting any stupid vikings!", requiredIterations = 2},
            new ChallengeInfo(){ID = 37, name = "Tightrope", description = "Flatten at least nine characters without falling off the iceberg!", requiredIterations = 9},
            new ChallengeInfo(){ID = 51, name = "All Along The Watchtower", description = "Try to topple at least three watchtower vikings!", requiredIterations = 3},
            new ChallengeInfo(){ID = 22, name = "Powder Keg", description = "Blow up at least seven of the viking houses to win this challenge!", requiredIterations = 7},
            new ChallengeInfo(){ID = 10, name = "That Sinking Feeling", description = "Sink all three ships.  Two need to be hit by artillery!", requiredIterations = 3},
            new ChallengeInfo(){ID = 11, name = "Choosing Sides", description = "Hit three vikings without disturbing any of those cool yetis.", requiredIterations = 3},
            new ChallengeInfo(){ID = 52, name = "Snow Show", description = "Shut down this penguin dance-off by getting at least five penguins!", requiredIterations = 5},
            new ChallengeInfo(){ID = 39, name = "Roundabout", description = "Can you hit something you can't see?  Try squashing that yeti!", requiredIterations = 1},
            new ChallengeInfo(){ID = 23, name = "Formal Attire", description = "Hit three yetis but NO penguins!  This iceberg is too fancy for Yetis.", requiredIterations = 3},
            new ChallengeInfo(){ID = 35, name = "Battle Royale", description = "Flatten any ten characters in this epic scene!", requiredIterations = 10},
            new ChallengeInfo(){ID = 13, name = "Flight Control", description = "Hit at least three birds to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 38, name = "Yak Attack", description = "The yaks are loose! Squash seven yaks to win this challenge!", requiredIterations = 7}},
        new ChallengeInfo[]{
            new ChallengeInfo(){ID = 44, name = "Sheriff Taylor", description = "Hit the cowboy to win!", requiredIterations = 1},
            new ChallengeInfo(){ID = 43, name = "Rollout", description = "Take out three of those rough-riders to win this challenge!", requiredIterations = 3},
            new ChallengeInfo(){ID = 32, name = "Showdown", description = "Two cowyboys are duking it out at high noon!  Teach them both a lesson in manners!", requiredIterations = 2},
            new ChallengeInfo(){ID = 25, name = "Infection Deflection", description = "Knock out the zombie king without all the regular zombies getting in your way!", requiredIterations = 1},
            new ChallengeInfo(){ID = 33, name = "Miner Key", description = "Hit three cowboys to win this challenge.", requiredIterations = 3},
            new ChallengeInfo(){ID = 56, name = "Pow-Wow", description = "Hit at least two people!", requiredIterations = 2},
            new ChallengeInfo(){ID = 58, name = "Step Up", description = "Hit one of the walking cowboys by jumping up to that plateau!", requiredIterations = 1},
            new ChallengeInfo(){ID = 14, name = "People Person", description = "Squash at least five humans, but NO tipis!", requiredIterations = 5},
            new ChallengeInfo(){ID = 40, name = "Buffalo Bill", description = "Hit eight buffalo to win!", requiredIterations = 8},
            new ChallengeInfo(){ID = 18, name = "Rent-a-Tent", description = "Hit any of the tents without hitting ANY cowboys!", requiredIterations = 1},
            new ChallengeInfo(){ID = 50, name = "For A Few Zombies More", description = "These zombos seem to think they have something to dance about.  Flatten three to win!", requiredIterations = 3},
            new ChallengeInfo(){ID = 16, name = "Wagon Wheel", description = "Blow up that wagon without harming ANY cowboys!", requiredIterations = 1},
            new ChallengeInfo(){ID = 57,name = "Star Coyote", description = "Beat back the alien invasion with the help of one brave canine.  Hit one with the coyote!", requiredIterations = 1},
            new ChallengeInfo(){ID = 15, name = "Wagon Train", description = "Hit any of the cowboys standing inside the wagon train, but NONE of the wagons!", requiredIterations = 1},
            new ChallengeInfo(){ID = 17, name = "Rail Shooter", description = "Roll the ball along the rail bridge and hit ten aliens!", requiredIterations = 10},
            new ChallengeInfo(){ID = 34, name = "Zombie Luge", description = "Hit at least six zombies on this precarious slope!", requiredIterations = 6},
            new ChallengeInfo(){ID = 31, name = "Grave Digger", description = "Steamroll at least seven tombstones!", requiredIterations = 7},
            new ChallengeInfo(){ID = 42, name = "Camp Out", description = "Break up this campsite!  Flatten four cowboys or wagons.", requiredIterations = 4},
            new ChallengeInfo(){ID = 59, name = "Bandit", description = "That bandit is mocking you!  Destroy him!", requiredIterations = 1},
            new ChallengeInfo(){ID = 41, name = "Square Dance", description = "This jamboree is getting out of hand!  Squash five revelers!", requiredIterations = 5}}
    };

    /// <summary>
    /// Reconciles a loaded player's progress lists with the catalogs through
    /// RollModel.ValidateList, then grants the starting unlocks: the first board of each world and
    /// the first story level of the first world. It needs Init to have built allChallenges. The
    /// loop indexes worldProgress and challengeLevels by world, so it relies on the validated list
    /// having an entry per world and on both catalogs having three entries.
    /// </summary>
    public static RollSaveData.Player ValidatePlayerLevels(RollSaveData.Player inputPlayer)
    {
        inputPlayer.challengeProgress = RollModel.ValidateList<RollSaveData.ChallengeStatus, ChallengeInfo>(inputPlayer.challengeProgress, allChallenges);
        inputPlayer.worldProgress = RollModel.ValidateList<RollSaveData.WorldProgress, WorldInfo>(inputPlayer.worldProgress, worlds);
        for(int i = 0; i < worlds.Length; i++)
        {
            inputPlayer.worldProgress[i].levelProgress = RollModel.ValidateList<RollSaveData.LevelProgress, LevelInfo>(inputPlayer.worldProgress[i].levelProgress, worlds[i].levels);
            // Challenge progress is indexed by unique ID, not by position, so world 0's first
            // board unlocks entry 45, world 1's entry 19 and world 2's entry 44.
            int ID = UniqueChallengeID(i, 0);
            inputPlayer.challengeProgress[ID].unlocked = true;
        }
        inputPlayer.worldProgress[0].levelProgress[0].unlocked = true;
        return inputPlayer;
    }

    //Any Initialization needs to go here
    public static void Init()
    {
        //Fix poorly thought out star goals on the fly
        foreach(WorldInfo worldInfo in worlds)
        {
            // Each level lists only its three-star score, at index 2. Zero or negative lower goals
            // are derived from it here by changing the shared array in place, so a second Init run
            // leaves goals that are already set as they are.
            foreach(LevelInfo levelInfo in worldInfo.levels)
            {
                if(levelInfo.starGoals[1] <= 0)
                {
                    // The two-star goal is three quarters of the top goal, rounded up. Jungle's
                    // first level, 10500, gives 7875, and 6500 gives 4875.
                    levelInfo.starGoals[1] = Mathf.CeilToInt(levelInfo.starGoals[2] * 0.75f);
                }
                if(levelInfo.starGoals[0] <= 0)
                {
                    // The one-star goal is half the top goal, rounded up. 10500 gives 5250, and an
                    // odd top goal such as 10501 would give 5251.
                    levelInfo.starGoals[0] = Mathf.CeilToInt(levelInfo.starGoals[2] * 0.5f);
                }
            }
        }

        //create array of challenges for easier access
        int maxID = 0;
        // Finds the largest board ID so that allChallenges can be indexed directly by ID. IDs that
        // no board uses stay as null slots.
        foreach(ChallengeInfo[] suite in challengeLevels)
        {
            foreach(ChallengeInfo challenge in suite)
            {
                if (challenge.ID > maxID) maxID = challenge.ID;
            }
        }
        Debug.Log("There are " + maxID + " challenge boards. Last ID is " + (maxID - 1));
        // The length is maxID + 1 so the largest ID is a valid index: with 59 as the largest ID,
        // the array has 60 slots.
        allChallenges = new ChallengeInfo[maxID + 1];
        for (int w = 0; w < challengeLevels.Length; w++)
        {
            for (int l = 0; l < challengeLevels[w].Length; l++)
            {
                // Writes the world and level positions into the shared ChallengeInfo objects.
                // ChallengeWorldID and ChallengeLevelID later read them back by ID.
                challengeLevels[w][l].worldID = w;
                challengeLevels[w][l].levelID = l;
                InsertChallenge(challengeLevels[w][l]);
            }
        }

        // -1 marks that no level has been chosen until a goTo or Load method sets these values.
        currentWorld = -1;
        currentLevel = -1;
        unlockInfo = new List<UnlockInfo>();
        menuMaterialPrefix = "Materials/Menus/Menus-WM_W";
        challengeMaterialPrefix = "Materials/Menus/Menus-CM_W";
    }

    /// <summary>
    /// Stores a board at its ID slot. On a duplicate ID, the board already stored stays and the
    /// later one is only logged, so the later board can't be reached by ID.
    /// </summary>
    private static void InsertChallenge(ChallengeInfo c)
    {
        if (allChallenges[c.ID] == null)
        {
            allChallenges[c.ID] = c;
        }
        else
        {
            Debug.Log("**** WARNING! DUPLICATE CHALLENGE ID AT " + c.ID + " ****");
        }
    }

    /// <summary>
    /// This method and GetChallengeTitle read the board for levelController.challengeID. They need
    /// a level controller whose ID is a filled slot of allChallenges.
    /// </summary>
    public static string GetChallengeDescription ()
    {
        return allChallenges[levelController.challengeID].description;
    }
    
    public static string GetChallengeTitle ()
    {
	    return allChallenges[levelController.challengeID].name;
    }

    /// <summary>
    /// Reads the saved achieved flag for the current board from the current player, not the level
    /// controller's in-scene count.
    /// </summary>
    public static bool CheckIfChallengeWon ()
    {
        int challengeID = levelController.challengeID;
        RollSaveData.ChallengeStatus challenge = RollData.CurrentPlayer().challengeProgress[challengeID];
        return challenge.achieved;
    }

    /// <summary>
    /// Maps a world and board position to the save-data ID; for example, world 1, level 3 gives 20
    /// (Slip And Slide).
    /// </summary>
    public static int UniqueChallengeID(int worldID, int levelID)
    {
        return challengeLevels[worldID][levelID].ID;
    }

    /// <summary>
    /// Inverse of UniqueChallengeID. worldID and levelID are only filled once Init has run, and an
    /// unused ID lands on a null slot.
    /// </summary>
    public static int ChallengeWorldID(int uniqueID)
    {
        return allChallenges[uniqueID].worldID;
    }

    public static int ChallengeLevelID(int uniqueID)
    {
        return allChallenges[uniqueID].levelID;
    }

    /// <summary>
    /// Builds the text for a locked story level, naming the level before it with 1-based numbers.
    /// For level 0 the previous level is the last one of the previous world, so world 1, level 0
    /// gives Jungle 3 and Arctic 1. World 0, level 0 has no predecessor, so the generic load error
    /// text is returned.
    /// </summary>
    public static string GetStoryLockedMessage (int worldID, int levelID)
    {
	    string worldTitle = worlds [worldID].title;
	    int prevID = (levelID - 1);
	    string prevTitle = worldTitle;
	    if (prevID < 0) {
		    int prevWorldID = worldID - 1;
		    if (prevWorldID < 0) {
			    //error somehow triggered the locked menu
			    return Localization.GetText ("unknownLevelLoadError");
		    }
		    prevID = (worlds [prevWorldID].levels.Length - 1);
		    prevTitle = worlds [prevWorldID].title;
	    }

	    return Localization.GetText ("storySelectRequirement", prevTitle, (prevID + 1).ToString (), worldTitle, (levelID + 1).ToString ());
    }

    /// <summary>
    /// Unlike the story version, the previous board is always taken from the same world and
    /// numbered levelID, which is its 1-based number. For example, world 2, level 5 names Canyon 5
    /// and Canyon 6.
    /// </summary>
    public static string GetChallengeLockedMessage (int worldID, int levelID)
    {
	    string worldTitle = worlds [worldID].title;
	    int prevID = (levelID - 1);
	    string prevTitle = worldTitle;
		
		return Localization.GetText ("challengeSelectRequirement", prevTitle, (prevID + 1).ToString (), worldTitle, (levelID + 1).ToString ());
    }

    /// <summary>
    /// True when the level before this one is unlocked in save data, stepping back into the
    /// previous world for a level 0. The very first level has no predecessor and is always open.
    /// For example, world 2, level 0 checks world 1, level 2.
    /// </summary>
    public static bool CheckStoryUnlockable (int worldID, int levelID)
    {
        //if it cannot go backward, it's unlocked
        int prevID = (levelID - 1);
        int worldIDForPrevLevel = worldID;
        if (prevID < 0) {
            worldIDForPrevLevel -= 1;
            if (worldIDForPrevLevel < 0) {
                return true;
            }
            prevID = (worlds[worldIDForPrevLevel].levels.Length - 1);
        }

        if (RollData.CheckIfStoryUnlocked(worldIDForPrevLevel, prevID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each world's first board is always open. Any other board is open when the board before it in
    /// the same world is unlocked in the player's challenge progress, looked up by unique ID; for
    /// example, world 0, level 1 checks ID 45.
    /// </summary>
    public static bool CheckChallengeUnlockable(int worldID, int levelID)
    {
        int prevID = (levelID - 1);
        int worldIDForPrevLevel = worldID;
        int uniqueChallengeID = 0;
        if (prevID < 0) {
            return true;
        }
        uniqueChallengeID = UniqueChallengeID(worldIDForPrevLevel, prevID);

        if (RollData.CurrentPlayer().challengeProgress[uniqueChallengeID].unlocked)
            return true;
        return false;
    }

    /// <summary>
    /// For Story, only the final world's last level counts as last, since play continues into the
    /// next world: world 1, level 2 is false and world 2, level 2 is true. For Challenge, the last
    /// board of the current world counts. A world index past the catalog, or any other mode, is
    /// treated as last.
    /// </summary>
    public static bool IsLastLevel ()
    {
	    switch (currentMode) {
	    case RollEnums.GameMode.Story:
		    if (currentWorld >= worlds.Length)
			    return true;
		    if ((currentWorld == (worlds.Length - 1)) && (currentLevel >= (worlds [currentWorld].levels.Length - 1)))
			    return true;
		    return false;

	    case RollEnums.GameMode.Challenge:
		    if (currentWorld >= worlds.Length)
			    return true;
        if (currentLevel >= (challengeLevels[currentWorld].Length - 1))
			    return true;
		    return false;
	    }
	
	    return true;
    }

    /// <summary>
    /// Counts story levels whose saved star count is strictly greater than starMinimum, so passing
    /// 0 counts levels with at least one star.
    /// </summary>
    public static int CountStoryStarsAbove (int starMinimum)
    {
	    int count = 0;
	    for (int i = 0; i < worlds.Length; i++) {
		    for (int j = 0; j < worlds[i].levels.Length; j++) {
			    if (RollData.GetPlayerStars(i, j) > starMinimum) {
				    count++;
			    }
		    }
	    }
	    return count;
    }

    /// <summary>
    /// Par time only exists for story levels. Other modes return 0 here and "N/A" from getParTime.
    /// Both methods index with currentWorld and currentLevel, so a level must already be selected.
    /// </summary>
    public static int getParTimeRaw()
    {
        if (currentMode == RollEnums.GameMode.Story)
            return worlds[currentWorld].levels[currentLevel].timeGoal;
        return 0;
    }

    public static string getParTime()
    {
        if(currentMode == RollEnums.GameMode.Story)
            return RollModel.TimeFormat(worlds[currentWorld].levels[currentLevel].timeGoal);
        return "N/A";
    }

    /// <summary>
    /// Group size is only logged when there is at least one group, because dividing by zero groups
    /// would give an infinite or NaN value. For example, 12 AI characters in 4 groups log 3.
    /// </summary>
    public static void levelReport()
    {
        Debug.Log("Possible Destruction: \t" + destructionPossible);
        Debug.Log("Buildings:     \t\t\t" + buildingCount);
        Debug.Log("Characters:    \t\t\t" + characterCount);
        Debug.Log("AI Characters: \t\t\t" + aiCharacterCount);
        Debug.Log("AI Groups:     \t\t\t" + aiGroupCount);
        if (aiGroupCount > 0)
            Debug.Log("AI Group Size: " + ((float)aiCharacterCount / (float)aiGroupCount));
    }

    //init level-specific things
    private static void resetLevelStats()
    {
        // Runs on every scene change. goToStory and goToChallenge also call it directly before
        // loadLevel.
        destructionPossible = 0;
        characterCount = 0;
        aiGroupCount = 0;
        aiCharacterCount = 0;
        buildingCount = 0;
        dimTriggerCount = 0;
    }

    /// <summary>
    /// Shows a level's three score goals in a modal window, one per line with digit grouping; for
    /// example, 10500 shows as 10,500 in a culture that uses commas. Goals 0 and 1 are filled by
    /// Init, so before Init they would show 0.
    /// </summary>
    public static void ShowStarRequirements(int worldID, int levelID)
    {
	    ModalWindow.instance.Display(worlds[worldID].title + 
                                     Localization.GetText("starInfoPreface", (levelID + 1).ToString()) + "\n" +
		                             string.Format("{0:n0}", worlds[worldID].levels[levelID].starGoals[0]) + Localization.GetText("starInfo", "1") + "\n" +
		                             string.Format("{0:n0}", worlds[worldID].levels[levelID].starGoals[1]) + Localization.GetText("starInfoPlural", "2") + "\n" +
		                             string.Format("{0:n0}", worlds[worldID].levels[levelID].starGoals[2]) + Localization.GetText("starInfoPlural", "3"));
    }

    /// <summary>
    /// Unlocks the story level after the current one, moving to the next world's level 0 after a
    /// world's last level. Nothing is unlocked past the last world or when that level is already
    /// unlocked. Otherwise the unlock goes through RollData and is queued in unlockInfo.
    /// </summary>
    public static void UnlockNextStory()
    {
        //unlock next story
        bool unlocked = true;
        int nextLevelID = (currentLevel + 1);
        int nextWorldID = currentWorld;
        if (nextLevelID >= worlds[nextWorldID].levels.Length)
        {
            nextLevelID = 0;
            nextWorldID += 1;
            if (nextWorldID >= worlds.Length)
            {
                unlocked = false;
            }
        }
        if (RollData.CheckIfStoryUnlocked(nextWorldID, nextLevelID))
        {
            unlocked = false;
        }
        if (unlocked)
        {
            Debug.Log("Unlocked Next Level!");
            RollData.UnlockStory(nextWorldID, nextLevelID);
            unlockInfo.Add(new UnlockInfo(currentMode, nextWorldID, nextLevelID));
        }
    }

    /// <summary>
    /// Gives the next level index, or -1 when there is none. Story moves from a world's last level
    /// to level 0 of the next world: world 0, level 2 gives 0, and world 2, level 2 gives -1.
    /// Challenge never leaves the world, so its last board gives -1.
    /// </summary>
    public static int NextLevelID()
    {
        int nextLevelID = (currentLevel + 1);
        int nextWorldID = currentWorld;
        if(currentMode == RollEnums.GameMode.Story)
        {
            if(nextLevelID >= worlds[nextWorldID].levels.Length)
            {
                nextLevelID = 0;
                nextWorldID += 1;
                if(nextWorldID >= worlds.Length)
                {
                    return -1;
                }
            }
            return nextLevelID;
        }
        else if(currentMode == RollEnums.GameMode.Challenge)
        {
            if (nextLevelID >= challengeLevels[nextWorldID].Length)
            {
                return -1;
            }
            return nextLevelID;
        }
        return -1;
    }

    /// <summary>
    /// Companion to NextLevelID. In Story, world 0, level 2 gives 1, while going past the last
    /// world gives -1, as do modes other than Story and Challenge. Challenge always returns the
    /// current world, even on its last board, so callers need NextLevelID's -1 to detect the end.
    /// </summary>
    public static int NextWorldID()
    {
        int nextLevelID = (currentLevel + 1);
        int nextWorldID = currentWorld;
        if (currentMode == RollEnums.GameMode.Story)
        {
            if (nextLevelID >= worlds[nextWorldID].levels.Length)
            {
                nextLevelID = 0;
                nextWorldID += 1;
                if (nextWorldID >= worlds.Length)
                {
                    return -1;
                }
            }
            return nextWorldID;
        }
        else if (currentMode == RollEnums.GameMode.Challenge)
        {
            return nextWorldID;
        }
        return -1;
    }

    /// <summary>
    /// Assigns a new list rather than clearing the old one, so a reference taken earlier keeps its
    /// entries.
    /// </summary>
    public static void ResetUnlockInfo()
    {
        unlockInfo = new List<UnlockInfo>();
    }

    /// <summary>
    /// Counts one more hit toward the current board's goal, but only while RollModel.gameInPlay is
    /// set; loadLevel clears that flag, so hits during a scene change don't count. The tally lives
    /// on the level controller, and save data changes only on reaching requiredIterations: Hen
    /// House needs 3, so the third call wins. Because the test is &gt;=, each further call while
    /// still in play repeats the win steps, including the save.
    /// </summary>
    public static void IncrementChallenge()
    {
        if(RollModel.gameInPlay)
        {
            int challengeID = levelController.challengeID;
            RollSaveData.ChallengeStatus challenge = RollData.CurrentPlayer().challengeProgress[challengeID];

            levelController.challengeIterations += 1; //don't update the save data unless the challenge board requires it
            levelController.updateChallengeProgress();

            //celebrate the completion
            if (levelController.challengeIterations >= allChallenges[challengeID].requiredIterations)
            {
                //win the event     
                challenge.achieved = true;
                //unlock next challenge here? why not
                int nextChallengeID = currentLevel + 1;
                // Unlocks the following board in the same world; the last board of a world unlocks
                // nothing. unlockInfo gets an entry only when that board was locked before.
                if (nextChallengeID < challengeLevels[currentWorld].Length)
                {
                    if (!RollData.CheckIfChallengeUnlocked(currentWorld, nextChallengeID))
                    {
                        unlockInfo.Add(new UnlockInfo(RollEnums.GameMode.Challenge, currentWorld, nextChallengeID));
                    }
                    RollData.UnlockChallenge(currentWorld, nextChallengeID);
                }
                // Records the win in save data and tells the level controller, then saves so the
                // win and any unlock persist.
                RollData.WinChallenge(currentWorld, currentLevel);
                levelController.winChallenge();

                RollData.Save();
            }
        }
    }

    //going back to the main menu
    public static void goToMainMenu()
    {
        loadLevel(mainMenuID);
    }

    //going back to main menu without the loader (only for the fireworks)
    public static void goToMainMenuDirect()
    {
        // Loads the menu at once, with no fade, without setting goingToLoader and without
        // resetting level stats.
        Application.LoadLevel(mainMenuID);
    }

    //story
    public static void goToStory(int worldID, int levelID)
    {
        // The state is set before loadLevel runs. If a load is already under way, loadLevel drops
        // this request, but currentMode, currentWorld and currentLevel have already changed.
        resetLevelStats();
        currentMode = RollEnums.GameMode.Story;
        currentWorld = worldID;
        currentLevel = levelID;
        // The scene name is the mode prefix followed by two-digit world and level, so world 1,
        // level 2 gives "Story_01_02". setBySceneName parses these digits back.
        loadLevel(modePrefix[(int)currentMode] + worldID.ToString("00") + "_" + levelID.ToString("00"));
    }

    //challenge - moved this here from RollData
	//generates a path with the challenge name
	public static void goToChallenge(int worldID, int levelID) {
        resetLevelStats();
        currentMode = RollEnums.GameMode.Challenge;
        currentWorld = worldID;
        currentLevel = levelID;
        // Challenge scenes use the board name with spaces turned into underscores: world 0, level
        // 4 gives "Challenge_00_Home_Invasion".
        loadLevel(modePrefix[(int)currentMode] + worldID.ToString("00") + "_" + challengeLevels[currentWorld][levelID].name.Replace(" ", "_"));
	}

    //restart
    public static void replay()
    {
        // Reloads the current level in its mode. Menu, EasterEgg or any other mode does nothing.
        switch(currentMode)
        {
            case (RollEnums.GameMode.Story):
            goToStory(currentWorld, currentLevel);
            break;
            case (RollEnums.GameMode.Challenge):
            goToChallenge(currentWorld, currentLevel);
            break;
        }
    }

    //go to next level of same world even if locked
    public static void nextLevel()
    {
        // Story moves on through the worlds and returns to the main menu after the final level.
        // Challenge wraps from the last board back to board 0 of the same world. Neither path
        // checks unlocks.
        int nextLevel = (currentLevel + 1);
        switch(currentMode)
        {
            case (RollEnums.GameMode.Story):
            int requestedWorld = currentWorld;
            if (nextLevel >= worlds[requestedWorld].levels.Length)
            {
                nextLevel = 0;
                requestedWorld += 1;
            }
            // Stepping past the last world fails the first test, so world 2, level 2 leads to the
            // main menu.
            if ((requestedWorld < worlds.Length) && (nextLevel < worlds[requestedWorld].levels.Length))
            {
                goToStory(requestedWorld, nextLevel);
            }
            else
            {
                goToMainMenu();
            }
            break;
            case (RollEnums.GameMode.Challenge):
            if (nextLevel >= challengeLevels[currentWorld].Length)
            {
                nextLevel = 0;
            }
            goToChallenge(currentWorld, nextLevel);
            break;
        }
    }

    public static void LoadGameReward()
    {
        // EasterEgg mode makes replay and nextLevel do nothing in this scene and makes IsLastLevel
        // report true.
        currentMode = RollEnums.GameMode.EasterEgg;
        currentWorld = 0;
        currentLevel = 0;
        loadLevel("Game_Reward");
    }

    //story reward
    public static void LoadStoryReward(int worldID)
    {
        currentMode = RollEnums.GameMode.Story;
        currentWorld = worldID;
        // Level index 2 is the last level of each three-level world, so IsLastLevel and
        // NextLevelID treat the reward as following that world's last level. Scene names use D2,
        // so world 1 loads "Story_01_Reward".
        currentLevel = 2;
        loadLevel("Story_" + worldID.ToString("D2") + "_Reward");
    }

    //moved from RollData
	public static void LoadChallengeReward(int worldID) {
        currentMode = RollEnums.GameMode.Challenge;
        currentWorld = worldID;
        // Board 0 is set as the current level, so nextLevel from the reward scene goes to board 1
        // of that world.
        currentLevel = 0;
        loadLevel("Challenge_" + worldID.ToString("D2") + "_Reward");
	}

    //going straight to somewhere (no loader) FROM THE MAIN MENU ONLY
    public static void loadLevelDirect(string destination)
    {
        //special for roll menus, should be used from the menu creator only
        currentMode = RollEnums.GameMode.Menu;
        // Sets Menu mode and resets world and level to 0, then goes through loadLevel and its fade
        // like the other loads.
        currentWorld = 0;
        currentLevel = 0;
        loadLevel(destination);
    }

    //switching scenes
    private static void loadLevel(string destination)
    {
        // The first call wins until openLoader runs; later calls are dropped, including their
        // destination. gameInPlay is cleared at once, so IncrementChallenge stops counting during
        // the fade.
        if(!goingToLoader) //avoid repeat loads
        {
            RollModel.gameInPlay = false;
            goingToLoader = true;
            resetLevelStats();
            nextScene = destination;
            fadeInLoadScreen(); //go to the load screen
        }
    }

    //called from a fade anim, now it won't kick in until the screen is covered
    private static void openLoader(EZAnimation a)
    {
        // Runs as the fade-in completion, or directly with null when there is no load screen.
        // Clearing goingToLoader here lets loadLevel accept the next scene change.
        goingToLoader = false;
        if (RollModel.gameIsPaused)
        {
            // Restores the time scale saved before pausing; otherwise the paused time scale would
            // carry into the loader scene.
            Time.timeScale = RollModel.origTimeScale; //in case we're restarting while paused
            RollModel.gameIsPaused = false;
            levelController = null; //fixes stale level controller not updating when going to menu post pause
        }
        FireworkLauncher.fireworksInitialized = false; //temp fix
        Application.LoadLevel(loaderID); //destination specified in screen class
    }

    //called at start of every scene to insert the appropriate loader image
    public static void setLoadImage()
    {
        //Starting to use materials this way
        string loadMaterial = menuMaterialPrefix + (currentWorld) + "_Load";
        // The material path is the menu prefix, the world index and "_Load", so world 1 gives
        // "Materials/Menus/Menus-WM_W1_Load", loaded from a Resources folder. The next line sets
        // renderQueue on that material, so the asset must exist for the current world.
        loadScreen.gameObject.renderer.sharedMaterial = Resources.Load(loadMaterial) as Material;
        // A very high render queue draws the cover after the lower queues, so it sits on top.
        loadScreen.gameObject.renderer.sharedMaterial.renderQueue = 2100000000; //trying to prevent overlapping
    }

    /// <summary>
    /// Animates only the alpha of loadScreen and keeps its colour, using cubic easing over
    /// RollDisplay.loadFadeTime after the given delay, then calls onComplete.
    /// </summary>
    private static void fadeLoadScreen(float startAlpha, float endAlpha, float delay, EZAnimation.CompletionDelegate onComplete)
    {
       // Fading in from 0 activates the sprite first; fading out leaves deactivation to
       // deactivateLoadScreen.
       if(startAlpha == 0) loadScreen.gameObject.SetActive(true); //no point in loading hidden things. hides pulled from arrival to keep loader frame
       FadeSprite.Do(loadScreen, EZAnimation.ANIM_MODE.FromTo, new Color(loadScreen.color.r, loadScreen.color.g, loadScreen.color.b, startAlpha), new Color(loadScreen.color.r, loadScreen.color.g, loadScreen.color.b, endAlpha), EZAnimation.cubicOut, RollDisplay.loadFadeTime, delay, null, onComplete);
    }

    private static void fadeInLoadScreen()
    {
        if(loadScreen)
        {
            setLoadImage();
            if(levelController)
            {
                levelController.fadeOutMusic(); //music gets more classy on the loader
            }
            // openLoader only runs once the cover is fully opaque, so the scene swap happens
            // behind it while music and audio fade out.
            fadeLoadScreen(0, 1.0f, 0, openLoader); //the open comes first so it can swap to the image
            AudioHelper.FadeAudioOut();
        }
        else //we don't have the loader yet, go straight to the goal
        {
            // With no load screen, the loader scene loads at once, without any fade or audio
            // changes.
            openLoader(null);
        }
    }

    /// <summary>
    /// Reverses the cover after arrival: it fades from opaque to clear after the delay, fades audio
    /// in, then hides the sprite. When changeLoadImage is set, the material is re-picked for the
    /// current world first. With no load screen it does nothing, and loadComplete is not set here.
    /// </summary>
    public static void fadeOutLoadScreen(float delay, bool changeLoadImage)
    {
        if(loadScreen)
        {
            if(changeLoadImage)
                setLoadImage(); //in scenes where the loader is under a fade effect

            fadeLoadScreen(1.0f, 0, delay, deactivateLoadScreen);
            AudioHelper.FadeAudioIn();
        }
    }

    private static void deactivateLoadScreen(EZAnimation a)
    {
        loadScreen.gameObject.SetActive(false); //hide it again
        if(levelController != null)
        {
            // Signals the level controller that the cover is gone.
            levelController.loadComplete = true;
        }
    }

    //legacy suppport, taken from level controller, makes sure scene is appropriately sorted for music playback and such
    public static void setBySceneName()
    {
        // Derives the current mode, world and level from the name of the loaded scene.
        string sceneName = Application.loadedLevelName;
        if(sceneName.Contains("PrefabEditor"))
        {
            currentMode = RollEnums.GameMode.Story;
            currentWorld = 0;
            currentLevel = 0;
        }
        else if(sceneName.Contains("Story"))
        {
            currentMode = RollEnums.GameMode.Story;
            // The offsets follow "Story_WW_LL": in "Story_01_02", characters 6-7 are 01 and 9-10
            // are 02.
            currentWorld = int.Parse(sceneName.Substring(6, 2));
            currentLevel = int.Parse(sceneName.Substring(9, 2));
        }
        else
        {
            // Any name without Story or PrefabEditor is read as a challenge, with the world digits
            // following the 10-character "Challenge_" prefix; currentLevel keeps its previous
            // value. A name that is too short, or that lacks digits there, makes Substring or
            // int.Parse throw.
            currentMode = RollEnums.GameMode.Challenge;
            currentWorld = int.Parse(sceneName.Substring(10, 2));
        }
        Debug.Log("Mode: " + currentMode + " World: " + currentWorld + " Level: " + currentLevel);
    }
}
