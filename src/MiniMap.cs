/*
 * Draws a UI mini-map of a Map as a grid of tile prefabs under this transform. Start creates the
 * cell arrays and works out the centring offsets. It then places fixed cells (walls, stairs,
 * doors, the merchant) into tiles, places changing cells (keys, items, enemies from the map's
 * saved state) into objects, and adds the player marker last. UpdateMiniMap redraws only the
 * changing part: it reloads the state, destroys what objects holds, and places keys, items,
 * enemies and the player again. Cell (i, j) sits at tileWidth × i − _xOffset across and
 * −tileHeight × j + _yOffset up, so row 0 is at the top.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    public Map map;
    public Transform player;

    public GameObject miniMapTilePrefab;

    public Sprite gateSprite;
    public Sprite doorsSprite;
    public Sprite playerSprite;
    public Sprite merchantSprite;


    /// <summary>
    /// Fixed cells, indexed by map cell and kept across refreshes.
    /// </summary>
    private GameObject[,] tiles;
    /// <summary>
    /// Cells that UpdateMiniMap destroys and rebuilds.
    /// </summary>
    private GameObject[,] objects;

    /// <summary>
    /// A single player marker, reused on every refresh.
    /// </summary>
    private GameObject minimapPlayer;

    private Sprite[] inventorySprites;
    private Sprite[] enemySprites;

    /// <summary>
    /// Half the grid's width; subtracting it centres the grid. For example, tile width 10 and map
    /// width 11 give 55, so column 0 lands at −55 and column 10 at 45.
    /// </summary>
    private float _xOffset;
    private float _yOffset;

    private MapState mapState;

    public void Start()
    {
        // The arrays must exist before any loader indexes them, and the offsets must be set before
        // anything is placed.
        CreateEmptyTilesAndObjectsTable();
        UpdateOffsets();
        // The key, item and enemy loaders below read this state.
        UpdateMapState();
        LoadWalls();
        LoadEntryPoints();
        LoadDoors();
        LoadMerchant();
        LoadKeysMapState();
        LoadItemsMapState();
        LoadEnemiesMapState();
        LoadPlayer();
    }

    private void UpdateMapState()
    {
        mapState = map.GetState();
    }

    private void UpdateOffsets()
    {
        _xOffset = miniMapTilePrefab.GetComponent<RectTransform>().sizeDelta.x * map.width / 2;
        _yOffset = miniMapTilePrefab.GetComponent<RectTransform>().sizeDelta.y * map.height / 2;
    }

    private void CreateEmptyTilesAndObjectsTable()
    {
        // The arrays are sized from the map once; later calls keep the existing arrays.
        if(tiles == null)
        {
            tiles = new GameObject[map.width, map.height];
        }
        if(objects == null)
        {
            objects = new GameObject[map.width, map.height];
        }
    }

    public void UpdateMiniMap()
    {
        UpdateMapState();
        ClearAllObjects();
        LoadKeysMapState();
        LoadItemsMapState();
        LoadEnemiesMapState();
        LoadPlayer();
    }

    private void LoadWalls()
    {
        for (int i = 0; i < map.width; i++)
        {
            for (int j = 0; j < map.height; j++)
            {
                // Wall tiles keep the prefab's own sprite and colour; only their position and
                // scale are set.
                if (map.walls[i,j])
                {
                    // Reuses a tile already placed in this cell instead of creating a second one.
                    GameObject tile = tiles[i, j] ?? Instantiate(this.miniMapTilePrefab);
                    tile.transform.SetParent(this.transform);
                    RectTransform rectTransform = tile.GetComponent<RectTransform>();
                    rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * i - _xOffset, -rectTransform.sizeDelta.y * j + _yOffset);
                    // Scale is reset after SetParent, because parenting with the world position
                    // kept can leave a non-unit local scale.
                    tile.transform.localScale = Vector3.one;
                    tiles[i, j] = tile;
                }
            }
        }
    }

    private void LoadMerchant()
    {
        // Only one object tagged Merchant is drawn, and nothing is drawn if none exists.
        GameObject merchant = GameObject.FindGameObjectWithTag("Merchant");
        if (merchant != null)
        {
            GameObject tile = Instantiate(miniMapTilePrefab);
            tile.transform.SetParent(this.transform);
            RectTransform rectTransform = tile.GetComponent<RectTransform>();
            tile.GetComponent<Image>().sprite = merchantSprite;
            tile.GetComponent<Image>().color = Color.white;
            // Uses the world position the same way as the player: truncated x gives the column and
            // −(int)y the row. The marker is then shifted half a tile right and, with the x-scale
            // of 2 below, made twice as wide.
            rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * (int)merchant.transform.position.x - _xOffset + rectTransform.sizeDelta.x/2, -rectTransform.sizeDelta.y * -(int)merchant.transform.position.y + _yOffset );
            tile.transform.localScale = Vector3.one;
            tile.transform.localScale = new Vector3(2, 1, 1);
            tile.name = "miniMapMerchant";
        }
    }

    private void LoadEntryPoints()
    {
        for (int i = 0; i < map.width; i++)
        {
            for (int j = 0; j < map.height; j++)
            {
                if (map.resourceNames[i, j] != null)
                {
                    // Both stair directions share the gate sprite.
                    if (map.resourceNames[i, j] =="stairs_up" || map.resourceNames[i,j] == "stairs_down")
                    {
                        GameObject tile = tiles[i, j] ?? Instantiate(this.miniMapTilePrefab);
                        tile.transform.SetParent(this.transform);
                        RectTransform rectTransform = tile.GetComponent<RectTransform>();
                        tile.GetComponent<Image>().sprite = gateSprite;
                        rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * i - _xOffset, -rectTransform.sizeDelta.y * j + _yOffset);
                        tile.transform.localScale = Vector3.one;
                        tile.name = "miniMapGate";
                        tiles[i, j] = tile;
                    }
                }
            }
        }
    }

    private void LoadDoors()
    {
        for (int i = 0; i < map.width; i++)
        {
            for (int j = 0; j < map.height; j++)
            {
                // Any resource name starting with "door" counts as a door.
                if (map.resourceNames[i, j] != null && map.resourceNames[i, j].StartsWith("door"))
                {
                    GameObject tile = tiles[i, j] ?? Instantiate(this.miniMapTilePrefab);
                    tile.transform.SetParent(this.transform);
                    RectTransform rectTransform = tile.GetComponent<RectTransform>();
                    tile.GetComponent<Image>().sprite = doorsSprite;
                    rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * i - _xOffset, -rectTransform.sizeDelta.y * j + _yOffset);
                    tile.transform.localScale = Vector3.one;
                    tile.name = "miniMapDoors";
                    tiles[i, j] = tile;
                }
            }
        }
    }

    private void LoadPlayer()
    {
        // Looked up by the Player tag on every call, replacing whatever was assigned in the
        // inspector.
        player = GameObject.FindWithTag("Player").transform;
            GameObject tile = minimapPlayer ?? Instantiate(miniMapTilePrefab);
            tile.transform.SetParent(this.transform);
            RectTransform rectTransform = tile.GetComponent<RectTransform>();
            tile.GetComponent<Image>().sprite = playerSprite;
            tile.GetComponent<Image>().color = Color.white;
            // Worked example with a 10×10 tile and map height 11 (_yOffset 55): a player at (3.7,
            // −2.2) truncates to 3 and −2, so row 2. The marker goes to (30 − _xOffset, −20 + 55 =
            // 35), the same spot as cell (3, 2).
            rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * (int)player.position.x - _xOffset, -rectTransform.sizeDelta.y * -(int)player.position.y + _yOffset);
            tile.transform.localScale = Vector3.one;
            tile.name = "miniMapPlayer";
            minimapPlayer = tile;
    }

    private void LoadKeysMapState()
    {
        if(inventorySprites == null)
        {
            LoadInventorySprites();
        }

        // Only positions listed in the current map state are drawn; cells missing from it get no
        // marker.
        foreach (MapState.Resource resource in mapState.Objects)
        {
            var x = resource.PositionX;
            var y = resource.PositionY;

            // The kind comes from map.resourceNames at that position. The sprite is the one in
            // Resources "inventory" whose name equals that resource name, or null if none matches.
            if (map.resourceNames[x, y] != null && map.resourceNames[x, y].StartsWith("key"))
            {
                GameObject tile = tiles[x, y] ?? Instantiate(this.miniMapTilePrefab);
                tile.transform.SetParent(this.transform);
                RectTransform rectTransform = tile.GetComponent<RectTransform>();
                tile.GetComponent<Image>().sprite = inventorySprites.FirstOrDefault(inv => inv.name == map.resourceNames[x, y]);
                tile.GetComponent<Image>().color = Color.white;
                rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * x - _xOffset, -rectTransform.sizeDelta.y * y + _yOffset);
                tile.transform.localScale = Vector3.one;
                tile.name = map.resourceNames[x, y];
                // Stored in objects so the next UpdateMiniMap destroys it.
                objects[x, y] = tile;
            }
        }

    }

    private void LoadItemsMapState()
    {
        if(inventorySprites == null)
        {
            LoadInventorySprites();
        }

        foreach (MapState.Resource resource in mapState.Objects)
        {
            var x = resource.PositionX;
            var y = resource.PositionY;
            // Same as for keys, but for names starting with "inv".
            if (map.resourceNames[x, y] != null && map.resourceNames[x, y].StartsWith("inv"))
            {
                GameObject tile = tiles[x, y] ?? Instantiate(this.miniMapTilePrefab);
                tile.transform.SetParent(this.transform);
                RectTransform rectTransform = tile.GetComponent<RectTransform>();
                tile.GetComponent<Image>().sprite = inventorySprites.FirstOrDefault(inv => inv.name == map.resourceNames[x, y]);
                tile.GetComponent<Image>().color = Color.white;
                rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * x - _xOffset, -rectTransform.sizeDelta.y * y + _yOffset);
                tile.transform.localScale = Vector3.one;
                tile.name = map.resourceNames[x, y];
                objects[x, y] = tile;
            }
        }

    }

    private void LoadEnemiesMapState()
    {
        if (enemySprites == null)
        {
            LoadEnemySprites();
        }

        foreach (MapState.Resource resource in mapState.Objects)
        {
            var x = resource.PositionX;
            var y = resource.PositionY;
            // Enemies are picked by the state resource's own Name, but the sprite and the tile
            // name still come from map.resourceNames at its position.
            if (resource != null && resource.Name.StartsWith("enemy"))
            {
                GameObject tile = tiles[x, y] ?? Instantiate(this.miniMapTilePrefab);
                tile.transform.SetParent(this.transform);
                RectTransform rectTransform = tile.GetComponent<RectTransform>();
                tile.GetComponent<Image>().sprite = enemySprites.FirstOrDefault(enemy => enemy.name == map.resourceNames[x, y]);
                tile.GetComponent<Image>().color = Color.white;
                rectTransform.anchoredPosition = new Vector2(rectTransform.sizeDelta.x * x - _xOffset, -rectTransform.sizeDelta.y * y + _yOffset);
                tile.transform.localScale = Vector3.one;
                tile.name = map.resourceNames[x, y];
                objects[x, y] = tile;
            }
        }

    }

    private void ClearAllObjects()
    {
        for (int i = 0; i < map.width; i++)
        {
            for (int j = 0; j < map.height; j++)
            {
                if (objects[i,j] != null)
                {
                    // Unity removes destroyed markers at the end of the frame, before the reloaded
                    // ones are seen.
                    Destroy(objects[i, j]);
                }
            }
        }
    }

    void LoadEnemySprites()
    {
        // Loaded once, on first need, from the Resources folder "enemies".
        enemySprites = Resources.LoadAll<Sprite>("enemies");
    }

    private void LoadInventorySprites()
    {
        inventorySprites = Resources.LoadAll<Sprite>("inventory");
    }

}
