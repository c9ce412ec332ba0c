// Stand-in for the unserved PeanutButter.RandomGenerators and PeanutButter.Utils packages: only the
// members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PeanutButter.RandomGenerators
{
    public static class RandomValueGen
    {
        private static readonly Random Random = new Random();
        private static readonly string[] CityNames = { "Northport", "Eastvale", "Riverton", "Lakeside", "Hillcrest", "Oakford", "Stonebridge", "Westmere" };

        public static string GetRandomCityName()
        {
            lock (Random) return CityNames[Random.Next(CityNames.Length)];
        }

        public static bool GetRandomBoolean()
        {
            lock (Random) return Random.Next(2) == 1;
        }

        /// <summary>A value between minValue and maxValue, rounded to two decimals.</summary>
        public static decimal GetRandomDecimal(decimal minValue, decimal maxValue)
        {
            lock (Random) return Math.Round(minValue + (maxValue - minValue) * (decimal)Random.NextDouble(), 2);
        }
    }
}

namespace PeanutButter.Utils
{
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();
    }
}
