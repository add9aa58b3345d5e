/*
 * Checks the plugin's two Harmony patches by running the stub game's round start and scrap spawn,
 * then reading levels back as name-plus-rarity strings. A static constructor captures console
 * output and starts the plugin once, so every test sees the same patched methods and the same
 * StartOfRound.Instance, which each test that calls Start replaces.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using Xunit;

namespace NoSeveredScrap.Tests
{
    // One class: the tests share the patched game, so they run one at a time.
    public class PluginTests
    {
        private static readonly StringWriter Output = new StringWriter();

        static PluginTests()
        {
            // This must come before Awake, or the log line goes to the real console and
            // Awake_AppliesBothPatches cannot find it.
            Console.SetOut(Output);
            typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new Plugin(), null);
        }

        private static Item Scrap(string name)
        {
            return new Item { itemName = name, isScrap = true };
        }

        private static SelectableLevel Level(params string[] names)
        {
            var scrap = names.Select(n => new SpawnableItemWithRarity(Scrap(n), 50));
            return new SelectableLevel { spawnableScrap = scrap.ToList() };
        }

        private static string Names(SelectableLevel level)
        {
            // Rarity is appended to each name, so Gold at 50 reads Gold50 and a fallback entry
            // shows its own rarity.
            return string.Join(",", level.spawnableScrap.Select(s => s.spawnableItem.itemName + s.rarity));
        }

        private static int Spawn(SelectableLevel level, int boosted)
        {
            var manager = new RoundManager { currentLevel = level, increasedScrapSpawnRateIndex = boosted };
            manager.SpawnScrapInLevel();
            return manager.increasedScrapSpawnRateIndex;
        }

        [Fact]
        public void Awake_AppliesBothPatches()
        {
            Assert.Contains("NoSeveredScrap carregado.", Output.ToString());
            Assert.Equal(2, Harmony.GetAllPatchedMethods().Count());
        }

        [Fact]
        public void RoundStart_FiltersEveryLevel_AndFallsBackToUnblockedScrap()
        {
            var clean = Level("Gold");
            var list = clean.spawnableScrap;
            var round = new StartOfRound();
            round.levels = new[] { Level(" severed HAND ", "Gold"), Level("Severed Ear"), clean };
            // Shovel is not scrap, and Severed Heart is blocked despite its trailing space, which
            // leaves Bottle as the one fallback; the all-severed level gets it at rarity 10.
            var items = new[] { Scrap("Bottle"), new Item { itemName = "Shovel" }, Scrap("Severed Heart ") };
            round.allItemsList.itemsList.AddRange(items);
            round.Start();
            Assert.Equal("Gold50", Names(round.levels[0]));
            Assert.Equal("Bottle10", Names(round.levels[1]));
            // A level with nothing to remove keeps its very list object.
            Assert.Same(list, clean.spawnableScrap);
        }

        [Fact]
        public void RoundStart_WithNoFallback_LeavesTheListAsItWas()
        {
            var bare = Level("Severed Hand");
            var list = bare.spawnableScrap;
            // This round's item list is empty, so there is nothing to fall back on and the severed
            // entry stays.
            new StartOfRound { levels = new[] { bare } }.Start();
            Assert.Same(list, bare.spawnableScrap);
        }

        [Fact]
        public void Spawn_FiltersCurrentLevel_AndBoostFollowsItsItem()
        {
            var level = Level("Severed Ear", "Gold");
            // Gold is boosted at index 1; once Severed Ear is removed, it sits at 0.
            Assert.Equal(0, Spawn(level, 1));
            Assert.Equal("Gold50", Names(level));
        }

        [Fact]
        public void BoostedIndex_IsMinusOne_WhenItsEntryIsRemovedOrReplaced()
        {
            var round = new StartOfRound();
            round.allItemsList.itemsList.Add(Scrap("Gold"));
            // Start makes this round StartOfRound.Instance, the only link a RoundManager has to an
            // item list, so Gold can replace an all-severed level's scrap.
            round.Start();
            // The boosted Severed Hand at 1 is removed, and in the second level the entry at 0 is
            // swapped for Gold, so both lose the boost.
            Assert.Equal(-1, Spawn(Level("Gold", "Severed Hand"), 1));
            Assert.Equal(-1, Spawn(Level("Severed Hand"), 0));
        }
    }
}
