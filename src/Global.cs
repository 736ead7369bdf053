/*
 * Plain serializable data holders for an interface item and a level, whose constructors each load
 * a matching asset from Resources, using the given name as part of the path.
 */
using UnityEngine;
using System;


[Serializable]
public class InterfaceItem
{
    public string interfaceItemName;
    public int interfaceItemID;

    /// <summary>
    /// Excluded from serialization, so after deserializing it stays null; only the constructor
    /// fills it.
    /// </summary>
    [NonSerialized]
    public Texture2D interfaceItemIcon;


    public InterfaceItem(string itemName, int itemID)
    {
        this.interfaceItemName = itemName;
        this.interfaceItemID = itemID;

        // Looks up "Interface Icons/<itemName>", so the name must match an icon asset; a missing
        // asset yields null.
        this.interfaceItemIcon = Resources.Load<Texture2D>("Interface Icons/" + itemName);
    }
}


[Serializable]
public class Level 
{
    public string levelName;
    public int levelID;
    public string levelDesc;
    public string levelHint;
    public int levelCollectHumans;
    public GameObject levelMaps;
    public float levelFuel;
    public float levelWindX;
    public float levelWindY;
    public int levelTimeBonusCountDown;

    public Level(string name, int id, string desc, string hint, int collectHumans, float fuel, float windX, float windY, int timeBonusCountDown)
    {
        this.levelName = name;
        this.levelID = id;
        this.levelDesc = desc;
        this.levelHint = hint;
        this.levelCollectHumans = collectHumans;
        // The level name doubles as the prefab path, so a level named "Moon" loads "Level
        // Maps/Moon".
        this.levelMaps = Resources.Load<GameObject>("Level Maps/" + name);
        this.levelFuel = fuel;
        this.levelWindX = windX;
        this.levelWindY = windY;
        this.levelTimeBonusCountDown = timeBonusCountDown;
    }

    /// <summary>
    /// This shorter form leaves the hint null and the wind and time bonus at zero.
    /// </summary>
    public Level(string name, int id, string desc, int collectHumans, float fuel)
    {
        this.levelName = name;
        this.levelID = id;
        this.levelDesc = desc;
        this.levelCollectHumans = collectHumans;
        this.levelMaps = Resources.Load<GameObject>("Level Maps/" + name);
        this.levelFuel = fuel;
    }
}
