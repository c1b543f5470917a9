/*
 * Builds a level grid from parsed map data. Tilesets are loaded first so that each cell's gid
 * resolves to a sprite and properties; then every layer spawns prefabs, marks walls and records
 * spawn points. Interactive objects are tracked in objects and resourceNames, indexed [column,
 * row], at world position (column, -row). GetState saves the tracked objects except stairs and the
 * merchant, and RestoreState spawns them again; LoadLevel with newGame false skips the doors,
 * enemies and inventory layers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Indexed by level number; each text asset is parsed by MapData.Parse.
    /// </summary>
    public List<TextAsset> levelFiles;
    /// <summary>
    /// World-space spawn points, set from tiles whose resource property names them; y is already
    /// negated.
    /// </summary>
    public Vector2 spawnPointIn;
    public Vector2 spawnPointOut;
    [HideInInspector]
    public bool[,] walls;
    /// <summary>
    /// Tracked objects by [column, row]; a merchant fills two adjacent cells with the same
    /// transform.
    /// </summary>
    private Transform[,] objects;
    [HideInInspector]
    public string[,] resourceNames;

    private Vector2 size;
    [HideInInspector]
    public int width;
    [HideInInspector]
    public int height;

    /// <summary>
    /// A tileset's gid range and its tiles in sprite order; startIndex is its first gid, and
    /// endIndex is the last gid before the next tileset starts.
    /// </summary>
    private class Tileset
    {
        public int startIndex { get; set; }
        public int endIndex { get; set; }
        public List<Tile> tiles { get; set; }

        public class Tile
        {
            public Sprite sprite { get; set; }
            public Dictionary<string, string> properties { get; set; }
        }
    }

    public void LoadLevel(int levelToLoad, bool newGame)
    {
        // The grids are sized before the layers load because LoadLayers writes into them.
        MapData mapData = MapData.Parse(levelFiles[levelToLoad].text);
        width = mapData.width;
        height = mapData.height;
        size = new Vector2(mapData.width, mapData.height);
        walls = new bool[mapData.width, mapData.height];
        objects = new Transform[mapData.width, mapData.height];
        resourceNames = new string[mapData.width, mapData.height];

        // Tilesets must be built first, since LoadLayers resolves every gid through them.
        List<Tileset> tilesets = LoadTilesets(mapData);
        LoadLayers(mapData, tilesets, newGame);
    }

    /// <summary>
    /// Each saved resource is spawned at its saved column and row with its saved sorting order, and
    /// doors saved as open are opened silently.
    /// </summary>
    public void RestoreState(MapState mapState)
    {
        foreach (var resource in mapState.Objects)
        {
            Transform transform = SpawnResource(
                resource.Name,
                new Vector2(resource.PositionX, resource.PositionY),
                resource.SortingOrder);

            if (resource.DoorOpened)
            {
                transform.GetComponent<Door>().Open(true);
            }
        }
    }

    public MapState GetState()
    {
        MapState state = new MapState();
        state.Objects = new List<MapState.Resource>();

        // Stairs and the merchant are skipped because their layers are rebuilt on every load. A
        // merchant would otherwise also be saved twice, once for each of its cells.
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                Transform t = objects[x, y];

                if (t != null &&
                    t.tag != "StairsUp" &&
                    t.tag != "StairsDown" &&
                    t.tag != "Merchant"
                    )
                {
                    var resource = new MapState.Resource();

                    resource.Name = resourceNames[x, y];
                    // World y is negative, so negating it gives back the row.
                    resource.PositionX = (int)t.position.x;
                    resource.PositionY = (int)-t.position.y;
                    resource.SortingOrder = t.GetComponent<SpriteRenderer>().sortingOrder;

                    if (t.tag == "Door" && t.GetComponent<Door>().IsOpen)
                    {
                        resource.DoorOpened = true;
                    }
                    state.Objects.Add(resource);
                }
            }
        }

        return state;
    }

    public bool IsPassable(Vector2 position)
    {
        // Cells outside the grid count as impassable, so the walls array is never indexed out of
        // range here.
        if (position.x < 0 || position.y < 0 || position.x >= size.x || position.y >= size.y)
            return false;

        if (walls[(int)position.x, (int)position.y])
            return false;

        return true;
    }

    public Transform GetObject(Vector2 position)
    {
        // There is no bounds check, so the position must lie inside the grid.
        return objects[(int)position.x, (int)position.y];
    }

    public void RemoveObject(Vector2 position)
    {
        // Only clears the grid entry; it does not destroy the object.
        objects[(int)position.x, (int)position.y] = null;
    }

    private List<Tileset> LoadTilesets(MapData mapData)
    {
        List<Tileset> tileSets = new List<Tileset>();


        foreach (var mapTileset in mapData.tilesets)
        {
            // Level-dependent tilesets get the level set's suffix in place of the extension, so
            // walls.png becomes walls plus that suffix. Other tilesets just drop .png to form the
            // Resources path.
            string tileSetFilename = mapTileset.image.source.Replace(".png", GetSpriteSetName(mapTileset.name));

            Tileset tileset = new Tileset();
            tileset.startIndex = mapTileset.firstGid;
            tileset.tiles = new List<Tileset.Tile>();

            Sprite[] sprites = Resources.LoadAll<Sprite>(tileSetFilename);

            for (int i = 0; i < sprites.Length; i++)
            {
                var tile = new Tileset.Tile();
                tile.sprite = sprites[i];
                tile.properties = new Dictionary<string, string>();

                // Per-tile properties are matched by id to the sprite's position in the loaded
                // sheet.
                var data = mapTileset.tiles.FirstOrDefault(x => x.id == i);
                if (data != null)
                {
                    foreach (var property in data.properties)
                    {
                        tile.properties.Add(property.name, property.value);
                    }
                }
                tileset.tiles.Add(tile);
            }
            tileSets.Add(tileset);
        }

        // Each range ends just before the next tileset's first gid: first gids 1 and 65 give 1-64
        // and 65 up to int.MaxValue. This relies on tilesets being listed in ascending first-gid
        // order and on there being at least one.
        for (int i = 0; i < tileSets.Count - 1; i++)
        {
            tileSets[i].endIndex = tileSets[i + 1].startIndex - 1;
        }
        tileSets[tileSets.Count - 1].endIndex = int.MaxValue;

        return tileSets;
    }

    private string GetSpriteSetName(string tilesetName)
    {
        List<string> namesMap = new List<string>
        {
            "walls",
            "floor",
            "shadows",
            "stairs",
            "doors"
        };

        // Only these five tilesets vary by level set; the rest use the same sheet for every level.
        return namesMap.Contains(tilesetName) ? GameController.GetLevelsSetIndex() : string.Empty;
    }

    private void LoadLayers(MapData mapData, List<Tileset> tilesets, bool newGame)
    {
        // Layers loaded on every call, both for a new game and for a restore.
        List<string> notTileLayers = new List<string>
        {
            "walls",
            "floor",
            "shadows",
            "elements",
            "stairs",
            "enterPoint",
            "merchant"
        };

        // Layers loaded only for a new game; on a restore, their objects come from RestoreState
        // instead.
        List<string> notTileLayersAtOneGame = new List<string>
        {
            "doors",
            "enemies",
            "inventory"
        };

        int sortingOrder = 0;
        foreach (var layer in mapData.layers)
        {
            for (int x = 0; x < layer.width; x++)
            {
                for (int y = 0; y < layer.height; y++)
                {
                    // Layer data is row-major: cell (3, 2) in a layer 10 wide is entry 3 + 2 × 10
                    // = 23.
                    int gid = layer.data[x + y * layer.width].gid;

                    // Gid 0 marks an empty cell.
                    if (gid == 0)
                        continue;

                    // && binds tighter than ||, so this reads: a layer loaded on every call, or a
                    // new game together with a layer loaded once per game.
                    if (notTileLayers.Contains(layer.name) || newGame && notTileLayersAtOneGame.Contains(layer.name))
                    {
                        var tile = GetTile(gid, tilesets);
                        if (tile.properties.ContainsKey("resource"))
                        {
                            switch (tile.properties["resource"])
                            {
                                case "spawn_point_in":
                                    // Spawn points store world coordinates, so the row is negated
                                    // here.
                                    spawnPointIn = new Vector3(x, -y);
                                    break;

                                case "spawn_point_out":
                                    spawnPointOut = new Vector3(x, -y);
                                    break;

                                default:
                                    {
                                        // Any other resource value names a prefab under
                                        // Map/Prefabs.
                                        SpawnResource(tile.properties["resource"], new Vector2(x, y), sortingOrder);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Only plain tiles on the walls layer block movement; resource tiles
                            // on that layer do not.
                            if (layer.name == "walls")
                            {
                                walls[x, y] = true;
                            }
                            SpawnResource("tile", new Vector2(x, y), sortingOrder, tile.sprite);
                        }
                    }
                }
            }
            // Later layers get higher sorting orders and draw above earlier ones.
            sortingOrder++;
        }
    }

    private Transform SpawnResource(string name, Vector2 positionOnMap, int sortingOrder, Sprite sprite = null)
    {
        // The prefab is looked up by resource name; a missing prefab logs an error and returns
        // null.
        Transform prefab = Resources.Load<Transform>("Map/Prefabs/" + name);
        if (prefab != null)
        {
            Transform spawnedTransform = Instantiate(prefab, new Vector3(positionOnMap.x, -positionOnMap.y), Quaternion.identity);
            spawnedTransform.parent = transform;

            // Doors always get order 10, and every other object uses its layer's order.
            int SortingOrder = GetSortingOrder(spawnedTransform.tag, sortingOrder);

            // GetComponentsInChildren includes the prefab's own renderer, so every renderer in it
            // gets the order.
            foreach (var childSr in spawnedTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                childSr.sortingOrder = SortingOrder;
            }

            var sr = spawnedTransform.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                spawnedTransform.GetComponent<SpriteRenderer>().sortingOrder = SortingOrder;
            }
            if (sprite != null)
            {
                // Plain tiles share one prefab and get their sprite from the tileset here.
                spawnedTransform.GetComponent<SpriteRenderer>().sprite = sprite;
            }

            // Only these tags are tracked for lookup and saving; plain tiles and other objects are
            // not stored in the grid.
            if (spawnedTransform.tag == "Door" ||
                spawnedTransform.tag == "Enemy" ||
                spawnedTransform.tag == "Inventory" ||
                spawnedTransform.tag == "Key" ||
                spawnedTransform.tag == "StairsUp" ||
                spawnedTransform.tag == "StairsDown")
            {
                objects[(int)positionOnMap.x, (int)positionOnMap.y] = spawnedTransform;
                resourceNames[(int)positionOnMap.x, (int)positionOnMap.y] = name;
            }

            if (spawnedTransform.tag == "Merchant")
            {
                objects[(int)positionOnMap.x, (int)positionOnMap.y] = spawnedTransform;
                // A merchant spans two cells, so both its cell and the one to its right point to
                // it.
                objects[(int)positionOnMap.x + 1, (int)positionOnMap.y] = spawnedTransform;
                resourceNames[(int)positionOnMap.x, (int)positionOnMap.y] = name;
                resourceNames[(int)positionOnMap.x + 1, (int)positionOnMap.y] = name;
            }

            return spawnedTransform;
        }

        Debug.LogError("Resource doesn't exist: " + name);
        return null;
    }

    private int GetSortingOrder(string tagName, int defaultSortingOrder)
    {
        if (tagName == "Door")
        {
            return 10; 
        }
        return defaultSortingOrder;
    }

    private Tileset.Tile GetTile(int gid, List<Tileset> tilesets)
    {
        foreach (var tileset in tilesets)
        {
            if (gid >= tileset.startIndex && gid <= tileset.endIndex)
            {
                // Gid 70 in a tileset starting at 65 gives tile 5.
                return tileset.tiles[gid - tileset.startIndex];
            }
        }
        return null;
    }
}
