/*
 * Sets up a map piece in Unity. It turns on the background, edge markers and wall for the chosen
 * size, scales the background from the main camera's view, and places the map beside another map
 * along x. Start reloads and resizes the background when one is assigned. GetQuadrantCenters must
 * run before SpawnMobs or SpawnObjects, because both only place things around the grid of points
 * it stores in quadrantCenters. The player and camera position properties read the edge markers
 * that SetMapSize made active, together with the current screen width in world units. Spawned
 * scenery goes under spawnedObjectsParent, while mobs get no parent and are registered with the
 * combat manager.
 */
using System;
using System.Collections.Generic;
using Peldarix;
using UnityEngine;
using UnityEngine.Rendering;

public class BaseMap : BaseDeco {
    #region Public

    /// <summary>
    /// Chooses which entry of mapBackgrounds, mapEdges and mapWalls SetMapSize turns on; each enum
    /// value is used as the array index.
    /// </summary>
    public MapSize mapSize;

    public SpriteRenderer mapBackground;
    /// <summary>
    /// Active edge holder set by SetMapSize; the position properties read child 0 as the start
    /// marker and child 1 as the end marker.
    /// </summary>
    public Transform mapEdge;
    /// <summary>
    /// These three arrays are indexed by MapSize, so each needs an entry at index 2 for Large;
    /// SetMapSize turns every entry off before turning one back on from each.
    /// </summary>
    public Transform[] mapBackgrounds;
    public Transform[] mapEdges;
    public Transform[] mapWalls;

    public Transform mapObjects;

    /// <summary>
    /// Links set by ConnectToMap, where each call fills in only one side of a pair.
    /// </summary>
    public BaseMap lastConnectedMap;
    public BaseMap nextConnectedMap;
    /// <summary>
    /// Half-span along x that ConnectToMap uses to space two maps; it is also drawn as a gizmo
    /// line.
    /// </summary>
    public float connectDistance;
    public float playerStartDistance;
    #endregion

    #region Private
    [SerializeField]
    private MapData _mapData;
    #endregion

    /// <summary>
    /// When nothing is assigned, each read returns a new MapData that is not stored, so changes
    /// made to it through this getter are lost.
    /// </summary>
    public MapData mapData
    {
        get
        {
            if (_mapData != null)
                return _mapData;
            else
                return new MapData();
        }
        set
        {
            _mapData = value;
        }
    }

    #region Shared with CombatMap



    [Range(1, 10)]
    public int xQuadrants = 4;
    [Range(1, 10)]
    public int yQuadrants = 4;
    [Range(0, 10f)]
    public float spawnRadius = 4;

    /// <summary>
    /// Filled by GetQuadrantCenters row by row, with xQuadrants points per row; both spawn methods
    /// skip their work while it is empty.
    /// </summary>
    [HideInInspector]
    public List<Vector3> quadrantCenters = new List<Vector3>();

    public Transform spawnableObjectsParent;
    public Transform spawnedObjectsParent;

    /// <summary>
    /// Per-entry chance as a fraction, one entry per child of spawnableObjectsParent; 0.25 passes
    /// for rolls 0 to 24 out of 0 to 99, so 25%.
    /// </summary>
    [HideInInspector]
    public float[] spawnableChances = new float[0];

    [HideInInspector]
    public bool[] spawnableRandomlyFlip = new bool[0];

    /// <summary>
    /// With either flag set, SpawnObjects keeps that entry to the first row (top) and/or the last
    /// row (bottom) of quadrantCenters.
    /// </summary>
    public bool[] spawnableOnTopOnly = new bool[0];
    public bool[] spawnableOnBottomOnly = new bool[0];

    //For testing and seeing
    public bool showGizmos;
    /// <summary>
    /// Editor switch: once it is set with the object selected, the next gizmo draw clears it and
    /// calls ConnectToMap once with dir 1.
    /// </summary>
    public bool connectToMapTest;
    public BaseMap textMapToConnectTo;

    private void OnDrawGizmosSelected()
    {
        if ( !showGizmos )
            return;

        Gizmos.color = Color.black;

        if ( quadrantCenters.Count > 0 )
        {
            for ( int i = 0; i < quadrantCenters.Count; i++ )
            {
                Gizmos.DrawWireSphere( quadrantCenters[i], spawnRadius );
            }
        }

        Gizmos.color = Color.magenta;

        Vector3 startPoint = transform.position - Vector3.right * connectDistance;
        Vector3 endPoint = transform.position + Vector3.right * connectDistance;

        Gizmos.DrawLine( startPoint, endPoint );
        // End ticks are 4 units tall for connectDistance and 3 units (2 up, 1 down) for
        // playerStartDistance, so the two lines can be told apart.
        Gizmos.DrawLine( startPoint + Vector3.up * 2, startPoint - Vector3.up * 2 );
        Gizmos.DrawLine( endPoint + Vector3.up * 2, endPoint - Vector3.up * 2 );

        startPoint = transform.position - Vector3.right * playerStartDistance;
        endPoint = transform.position + Vector3.right * playerStartDistance;

        Gizmos.DrawLine( startPoint, endPoint );
        Gizmos.DrawLine( startPoint + Vector3.up * 2, startPoint - Vector3.up * 1 );
        Gizmos.DrawLine( endPoint + Vector3.up * 2, endPoint - Vector3.up * 1 );

        if ( connectToMapTest )
        {
            connectToMapTest = false;

            if ( textMapToConnectTo != null )
            {
                ConnectToMap( textMapToConnectTo, 1 );
            }
        }
    }

    public Vector3 playerStartPos0
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 0 ).transform.position;
            // The world x of the half-width pixel minus that of pixel 0 is half the screen width,
            // and offset is half of that. For a screen 20 units wide, offset is 5, so a start
            // marker at x -30 gives -35 here and -25 in playerStartPos1. pixelWidth / 2 is integer
            // division, so an odd width loses half a pixel.
            var endCurPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var curPos = Camera.main.ScreenToWorldPoint( Vector2.zero );
            var offset = ( endCurPos.x - curPos.x ) / 2;
            pos.x -= offset;
            pos.y = Camera.main.transform.position.y;
            return pos;
        }
    }

    public Vector3 playerStartPos1
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 0 ).transform.position;
            var endCurPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var curPos = Camera.main.ScreenToWorldPoint( Vector2.zero );
            var offset = ( endCurPos.x - curPos.x ) / 2;
            pos.x += offset;
            pos.y = Camera.main.transform.position.y;
            return pos;
        }
    }

    /// <summary>
    /// Same as the start positions, but measured from the end marker, child 1.
    /// </summary>
    public Vector3 playerEndPos0
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 1 ).transform.position;
            var endCurPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var curPos = Camera.main.ScreenToWorldPoint( Vector2.zero );
            var offset = ( endCurPos.x - curPos.x ) / 2;
            pos.x -= offset;
            pos.y = Camera.main.transform.position.y;
            return pos;
        }
    }

    public Vector3 playerEndPos1
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 1 ).transform.position;
            var endCurPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var curPos = Camera.main.ScreenToWorldPoint( Vector2.zero );
            var offset = ( endCurPos.x - curPos.x ) / 2;
            pos.x += offset;
            // This y comes from the combat manager's player, so
            // GameManager._Instance.combatManager and its playerSlime must be set; the other
            // properties take the camera's y.
            pos.y = GameManager._Instance.combatManager.playerSlime.transform.position.y;
            return pos;
        }
    }

    public Vector3 cameraStartPos
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 0 ).transform.position;
            var endCurPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var curPos = Camera.main.ScreenToWorldPoint( Vector2.zero );
            // The full half-screen width is added, so a camera centred here has its left screen
            // edge on the start marker: a marker at -30 with half width 10 gives x -20.
            var offset = ( endCurPos.x - curPos.x );
            pos.x += offset;
            pos.y = Camera.main.transform.position.y;
            return pos;
        }
    }

    public Vector3 cameraEndPos
    {
        get
        {
            Vector3 pos = mapEdge.GetChild( 1 ).transform.position;
            var midPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth / 2, 0 ) );
            var endPos = Camera.main.ScreenToWorldPoint( new Vector2( Camera.main.pixelWidth, 0 ) );
            // The span from the middle pixel to the right pixel is half the screen width;
            // subtracting it puts the camera's right edge on the end marker. A marker at 30 gives
            // 20 for a screen 20 units wide.
            var offset = ( endPos.x - midPos.x );

            pos.x -= offset;
            pos.y = Camera.main.transform.position.y;
            return pos;
        }
    }

    #endregion

    /// <summary>
    /// Overrides without calling base.Awake, so no base Awake logic runs through this call; Update
    /// below works the same way.
    /// </summary>
    public override void Awake() {
    }

    /// <summary>
    /// Reapplies the size each time the object is enabled, so only the chosen background, edges and
    /// wall are active.
    /// </summary>
    public void OnEnable() {
        SetMapSize( mapSize );
    }

    /// <summary>
    /// Nothing runs without an assigned mapBackground. In a play pen scene with no combat manager,
    /// spawned objects are hidden rather than destroyed.
    /// </summary>
    public override void Start() {
        if ( mapBackground != null ) {
            MapResizeBackground();

            if ( GameManager._Instance.combatManager != null ) {
            }
            else if ( GameManager._Instance.playPenManager != null ) {
                ClearObjects();
            }
        }
    }

    public override void Update() {
    }

    /// <summary>
    /// mapSize must be Small, Medium or Large, since any other value leaves tempWall null when it
    /// is turned on. mapBackground and mapEdge are replaced here, which is why MapResizeBackground
    /// calls this before it reads the sprite.
    /// </summary>
    public void SetMapSize( MapSize size ) {
        mapSize = size;

        Transform tempWall = null;
        foreach ( var background in mapBackgrounds ) {
            background.gameObject.SetActive( false );
        }
        foreach ( var obj in mapEdges ) {
            obj.gameObject.SetActive( false );
        }
        foreach ( var wall in mapWalls ) {
            wall.gameObject.SetActive( false );
        }

        switch ( mapSize ) {
            case MapSize.Small: {
                    mapBackground = mapBackgrounds[0].GetComponent<SpriteRenderer>();
                    mapEdge = mapEdges[0];
                    tempWall = mapWalls[0];
                    break;
                }
            case MapSize.Medium: {
                    mapBackground = mapBackgrounds[1].GetComponent<SpriteRenderer>();
                    mapEdge = mapEdges[1];
                    tempWall = mapWalls[1];
                    break;
                }
            case MapSize.Large: {
                    mapBackground = mapBackgrounds[2].GetComponent<SpriteRenderer>();
                    mapEdge = mapEdges[2];
                    tempWall = mapWalls[2];
                    break;
                }
        }

        mapBackground.gameObject.SetActive( true );
        mapEdge.gameObject.SetActive( true );
        tempWall.gameObject.SetActive( true );
    }

    public void ConnectToMap( BaseMap lastMap, int dir ) {
        // Only one link is set: dir 1 fills lastMap.nextConnectedMap, dir -1 fills this map's
        // lastConnectedMap, and the other side stays as it was.
        if ( dir > 0 ) {
            lastMap.nextConnectedMap = this;
        }
        else if ( dir < 0 ) {
            lastConnectedMap = lastMap;
        }

        var lastPos = lastMap.transform.position;
        var lastConDis = lastMap.connectDistance;
        var newPos = lastPos;
        // Places this map beside lastMap with an extra gap of 1.08 on that side. For example,
        // lastMap at x 0 with both connect distances at 10 gives x 21.08 for dir 1 and x -21.08
        // for dir -1. With dir 0 no link is set and the map sits on lastMap.
        newPos.x += ( lastConDis + connectDistance + 1.08f ) * dir;
        transform.position = newPos;
    }


    public void MapRandomize() {
        int count = mapObjects.childCount;
        // Exactly one random child is activated and the others are deactivated. With no children,
        // nothing happens.
        var rand = UnityEngine.Random.Range(0, count);
        for ( int i = 0; i < count; i++ ) {
            if ( i == rand ) {
                mapObjects.GetChild( i ).gameObject.SetActive( true );
            }
            else {
                mapObjects.GetChild( i ).gameObject.SetActive( false );
            }
        }
    }

    public void MapReloadBackground() {
        // Takes the texture at index decoData.decoID among all textures in
        // Resources/Sprites/Backgrounds, then loads a sprite of that name and gives it to every
        // size's background; decoID must be below the texture count.
        Texture2D[] textures = Resources.LoadAll<Texture2D>( "Sprites/Backgrounds/" );
        foreach ( var background in mapBackgrounds ) {
            background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "Sprites/Backgrounds/" + textures[decoData.decoID].name );
        }
    }

    /// <summary>
    /// Scales the background so its sprite spans twice the camera's view on each axis, because the
    /// scale divides by the sprite's half extents. With orthographicSize 5 at 1920x1080 the view is
    /// 17.78 by 10, so a sprite with extents 8.89 by 5 gets scale 2 by 2 and covers 35.56 by 20.
    /// </summary>
    public void MapResizeBackground() {
        MapReloadBackground();
        SetMapSize( mapSize );

        float SRx = mapBackground.sprite.bounds.extents.x;
        float SRy = mapBackground.sprite.bounds.extents.y;

        float verticalSize = Camera.main.orthographicSize * 2.0f;
        // Width follows from the pixel aspect ratio: 10 / 1080 * 1920 = 17.78.
        float horizontalSize = verticalSize / Camera.main.pixelHeight * Camera.main.pixelWidth;

        Vector3 sharedTransform = new Vector3( horizontalSize / SRx, verticalSize / SRy, 1.0f );

        mapBackground.transform.localScale = sharedTransform;
    }

    /// <summary>
    /// Lays an xQuadrants by yQuadrants grid of evenly spaced points inside the background, ordered
    /// from the lowest row upward and left to right within each row.
    /// </summary>
    public void GetQuadrantCenters() {
        quadrantCenters.Clear();

        Vector3 centerPointVec3 = this.transform.TransformPoint( mapBackground.sprite.bounds.center ); //Get center, where 0 x, y, z ends up based on pic pivot
        // Renderer bounds are already in world units, so halfSize and totalSize both end up as
        // world size times localScale and hold the same values.
        Vector2 halfSize = mapBackground.bounds.extents * 2f; //Get size and stuff, but needs to scale properly, dunno why it needs * 2.
        Vector2 totalSize = mapBackground.bounds.size;

        halfSize.x *= mapBackground.transform.localScale.x; //Center based stuff, gets applied from center based pic to scale sprite.
        halfSize.y *= mapBackground.transform.localScale.y; //Center based stuff, gets applied from center based pic to scale sprite.

        var myWidth = totalSize.x / mapBackground.transform.localScale.x; //Full sprite stuff, also needs to be scaled as well.
        var myHeight = totalSize.y / mapBackground.transform.localScale.y; //Full sprite stuff, also needs to be scaled as well.

        totalSize.x *= mapBackground.transform.localScale.x; //Full sprite stuff, also needs to be scaled as well.
        totalSize.y *= mapBackground.transform.localScale.y; //Full sprite stuff, also needs to be scaled as well.

        // The start corner is the centre minus that size on both axes, so with y pointing up it
        // lies below and to the left of the centre.
        Vector3 upperLeftVec3 = new Vector3( centerPointVec3.x - halfSize.x, centerPointVec3.y - halfSize.y, centerPointVec3.z ); //Using extents half
        Vector3 upperLeftVec3Short = new Vector3( upperLeftVec3.x, centerPointVec3.y - totalSize.y, centerPointVec3.z ); //Using bounds full

        // The step is twice the size divided by the count plus one, and points sit at steps 1 to
        // count from the corner, which centres the grid. A total of 10 with 4 columns gives a step
        // of 4 and offsets -6, -2, 2 and 6 from the centre.
        Vector3 quadrantRight = ( ( totalSize.x ) * 2 ) / ( xQuadrants + 1 ) * Vector3.right;
        Vector3 quadrantDown = ( ( totalSize.y ) * 2 ) / ( yQuadrants + 1 ) * Vector3.up;

        for ( int i = 0; i < yQuadrants; i++ ) {
            // The row moves before any points are added, so the corner itself is never used as a
            // point.
            upperLeftVec3.y += quadrantDown.y;

            //Sets the row to +1x
            for ( int j = 0; j < xQuadrants; j++ ) {
                //+Xx each from left to right
                quadrantCenters.Add( upperLeftVec3 + ( quadrantRight + ( quadrantRight * j ) ) );
            }
        }
    }

    /// <summary>
    /// Only deactivates; SpawnObjects is the method that destroys these children.
    /// </summary>
    public void ClearObjects() {
        if ( spawnedObjectsParent != null && spawnedObjectsParent.childCount > 0 ) {
            for ( int i = 0; i < spawnedObjectsParent.childCount; i++ ) {
                spawnedObjectsParent.GetChild( i ).gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Passes over every quadrant repeatedly for each mob entry, so one quadrant can get several
    /// mobs. spawnChance is read on a 0 to 100 scale, unlike spawnableChances.
    /// </summary>
    public void SpawnMobs() {
        if ( mapData.mobs.Count > 0 ) {
            for ( int i = 0; i < mapData.mobs.Count; i++ ) {
                var id = mapData.mobs[i].mobID;
                var spawnChance = mapData.mobs[i].spawnChance;
                var spawnCount = mapData.mobs[i].spawnCount;

                int couldSpawn = 0;
                int attempts = 0;
                // Attempt cap: spawnCount 3 gives 300, so with 16 quadrants and no successful
                // rolls the loop stops on attempt 301, during the nineteenth pass.
                int fullDeck = spawnCount * 100;

                bool gaveUp = false;
                // The quadrant check keeps this loop from running forever when GetQuadrantCenters
                // has not run.
                while ( !gaveUp && quadrantCenters.Count > 0 ) {
                    //Loop all quadrants.
                    for ( int j = 0; j < quadrantCenters.Count; j++ ) {
                        // spawnChance is read as a percent. With roll from 0-99, a spawnChance of
                        // 50 passes half the time.
                        int roll = UnityEngine.Random.Range( 0, 100 );
                        attempts++;
                        //50 < 100%
                        if ( roll < spawnChance ) {
                            // Picks a random point within spawnRadius of the quadrant centre, and
                            // z is then zeroed.
                            Vector3 randPos = quadrantCenters[j] + ( (Vector3)UnityEngine.Random.insideUnitCircle * spawnRadius );
                            randPos.z = 0;
                            SpawnMob( randPos, id );
                            couldSpawn++;
                        }
                        //gave up after x attempts, Couldn't spawn so many mobs guess we give up, else it'll overlap with other mobs.
                        if ( attempts > fullDeck ) {
                            gaveUp = true;
                        }

                        // The loop stops once spawnCount mobs have spawned.
                        if ( couldSpawn >= spawnCount ) {
                            gaveUp = true;
                        }

                        if ( gaveUp ) {
                            Debug.Log( "Gaveup trying to spawn mobs:" + gameObject.name );
                            break;
                        }
                    }

                    if ( gaveUp ) {
                        break;
                    }
                }
            }
        }
        else {
            Debug.Log( "No Mobs in mapData" );
        }
    }

    /// <summary>
    /// Needs combatManager to be set and id to fall within the Enemies array, but the guard only
    /// checks that the array is not empty. The mob is left without a parent and added to
    /// combatManager.enemies.
    /// </summary>
    private void SpawnMob( Vector3 pos, int id ) {
        if ( GameManager._Instance.database != null && GameManager._Instance.database.Enemies.Length > 0 ) {
            var newObj = Instantiate( GameManager._Instance.database.Enemies[id], null );
            newObj.transform.SetParent( null );
            newObj.transform.position = pos;
            GameManager._Instance.combatManager.enemies.Add( newObj.transform.GetComponent<UniMob_Base>() );
        }
    }

    public void SpawnObjects() {
        if ( spawnedObjectsParent == null || spawnableObjectsParent == null ) {
            return;
        }

        if ( spawnedObjectsParent.childCount > 0 ) {
            // DestroyImmediate removes the child at once, so index 0 is a new child on each pass;
            // Destroy is deferred to the end of the frame, so the count would not fall inside this
            // loop.
            while ( spawnedObjectsParent.childCount > 0 ) {
                DestroyImmediate( spawnedObjectsParent.GetChild( 0 ).gameObject );
            }
        }

        if ( quadrantCenters.Count > 0 && spawnableChances.Length > 0 ) {
            // With 4 by 4 quadrants, topMax is 4 and bottomMax is 12. Indexes 0 to 3 are the first
            // row GetQuadrantCenters adds (its lowest y), 12 to 15 are the last row, and 4 to 11
            // are the middle.
            int topMax = xQuadrants;
            int bottomMax = xQuadrants * yQuadrants - xQuadrants;

            //Loop every object type to spawn.
            for ( int i = 0; i < spawnableObjectsParent.childCount; i++ ) {
                int spawnableObjectIndex = i;

                //Loop all quadrants.
                for ( int j = 0; j < quadrantCenters.Count; j++ ) {
                    int roll = UnityEngine.Random.Range( 0, 100 );
                    //50 < 100%
                    if ( roll < spawnableChances[spawnableObjectIndex] * 100 ) {
                        if ( spawnableObjectsParent.childCount > 0 ) {
                            bool preventSpawn = false;

                            // Top-only keeps only the first row, bottom-only keeps only the last
                            // row, and both flags keep both rows; with neither flag every quadrant
                            // may spawn.
                            if ( spawnableOnTopOnly[spawnableObjectIndex] || spawnableOnBottomOnly[spawnableObjectIndex] ) {
                                if ( j >= topMax && j < bottomMax ) {
                                    preventSpawn = true;
                                }

                                if ( j >= bottomMax && !spawnableOnBottomOnly[spawnableObjectIndex] ) {
                                    preventSpawn = true;
                                }

                                if ( j < topMax && !spawnableOnTopOnly[spawnableObjectIndex] ) {
                                    preventSpawn = true;
                                }
                            }

                            if ( !preventSpawn ) {
                                var newObject = Instantiate( spawnableObjectsParent.GetChild( spawnableObjectIndex ).gameObject, spawnedObjectsParent );
                                // The index and quadrant are joined with no separator, so child 1
                                // at quadrant 12 is named Obj 112.
                                newObject.name = "Obj " + spawnableObjectIndex.ToString() + j.ToString();
                                newObject.transform.SetParent( spawnedObjectsParent );
                                newObject.transform.position = quadrantCenters[j] + ( (Vector3)UnityEngine.Random.insideUnitCircle * spawnRadius );
                                // Range(0, 100) > 50 passes for 51 to 99, which is 49 values out
                                // of 100.
                                bool flip = spawnableRandomlyFlip[spawnableObjectIndex] && UnityEngine.Random.Range( 0, 100 ) > 50; //Don't even bother if don't want too walk 50% chance, else just pass
                                var xScale = flip ? -1 : 1;
                                // Scale is set outright to plus or minus one on x, replacing the
                                // scale of the copied object.
                                newObject.transform.localScale = new Vector3( xScale, 1, 1 );
                                if ( newObject.transform.GetComponent<SortingGroup>() == null ) {
                                    var sortGroup = newObject.AddComponent<SortingGroup>();
                                    sortGroup.sortingLayerID = this.mapBackground.sortingLayerID;
                                }
                                // Lower objects draw in front: y 2.5 gives order -2500 and y -1
                                // gives 1000. Sorting groups added above take the background's
                                // sorting layer.
                                newObject.transform.GetComponent<SortingGroup>().sortingOrder = (int)( newObject.transform.position.y * -1000 );
                                newObject.SetActive( true );
                            }
                        }
                    }
                }
            }
        }
    }

    public enum MapSize {
        Small = 0,
        Medium = 1,
        Large = 2,
    }
}
