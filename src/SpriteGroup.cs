/*
 * Splits a SpriteSheet into three lookup rows and serves them to tiles by type and index. Each
 * entry pairs a sprite with the sprite at the same index in the next sheet row: rows 0 and 1 feed
 * type 0, rows 2 and 3 feed type 1, and rows 4 and 5 feed type 2.
 */
using UnityEngine;

public class SpriteGroup : MonoBehaviour
{
    MySprite[] roadSprites;
    MySprite[] groundSprites;
    MySprite[] buildingSprites;
    public SpriteSheet CurrentSheet;
    private int HighestType = 2;
    // Start is called before the first frame update
    void Start()
    {
        roadSprites = CreateSpriteRowFomSheet(0, 1);
        groundSprites = CreateSpriteRowFomSheet(2, 3);
        buildingSprites = CreateSpriteRowFomSheet(4, 5);
    }
    int Max(int int1, int int2)
    {
        if(int1 >= int2)
        {
            return int1;
        }
        return int2;
    }

    /// <summary>
    /// Returns null unless the sheet has a row at the larger index, e.g. a five-row sheet gives
    /// null for rows 4 and 5; the count comes from row1, so row2 needs at least as many sprites.
    /// </summary>
    MySprite[] CreateSpriteRowFomSheet(int row1, int row2)
    {
        if (CurrentSheet.spriteSheet.Length > Max(row1,row2))
        {
            MySprite[] sprites = new MySprite[CurrentSheet.spriteSheet[row1].sprite.Length];
            for (int i = 0; i < CurrentSheet.spriteSheet[row1].sprite.Length; i++)
            {
                sprites[i] = new MySprite();
                sprites[i].SpriteImage = CurrentSheet.spriteSheet[row1].sprite[i];
                sprites[i].SpriteAlternateImage = CurrentSheet.spriteSheet[row2].sprite[i];
                sprites[i].SpriteID = i;
            }
            return sprites;
        }
        return null;
    }

    /// <summary>
    /// Returns null for a type outside 0..HighestType or an index past that row's last entry;
    /// TestRoad writes indices up to 10, so the type-0 row needs at least 11 sprites.
    /// </summary>
    public MySprite getSprite(int type, int data)
    {
        if (type >= 0 && type <= HighestType)
        {
            int datanumber = -1;
            MySprite[] workingsprites = null;
            switch (type)
            {
                case 0:
                    datanumber = roadSprites.Length - 1;
                    workingsprites = roadSprites;
                    break;
                case 1:
                    datanumber=groundSprites.Length - 1;
                    workingsprites = groundSprites;
                    break;
                case 2:
                    datanumber=buildingSprites.Length - 1;
                    workingsprites = buildingSprites;
                    break;
            }
            if (data >= 0 && data <= datanumber)
            {
                return workingsprites[data];
            }
            return null;
        }
        return null;
    }
}
