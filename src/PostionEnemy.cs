/*
 * Serializable rectangle given by its minimum and maximum corner points.
 */
using UnityEngine;

[System.Serializable]
public class PostionEnemy
{
    public Vector2 minXAndY;
    public Vector2 maxXAndY;
}
