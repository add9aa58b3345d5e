// Plays the host's part: the loader starts the mod, then the game loads a round and spawns scrap.
using System;
using System.Linq;
using System.Reflection;

namespace NoSeveredScrap.Example
{
    /// <summary>
    /// Runs the plugin's Awake, then feeds the patched game a round and a late scrap spawn,
    /// printing each level's scrap names.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Every entry gets rarity 30 and is marked as scrap, and names are kept exactly as given,
        /// so odd spacing and case reach the plugin unchanged.
        /// </summary>
        private static SelectableLevel Level(string planet, params string[] names)
        {
            return new SelectableLevel
            {
                PlanetName = planet,
                spawnableScrap = names.Select(n => new SpawnableItemWithRarity(
                    new Item { itemName = n, isScrap = true }, 30)).ToList()
            };
        }

        private static void Print(SelectableLevel level)
        {
            var names = string.Join(", ", level.spawnableScrap.Select(s => s.spawnableItem.itemName));
            Console.WriteLine($"  {level.PlanetName}: {names}");
        }

        private static void Main()
        {
            // Awake is private, so reflection calls it the way the loader would, before any game
            // method below runs.
            typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new Plugin(), null);

            var round = new StartOfRound();
            // Three cases: a level mixing severed and other scrap, one with only severed scrap,
            // and one with none.
            round.levels = new[]
            {
                Level("Mixed", " severed HAND", "Gold Bar", "SEVERED bone rib "),
                Level("Gory", "Severed Foot", "Severed Ear"),
                Level("Clean", "Bottle")
            };
            // These items are what a level can fall back on when all of its own scrap is severed.
            round.allItemsList.itemsList.AddRange(new[] { "Gold Bar", "Bottle", "Severed Heart" }
                .Select(n => new Item { itemName = n, isScrap = true }));
            // Start sets StartOfRound.Instance, and the patched Start rewrites the levels before
            // they are printed.
            round.Start();
            foreach (var level in round.levels) Print(level);

            // Index 1 points at Bottle in the level set next; with Severed Tongue gone, Bottle
            // sits at 0.
            var manager = new RoundManager { increasedScrapSpawnRateIndex = 1 };
            manager.currentLevel = Level("Late", "Severed Tongue", "Bottle");
            manager.SpawnScrapInLevel();
            Print(manager.currentLevel);
            Console.WriteLine($"  boosted index: {manager.increasedScrapSpawnRateIndex}");
        }
    }
}
