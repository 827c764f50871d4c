/*
 * Abstract floor-plane box holding an X range and a Z range, with the Vector2 Y fields storing Z,
 * plus an enabled switch, an index and over and out callback slots.
 */
using Microsoft.Xna.Framework;
using ClosedTunnel.System3D.Object;
namespace ClosedTunnel.System3D.Collision2D
{
  public abstract class AABB2D
  {
    public Camera camera;
    public Vector2 minCorner;
    public Vector2 maxCorner;
    public CollisionAABB parent;
    public bool enabled = true;
    public int index;
    public AABBOver aabbOverFunction;
    public AABBOut aabbOutFunction;
    public AABB2D(float minX, float minZ, float maxX, float maxZ)
    {
      minCorner = new Vector2(minX, minZ);
      maxCorner = new Vector2(maxX, maxZ);
    }
  }
}
