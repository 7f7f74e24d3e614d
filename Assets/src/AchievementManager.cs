/*
 * Holds the game's achievement definitions in static arrays and tracks the current player's
 * progress against them. Init gathers the general list and the nested world/level list into
 * allAchievements, a flat array indexed by achievement ID, and must run before anything that reads
 * allAchievements. Progress lives in the current player's saved status list, which uses the same
 * IDs as indices. IncrementAchievement and ComboAchievement count events,
 * RefreshStoryStarAchievements sets the two star totals directly, and ResetLevelAchievements
 * clears unfinished per-run counts for one level. IncrementAchievement shows a popup and saves
 * when a count first reaches its target, and every progress update reports the ID through
 * NativeBridge.
 */
#region Using Directives

using System;

using UnityEngine;

#endregion

/// <summary>
/// Static class, so all definitions and the flat lookup array are shared by the whole game and
/// there is no instance to create or pass around.
/// </summary>
public static class AchievementManager
{
    #region Public Variables

    //overall list of achievements, indexed by ID
    public static AchievementInfo[] allAchievements;

    //set up achievement arrays

    public static AchievementInfo[] generalAchievements =
    {
        new AchievementInfo
        {
            // Sets no ID, so it takes whatever default ID AchievementInfo gives. ComboAchievement
            // reports a length-3 combo as ID 0, the slot meant for this entry.
            name = "N00b Combo",
            description = "Get a level 3 combo bonus.  Then try harder."
        },
        new AchievementInfo
        {
            ID = 1,
            name = "Mini Combo",
            description = "Get a level 4 combo bonus."
        },
        new AchievementInfo
        {
            ID = 2,
            name = "Acceptable Combo",
            description = "Get a level 5 combo bonus."
        },
        new AchievementInfo
        {
            ID = 3,
            name = "Good Combo",
            description = "Get a level 6 combo bonus."
        },
        new AchievementInfo
        {
            ID = 4,
            name = "King Combo",
            description = "Get a level 7 combo bonus."
        },
        new AchievementInfo
        {
            ID = 5,
            name = "Super Combo",
            description = "Get a level 8 combo bonus."
        },
        new AchievementInfo
        {
            ID = 6,
            name = "Mega Combo",
            description = "Get a level 9 combo bonus."
        },
        new AchievementInfo
        {
            ID = 7,
            name = "Ultra Combo",
            description = "Get a level 10 combo bonus.  We don't even know if this is possible."
        },
        new AchievementInfo
        {
            ID = 8,
            name = "Final Release",
            description = "You really don't have to try very hard to get this one.  But we're not telling how."
        },
        new AchievementInfo
        {
            ID = 9,
            name = "Insult To Injury",
            description = "Hit a victim with another victim"
        },
        new AchievementInfo
        {
            ID = 10,
            name = "Jet Set",
            description = "Hit 500 Boosts!",
            requiredIterations = 500
        },
        new AchievementInfo
        {
            ID = 11,
            name = "Zombie Hunter",
            description = "Flatten 100 undead.",
            requiredIterations = 100
        },
        new AchievementInfo
        {
            ID = 12,
            name = "Wrecking Crew",
            description = "Destroy 500 buildings.",
            requiredIterations = 500
        },
        new AchievementInfo
        {
            ID = 13,
            name = "Fowl Play",
            description = "Obliterate 25 (flying) birds!",
            requiredIterations = 25
        },
        new AchievementInfo
        {
            ID = 14,
            name = "Tuxedo Tantrum",
            description = "Squash 100 penguins.",
            requiredIterations = 100
        },
        new AchievementInfo
        {
            ID = 15,
            name = "Norse Marauder",
            description = "Pummel 200 vikings.",
            requiredIterations = 200
        },
        new AchievementInfo
        {
            ID = 16,
            name = "Combo Commander",
            description = "Get 100 combos that are level 5 or above.",
            requiredIterations = 100
        },
        new AchievementInfo
        {
            ID = 17,
            name = "Combo Champion",
            description = "Get 100 combos that are level 7 or above.",
            requiredIterations = 100
        },
        new AchievementInfo
        {
            ID = 18,
            name = "Demolition Expert",
            description = "Decimate 50 characters via explosions!",
            requiredIterations = 50
        },
        new AchievementInfo
        {
            ID = 19,
            name = "Kick The Can",
            description = "Hit the same character five times."

        },
        new AchievementInfo
        {
            ID = 20,
            name = "Splash Down",
            description = "Kick any character into the ocean!"
        },
        new AchievementInfo
        {
            ID = 71,
            name = "Pool Party",
            description = "Kick fifty characters into the ocean!",
            requiredIterations = 50
        },
        new AchievementInfo
        {
            ID = 21,
            name = "Pancake House",
            description = "Get 20 characters to stick to the boulder!",
            requiredIterations = 20
        },
        new AchievementInfo
        {
            ID = 22,
            name = "Shear Mayhem",
            description = "Hit 30 sheep!",
            requiredIterations = 30
        },
        new AchievementInfo
        {
            ID = 72,
            name = "Storyteller",
            description = "Get two stars or more on all of the story levels!",
            requiredIterations = 9
        },
        new AchievementInfo
        {
            ID = 73,
            name = "Story Master",
            description = "Get three stars or more on all of the story levels!",
            requiredIterations = 9
        }
    };

    /// <summary>
    /// Indexed as [world][level][slot], with three worlds of three levels each. Those nine story
    /// levels match the requiredIterations of 9 on the two star achievements. GetLevelAchievements
    /// and ResetLevelAchievements index this array with world and level numbers. Entries marked
    /// doesResetAfterLevel must reach their count within a single run of the level.
    /// </summary>
    public static AchievementInfo[][][] levelAchievements =
    {
        //WORLD 0
        new[]
        {
            //LEVEL 0
            new[]
            {
                new AchievementInfo
                {
                    // An entry's position within a level only sets its order in the array
                    // GetLevelAchievements returns. Init places it in allAchievements by its ID.
                    ID = 23,
                    name = "The Lonely Goat",
                    description = "There's a lonely goat somewhere on Jungle Level 1.  DESTROY HIM!"
                },

                new AchievementInfo
                {
                    ID = 24,
                    name = "Stuntman",
                    description = "Successfully clear the bridge jump."
                },
                
                new AchievementInfo
                {
                    ID = 25,
                    name = "Chicken Dinner",
                    description = "Squash all of the chickens hanging out in the long hut after the lake!",
                    requiredIterations = 10,
                    doesResetAfterLevel = true
                },

                new AchievementInfo
                {
                    ID = 26,
                    name = "Quick Shower",
                    description = "Take a dip underneth the waterfall."
                },
            
                new AchievementInfo
                {
                    ID = 27,
                    name = "Freefall",
                    description = "Drop down the skylight into the monkey cave."
                },
            },
            
            //LEVEL 1
            new[]
            {
				new AchievementInfo
                {
                    ID = 28,
                    name = "Cave Dweller",
                    description = "Explore the hidden passageway."
                },

				new AchievementInfo
                {
                    ID = 29,
                    name = "Tree Flee",
                    description = "Go through the secret passage in the hollow log."
                },
                
                new AchievementInfo
                {
                    ID = 30,
                    name = "Gone Fishing",
                    description = "Squash the three fisherman on the rocks.",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 31,
                    name = "Island Hopping",
                    description = "Destroy the Tiki heads on the island.",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 32,
                    name = "Invasion Persuasion",
                    description = "Smash all of the aliens on their crashed spaceship!",
                    requiredIterations = 5,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 33,
                    name = "Savior",
                    description = "Destroy the UFO abducting the chief."
                },
                
                new AchievementInfo
                {
                    ID = 34,
                    name = "Collateral Damage",
                    description = "Destroy the UFO and the chief.",
                    requiredIterations = 2,
                    doesResetAfterLevel = true
                }
            },

			//LEVEL 2
            new[]
            {
                new AchievementInfo
                {
                    ID = 35,
                    name = "Tropical Getaway",
                    description = "Destroy the UFO visiting the faraway island."
                },
                
                new AchievementInfo
                {
                    ID = 36,
                    name = "Monkey Business",
                    description = "Demolish all the gorillas running amok on the temple steps!",
                    requiredIterations = 6,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 37,
                    name = "Enemy Mine",
                    description = "Pummel the alien refugees from the crashed UFO.",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 38,
                    name = "Band Stand",
                    description = "There are some terrible musicians loitering on top of the hill. MAKE THEM PAY!",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 39,
                    name = "Bovine Breakout",
                    description = "Free all ten cows from their laboratory prisons on the alien mothership!",
                    requiredIterations = 10,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 40,
                    name = "Roundhouse",
                    description = "Blow up all the computers in the control room of the mothership!",
                    requiredIterations = 24,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 41,
                    name = "Help! I'm lost!",
                    description = "Take a wrong turn at Albuquerque and get on top of the mothership instead of inside it!"
                }
            },
        },

		//WORLD 1
        new[]
        {
			//LEVEL 0
            new[]
            {
                new AchievementInfo
                {
                    ID = 42,
                    name = "Private Party",
                    description = "Crash the private party that the yeti is being excluded from."
                },
                
                new AchievementInfo
                {
                    ID = 43,
                    name = "Shortcut",
                    description = "Surprise the vikings by using the log jump!"
                },
                
                new AchievementInfo
                {
                    ID = 44,
                    name = "Homewrecker",
                    description = "Demolish all of the houses in the viking village.",
                    requiredIterations = 25,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 45,
                    name = "Ice Capades",
                    description = "Go ice skating!"
                },

                new AchievementInfo
                {
                    ID = 46,
                    name = "Party Foul",
                    description = "Crush the yeti drinking from the powder keg!"
                }
            },

			//LEVEL 1
            new[]
            {
                new AchievementInfo
                {
                    ID = 47,
                    name = "Room With A View",
                    description = "Blow up the house on the cliff."
                },
            
                new AchievementInfo
                {
                    ID = 48,
                    name = "Lucky Shot",
                    description = "Squash any of the puffins."
                },
                
                new AchievementInfo
                {
                    ID = 49,
                    name = "Eagle Eye",
                    description = "Hit ALL of the puffins.",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 50,
                    name = "Welcome Party",
                    description = "Flatten all of the vikings in the first bay.",
                    requiredIterations = 10,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 51,
                    name = "Armada Angst",
                    description = "Destroy all the viking ships.",
                    requiredIterations = 13,
                    doesResetAfterLevel = true
                }
            },

			//LEVEL 2
            new[]
            {
                new AchievementInfo
                {
                    ID = 52,
                    name = "Ice Slide",
                    description = "Ride the ice slide."
                },
                
                new AchievementInfo
                {
                    ID = 53,
                    name = "Whale Rider",
                    description = "Catch a ride on the whale!"
                },
                
                new AchievementInfo
                {
                    ID = 54,
                    name = "Daredevil",
                    description = "Successfully cross the whale jump."
                },
                
                new AchievementInfo
                {
                    ID = 55,
                    name = "Antigravity",
                    description = "Propel yourself onto the plateau in front of the Kraken using the ice ramp."
                },
                
                new AchievementInfo
                {
                    ID = 56,
                    name = "Peace Protest",
                    description = "Stop the fighting by rolling over everyone in the great ice battle!",
                    requiredIterations = 52,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 57,
                    name = "Kraken Crackup",
                    description = "Rescue the ship of vikings from the kraken... BY DESTROYING THEM!"
                }
            },
        },

		//WORLD 2
        new[]
        {
			//LEVEL 0
            new[]
            {
                new AchievementInfo
                {
                    // Needs all seven riders in one run, because ResetLevelAchievements clears a
                    // partial count when the level ends.
                    ID = 58,
                    name = "Magnificent Seven",
                    description = "Thwart this gang of seven cowboy riders!",
                    requiredIterations = 7,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 59,
                    name = "Life On The Tracks",
                    description = "Explore the railroad tunnel."
                },
                
                new AchievementInfo
                {
                    ID = 60,
                    name = "Intergalactic Drifter",
                    description = "Surprise the alien in the railroad tunnel."
                },
            },
            
			//LEVEL 1
            new[]
            {
                new AchievementInfo
                {
                    ID = 61,
                    name = "Sky Light",
                    description = "Drop into the secret passage through the barn roof."
                },
                
                new AchievementInfo
                {
                    ID = 62,
                    name = "Bad Houseguest",
                    description = "Demolish all of the prospector's stilt houses.",
                    requiredIterations = 9,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 63,
                    name = "Miner Problem",
                     description = "Crash through all of the boards and supports in the mines.",
                    requiredIterations = 17,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 64,
                    name = "Unheeded Warnings",
                    description = "Break all of the zombie warning signs.",
                    requiredIterations = 4,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 65,
                    name = "Dancing On Your Grave",
                    description = "Smash all of the headstones in the graveyard.",
                    requiredIterations = 35,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 66,
                    name = "Zombie King",
                    description = "The zombie king has some slick dance moves.  Show him who's boss!"
                },
            
                new AchievementInfo
                {
                    ID = 67,
                    name = "Occupational Hazard",
                    description = "Obliterate the miner who sets off the TNT."
                },
                
                new AchievementInfo
                {
                    ID = 68,
                    name = "Strange Days",
                    description = "Obliterate a ragtag camp of survivors",
                    requiredIterations = 6,
                    doesResetAfterLevel = true
                },
            },

			//LEVEL 2
            new[]
            {
                new AchievementInfo
                {
                    // ID 74 sits here although IDs 71 to 73 are in the general list. Init places
                    // entries by ID, so the ordering across arrays does not matter as long as no
                    // ID repeats.
                    ID = 69,
                    name = "Fast Food",
                    description = "Hit the three nimble cows.",
                    requiredIterations = 3,
                    doesResetAfterLevel = true
                },
                
                new AchievementInfo
                {
                    ID = 70,
                    name = "Lonely Ranger",
                    description = "Remove this lonely cowboy from history!"
                },

                new AchievementInfo
                {
                    ID = 74,
                    name = "Train Drain",
                    description = "Smash the train bridge before the Santa Fe express can make it across!"
                }
            }
        }
    };

    #endregion

    #region Validation

    public static RollSaveData.Player ValidatePlayerAchievements (RollSaveData.Player inputPlayer)
    {
        // allAchievements is only assigned by Init, so this must run after Init. ValidateList
        // receives the player's saved list together with the flat definition array.
        inputPlayer.achievements = RollModel.ValidateList (inputPlayer.achievements, allAchievements);
        // Returns the player with its achievements replaced by whatever ValidateList returned.
        return inputPlayer;
    }

    #endregion

    #region Public Methods

    //init the achievement structure
    public static void Init ()
    {
        //create overall list of achievements (from the 3 different arrays
        //first, get the total count and ID of the last achievement

        //go through each list to get last ID
        int lastID = 0;
        // The first pass only finds the highest ID across both sources, because the flat array has
        // to be sized before any entry can be placed at its ID.
        foreach (AchievementInfo[][] world in levelAchievements)
        {
            foreach (AchievementInfo[] level in world)
            {
                foreach (AchievementInfo a in level)
                {
                    if (a.ID > lastID)
                    {
                        lastID = a.ID;
                    }
                }
            }
        }

        // With the shown data the highest ID is 74 (Train Drain), so allAchievements gets 75
        // slots, 0 through 74. Any slot whose ID no entry uses stays null.
        foreach (AchievementInfo a in generalAchievements)
        {
            if (a.ID > lastID)
            {
                lastID = a.ID;
            }
        }

        //lastID is now the highest valued achievement ID in all of the 3 lists

        Debug.Log ("There are " + lastID + " possible achievements. Last ID is " + (lastID - 1));

        //create big boy list
        allAchievements = new AchievementInfo[lastID + 1];

        //stick each one into the achievement at the right position fior this ID number
        foreach (AchievementInfo a in generalAchievements)
        {
            // General entries are inserted before level entries. When an ID repeats across the two
            // sources, the general one keeps the slot and the level one is only logged.
            InsertAchievement(a);
        }

        foreach (AchievementInfo[][] world in levelAchievements)
        {
            foreach (AchievementInfo[] level in world)
            {
                foreach (AchievementInfo a in level)
                {
                    // After this loop every defined achievement can be found as
                    // allAchievements[ID], which is how the rest of the class and the saved status
                    // list line up.
                    InsertAchievement(a);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the first entry seen for an ID and logs later ones without storing them. A negative ID
    /// would fall outside the array and throw.
    /// </summary>
    static void InsertAchievement (AchievementInfo a)
    {
        //make sure there isn't a previous achievement using this ID (this would be bad)
        if (allAchievements[a.ID] == null)
        {
            allAchievements[a.ID] = a;
        }
        else
        {
            Debug.Log ("**** WARNING! DUPLICATE ACHIEVEMENT ID AT " + a.ID + " ****");
        }
    }

    //call this function everytime an achievement needs to "do something"(value increase, reporting to GC, etc)
    public static void IncrementAchievement (int achievementID)
    {
        // The status comes from the current player's saved list at the same index as
        // allAchievements, so that list needs an entry for every ID used.
        // NativeBridge.ReportAchievement runs on every call, both before and after the unlock.
        RollSaveData.AchievementStatus currentAchievement = RollData.CurrentPlayer().achievements[achievementID];

        //increment it
        currentAchievement.achievedIterations++;

        //let user know if it was newly achieved
        if (currentAchievement.achievedIterations >= allAchievements[achievementID].requiredIterations && !currentAchievement.achieved)
        {
            //show popup
            LevelManager.levelController.notificationController.ShowAchievementNotice(allAchievements[achievementID]);

            //we reached the achievement
            currentAchievement.achieved = true;
            // Counting continues after the unlock, and the achieved flag keeps the popup and save
            // from repeating. For example, Jet Set needs 500: the 500th call shows the popup, sets
            // achieved and saves, while the 501st only counts and reports. This method saves only
            // on that crossing.
            RollData.Save ();
        }

        //report the globalized version of the achievement
        NativeBridge.ReportAchievement (achievementID);
    }

    public static void ResetLevelAchievements(int worldIndex, int levelIndex)
    {
        // Walks only the given world and level. World or level indices outside levelAchievements
        // throw IndexOutOfRangeException.
        for(int i = 0; i < levelAchievements[worldIndex][levelIndex].Length; i++)
        {
            // Only per-run achievements that are not yet earned are cleared; earned ones and
            // lifetime counters keep their status. For example, Chicken Dinner needs 10 chickens,
            // and leaving the level with 7 resets it, so all 10 must be squashed in one run.
            if(levelAchievements[worldIndex][levelIndex][i].doesResetAfterLevel && !RollData.CurrentPlayer ().achievements[levelAchievements[worldIndex][levelIndex][i].ID].achieved)
            {
                // Replaces the whole entry with a new default AchievementStatus instead of editing
                // fields, so the count and every other field go back to their defaults.
                RollData.CurrentPlayer ().achievements [levelAchievements [worldIndex] [levelIndex] [i].ID] = new RollSaveData.AchievementStatus ();
            }
        }
    }

    public static AchievementInfo[] GetLevelAchievements()
    {
        // Only Story mode has per-level achievements, and the current world and level pick the
        // slot list out of the nested array.
        if (LevelManager.currentMode == RollEnums.GameMode.Story)
        {
            return levelAchievements[LevelManager.currentWorld][LevelManager.currentLevel];
        }
        else
        {
            // Other modes get an empty array, never null, so callers can loop over the result
            // without a check.
            return new AchievementInfo[0];
        }
    }

    public static void ComboAchievement(ChainBonus chainBonus)
	{
		// The combo length decides which tier achievement is counted, plus the two lifetime combo
		// counters.
		int comboLen = chainBonus.getLength ();
		// Lengths above 10 count toward Ultra Combo (ID 7). Lengths 3 to 10 map to IDs 0 to 7 by
		// subtracting 3, so a length of 5 gives ID 2, Acceptable Combo. Lengths up to 2 count
		// nothing here.
		if (comboLen > 10)
			IncrementAchievement (7);
		else if (comboLen > 2)
			IncrementAchievement (comboLen - 3);

		// This check is separate from the tier above, so a length-7 combo increments ID 4, then ID
		// 16 (level 5 or above), then ID 17.
		if (comboLen > 4)
			IncrementAchievement (16);

		// Length 7 or more also counts toward Combo Champion, so a long combo triggers three
		// increments and three reports.
		if (comboLen > 6)
			IncrementAchievement (17);
	}

    public static void LongestAchievementTitle()
    {
        // Debug helper. Starting from an empty string means any non-empty name beats it, and on a
        // tie the earlier ID is kept.
        string longestName = string.Empty;

        //go through all of them
        foreach (AchievementInfo a in allAchievements)
        {
            // Reads name on every slot, so it needs Init to have run and every slot of
            // allAchievements to be filled.
            if (a.name.Length > longestName.Length)
            {
                longestName = a.name;
            }
        }

        // Only logs the result and returns nothing.
        Debug.Log ("----> Longest Achievement Title : " + longestName);
    }

    public static float GetAchievedPercentage(int id, RollSaveData.AchievementStatus a)
    {
        // Only id is checked against the definition array. The status a is used as given,
        // whichever entry it came from.
        if(id >= 0 && id < allAchievements.Length)
        {
            // Returns a fraction, not a percent: Jet Set at 250 of 500 gives 0.5. Counts keep
            // rising after the unlock, so the value can go above 1.
            return ((float)a.achievedIterations / (float)allAchievements [id].requiredIterations);
        }
        else
        {
            // An id outside allAchievements gives 0 instead of throwing.
            return 0.0f;
        }
    }
    #endregion

    #region Star Achievements
    public static void RefreshStoryStarAchievements()
    {
        //grab the story achievements:

		RollSaveData.AchievementStatus storyteller = RollData.CurrentPlayer () .achievements [72];
		// Assigns the count instead of incrementing it, so repeated calls recompute the total from
		// the levels' stars rather than piling up.
		storyteller.achievedIterations = LevelManager.CountStoryStarsAbove (1);
		// Compared against requiredIterations of 9, one per story level. Unlocking here sets the
		// flag without the popup that IncrementAchievement shows.
		if (storyteller.achievedIterations >= allAchievements [72].requiredIterations && !storyteller.achieved) {
			// Once set, achieved stays true even if a later recount drops below 9.
			storyteller.achieved = true;
		}
		// Reported on every call, whether or not the count changed.
		NativeBridge.ReportAchievement (72);

		RollSaveData.AchievementStatus storyMaster = RollData.CurrentPlayer () . achievements [73];
		// Same steps as Storyteller, using the higher star threshold for Story Master.
		storyMaster.achievedIterations = LevelManager.CountStoryStarsAbove (2);
		if (storyMaster.achievedIterations >= allAchievements [73].requiredIterations && !storyMaster.achieved) {
			storyMaster.achieved = true;
		}
		NativeBridge.ReportAchievement (73);

		// One save covers both updates and happens on every call, even when nothing was unlocked.
		RollData.Save ();
    }
    #endregion
}
