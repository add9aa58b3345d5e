/*
 * Uses Harmony patches to remove scrap entries whose item name is in a fixed set from each level's
 * spawnable scrap list. When StartOfRound starts, every level is filtered; before
 * SpawnScrapInLevel, the current level is filtered again and the boosted-scrap index is remapped.
 * Filtering swaps in a new list, or every other scrap item at rarity 10 when nothing is left.
 */
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;

namespace NoSeveredScrap
{
    [BepInPlugin("NoSeveredScrap", "NoSeveredScrap", "1.0.1")]
    public class Plugin : BaseUnityPlugin
    {
        internal static ManualLogSource Log;

        /// <summary>
        /// Matching ignores case, and callers trim the name first, so "severed hand " is blocked.
        /// </summary>
        internal static readonly HashSet<string> Blocked =
            new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
            {
                "Severed Hand", "Severed Foot", "Severed Heart", "Severed Ear",
                "Severed Tongue", "Severed Thigh", "Severed Bone", "Severed Bone Rib"
            };

        private void Awake()
        {
            Log = Logger;
            new Harmony("NoSeveredScrap").PatchAll();
            Log.LogInfo("NoSeveredScrap carregado.");
        }

        internal static bool IsBlocked(SpawnableItemWithRarity s)
        {
            // Entries with a null entry or null item count as not blocked and are kept.
            return s?.spawnableItem != null
                && Blocked.Contains(s.spawnableItem.itemName.Trim());
        }

        // Remove os itens bloqueados do scrap do nivel; se nada sobrar, usa o scrap vanilla.
        internal static void Filter(SelectableLevel level)
        {
            // When nothing is blocked, the existing list object is left in place.
            if (level?.spawnableScrap == null || !level.spawnableScrap.Any(IsBlocked)) return;

            var keep = level.spawnableScrap.Where(s => !IsBlocked(s)).ToList();

            if (keep.Count == 0)
            {
                keep = FallbackScrap();
                if (keep.Count == 0) return;
            }

            // This count is taken from the old list before it is replaced, so the log reports
            // entries actually removed.
            var removed = level.spawnableScrap.Count(IsBlocked);
            level.spawnableScrap = keep;
            Log.LogInfo($"{level.PlanetName}: itens de corpo removidos ({removed}).");
        }

        private static List<SpawnableItemWithRarity> FallbackScrap()
        {
            var all = StartOfRound.Instance?.allItemsList?.itemsList;
            if (all == null) return new List<SpawnableItemWithRarity>();

            // Each fallback entry gets the same rarity of 10, so all of them are equally likely.
            return all.Where(i => i != null && i.isScrap && !Blocked.Contains(i.itemName.Trim()))
                      .Select(i => new SpawnableItemWithRarity(i, 10))
                      .ToList();
        }
    }

    /// <summary>Ao carregar niveis (host e clientes), remove os membros proibidos.</summary>
    [HarmonyPatch(typeof(StartOfRound), "Start")]
    internal static class StartOfRoundPatch
    {
        private static void Postfix(StartOfRound __instance)
        {
            if (__instance.levels == null) return;
            foreach (var level in __instance.levels)
                Plugin.Filter(level);
        }
    }

    [HarmonyPatch(typeof(RoundManager), nameof(RoundManager.SpawnScrapInLevel))]
    internal static class SpawnScrapPatch
    {
        private static void Prefix(RoundManager __instance)
        {
            var level = __instance.currentLevel;
            if (level?.spawnableScrap == null || !level.spawnableScrap.Any(Plugin.IsBlocked))
                return;

            // An index outside the list yields null, which later resets the index to -1.
            var idx = __instance.increasedScrapSpawnRateIndex;
            var prev = (idx >= 0 && idx < level.spawnableScrap.Count)
                       ? level.spawnableScrap[idx] : null;

            Plugin.Filter(level);

            // For example, if the index was 3 and entries 0 and 1 were blocked, the same entry is
            // now at 1. If that entry was itself removed or the fallback list was used, IndexOf
            // gives -1.
            __instance.increasedScrapSpawnRateIndex =
                prev == null ? -1 : level.spawnableScrap.IndexOf(prev);
        }
    }
}
