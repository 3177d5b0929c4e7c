/*
 * Pairs a sprite with its hover alternate and its index in its row.
 */
using UnityEngine;

public class MySprite
{
    public int SpriteID;
    public Sprite SpriteImage;
    public Sprite SpriteAlternateImage;
}
