/*
 * Shows and changes the five control bindings on the main menu. Bindings live in the player data
 * as strings equal to KeyCode member names. GetKeybinds turns each one into a readable label in a
 * fixed slot of keybindTexts. Each setter writes one string, saves at once and calls GetKeybinds
 * again, so the labels track the saved values. Player data has to be loaded before the first label
 * refresh, and Start does the two in that order.
 */
using UnityEngine;
using TMPro;

public class MainMenuKeybinds : MonoBehaviour
{
    /// <summary>
    /// Slot order is fixed by GetKeybinds: 0 forward, 1 backward, 2 left, 3 right, 4 run. At least
    /// five texts are therefore needed.
    /// </summary>
    public TMP_Text[] keybindTexts;
    /// <summary>
    /// Owns the playerData object that every method here reads or writes, and does the loading and
    /// saving.
    /// </summary>
    public PlayerDataManager playerDataMan;

    /// <summary>
    /// Unity calls Start once before the first frame in which this component is enabled, so the
    /// labels are filled as the menu first appears.
    /// </summary>
    public void Start()
    {
        // Loading first means GetKeybinds sees the saved bindings rather than whatever playerData
        // held before.
        playerDataMan.LoadPlayerData();
        // A stored string that matches none of the names listed in GetKeybinds, such as the name
        // of a digit key, leaves that slot's label as it was. That is either the text set in the
        // scene or the label from an earlier call.
        GetKeybinds();
    }
    /// <summary>
    /// Each movement binding is matched in its own if-else chain against the names of the 26 letter
    /// keys and the four arrow keys. nameof gives the enum member name as a string, so
    /// KeyCode.UpArrow compares as "UpArrow" and shows as "Up Arrow", while KeyCode.LeftArrow shows
    /// as the shorter "L. Arrow". The run binding is matched only against LeftShift, RightShift and
    /// Tab.
    /// </summary>
    public void GetKeybinds()
    {
        //Forward Key//
        if(playerDataMan.playerData.forwardKey == nameof(KeyCode.Q))
            keybindTexts[0].text = "Q";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.W))
            keybindTexts[0].text = "W";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.E))
            keybindTexts[0].text = "E";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.R))
            keybindTexts[0].text = "R";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.T))
            keybindTexts[0].text = "T";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.Y))
            keybindTexts[0].text = "Y";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.U))
            keybindTexts[0].text = "U";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.I))
            keybindTexts[0].text = "I";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.O))
            keybindTexts[0].text = "O";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.P))
            keybindTexts[0].text = "P";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.A))
            keybindTexts[0].text = "A";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.S))
            keybindTexts[0].text = "S";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.D))
            keybindTexts[0].text = "D";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.F))
            keybindTexts[0].text = "F";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.G))
            keybindTexts[0].text = "G";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.H))
            keybindTexts[0].text = "H";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.J))
            keybindTexts[0].text = "J";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.K))
            keybindTexts[0].text = "K";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.L))
            keybindTexts[0].text = "L";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.Z))
            keybindTexts[0].text = "Z";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.X))
            keybindTexts[0].text = "X";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.C))
            keybindTexts[0].text = "C";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.V))
            keybindTexts[0].text = "V";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.B))
            keybindTexts[0].text = "B";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.N))
            keybindTexts[0].text = "N";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.M))
            keybindTexts[0].text = "M";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.UpArrow))
            keybindTexts[0].text = "Up Arrow";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.DownArrow))
            keybindTexts[0].text = "Down Arrow";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.LeftArrow))
            keybindTexts[0].text = "L. Arrow";
        else if(playerDataMan.playerData.forwardKey == nameof(KeyCode.RightArrow))
            keybindTexts[0].text = "R. Arrow";

        //Backward Key//
        if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.Q))
            keybindTexts[1].text = "Q";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.W))
            keybindTexts[1].text = "W";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.E))
            keybindTexts[1].text = "E";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.R))
            keybindTexts[1].text = "R";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.T))
            keybindTexts[1].text = "T";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.Y))
            keybindTexts[1].text = "Y";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.U))
            keybindTexts[1].text = "U";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.I))
            keybindTexts[1].text = "I";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.O))
            keybindTexts[1].text = "O";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.P))
            keybindTexts[1].text = "P";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.A))
            keybindTexts[1].text = "A";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.S))
            keybindTexts[1].text = "S";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.D))
            keybindTexts[1].text = "D";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.F))
            keybindTexts[1].text = "F";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.G))
            keybindTexts[1].text = "G";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.H))
            keybindTexts[1].text = "H";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.J))
            keybindTexts[1].text = "J";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.K))
            keybindTexts[1].text = "K";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.L))
            keybindTexts[1].text = "L";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.Z))
            keybindTexts[1].text = "Z";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.X))
            keybindTexts[1].text = "X";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.C))
            keybindTexts[1].text = "C";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.V))
            keybindTexts[1].text = "V";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.B))
            keybindTexts[1].text = "B";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.N))
            keybindTexts[1].text = "N";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.M))
            keybindTexts[1].text = "M";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.UpArrow))
            keybindTexts[1].text = "Up Arrow";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.DownArrow))
            keybindTexts[1].text = "Down Arrow";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.LeftArrow))
            keybindTexts[1].text = "L. Arrow";
        else if(playerDataMan.playerData.backwardsKey == nameof(KeyCode.RightArrow))
            keybindTexts[1].text = "R. Arrow";

        //Left Key//
        if(playerDataMan.playerData.leftKey == nameof(KeyCode.Q))
            keybindTexts[2].text = "Q";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.W))
            keybindTexts[2].text = "W";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.E))
            keybindTexts[2].text = "E";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.R))
            keybindTexts[2].text = "R";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.T))
            keybindTexts[2].text = "T";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.Y))
            keybindTexts[2].text = "Y";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.U))
            keybindTexts[2].text = "U";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.I))
            keybindTexts[2].text = "I";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.O))
            keybindTexts[2].text = "O";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.P))
            keybindTexts[2].text = "P";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.A))
            keybindTexts[2].text = "A";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.S))
            keybindTexts[2].text = "S";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.D))
            keybindTexts[2].text = "D";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.F))
            keybindTexts[2].text = "F";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.G))
            keybindTexts[2].text = "G";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.H))
            keybindTexts[2].text = "H";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.J))
            keybindTexts[2].text = "J";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.K))
            keybindTexts[2].text = "K";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.L))
            keybindTexts[2].text = "L";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.Z))
            keybindTexts[2].text = "Z";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.X))
            keybindTexts[2].text = "X";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.C))
            keybindTexts[2].text = "C";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.V))
            keybindTexts[2].text = "V";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.B))
            keybindTexts[2].text = "B";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.N))
            keybindTexts[2].text = "N";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.M))
            keybindTexts[2].text = "M";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.UpArrow))
            keybindTexts[2].text = "Up Arrow";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.DownArrow))
            keybindTexts[2].text = "Down Arrow";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.LeftArrow))
            keybindTexts[2].text = "L. Arrow";
        else if(playerDataMan.playerData.leftKey == nameof(KeyCode.RightArrow))
            keybindTexts[2].text = "R. Arrow";

        //Right Key//
        if(playerDataMan.playerData.rightKey == nameof(KeyCode.Q))
            keybindTexts[3].text = "Q";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.W))
            keybindTexts[3].text = "W";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.E))
            keybindTexts[3].text = "E";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.R))
            keybindTexts[3].text = "R";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.T))
            keybindTexts[3].text = "T";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.Y))
            keybindTexts[3].text = "Y";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.U))
            keybindTexts[3].text = "U";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.I))
            keybindTexts[3].text = "I";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.O))
            keybindTexts[3].text = "O";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.P))
            keybindTexts[3].text = "P";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.A))
            keybindTexts[3].text = "A";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.S))
            keybindTexts[3].text = "S";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.D))
            keybindTexts[3].text = "D";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.F))
            keybindTexts[3].text = "F";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.G))
            keybindTexts[3].text = "G";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.H))
            keybindTexts[3].text = "H";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.J))
            keybindTexts[3].text = "J";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.K))
            keybindTexts[3].text = "K";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.L))
            keybindTexts[3].text = "L";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.Z))
            keybindTexts[3].text = "Z";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.X))
            keybindTexts[3].text = "X";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.C))
            keybindTexts[3].text = "C";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.V))
            keybindTexts[3].text = "V";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.B))
            keybindTexts[3].text = "B";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.N))
            keybindTexts[3].text = "N";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.M))
            keybindTexts[3].text = "M";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.UpArrow))
            keybindTexts[3].text = "Up Arrow";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.DownArrow))
            keybindTexts[3].text = "Down Arrow";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.LeftArrow))
            keybindTexts[3].text = "L. Arrow";
        else if(playerDataMan.playerData.rightKey == nameof(KeyCode.RightArrow))
            keybindTexts[3].text = "R. Arrow";

        //Run Key//
        if(playerDataMan.playerData.runningKey == nameof(KeyCode.LeftShift))
            keybindTexts[4].text = "Left Shift";
        else if(playerDataMan.playerData.runningKey == nameof(KeyCode.RightShift))
            keybindTexts[4].text = "Right Shift";
        else if(playerDataMan.playerData.runningKey == nameof(KeyCode.Tab))
            keybindTexts[4].text = "Tab";
    }
    /// <summary>
    /// keyVal is stored as given. For the label to change on refresh it has to be a KeyCode member
    /// name that GetKeybinds lists, such as "W" or "UpArrow".
    /// </summary>
    public void SetForwardKey(string keyVal)
    {
        // Nothing compares the new value with the other four bindings, so two actions can hold the
        // same key name.
        playerDataMan.playerData.forwardKey = keyVal;
        // Every change is written out immediately; all five setters share this save-then-refresh
        // order.
        playerDataMan.SavePlayerData();
        // The refresh re-runs all five chains, not just the forward one, so every label is rebuilt
        // from playerData.
        GetKeybinds();
    }
    /// <summary>
    /// Same flow as SetForwardKey, but writes backwardsKey, whose label is slot 1.
    /// </summary>
    public void SetBackwardKey(string keyVal)
    {
        playerDataMan.playerData.backwardsKey = keyVal;
        playerDataMan.SavePlayerData();
        GetKeybinds();
    }
    /// <summary>
    /// Same flow, writing leftKey, whose label is slot 2.
    /// </summary>
    public void SetLeftKey(string keyVal)
    {
        playerDataMan.playerData.leftKey = keyVal;
        playerDataMan.SavePlayerData();
        GetKeybinds();
    }
    /// <summary>
    /// Same flow, writing rightKey, whose label is slot 3.
    /// </summary>
    public void SetRightKey(string keyVal)
    {
        playerDataMan.playerData.rightKey = keyVal;
        playerDataMan.SavePlayerData();
        GetKeybinds();
    }
    /// <summary>
    /// Writes the run binding, shown in slot 4. Only LeftShift, RightShift and Tab have labels
    /// there, so any other name leaves slot 4 showing its previous text.
    /// </summary>
    public void SetRunKey(string keyVal)
    {
        playerDataMan.playerData.runningKey = keyVal;
        playerDataMan.SavePlayerData();
        GetKeybinds();
    }
}
