// Stands in for the GameJolt API (namespace GameJolt.API): the API singleton, trophies and scores.
// There is no network: nobody is signed in, so trophy requests and user scores fail; guest scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameJolt.API
{
    public class GameJoltAPI : Core.MonoSingleton<GameJoltAPI>
    {
        public bool HasSignedInUser { get { return false; } }
    }

    public enum TryUnlockResult { Unlocked, AlreadyUnlocked, Failure }

    public static class Trophies
    {
        public static void TryUnlock(int id, Action<TryUnlockResult> callback = null)
        {
            EngineLoop.Print("[gamejolt] trophy " + id + " not unlocked: no signed-in user");
            if (callback != null) callback(TryUnlockResult.Failure);
        }

        public static void Remove(int id, Action<bool> callback = null)
        {
            EngineLoop.Print("[gamejolt] trophy " + id + " not removed: no signed-in user");
            if (callback != null) callback(false);
        }
    }

    public static class Scores
    {
        public class GuestScore
        {
            public int Value;
            public string Text, GuestName, ExtraData;
        }

        static readonly Dictionary<int, List<GuestScore>> guestTables = new Dictionary<int, List<GuestScore>>();

        // For EngineLoop.Reset: forget every guest score.
        internal static void Reset() { guestTables.Clear(); }

        // The guest scores added to a table during this run, oldest first.
        public static IReadOnlyList<GuestScore> GuestScores(int table)
        {
            List<GuestScore> list;
            return guestTables.TryGetValue(table, out list) ? list : new List<GuestScore>();
        }

        public static void Add(int value, string text, int table = 0, string extraData = "", Action<bool> callback = null)
        {
            EngineLoop.Print("[gamejolt] score " + value + " \"" + text + "\" not added to table " + table + ": no signed-in user");
            if (callback != null) callback(false);
        }

        public static void Add(int value, string text, string guestName, int table = 0, string extraData = "", Action<bool> callback = null)
        {
            List<GuestScore> list;
            if (!guestTables.TryGetValue(table, out list)) guestTables[table] = list = new List<GuestScore>();
            list.Add(new GuestScore { Value = value, Text = text, GuestName = guestName, ExtraData = extraData });
            EngineLoop.Print("[gamejolt] guest score " + value + " \"" + text + "\" by " + guestName + " added to table " + table);
            if (callback != null) callback(true);
        }
    }
}
