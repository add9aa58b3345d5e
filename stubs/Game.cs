// Stand-in for the game's types that Plugin.cs uses: plain fields; the game's own spawning is not
// rebuilt.
using System.Collections.Generic;

public class Item
{
    public string itemName;
    public bool isScrap;
}

public class AllItemsList
{
    public List<Item> itemsList = new List<Item>();
}

public class SpawnableItemWithRarity
{
    public Item spawnableItem;
    public int rarity;

    public SpawnableItemWithRarity(Item item, int rarity)
    {
        spawnableItem = item;
        this.rarity = rarity;
    }
}

public class SelectableLevel
{
    public string PlanetName;
    public List<SpawnableItemWithRarity> spawnableScrap = new List<SpawnableItemWithRarity>();
}

public class StartOfRound
{
    public static StartOfRound Instance;
    public SelectableLevel[] levels;
    public AllItemsList allItemsList = new AllItemsList();

    public void Start()
    {
        Instance = this;
    }
}

public class RoundManager
{
    public SelectableLevel currentLevel;
    public int increasedScrapSpawnRateIndex;

    /// <summary>
    /// Empty body: any change callers see after this call comes from patches applied to it.
    /// </summary>
    public void SpawnScrapInLevel()
    {
    }
}
