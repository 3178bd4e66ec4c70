/*
 * Holds every saved setting and progress value. JsonUtility writes each public field under its own
 * name, so renaming a field makes older save files lose that value, which then falls back to the
 * default given here.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
    public int baldiShirtColor;
    public int baldiPantsColor = 1;
    public int baldiEyeColor = 2;
    public int baldiActiveDecal = -1;
    /// <summary>
    /// The boss-fight player reads this value as its mouse sensitivity.
    /// </summary>
    public float turnSensitivity = 2f;
    public float volumeLevel = 1f;
    public string dayNightMode = "Auto";
    /// <summary>
    /// Key bindings are stored as key names in text.
    /// </summary>
    public string forwardKey = "W";
    public string backwardsKey = "S";
    public string leftKey = "A";
    public string rightKey = "D";
    public string runningKey = "LeftShift";
    /// <summary>
    /// Fixed-size arrays: 16 item slots here and 20 party-hat slots below, one int per slot.
    /// </summary>
    public int[] itemFound = new int[16];
    public string gamemode = "Story";
    public string chosenPlayer = "Johnny";
    public bool achStartingOut;
    public bool achNotebookCollectingMachine;
    public bool achBaldiIsBroken;
    public bool achPlaytimeScissorsSad;
    public bool achCampingIsFun;
    public bool achFasterThanTime;
    public bool achTheOddPumpkin;
    public bool achYouFoundThemAll;
    public bool fpsEnabled;
    public bool minimapEnabled;
    public bool updatedFpSprites;
    public bool yctpPlayerPortrait;
    public bool renderDistanceClose;
    public bool baldiIn2d;
    public int cursorGameplayApp;
    public int cursorGameplayCol = 5;
    public int cursorScreenApp;
    public int cursorScreenCol = 5;

    //gamejolt 
    public bool yctpDisabled;
    public bool gjGuestNotifs;

    //platform input
    public bool controllerInput;

    //powerups
    public int[] partyHatFound = new int[20];

    //endless farm
    public int campingBestScore;
    public int endlessNotebooks;

    //spooky maze
    public int totalMazesCompleted;
    public int totalNotebooksCollected;
    public bool playingAsHacker;

    //null's playtime
    public bool playingGenuineMode;
    public bool replayingMaze;
    public int selectedMazeSeed;
    public bool unlockedNullMaze;
    public bool playingNullMaze;
    /// <summary>
    /// Seeds are kept in a list so it can grow; JsonUtility serializes a List&lt;int&gt; like an
    /// array.
    /// </summary>
    public List<int> playedMazeSeeds = new List<int>();

    //extra bfn demo stuff
    public bool spookyMode = true; //bfn
    public int farmingBestTime = 9999; //bfn
    public int mazeLivesLeft = 3; //bfn
}
