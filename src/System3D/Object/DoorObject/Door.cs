/*
 * A clickable model that swings about Y: Open and Close set a flag, and each UpDate moves
 * rotationY by speed until it passes the target angle, then snaps to it and calls the finish
 * callback. Opening enables the floor collision box and closing disables it.
 */
using System;
using ClosedTunnel.System3D.Container;
using Microsoft.Xna.Framework;
using ClosedTunnel.System3D.Collision2D;
namespace ClosedTunnel.System3D.Object.DoorObject
{
	public class Door : ClickContainer
	{
		public float speed = 0;
		public float openAngle = 0;
		public float closeAngle = 0;
		public bool locked = false;
		public GroundedAABB aabb;
		public FinishOpening finishOpening;
		public FinishClosing finishClosing;
		public bool opened = false;
		public bool opening = false;
		private bool closing = false;
		public Door(ModelBase model)
		  : base(model)
		{
		}
		public void CreateCollision(float minX, float minZ, float maxX, float maxZ)
		{
			aabb = new GroundedAABB(minX, minZ, maxX, maxZ);
			world.collision.AddGroundedAABB(aabb);
		}
		public override void Reset()
		{
			// Reset clears angles, speed and lock, so callers set them after base.Reset; aabb must
			// already exist from CreateCollision.
			speed = 0;
			openAngle = 0;
			closeAngle = 0;
			opening = false;
			closing = false;
			opened = false;
			locked = false;
			aabb.enabled = false;
			base.Reset();
		}
		public void CloseAABB()
		{
			aabb.enabled = false;
		}
		public override void UpDate()
		{
			if (opening)
			{
				rotationY += speed;
				// The test follows the sign of speed; e.g. speed 1.5 degrees towards 100 degrees
				// from 0 stops after about 67 updates.
				if ((speed < 0 && rotationY < openAngle) || (speed > 0 && rotationY > openAngle))
				{
					opening = false;
					opened = true;
					rotationY = openAngle;
					if (finishOpening != null)
					{
						finishOpening();
					}
				}
			}
			else if (closing)
			{
				// Closing subtracts speed, so it runs back towards closeAngle with the same step.
				rotationY -= speed;
				if ((speed < 0 && rotationY > closeAngle) || (speed > 0 && rotationY < closeAngle))
				{
					closing = false;
					opened = false;
					rotationY = closeAngle;
					if (finishClosing != null)
					{
						finishClosing();
					}
				}
			}
			base.UpDate();
		}
		public virtual void Open()
		{
			opening = true;
			aabb.enabled = true;
		}
		public virtual void Close()
		{
			closing = true;
			aabb.enabled = false;
		}
		protected override void MouseDown()
		{
			if (opened == false && locked == false && opening == false)
			{
				Open();
			}
			base.MouseDown();
		}
	}
}
