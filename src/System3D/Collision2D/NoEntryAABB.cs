/*
 * Blocked rectangle in the XZ plane that pushes the camera out to its nearest edge.
 */
using ClosedTunnel.System3D.Collision2D;
using System;

namespace ClosedTunnel.System3D.Collision2D
{
	public class NoEntryAABB : AABB2D
	{
	    public bool wall;

        public NoEntryAABB(float minX, float minZ, float maxX, float maxZ,bool wall=false)
            : base(minX, minZ, maxX, maxZ)
        {
            this.wall=wall;
        }

        public CollisionStates Collision()
        {
            CollisionStates state=new CollisionStates();
            state.collision=false;
            state.position.X = camera.position.X;
            state.position.Y = camera.position.Z;
            // Strict bounds treat a point on an edge as outside, so the pushed-out position no
            // longer collides.
            if(minCorner.X < camera.position.X && maxCorner.X > camera.position.X && minCorner.Y < camera.position.Z && maxCorner.Y > camera.position.Z)
            {
                state.collision=true;

                // Pushes along the axis with the smaller penetration. For the box (-7.7, -59.4) to
                // (-5.9, -55.6) and a camera at (-6.0, -57.5), X gives min(1.7, 0.1) = 0.1 and Z
                // gives 1.9, so X is chosen. The centre X of -6.8 lies left of the camera, so X
                // moves to -5.9.
                if (Math.Min((camera.position.X - minCorner.X), (maxCorner.X - camera.position.X)) > Math.Min((camera.position.Z - minCorner.Y), (maxCorner.Y - camera.position.Z)))
                {
                    if((minCorner.Y + maxCorner.Y) / 2 > camera.position.Z)
                    {
                        state.position.Y = minCorner.Y;    
                    }
                    else
                    {
                        state.position.Y = maxCorner.Y;
                    }
                }
                else
                {
                    if ((minCorner.X + maxCorner.X) / 2 > camera.position.X)
                    {
                        state.position.X = minCorner.X;
                    }
                    else
                    {
                        state.position.X = maxCorner.X;
                    }
                }
            }

            return state;
        }
	}
}
