/*
 * Keeps the camera inside the walkable area of the XZ plane, with camera Z stored as the Y of each
 * 2D vector. Grounded boxes describe the floor and no-entry boxes describe blocked spots. Both
 * kinds receive the shared camera and an index equal to their add order, so camera must be set
 * before Init. Collision runs after the camera moves: it computes a corrected position from the
 * grounded boxes, lets the first no-entry box that is hit override it, and writes the result back
 * into the camera.
 */
using ClosedTunnel.Sprite.Control;
using ClosedTunnel.Sprite.Page;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.Object;
using System.Collections.Generic;

namespace ClosedTunnel.System3D.Collision2D
{
	public class CollisionAABB
	{
		private List<GroundedAABB> groundedAABB = new List<GroundedAABB>();
		public Camera camera;
		private List<NoEntryAABB> noentryAABB = new List<NoEntryAABB>();
		/// <summary>
		/// Index, in add order, of the grounded box whose correction is used.
		/// </summary>
		public int aabbIndex;
		
        public void AddGroundedAABB(GroundedAABB child)
        {
            child.camera = camera;
            child.parent = this;
            child.index = groundedAABB.Count;
            groundedAABB.Add(child);
        }
        
        public void AddNoEntryAABB(NoEntryAABB child)
        {
            child.camera = camera;
            child.parent = this;
            child.index = noentryAABB.Count;
            noentryAABB.Add(child);
        }
		
		public void Init()
		{
			
			AddGroundedAABB(new GroundedAABB(-4.7f,0.5f,4.7f,10f));
			
			AddGroundedAABB(new GroundedAABB(-2.9f,-49.5f,2.9f,-0.5f));
			AddGroundedAABB(new GroundedAABB(-4.7f,-60,4.7f,-50.5f));
			AddGroundedAABB(new GroundedAABB(-9.7f,-59.5f,-5.7f,-55.5f));
			
			
			AddGroundedAABB(new GroundedAABB(-5.1f,-27.1f,-3.9f,-26.4f));
			
			
			AddGroundedAABB(new GroundedAABB(-5.1f,-44.8f,-4.6f,-27.1f));
			AddGroundedAABB(new GroundedAABB(-5.1f,-45.5f,-3.9f ,-44.8f));
			
			
			AddNoEntryAABB(new NoEntryAABB(-7.7f,-59.4f,-5.9f,-55.6f));
			AddNoEntryAABB(new NoEntryAABB(-9.6f,-59.3f,-7.8f,-55.7f));
			
		}
		
		public void Collision()
		{
		    
		    CollisionStates state = new CollisionStates();
		    
		    CollisionStates res = AllGroundedCollision(new Microsoft.Xna.Framework.Vector2(camera.position.X, camera.position.Z));
		    // When both axes were corrected, sliding is tried first. The code keeps the corrected
		    // X with the original Z, then tries the original X with the corrected Z, and takes the
		    // full correction only if both still collide.
		    if(res.collisionX && res.collisionY)
		    {
                state.collision=true;
		        if(!AllGroundedCollision(new Microsoft.Xna.Framework.Vector2(res.position.X, camera.position.Z)).collision)
                {
                    state.position.X = res.position.X;
                    state.position.Y = camera.position.Z;
                }
                else if(!AllGroundedCollision(new Microsoft.Xna.Framework.Vector2(camera.position.X, res.position.Y)).collision)
                {
                    state.position.X = camera.position.X;
                    state.position.Y = res.position.Y;
                }
                else
                {
                    state = res;
                }
		    }
		    else
		    {
                 state = res;
		    }

		    CollisionStates res2;
		    // No-entry boxes test the camera's current position, not the grounded result, and the
		    // first hit wins.
		    foreach (NoEntryAABB noentry in noentryAABB)
		    {
                if (!noentry.enabled) continue;
                res2 = noentry.Collision();
                if (res2.collision)
                {
                    state = res2;
                    break;
                }
		    }

			if (state.collision)
			{
				camera.position.X = state.position.X;
				camera.position.Z = state.position.Y;
			}
		}
		
		/// <summary>
		/// Returns collision true only if every enabled grounded box reports a collision at
		/// position; one miss returns false at once. With no enabled boxes it stays true. Position
		/// and axis flags come only from the box whose index equals aabbIndex, and stay at their
		/// defaults otherwise.
		/// </summary>
		private CollisionStates AllGroundedCollision(Microsoft.Xna.Framework.Vector2 position)
		{
		    CollisionStates state=new CollisionStates();
		    CollisionStates res;
		    
		    state.collision=true;
		    foreach (GroundedAABB grounded in groundedAABB)
		    {
                if (!grounded.enabled) continue;
				res = grounded.Collision(position);
				if (res.collision)
				{
				    state.collision = (state.collision || res.collision);
     
                    if (grounded.index == aabbIndex)
                    {
                        state.position = res.position;
                        state.collisionX = res.collisionX;
                        state.collisionY = res.collisionY;
                    }
                }
				else
				{
				    state.collision=false;
					break;
				}
			}
            return state;
		}
	}
}
