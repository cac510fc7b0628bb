/*
 * Groups a 2D hit's position, normal, distance, mask and hit flag in one value struct.
 */
using UnityEngine;

public struct NavMeshHit2D
{
    public Vector2 position;
    public Vector2 normal;
    public float distance;
    public int mask;
    public bool hit;
}
