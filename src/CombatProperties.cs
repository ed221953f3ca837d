/*
 * Builds two per-zone lists for combat: ZoneDatabase holds one ZoneData entry per map asset found
 * under Resources, and AllZones holds hard-coded ZoneProperties listing tile sizes and mob
 * settings. Start only rebuilds ZoneDatabase when nothing was serialized into it, and it sets the
 * initialized flag in both cases. InitializeZoneProperties is not called from this component;
 * whatever calls it fills AllZones.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CombatProperties : MonoBehaviour
{
    public static CombatProperties _Instance;
    /// <summary>
    /// Becomes true once ZoneDatabase is ready, whether it was rebuilt or kept as serialized.
    /// </summary>
    public bool initialized;

    /// <summary>
    /// One entry per map prefab, in the order Resources.LoadAll returns them.
    /// </summary>
    public List<ZoneData> ZoneDatabase = new List<ZoneData>();

    /// <summary>
    /// Stays empty until InitializeZoneProperties runs.
    /// </summary>
    public List<ZoneProperties> AllZones = new List<ZoneProperties>();

    public void Awake()
    {
       
    }
    void Start()
    {
        // A database already saved on the component is kept as is, so map assets added later do
        // not get entries unless InitializeZoneDatabase is called.
        if (ZoneDatabase.Count == 0)
        {
            InitializeZoneDatabase();            
        }
        else
        {
            initialized = true;
        }
    }

    public void InitializeZoneDatabase()
    {
        BaseMap[] maps = Resources.LoadAll<BaseMap>("GameObjects/Maps");
        // With no maps found, the existing list is left untouched rather than cleared.
        if (maps.Length > 0)
        {
            ZoneDatabase.Clear();
            // For example, three BaseMap assets give three ZoneData entries, each holding a single
            // default MapData.
            for (int zone = 0; zone < maps.Length; zone++)
            {
                ZoneData tempZone = new ZoneData();
                tempZone.mapTiles = new List<MapData>();
                tempZone.mapTiles.Add(new MapData());
                ZoneDatabase.Add(tempZone);
            }
        }
        // Set even when no maps were loaded, so initialized does not mean the list is non-empty.
        initialized = true;
    }

    /// <summary>
    /// Appends eight zones without clearing AllZones first, so each call adds eight more entries.
    /// </summary>
    public void InitializeZoneProperties()
    {        
        // Each of the eight zones uses the same layout: one Small tile followed by three Medium
        // tiles, and two mobs built with identical arguments.
        List<BaseMap.MapSize> mapTiles1 = new List<BaseMap.MapSize>();
        mapTiles1.Add(BaseMap.MapSize.Small);
        mapTiles1.Add(BaseMap.MapSize.Medium);
        mapTiles1.Add(BaseMap.MapSize.Medium);
        mapTiles1.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs1 = new List<MobProperties>();
        mobs1.Add(new MobProperties(0, 100, 10));
        mobs1.Add(new MobProperties(0, 100, 10));
        // The lists are handed over by reference, so each zone owns its own freshly built lists.
        AllZones.Add(new ZoneProperties(mapTiles1, mobs1));
        
        List<BaseMap.MapSize> mapTiles2 = new List<BaseMap.MapSize>();
        mapTiles2.Add(BaseMap.MapSize.Small);
        mapTiles2.Add(BaseMap.MapSize.Medium);
        mapTiles2.Add(BaseMap.MapSize.Medium);
        mapTiles2.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs2 = new List<MobProperties>();
        mobs2.Add(new MobProperties(0, 100, 10));
        mobs2.Add(new MobProperties(0, 100, 10));
        AllZones.Add(new ZoneProperties(mapTiles2, mobs2));
        
        List<BaseMap.MapSize> mapTiles3 = new List<BaseMap.MapSize>();
        mapTiles3.Add(BaseMap.MapSize.Small);
        mapTiles3.Add(BaseMap.MapSize.Medium);
        mapTiles3.Add(BaseMap.MapSize.Medium);
        mapTiles3.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs3 = new List<MobProperties>();
        mobs3.Add(new MobProperties(0, 100, 10));
        mobs3.Add(new MobProperties(0, 100, 10));
        AllZones.Add(new ZoneProperties(mapTiles3, mobs3));
        
        List<BaseMap.MapSize> mapTiles4 = new List<BaseMap.MapSize>();
        mapTiles4.Add(BaseMap.MapSize.Small);
        mapTiles4.Add(BaseMap.MapSize.Medium);
        mapTiles4.Add(BaseMap.MapSize.Medium);
        mapTiles4.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs4 = new List<MobProperties>();
        mobs4.Add(new MobProperties(0, 100, 10));
        mobs4.Add(new MobProperties(0, 100, 10));
        AllZones.Add(new ZoneProperties(mapTiles4, mobs4));
        
        List<BaseMap.MapSize> mapTiles5 = new List<BaseMap.MapSize>();
        mapTiles5.Add(BaseMap.MapSize.Small);
        mapTiles5.Add(BaseMap.MapSize.Medium);
        mapTiles5.Add(BaseMap.MapSize.Medium);
        mapTiles5.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs5 = new List<MobProperties>();
        mobs5.Add(new MobProperties(0, 100, 10));
        mobs5.Add(new MobProperties(0, 100, 10));
        AllZones.Add(new ZoneProperties(mapTiles5, mobs5));
        
        List<BaseMap.MapSize> mapTiles6 = new List<BaseMap.MapSize>();
        mapTiles6.Add(BaseMap.MapSize.Small);
        mapTiles6.Add(BaseMap.MapSize.Medium);
        mapTiles6.Add(BaseMap.MapSize.Medium);
        mapTiles6.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs6 = new List<MobProperties>();
        mobs6.Add(new MobProperties(0, 100, 10));
        mobs6.Add(new MobProperties(0, 100, 10));        
        AllZones.Add(new ZoneProperties(mapTiles6, mobs6));
        
        List<BaseMap.MapSize> mapTiles7 = new List<BaseMap.MapSize>();
        mapTiles7.Add(BaseMap.MapSize.Small);
        mapTiles7.Add(BaseMap.MapSize.Medium);
        mapTiles7.Add(BaseMap.MapSize.Medium);
        mapTiles7.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs7 = new List<MobProperties>();
        mobs7.Add(new MobProperties(0, 100, 10));
        mobs7.Add(new MobProperties(0, 100, 10));        
        AllZones.Add(new ZoneProperties(mapTiles7, mobs7));
        
        List<BaseMap.MapSize> mapTiles8 = new List<BaseMap.MapSize>();
        mapTiles8.Add(BaseMap.MapSize.Small);
        mapTiles8.Add(BaseMap.MapSize.Medium);
        mapTiles8.Add(BaseMap.MapSize.Medium);
        mapTiles8.Add(BaseMap.MapSize.Medium);
        List<MobProperties> mobs8 = new List<MobProperties>();
        mobs8.Add(new MobProperties(0, 100, 10));
        mobs8.Add(new MobProperties(0, 100, 10));        
        AllZones.Add(new ZoneProperties(mapTiles8, mobs8));
    }
}

[System.Serializable]
public class ZoneData
{
   public List<MapData> mapTiles = new List<MapData>();
    /// <summary>
    /// Gives each new zone an empty tile list; callers add the MapData entries.
    /// </summary>
    public ZoneData()
    {
        mapTiles = new List<MapData>();
    }
}

[System.Serializable]
public class ZoneProperties
{
   public List<BaseMap.MapSize> mapTiles = new List<BaseMap.MapSize>();
   public List<MobProperties> mobProperties = new List<MobProperties>(); 

   /// <summary>
   /// The parameterless form yields one Medium tile and one default mob, so a zone created this way
   /// is never empty.
   /// </summary>
   public ZoneProperties()
   {
       mapTiles.Add(BaseMap.MapSize.Medium);
       mobProperties.Add(new MobProperties());
   }

   /// <summary>
   /// Stores the given lists themselves, not copies, so later changes to them show up in this zone.
   /// </summary>
   public ZoneProperties(List<BaseMap.MapSize> tiles, List<MobProperties> mobs)
   {
       mapTiles = tiles;
       mobProperties = mobs;
   }
}
