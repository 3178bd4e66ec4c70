/*
 * Converts key names stored as text in the player's data object into Unity KeyCode values and
 * writes them onto whichever player component is active. Start schedules five lookups to run a
 * short moment later instead of at once: forward, backwards, left, right and run. Each lookup
 * therefore reads the stored strings only after that delay. A single flag, isBfScene, picks which
 * of the two player references every lookup reads and writes, so only one of them has to be wired
 * up in a given scene. Each lookup is an exact string match against a fixed list, and a name that
 * is not on the list leaves the target key unchanged.
 */
using UnityEngine;

/// <summary>
/// Runs as a component in the scene. Unity calls Start once before the component's first frame
/// update, and Start queues the lookups. The lookup methods are public, so other code can call them
/// again to reapply keys after the stored strings change.
/// </summary>
public class KeybindManager : MonoBehaviour
{
    /// <summary>
    /// Target when isBfScene is false. Its playerDataMan.playerData supplies the strings, and its
    /// forwardKey, backwardKey, leftKey, rightKey and runKey fields receive the results. It is
    /// never touched when isBfScene is true, so it can stay unassigned in that case.
    /// </summary>
    public Player player;
    /// <summary>
    /// Target when isBfScene is true, read and written through the same field names as player. It
    /// must be assigned, along with its playerDataMan and playerData, whenever isBfScene is true.
    /// Otherwise the first comparison in each lookup throws a NullReferenceException.
    /// </summary>
    public PlayerBossfight playerBf;
    /// <summary>
    /// Chooses the target for all five lookups at once; there is no separate choice per action. It
    /// is read each time a lookup runs, so changing it before the delayed calls fire changes which
    /// player they configure.
    /// </summary>
    public bool isBfScene;

    /// <summary>
    /// Does no mapping itself; it only queues the five lookups through Unity's Invoke, which finds
    /// each method by its name string at run time. If a lookup method is renamed without updating
    /// the matching string here, that key is never set, and the compiler will not catch it.
    /// </summary>
    public void Start()
    {
        // Each call is delayed by 0.01 seconds, so the lookups run in a later frame rather than
        // inside Start. Whatever fills playerData must have done so by then. If the strings are
        // not yet set, the lookups match nothing and the keys keep their previous values.
        Invoke("GetForwardKeybind", 0.01f);
        // All five calls share the same delay and each writes a different key field, so the order
        // in which they fire does not change the outcome.
        Invoke("GetBackwardsKeybind", 0.01f);
        Invoke("GetLeftKeybind", 0.01f);
        Invoke("GetRightKeybind", 0.01f);
        // The run key is resolved from a separate and much shorter list of accepted names than the
        // four movement keys use.
        Invoke("GetRunningKeybind", 0.01f);
    }

    /// <summary>
    /// Resolves the forward action. The chain compares the stored forwardKey string against 30
    /// names and assigns the KeyCode with the same name. The names are the 26 letters as single
    /// uppercase characters and the four full arrow names. All the names are distinct, so at most
    /// one branch can match, and the order of the checks affects only how many comparisons run, not
    /// the result.
    /// </summary>
    public void GetForwardKeybind()
    {
        // For a plain bool, isBfScene != true is the same as !isBfScene. False sends the lookup to
        // player, and true sends it to playerBf.
        if (isBfScene != true)
        {
            //Forward key
            if (player.playerDataMan.playerData.forwardKey == "Q")
            {
                // String comparison with == is ordinal and case-sensitive. A stored "Q" gives
                // KeyCode.Q, but "q", or "Q" with a surrounding space, matches no branch at all.
                player.forwardKey = KeyCode.Q;
            }
            else if (player.playerDataMan.playerData.forwardKey == "W")
            {
                // Example: forwardKey "W" fails the "Q" test, passes this one and sets
                // player.forwardKey to KeyCode.W. No later branch is evaluated.
                player.forwardKey = KeyCode.W;
            }
            else if (player.playerDataMan.playerData.forwardKey == "E")
            {
                player.forwardKey = KeyCode.E;
            }
            else if (player.playerDataMan.playerData.forwardKey == "R")
            {
                player.forwardKey = KeyCode.R;
            }
            else if (player.playerDataMan.playerData.forwardKey == "T")
            {
                player.forwardKey = KeyCode.T;
            }
            else if (player.playerDataMan.playerData.forwardKey == "Y")
            {
                player.forwardKey = KeyCode.Y;
            }
            else if (player.playerDataMan.playerData.forwardKey == "U")
            {
                player.forwardKey = KeyCode.U;
            }
            else if (player.playerDataMan.playerData.forwardKey == "I")
            {
                player.forwardKey = KeyCode.I;
            }
            else if (player.playerDataMan.playerData.forwardKey == "O")
            {
                player.forwardKey = KeyCode.O;
            }
            else if (player.playerDataMan.playerData.forwardKey == "P")
            {
                player.forwardKey = KeyCode.P;
            }
            else if (player.playerDataMan.playerData.forwardKey == "A")
            {
                // The letters are checked in keyboard row order: top row, home row, then bottom
                // row. This order only helps reading, since each string can match just one branch.
                player.forwardKey = KeyCode.A;
            }
            else if (player.playerDataMan.playerData.forwardKey == "S")
            {
                player.forwardKey = KeyCode.S;
            }
            else if (player.playerDataMan.playerData.forwardKey == "D")
            {
                // Example: forwardKey "D" is found on the thirteenth comparison, after Q through
                // P, A and S have failed.
                player.forwardKey = KeyCode.D;
            }
            else if (player.playerDataMan.playerData.forwardKey == "F")
            {
                player.forwardKey = KeyCode.F;
            }
            else if (player.playerDataMan.playerData.forwardKey == "G")
            {
                player.forwardKey = KeyCode.G;
            }
            else if (player.playerDataMan.playerData.forwardKey == "H")
            {
                player.forwardKey = KeyCode.H;
            }
            else if (player.playerDataMan.playerData.forwardKey == "J")
            {
                player.forwardKey = KeyCode.J;
            }
            else if (player.playerDataMan.playerData.forwardKey == "K")
            {
                player.forwardKey = KeyCode.K;
            }
            else if (player.playerDataMan.playerData.forwardKey == "L")
            {
                player.forwardKey = KeyCode.L;
            }
            else if (player.playerDataMan.playerData.forwardKey == "Z")
            {
                player.forwardKey = KeyCode.Z;
            }
            else if (player.playerDataMan.playerData.forwardKey == "X")
            {
                player.forwardKey = KeyCode.X;
            }
            else if (player.playerDataMan.playerData.forwardKey == "C")
            {
                player.forwardKey = KeyCode.C;
            }
            else if (player.playerDataMan.playerData.forwardKey == "V")
            {
                player.forwardKey = KeyCode.V;
            }
            else if (player.playerDataMan.playerData.forwardKey == "B")
            {
                player.forwardKey = KeyCode.B;
            }
            else if (player.playerDataMan.playerData.forwardKey == "N")
            {
                player.forwardKey = KeyCode.N;
            }
            else if (player.playerDataMan.playerData.forwardKey == "M")
            {
                player.forwardKey = KeyCode.M;
            }
            else if (player.playerDataMan.playerData.forwardKey == "UpArrow")
            {
                // Arrow keys must be stored under their full KeyCode names, such as "UpArrow".
                // Shorter spellings such as "Up" or "Arrow" are not recognized.
                player.forwardKey = KeyCode.UpArrow;
            }
            else if (player.playerDataMan.playerData.forwardKey == "DownArrow")
            {
                player.forwardKey = KeyCode.DownArrow;
            }
            else if (player.playerDataMan.playerData.forwardKey == "LeftArrow")
            {
                player.forwardKey = KeyCode.LeftArrow;
            }
            else if (player.playerDataMan.playerData.forwardKey == "RightArrow")
            {
                // There is no final else. A null string, an empty string, a digit or any key name
                // not listed leaves player.forwardKey with whatever value it already held. A null
                // string simply fails each comparison and does not throw.
                player.forwardKey = KeyCode.RightArrow;
            }
        }
        else
        {//Forward key
            // The same 30-name list, now read from playerBf's data and written to
            // playerBf.forwardKey; player is not read on this path. If the set of accepted names
            // changes, both copies of the list must be edited together, or the two targets will
            // accept different keys.
            if (playerBf.playerDataMan.playerData.forwardKey == "Q")
            {
                // Example: with isBfScene true and forwardKey "Q", playerBf.forwardKey becomes
                // KeyCode.Q and player is left untouched.
                playerBf.forwardKey = KeyCode.Q;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "W")
            {
                playerBf.forwardKey = KeyCode.W;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "E")
            {
                playerBf.forwardKey = KeyCode.E;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "R")
            {
                playerBf.forwardKey = KeyCode.R;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "T")
            {
                playerBf.forwardKey = KeyCode.T;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "Y")
            {
                playerBf.forwardKey = KeyCode.Y;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "U")
            {
                playerBf.forwardKey = KeyCode.U;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "I")
            {
                playerBf.forwardKey = KeyCode.I;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "O")
            {
                playerBf.forwardKey = KeyCode.O;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "P")
            {
                playerBf.forwardKey = KeyCode.P;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "A")
            {
                playerBf.forwardKey = KeyCode.A;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "S")
            {
                playerBf.forwardKey = KeyCode.S;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "D")
            {
                playerBf.forwardKey = KeyCode.D;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "F")
            {
                playerBf.forwardKey = KeyCode.F;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "G")
            {
                playerBf.forwardKey = KeyCode.G;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "H")
            {
                playerBf.forwardKey = KeyCode.H;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "J")
            {
                playerBf.forwardKey = KeyCode.J;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "K")
            {
                playerBf.forwardKey = KeyCode.K;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "L")
            {
                playerBf.forwardKey = KeyCode.L;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "Z")
            {
                playerBf.forwardKey = KeyCode.Z;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "X")
            {
                playerBf.forwardKey = KeyCode.X;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "C")
            {
                playerBf.forwardKey = KeyCode.C;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "V")
            {
                playerBf.forwardKey = KeyCode.V;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "B")
            {
                playerBf.forwardKey = KeyCode.B;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "N")
            {
                playerBf.forwardKey = KeyCode.N;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "M")
            {
                playerBf.forwardKey = KeyCode.M;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "UpArrow")
            {
                // As on the player path, arrows match only by their full names.
                playerBf.forwardKey = KeyCode.UpArrow;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "DownArrow")
            {
                playerBf.forwardKey = KeyCode.DownArrow;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "LeftArrow")
            {
                playerBf.forwardKey = KeyCode.LeftArrow;
            }
            else if (playerBf.playerDataMan.playerData.forwardKey == "RightArrow")
            {
                // An unmatched string falls through here as well and leaves playerBf.forwardKey
                // unchanged.
                playerBf.forwardKey = KeyCode.RightArrow;
            }
        }
    }

    /// <summary>
    /// Resolves the backwards action with the same 30 names as the forward lookup. The data field
    /// it reads is backwardsKey, while the field it writes is backwardKey, so edits must keep both
    /// spellings as they stand. Nothing checks the result against forwardKey, so both actions end
    /// up on the same KeyCode if their stored strings are equal.
    /// </summary>
    public void GetBackwardsKeybind()
    {
        // Selects the target in the same way as the other lookups, and re-evaluates the flag on
        // every call.
        if (isBfScene != true)
        {//Backwards key  
            if (player.playerDataMan.playerData.backwardsKey == "Q")
            {
                // Example: backwardsKey "S" fails the first eleven tests and sets
                // player.backwardKey to KeyCode.S on the twelfth comparison.
                player.backwardKey = KeyCode.Q;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "W")
            {
                player.backwardKey = KeyCode.W;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "E")
            {
                player.backwardKey = KeyCode.E;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "R")
            {
                player.backwardKey = KeyCode.R;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "T")
            {
                player.backwardKey = KeyCode.T;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "Y")
            {
                player.backwardKey = KeyCode.Y;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "U")
            {
                player.backwardKey = KeyCode.U;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "I")
            {
                player.backwardKey = KeyCode.I;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "O")
            {
                player.backwardKey = KeyCode.O;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "P")
            {
                player.backwardKey = KeyCode.P;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "A")
            {
                player.backwardKey = KeyCode.A;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "S")
            {
                player.backwardKey = KeyCode.S;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "D")
            {
                player.backwardKey = KeyCode.D;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "F")
            {
                player.backwardKey = KeyCode.F;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "G")
            {
                player.backwardKey = KeyCode.G;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "H")
            {
                player.backwardKey = KeyCode.H;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "J")
            {
                player.backwardKey = KeyCode.J;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "K")
            {
                player.backwardKey = KeyCode.K;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "L")
            {
                player.backwardKey = KeyCode.L;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "Z")
            {
                player.backwardKey = KeyCode.Z;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "X")
            {
                player.backwardKey = KeyCode.X;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "C")
            {
                player.backwardKey = KeyCode.C;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "V")
            {
                player.backwardKey = KeyCode.V;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "B")
            {
                player.backwardKey = KeyCode.B;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "N")
            {
                player.backwardKey = KeyCode.N;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "M")
            {
                player.backwardKey = KeyCode.M;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "UpArrow")
            {
                // Both "DownArrow" and "UpArrow" are accepted for backwards. No branch ties an
                // arrow to the action whose direction it names.
                player.backwardKey = KeyCode.UpArrow;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "DownArrow")
            {
                player.backwardKey = KeyCode.DownArrow;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "LeftArrow")
            {
                player.backwardKey = KeyCode.LeftArrow;
            }
            else if (player.playerDataMan.playerData.backwardsKey == "RightArrow")
            {
                // When nothing matches, including null or empty strings, player.backwardKey keeps
                // its previous value.
                player.backwardKey = KeyCode.RightArrow;
            }
        }
        else
        {//Backwards key  
            // On the playerBf path, playerBf's data and playerBf.backwardKey take the place of
            // player's. The list of names and the fall-through rule are unchanged.
            if (playerBf.playerDataMan.playerData.backwardsKey == "Q")
            {
                playerBf.backwardKey = KeyCode.Q;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "W")
            {
                // Example: with isBfScene true and backwardsKey "W", playerBf.backwardKey becomes
                // KeyCode.W on the second comparison.
                playerBf.backwardKey = KeyCode.W;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "E")
            {
                playerBf.backwardKey = KeyCode.E;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "R")
            {
                playerBf.backwardKey = KeyCode.R;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "T")
            {
                playerBf.backwardKey = KeyCode.T;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "Y")
            {
                playerBf.backwardKey = KeyCode.Y;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "U")
            {
                playerBf.backwardKey = KeyCode.U;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "I")
            {
                playerBf.backwardKey = KeyCode.I;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "O")
            {
                playerBf.backwardKey = KeyCode.O;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "P")
            {
                playerBf.backwardKey = KeyCode.P;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "A")
            {
                playerBf.backwardKey = KeyCode.A;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "S")
            {
                playerBf.backwardKey = KeyCode.S;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "D")
            {
                playerBf.backwardKey = KeyCode.D;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "F")
            {
                playerBf.backwardKey = KeyCode.F;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "G")
            {
                playerBf.backwardKey = KeyCode.G;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "H")
            {
                playerBf.backwardKey = KeyCode.H;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "J")
            {
                playerBf.backwardKey = KeyCode.J;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "K")
            {
                playerBf.backwardKey = KeyCode.K;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "L")
            {
                playerBf.backwardKey = KeyCode.L;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "Z")
            {
                playerBf.backwardKey = KeyCode.Z;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "X")
            {
                playerBf.backwardKey = KeyCode.X;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "C")
            {
                playerBf.backwardKey = KeyCode.C;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "V")
            {
                playerBf.backwardKey = KeyCode.V;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "B")
            {
                playerBf.backwardKey = KeyCode.B;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "N")
            {
                playerBf.backwardKey = KeyCode.N;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "M")
            {
                playerBf.backwardKey = KeyCode.M;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "UpArrow")
            {
                playerBf.backwardKey = KeyCode.UpArrow;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "DownArrow")
            {
                playerBf.backwardKey = KeyCode.DownArrow;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "LeftArrow")
            {
                playerBf.backwardKey = KeyCode.LeftArrow;
            }
            else if (playerBf.playerDataMan.playerData.backwardsKey == "RightArrow")
            {
                // The chain ends without assigning anything if no name matched.
                playerBf.backwardKey = KeyCode.RightArrow;
            }
        }
    }

    /// <summary>
    /// Resolves the left action from leftKey, using the same 30-name list and the same fall-through
    /// rule as the forward and backwards lookups. The result is written to leftKey on the chosen
    /// target.
    /// </summary>
    public void GetLeftKeybind()
    {
        // Selects the target in the same way as the other lookups. Only the chosen player's data
        // needs to exist.
        if (isBfScene != true)
        {//Left key
            if (player.playerDataMan.playerData.leftKey == "Q")
            {
                // Example: leftKey "A" sets player.leftKey to KeyCode.A after ten failed
                // comparisons.
                player.leftKey = KeyCode.Q;
            }
            else if (player.playerDataMan.playerData.leftKey == "W")
            {
                player.leftKey = KeyCode.W;
            }
            else if (player.playerDataMan.playerData.leftKey == "E")
            {
                player.leftKey = KeyCode.E;
            }
            else if (player.playerDataMan.playerData.leftKey == "R")
            {
                player.leftKey = KeyCode.R;
            }
            else if (player.playerDataMan.playerData.leftKey == "T")
            {
                player.leftKey = KeyCode.T;
            }
            else if (player.playerDataMan.playerData.leftKey == "Y")
            {
                player.leftKey = KeyCode.Y;
            }
            else if (player.playerDataMan.playerData.leftKey == "U")
            {
                player.leftKey = KeyCode.U;
            }
            else if (player.playerDataMan.playerData.leftKey == "I")
            {
                player.leftKey = KeyCode.I;
            }
            else if (player.playerDataMan.playerData.leftKey == "O")
            {
                player.leftKey = KeyCode.O;
            }
            else if (player.playerDataMan.playerData.leftKey == "P")
            {
                player.leftKey = KeyCode.P;
            }
            else if (player.playerDataMan.playerData.leftKey == "A")
            {
                player.leftKey = KeyCode.A;
            }
            else if (player.playerDataMan.playerData.leftKey == "S")
            {
                player.leftKey = KeyCode.S;
            }
            else if (player.playerDataMan.playerData.leftKey == "D")
            {
                player.leftKey = KeyCode.D;
            }
            else if (player.playerDataMan.playerData.leftKey == "F")
            {
                player.leftKey = KeyCode.F;
            }
            else if (player.playerDataMan.playerData.leftKey == "G")
            {
                player.leftKey = KeyCode.G;
            }
            else if (player.playerDataMan.playerData.leftKey == "H")
            {
                player.leftKey = KeyCode.H;
            }
            else if (player.playerDataMan.playerData.leftKey == "J")
            {
                player.leftKey = KeyCode.J;
            }
            else if (player.playerDataMan.playerData.leftKey == "K")
            {
                player.leftKey = KeyCode.K;
            }
            else if (player.playerDataMan.playerData.leftKey == "L")
            {
                player.leftKey = KeyCode.L;
            }
            else if (player.playerDataMan.playerData.leftKey == "Z")
            {
                player.leftKey = KeyCode.Z;
            }
            else if (player.playerDataMan.playerData.leftKey == "X")
            {
                player.leftKey = KeyCode.X;
            }
            else if (player.playerDataMan.playerData.leftKey == "C")
            {
                player.leftKey = KeyCode.C;
            }
            else if (player.playerDataMan.playerData.leftKey == "V")
            {
                player.leftKey = KeyCode.V;
            }
            else if (player.playerDataMan.playerData.leftKey == "B")
            {
                player.leftKey = KeyCode.B;
            }
            else if (player.playerDataMan.playerData.leftKey == "N")
            {
                player.leftKey = KeyCode.N;
            }
            else if (player.playerDataMan.playerData.leftKey == "M")
            {
                player.leftKey = KeyCode.M;
            }
            else if (player.playerDataMan.playerData.leftKey == "UpArrow")
            {
                player.leftKey = KeyCode.UpArrow;
            }
            else if (player.playerDataMan.playerData.leftKey == "DownArrow")
            {
                player.leftKey = KeyCode.DownArrow;
            }
            else if (player.playerDataMan.playerData.leftKey == "LeftArrow")
            {
                // "LeftArrow" maps to KeyCode.LeftArrow. As in the other lookups, any of the 30
                // names is accepted for this action, including "RightArrow".
                player.leftKey = KeyCode.LeftArrow;
            }
            else if (player.playerDataMan.playerData.leftKey == "RightArrow")
            {
                // An unmatched leftKey leaves player.leftKey with its previous value.
                player.leftKey = KeyCode.RightArrow;
            }
        }
        else
        {//Left key
            // On the playerBf path, the same list reads playerBf's data and writes
            // playerBf.leftKey.
            if (playerBf.playerDataMan.playerData.leftKey == "Q")
            {
                playerBf.leftKey = KeyCode.Q;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "W")
            {
                // Example: leftKey "W" on the playerBf path sets playerBf.leftKey to KeyCode.W.
                // Nothing checks whether forwardKey already uses W.
                playerBf.leftKey = KeyCode.W;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "E")
            {
                playerBf.leftKey = KeyCode.E;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "R")
            {
                playerBf.leftKey = KeyCode.R;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "T")
            {
                playerBf.leftKey = KeyCode.T;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "Y")
            {
                playerBf.leftKey = KeyCode.Y;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "U")
            {
                playerBf.leftKey = KeyCode.U;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "I")
            {
                playerBf.leftKey = KeyCode.I;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "O")
            {
                playerBf.leftKey = KeyCode.O;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "P")
            {
                playerBf.leftKey = KeyCode.P;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "A")
            {
                playerBf.leftKey = KeyCode.A;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "S")
            {
                playerBf.leftKey = KeyCode.S;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "D")
            {
                playerBf.leftKey = KeyCode.D;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "F")
            {
                playerBf.leftKey = KeyCode.F;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "G")
            {
                playerBf.leftKey = KeyCode.G;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "H")
            {
                playerBf.leftKey = KeyCode.H;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "J")
            {
                playerBf.leftKey = KeyCode.J;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "K")
            {
                playerBf.leftKey = KeyCode.K;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "L")
            {
                playerBf.leftKey = KeyCode.L;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "Z")
            {
                playerBf.leftKey = KeyCode.Z;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "X")
            {
                playerBf.leftKey = KeyCode.X;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "C")
            {
                playerBf.leftKey = KeyCode.C;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "V")
            {
                playerBf.leftKey = KeyCode.V;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "B")
            {
                playerBf.leftKey = KeyCode.B;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "N")
            {
                playerBf.leftKey = KeyCode.N;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "M")
            {
                playerBf.leftKey = KeyCode.M;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "UpArrow")
            {
                playerBf.leftKey = KeyCode.UpArrow;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "DownArrow")
            {
                playerBf.leftKey = KeyCode.DownArrow;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "LeftArrow")
            {
                playerBf.leftKey = KeyCode.LeftArrow;
            }
            else if (playerBf.playerDataMan.playerData.leftKey == "RightArrow")
            {
                // The last branch on this path; nothing is assigned if no name matched.
                playerBf.leftKey = KeyCode.RightArrow;
            }
        }
    }

    /// <summary>
    /// Resolves the right action from rightKey, using the same 30-name list, and writes rightKey on
    /// the chosen target. The player path and the playerBf path must stay in step if names are
    /// added or removed.
    /// </summary>
    public void GetRightKeybind()
    {
        // Selects the target in the same way as the other lookups.
        if (isBfScene != true)
        {//Right key
            if (player.playerDataMan.playerData.rightKey == "Q")
            {
                // Example: rightKey "D" passes on the thirteenth comparison and sets
                // player.rightKey to KeyCode.D.
                player.rightKey = KeyCode.Q;
            }
            else if (player.playerDataMan.playerData.rightKey == "W")
            {
                player.rightKey = KeyCode.W;
            }
            else if (player.playerDataMan.playerData.rightKey == "E")
            {
                player.rightKey = KeyCode.E;
            }
            else if (player.playerDataMan.playerData.rightKey == "R")
            {
                player.rightKey = KeyCode.R;
            }
            else if (player.playerDataMan.playerData.rightKey == "T")
            {
                player.rightKey = KeyCode.T;
            }
            else if (player.playerDataMan.playerData.rightKey == "Y")
            {
                player.rightKey = KeyCode.Y;
            }
            else if (player.playerDataMan.playerData.rightKey == "U")
            {
                player.rightKey = KeyCode.U;
            }
            else if (player.playerDataMan.playerData.rightKey == "I")
            {
                player.rightKey = KeyCode.I;
            }
            else if (player.playerDataMan.playerData.rightKey == "O")
            {
                player.rightKey = KeyCode.O;
            }
            else if (player.playerDataMan.playerData.rightKey == "P")
            {
                player.rightKey = KeyCode.P;
            }
            else if (player.playerDataMan.playerData.rightKey == "A")
            {
                player.rightKey = KeyCode.A;
            }
            else if (player.playerDataMan.playerData.rightKey == "S")
            {
                player.rightKey = KeyCode.S;
            }
            else if (player.playerDataMan.playerData.rightKey == "D")
            {
                player.rightKey = KeyCode.D;
            }
            else if (player.playerDataMan.playerData.rightKey == "F")
            {
                player.rightKey = KeyCode.F;
            }
            else if (player.playerDataMan.playerData.rightKey == "G")
            {
                player.rightKey = KeyCode.G;
            }
            else if (player.playerDataMan.playerData.rightKey == "H")
            {
                player.rightKey = KeyCode.H;
            }
            else if (player.playerDataMan.playerData.rightKey == "J")
            {
                player.rightKey = KeyCode.J;
            }
            else if (player.playerDataMan.playerData.rightKey == "K")
            {
                player.rightKey = KeyCode.K;
            }
            else if (player.playerDataMan.playerData.rightKey == "L")
            {
                player.rightKey = KeyCode.L;
            }
            else if (player.playerDataMan.playerData.rightKey == "Z")
            {
                player.rightKey = KeyCode.Z;
            }
            else if (player.playerDataMan.playerData.rightKey == "X")
            {
                player.rightKey = KeyCode.X;
            }
            else if (player.playerDataMan.playerData.rightKey == "C")
            {
                player.rightKey = KeyCode.C;
            }
            else if (player.playerDataMan.playerData.rightKey == "V")
            {
                player.rightKey = KeyCode.V;
            }
            else if (player.playerDataMan.playerData.rightKey == "B")
            {
                player.rightKey = KeyCode.B;
            }
            else if (player.playerDataMan.playerData.rightKey == "N")
            {
                player.rightKey = KeyCode.N;
            }
            else if (player.playerDataMan.playerData.rightKey == "M")
            {
                player.rightKey = KeyCode.M;
            }
            else if (player.playerDataMan.playerData.rightKey == "UpArrow")
            {
                player.rightKey = KeyCode.UpArrow;
            }
            else if (player.playerDataMan.playerData.rightKey == "DownArrow")
            {
                player.rightKey = KeyCode.DownArrow;
            }
            else if (player.playerDataMan.playerData.rightKey == "LeftArrow")
            {
                player.rightKey = KeyCode.LeftArrow;
            }
            else if (player.playerDataMan.playerData.rightKey == "RightArrow")
            {
                // An unmatched or null rightKey leaves player.rightKey unchanged.
                player.rightKey = KeyCode.RightArrow;
            }
        }
        else
        {//Right key
            // On the playerBf path, playerBf's data supplies rightKey and playerBf.rightKey
            // receives the result.
            if (playerBf.playerDataMan.playerData.rightKey == "Q")
            {
                playerBf.rightKey = KeyCode.Q;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "W")
            {
                // Example: rightKey "W" on this path sets playerBf.rightKey to KeyCode.W. The
                // player field is not touched.
                playerBf.rightKey = KeyCode.W;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "E")
            {
                playerBf.rightKey = KeyCode.E;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "R")
            {
                playerBf.rightKey = KeyCode.R;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "T")
            {
                playerBf.rightKey = KeyCode.T;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "Y")
            {
                playerBf.rightKey = KeyCode.Y;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "U")
            {
                playerBf.rightKey = KeyCode.U;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "I")
            {
                playerBf.rightKey = KeyCode.I;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "O")
            {
                playerBf.rightKey = KeyCode.O;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "P")
            {
                playerBf.rightKey = KeyCode.P;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "A")
            {
                playerBf.rightKey = KeyCode.A;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "S")
            {
                playerBf.rightKey = KeyCode.S;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "D")
            {
                playerBf.rightKey = KeyCode.D;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "F")
            {
                playerBf.rightKey = KeyCode.F;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "G")
            {
                playerBf.rightKey = KeyCode.G;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "H")
            {
                playerBf.rightKey = KeyCode.H;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "J")
            {
                playerBf.rightKey = KeyCode.J;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "K")
            {
                playerBf.rightKey = KeyCode.K;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "L")
            {
                playerBf.rightKey = KeyCode.L;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "Z")
            {
                playerBf.rightKey = KeyCode.Z;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "X")
            {
                playerBf.rightKey = KeyCode.X;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "C")
            {
                playerBf.rightKey = KeyCode.C;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "V")
            {
                playerBf.rightKey = KeyCode.V;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "B")
            {
                playerBf.rightKey = KeyCode.B;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "N")
            {
                playerBf.rightKey = KeyCode.N;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "M")
            {
                playerBf.rightKey = KeyCode.M;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "UpArrow")
            {
                playerBf.rightKey = KeyCode.UpArrow;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "DownArrow")
            {
                playerBf.rightKey = KeyCode.DownArrow;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "LeftArrow")
            {
                playerBf.rightKey = KeyCode.LeftArrow;
            }
            else if (playerBf.playerDataMan.playerData.rightKey == "RightArrow")
            {
                // Falls through without assignment when the stored name is not one of the 30.
                playerBf.rightKey = KeyCode.RightArrow;
            }
        }
    }
    /// <summary>
    /// Resolves the run action from runningKey and writes the result to runKey. Unlike the movement
    /// lookups, it accepts only three names: "LeftShift", "RightShift" and "Tab". Letters and
    /// arrows are not recognized here, so a stored "Q" leaves runKey unchanged.
    /// </summary>
    public void GetRunningKeybind()
    {
        // Selects the target in the same way as the movement lookups.
        if (isBfScene != true)
        {
            //Run Key
            if (player.playerDataMan.playerData.runningKey == "LeftShift")
            {
                // Example: runningKey "LeftShift" sets player.runKey to KeyCode.LeftShift. The
                // match is exact, so "leftshift" or "Shift" does not match.
                player.runKey = KeyCode.LeftShift;
            }
            else if (player.playerDataMan.playerData.runningKey == "RightShift")
            {
                // Example: "RightShift" fails the first test and matches here on the second.
                player.runKey = KeyCode.RightShift;
            }
            else if (player.playerDataMan.playerData.runningKey == "Tab")
            {
                // Any name other than these three leaves player.runKey with its previous value.
                player.runKey = KeyCode.Tab;
            }
        }
        else
        {
            //Run Key
            if (playerBf.playerDataMan.playerData.runningKey == "LeftShift")
            {
                // On the playerBf path, the same three-name list is used; player is not read here.
                playerBf.runKey = KeyCode.LeftShift;
            }
            else if (playerBf.playerDataMan.playerData.runningKey == "RightShift")
            {
                // Example: with isBfScene true and runningKey "RightShift", playerBf.runKey
                // becomes KeyCode.RightShift.
                playerBf.runKey = KeyCode.RightShift;
            }
            else if (playerBf.playerDataMan.playerData.runningKey == "Tab")
            {
                // The last branch. An unmatched runningKey leaves playerBf.runKey unchanged, and
                // the method has no other effect.
                playerBf.runKey = KeyCode.Tab;
            }
        }
    }
}
