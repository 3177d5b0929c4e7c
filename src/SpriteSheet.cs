using UnityEngine;

/// <summary>
/// Sprites arranged in rows and columns, editable in the inspector as an asset.
/// </summary>
[CreateAssetMenu(fileName = "new spriteSheet", menuName = "spriteSheet")]
public class SpriteSheet : ScriptableObject
{
    //This struct holds an array of sprites that we can then turn into a grid, like a spreadsheet
    [System.Serializable]
    public struct SpriteRow
    {
        //This is an array that stores all values in a single row
        [SerializeField]
        public Sprite[] sprite;
    }

    //Next, create the grid using the struct defined above.
    public SpriteRow[] spriteSheet;
}
