/*
 * Keeps a 2D ground position inside a rectangle. Collision clamps each axis to the box corners and
 * reports which axes were clamped. When nothing was clamped, it records this box's index as the
 * parent's current box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Sprite;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.Object;
namespace ClosedTunnel.System3D.Collision2D
{
	/// <summary>
	/// Result of Collision: the clamped position plus per-axis flags; collision is set when either
	/// axis was clamped.
	/// </summary>
	public struct CollisionStates {
		public bool collision;
		public bool collisionX;
		public bool collisionY;
		public Vector2 position;
	}
	
	public class GroundedAABB : AABB2D
	{
		public GroundedAABB(float minX, float minZ, float maxX, float maxZ) : base(minX, minZ, maxX, maxZ) {}
		
		public CollisionStates Collision(Vector2 position) {
			var result = default(CollisionStates);
			result.collision = false;
			result.position.X = position.X;
			result.position.Y = position.Y;
			
			// Example: corners (0,0) and (10,5) with position (12,3) set collisionX and give
			// position (10,3), leaving Y untouched. Points on an edge count as inside.
			if (minCorner.X > position.X) {
				result.collision = true;
				result.collisionX = true;
				result.position.X = minCorner.X;
			}
			else if (maxCorner.X < position.X) {
				result.collision = true;
				result.collisionX = true;
				result.position.X = maxCorner.X;
			}
			
			if (minCorner.Y > position.Y) {
				result.collision = true;
				result.collisionY = true;
				result.position.Y = minCorner.Y;
			}
			else if (maxCorner.Y < position.Y) {
				result.collision = true;
				result.collisionY = true;
				result.position.Y = maxCorner.Y;
			}
			
			if (!result.collision) {
				parent.aabbIndex = index;
			}
			
			return result;
		}
	}
}
