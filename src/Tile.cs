/*
 * One map cell that turns its type and index into a sprite through the shared SpriteGroup, using
 * the alternate sprite while the mouse is over it. Update compares against cached previous values
 * so the lookup runs only on change. A click, when the global object allows it, writes the placing
 * type and asks the parent Map to recompute road indices.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public int TileType;
    public int TileData;
    private Sprite currentSprite;
    public SpriteGroup spriteGroup;
    public bool IsHoverd = false;
    private SpriteRenderer MyspriteRenderer;
    public Map ParentMap;
    private int PreviousType;
    private int PreviousData;
    private bool PreviousHover;
    // Start is called before the first frame update
    void Start()
    {
        MyspriteRenderer = GetComponent<SpriteRenderer>();
        PreviousType = TileType;
        PreviousData = TileData;
        PreviousHover = false;
        setSprite();
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing with the cached copies lets SetType, SetTileData and hover changes from any
        // caller take effect on the next frame.
        if(PreviousType != TileType || PreviousData != TileData || PreviousHover != IsHoverd)
        {
            PreviousType = TileType;
            PreviousData = TileData;
            PreviousHover = IsHoverd;
            setSprite();
        }

        if (MyspriteRenderer.sprite != currentSprite)
        {
            MyspriteRenderer.sprite = currentSprite;
        }
    }

    void OnMouseEnter()
    {
        IsHoverd = true;
    }

    void OnMouseExit()
    {
        IsHoverd = false;
    }

    void setSprite()
    {
        // getSprite returns null for an out-of-range type or index, so TileType and TileData must
        // stay within the sprite group's rows.
        MySprite theSprite = spriteGroup.getSprite(TileType, TileData);
        if (IsHoverd)
        {
            currentSprite = theSprite.SpriteAlternateImage;
        }
        else
        {
            currentSprite = theSprite.SpriteImage;
        }
        // z follows y, and type 2 sits one unit lower in z than other tiles at the same height.
        if (TileType == 2)
        {
            this.transform.position = new Vector3(
                        transform.position.x,
                        transform.position.y,
                        -1 + this.transform.position.y
                    );
        }
        else
        {
            this.transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                transform.position.y
            );
        }
    }

    public void SetTileData(int newData)
    {
        TileData = newData;
    }

    public void SetType(int newType)
    {
        TileType = newType;
    }

    void OnMouseDown()
    {
        if (ParentMap.MyGlobalVariables.GameEnabled)
        {
            // Data is reset to 0 before TestRoad, which rewrites it only for type 0, so other
            // placed types keep index 0.
            SetTileData(0);
            SetType(ParentMap.MyGlobalVariables.PlacingType);
            ParentMap.TestRoad();
        }
    }
}
