/*
 * Stores every finished run in one PlayerPrefs list and ranks that list on each read.
 * AddNewTimeStat rewrites the whole list. GetStatistics and GetPlayerStats call Ranked, which
 * filters by distance and builds either each runner's best time or medal rows, so positions are
 * recomputed on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entities.Stats;
using Assets.Scripts.Libraries;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// The local leaderboard: finished times per distance, kept in PlayerPrefs "TimeStats" as Stats
    /// JSON. Medal entries are derived from the times: per distance, the three best runners' best
    /// times win gold, silver and bronze (3, 2 and 1 points).
    /// </summary>
    public static class StatisticsService
    {
        private const string PrefsKey = "TimeStats";

        public static void AddNewTimeStat(TimeStats stat)
        {
            List<TimeStats> times = ReadTimes();
            times.Add(stat);
            var j = new JSONClass();
            // Each entry is written at its index, and ReadTimes reads entries back by index until
            // one is missing.
            for (int i = 0; i < times.Count; i++)
            {
                times[i].Serialize(j, i);
            }
            PlayerPrefs.SetString(PrefsKey, j.ToString());
            PlayerPrefs.Save();
        }

        public static IEnumerable<T> GetStatistics<T>(double distance, int skip, int count)
        {
            return Ranked<T>(distance).Skip(skip).Take(count);
        }

        /// <summary>
        /// The entry of the logged-in user, or null when there is none.
        /// </summary>
        public static T GetPlayerStats<T>(double distance)
        {
            // T must be a Stats type, or the cast throws.
            return Ranked<T>(distance).FirstOrDefault(s => ((Stats)(object)s).Name == LoginService.Login.Username);
        }

        private static List<T> Ranked<T>(double distance)
        {
            // The distance comparison is exact, so only stored values equal to the argument match.
            List<TimeStats> times = ReadTimes().Where(t => t.Distance == distance).ToList();
            // This gives one row per runner, their fastest time, fastest first. For example, A
            // with 300 and 280 and B with 290 gives A 280 at position 1 and B 290 at position 2.
            List<TimeStats> best = times.GroupBy(t => t.Name).Select(g => g.OrderBy(t => t.Time).First())
                .OrderBy(t => t.Time).ToList();
            for (int i = 0; i < best.Count; i++)
            {
                best[i].Position = i + 1;
            }
            if (typeof(T) == typeof(TimeStats))
            {
                return best.Cast<T>().ToList();
            }
            var medals = new List<MedalStats>();
            // Every runner at this distance gets a row, with zero medals below third place; the
            // country code comes from the runner's first stored entry.
            foreach (IGrouping<string, TimeStats> runner in times.GroupBy(t => t.Name))
            {
                var medal = new MedalStats(runner.Key, runner.First().CountryCode, distance, 0, 0, 0, 0);
                int place = best.FindIndex(t => t.Name == runner.Key);
                if (place == 0) medal.Gold = 1;
                if (place == 1) medal.Silver = 1;
                if (place == 2) medal.Bronze = 1;
                medal.Points = medal.Gold * 3 + medal.Silver * 2 + medal.Bronze;
                medals.Add(medal);
            }
            // Medal places are unique, so only the zero-point runners can tie, and they keep
            // best-time order; the fourth and fifth fastest stay in that order.
            medals = medals.OrderByDescending(m => m.Points).ThenBy(m => best.FindIndex(t => t.Name == m.Name)).ToList();
            for (int i = 0; i < medals.Count; i++)
            {
                medals[i].Position = i + 1;
            }
            return medals.Cast<T>().ToList();
        }

        private static List<TimeStats> ReadTimes()
        {
            var times = new List<TimeStats>();
            if (!PlayerPrefs.HasKey(PrefsKey))
            {
                return times;
            }
            JSONNode j = JSON.Parse(PlayerPrefs.GetString(PrefsKey));
            for (int i = 0; j["data"][i] != null; i++)
            {
                var stat = new TimeStats();
                stat.Deserialize(j, i);
                times.Add(stat);
            }
            return times;
        }
    }
}
