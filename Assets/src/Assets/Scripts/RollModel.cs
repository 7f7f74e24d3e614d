/*
 * Holds global game state and helpers: build and release settings, pause and play flags, the point
 * value table, end-of-level messages and one-time startup. initializeGame runs the startup
 * sequence once, guarded by gameHasInitialized. The points enum and pointValues array are
 * parallel, so a points value used as an index yields its score, and RollFX sizes its callout
 * prefabs from the same array. TimeFormat keeps its intermediate values in static fields; the
 * other helpers hold no state.
 */
using System;
using UnityEngine;

public static class RollModel
{
   public static RollEnums.RollRelease releaseVersion;
   public static int buildNumber;
   public static bool isDevelopmentBuild;
   public static bool videoHasPlayed;
   public static bool gameIsPaused;
   public static bool gameInPlay;
   public static bool allPootMode = false;
   public static float origTimeScale;
   public static GameObject sparkleVision = null;
   public static MenuSystem menuSystem;
   public static bool wilhelmMode = false;
   private static float minutes;
   private static float seconds;
   private static string secondsStr;
   private static string[] sassyLossStrings = new string[17]
   {
      "Better luck next time, champ.",
      "Way to go, chief.",
      "Your accuracy needs some work...",
      "Are you thinking of some other game?  This is the one where you throw the rock...",
      "That was pretty good... for not trying at all, in the least, whatsoever!",
      "Next time try aiming, eagle-eye.",
      "You know, modern optometry can work miracles!",
      "No. This isn't the type of thing you can do with your eyes closed.",
      "Free Tech Support: Did you try turning it off and on again?",
      "Touch screens were designed for fingers, not toes.",
      "You know the objective changes for every level, right?",
      "Good try!  Maybe next time!  This is not generic encouragement!",
      "A for effort!  As for results...",
      "If you're having trouble with this one, just imagine how hard level 2,384 is!",
      "We'll see if we can make this level simpler, but we didn't really think it'd be a problem.",
      "Are you confused?  Do you think this is a golf game?  This is not a golf game.",
      "Oh... look at you... you... you did super.  Really.  A+  Everyone's a winner."
   };
   private static string[] sassyWinStrings = new string[9]
   {
      "Hey... How did you do that... were you cheating?  Be honest.",
      "Seriously...  Who did you pay off?",
      "Sure you got that one, but it was a little easy.  We don't even know why we left it in.",
      "Impressive...  Most impressive.",
      "Hmm too easy, eh?  We'll have to see about adding more robot-sharks to this level.",
      "Hmm too simple, eh?  We'll have to see about adding more zombie-monkeys to this level.",
      "Hmm too simple, eh?  Perhaps we can add more bear-sharks to this level.",
      "You've won this round, but there's still more to come!",
      "Dana worked really hard to make this level, and you just go and win it.  Rude."
   };
   /// <summary>
   /// Scores in the same order as the points enum; the final 0 belongs to points.Zero, and RollFX
   /// builds callout prefabs for every entry before it.
   /// </summary>
   public static int[] pointValues = new int[20]
   {
      5,
      10,
      20,
      25,
      30,
      40,
      50,
      60,
      75,
      80,
      100,
      150,
      200,
      300,
      400,
      500,
      600,
      800,
      1000,
      0
   };

   /// <summary>
   /// Set to true by initializeGame and never cleared in this class.
   /// </summary>
   public static bool gameHasInitialized { get; private set; }

   /// <summary>
   /// Assigned only through InitializeWhitelist and null until then.
   /// </summary>
   public static string[] levelWhitelist { get; private set; }

   /// <summary>
   /// Marks itself initialized before calling any subsystem, so any later call returns at once,
   /// even one made from inside a subsystem Init. Subsystems start in a fixed order, with
   /// RollData.Load before RollStore.Init; only OUYA releases start ControlPointManager, and only
   /// development builds log system details.
   /// </summary>
   public static void initializeGame()
   {
      if (RollModel.gameHasInitialized)
         return;
      UnityEngine.Debug.Log("== Initializing Game =======================");
      UnityEngine.Debug.Log("== Build # " + RollModel.buildNumber);
      RollModel.gameHasInitialized = true;
      AchievementManager.Init();
      LevelManager.Init();
      RollData.Load();
      RollStore.Init();
      NativeBridge.Init();
      RollDisplay.Init();
      ModalWindow.Init();
      BlockAll.Init();
      Localization.language = SystemLanguage.English;
      if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
         ControlPointManager.Init();
      if (!RollModel.isDevelopmentBuild)
         return;
      RollModel.TraceDevInfo();
   }

   public static void TraceDevInfo()
   {
      UnityEngine.Debug.Log("== System Info =============================");
      UnityEngine.Debug.Log("System Configuration:");
      UnityEngine.Debug.Log("---> Device Model......" + SystemInfo.deviceModel);
      UnityEngine.Debug.Log("---> Device Type......." + SystemInfo.deviceType);
      UnityEngine.Debug.Log("---> Operating System.." + SystemInfo.operatingSystem);
      UnityEngine.Debug.Log("---> Processor........." + SystemInfo.processorType);
      UnityEngine.Debug.Log("---> System Memory....." + SystemInfo.systemMemorySize);
      UnityEngine.Debug.Log("---> GPU Name.........." + SystemInfo.graphicsDeviceName);
      UnityEngine.Debug.Log("---> GPU ID............" + SystemInfo.graphicsDeviceID);
      UnityEngine.Debug.Log("---> GPU Vendor........" + SystemInfo.graphicsDeviceVendor);
      UnityEngine.Debug.Log("---> GPU Version......." + SystemInfo.graphicsDeviceVersion);
      UnityEngine.Debug.Log("---> Graphics Memory..." + SystemInfo.graphicsMemorySize);
      UnityEngine.Debug.Log("---> Screen Width......" + Screen.width);
      UnityEngine.Debug.Log("---> Screen Height....." + Screen.height);
      UnityEngine.Debug.Log("---> Screen DPI........" + Screen.dpi);
      UnityEngine.Debug.Log("---> File Path........." + Application.persistentDataPath);
      UnityEngine.Debug.Log("============================================");
   }

   /// <summary>
   /// True while either the modal window or the store is showing.
   /// </summary>
   public static bool CheckForModals()
   {
      if (ModalWindow.isOpen)
         return true;
      return RollStore.isOpen;
   }

   public static void InitializeWhitelist(string[] whitelist)
   {
      RollModel.levelWhitelist = whitelist;
   }

   /// <summary>
   /// Indexes pointValues by the enum's integer value; points.Twenty_Five is 3, so it returns 25.
   /// </summary>
   public static int getPointValue(RollModel.points p)
   {
      return RollModel.pointValues[(int) p];
   }

   public static string getLossString()
   {
      // Passes the loss messages to CW.RandomItem and returns its result.
      return CW.RandomItem<string>(RollModel.sassyLossStrings);
   }

   public static string getWinString()
   {
      return CW.RandomItem<string>(RollModel.sassyWinStrings);
   }

   /// <summary>
   /// Pads inputArray to the master array's length with new T() entries, treating null as empty. An
   /// array at least as long as the master comes back unchanged as the same instance; otherwise a
   /// new array is built, so 3 inputs against 5 masters copies the 3 and appends 2 new items.
   /// </summary>
   public static T[] ValidateList<T, M>(T[] inputArray, M[] masterArray) where T : new()
   {
      if (inputArray == null)
         inputArray = new T[0];
      if (inputArray.Length >= masterArray.Length)
         return inputArray;
      UnityEngine.Debug.Log("Validation adding " + (masterArray.Length - inputArray.Length) + " of type " + new T());
      T[] objArray = new T[masterArray.Length];
      for (int index = 0; index < inputArray.Length; ++index)
         objArray[index] = inputArray[index];
      for (int index = inputArray.Length; index < masterArray.Length; ++index)
         objArray[index] = new T();
      return objArray;
   }

   /// <summary>
   /// Formats whole seconds as minutes:seconds with two-digit seconds; minutes never wrap into
   /// hours, so 125 gives 2:05 and 3725 gives 62:05.
   /// </summary>
   public static string TimeFormat(int rawTime)
   {
      RollModel.minutes = Mathf.FloorToInt(rawTime / 60f);
      RollModel.seconds = Mathf.FloorToInt(rawTime % 60f);
      RollModel.secondsStr = RollModel.seconds.ToString("00");
      return RollModel.minutes.ToString() + ":" + RollModel.secondsStr;
   }

   /// <summary>
   /// Always false outside OUYA releases; otherwise true when any listed player1 controller button,
   /// or Unity's Fire1, Fire2, Fire3 or Jump, went down this frame, stopping at the first one
   /// found.
   /// </summary>
   public static bool OuyaCheckAnyButtonDown()
   {
      return RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA && (OuyaInputManager.GetButtonDown("SYS", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("DPC", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("DPD", OuyaSDK.OuyaPlayer.player1) || (OuyaInputManager.GetButtonDown("DPL", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("DPR", OuyaSDK.OuyaPlayer.player1)) || (OuyaInputManager.GetButtonDown("DPU", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("O", OuyaSDK.OuyaPlayer.player1) || (OuyaInputManager.GetButtonDown("U", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("Y", OuyaSDK.OuyaPlayer.player1))) || (OuyaInputManager.GetButtonDown("A", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("LT", OuyaSDK.OuyaPlayer.player1) || (OuyaInputManager.GetButtonDown("RT", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("LB", OuyaSDK.OuyaPlayer.player1))) || (OuyaInputManager.GetButtonDown("RB", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("L3", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("R3", OuyaSDK.OuyaPlayer.player1) || (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2"))) || (Input.GetButtonDown("Fire3") || Input.GetButtonDown("Jump")));
   }

   /// <summary>
   /// Order must match pointValues, which getPointValue and RollFX index by these values; Zero is
   /// 19, the value spawnPoints ignores.
   /// </summary>
   public enum points
   {
      Five,
      Ten,
      Twenty,
      Twenty_Five,
      Thirty,
      Forty,
      Fifty,
      Sixty,
      Seventy_Five,
      Eighty,
      One_Hundred,
      One_Hundred_Fifty,
      Two_Hundred,
      Three_Hundred,
      Four_Hundred,
      Five_Hundred,
      Six_Hundred,
      Eight_Hundred,
      One_Thousand,
      Zero,
   }
}
