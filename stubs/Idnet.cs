// Stand-in for the id.net service (sign-in, leaderboard, achievements and player data), kept in
// memory. It answers at once; the host (the example or a test) acts as the person in its window:
// logs in with a nickname, or closes the window.
using System;
using System.Collections.Generic;

namespace Idnet
{
    public class User
    {
        public string Nickname;

        public static User Current;

        public static bool LoggedIn() { return Current != null; }
    }

    public static class I
    {
        /// <summary>The window on show: "login", "leaderboard", "achievements", or null.</summary>
        public static string window;

        /// <summary>Each player's stored values, posted scores and unlocked achievements.</summary>
        public static readonly Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
        public static readonly Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();
        public static readonly Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();

        public static bool IsShowingGui() { return window != null; }

        public static void ShowLogin() { window = "login"; }
        public static void ShowLeaderboard() { window = "leaderboard"; }
        public static void ShowAchievements() { window = "achievements"; }
        public static void Logout() { User.Current = null; }

        public static void PostScore(int score, Action<bool> done)
        {
            if (User.LoggedIn()) Of(scores, User.Current.Nickname).Add(score);
            done(User.LoggedIn());
        }

        public static void UnlockAchievement(string key, Action<bool> done)
        {
            if (User.LoggedIn()) Of(achievements, User.Current.Nickname).Add(key);
            done(User.LoggedIn());
        }

        /// <summary>The logged-in player's value for the key, or null when none is held.</summary>
        public static void Get(string key, Action<string> done)
        {
            string value = null;
            if (User.LoggedIn()) Of(data, User.Current.Nickname).TryGetValue(key, out value);
            done(value);
        }

        public static void Set(string key, string value)
        {
            if (User.LoggedIn()) Of(data, User.Current.Nickname)[key] = value;
        }

        /// <summary>Host side: the person logs in through the open window, which closes.</summary>
        public static void LogIn(string nickname)
        {
            User.Current = new User { Nickname = nickname };
            window = null;
        }

        /// <summary>Host side: the person closes the window.</summary>
        public static void CloseWindow() { window = null; }

        /// <summary>Host side: no one logged in, no window, nothing stored.</summary>
        public static void Reset()
        {
            User.Current = null;
            window = null;
            data.Clear();
            scores.Clear();
            achievements.Clear();
        }

        static T Of<T>(Dictionary<string, T> table, string nickname) where T : new()
        {
            if (!table.TryGetValue(nickname, out T value)) table[nickname] = value = new T();
            return value;
        }
    }
}
