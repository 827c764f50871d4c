/*
 * Holds the first-person view. Yaw and pitch in degrees drive the look vector, keys move the
 * position on the XZ plane with a head bob, and the light is kept just below and beside the eye.
 * UpDate handles input and the scripted ghost look. UpDateView rebuilds the view matrix and light
 * from the result, so it should follow UpDate. Reset puts the camera at eye height 1.7 facing -Z.
 */
using ClosedTunnel.Library;
using ClosedTunnel.Sprite.Page;
using Microsoft.Xna.Framework;
using System;

namespace ClosedTunnel.System3D.Object
{
	public class Camera
	{
		public Matrix view;
		public Vector3 position;
		public Vector3 vector;
		/// <summary>
		/// Horizontal heading (sin yaw, cos yaw) as X and Z. Yaw 180 gives (0, -1), matching
		/// Reset's vector.
		/// </summary>
		public Vector2 toward;
		public float yaw;
		public float pitch;
		public bool mouseEnabled;
		public bool keyEnabled;
		public World world;
		
        private float wave;
        public bool looking;
        private float aYaw;
        private float aPitch;
        private int lookCount;
        
		public void Reset()
		{
			position = new Vector3(0, 1.7f, 0);
			vector = new Vector3(0, 0, -1);
			yaw = 180;
			pitch=0;
			mouseEnabled = true;
			keyEnabled=true;
			lookCount = 0;
			looking=false;
			view = Matrix.CreateLookAt(position, Vector3.Add(position, vector), Vector3.Up);
			wave=0;
		}

		public void UpDateView()
		{
		    LightUpDate();
			view = Matrix.CreateLookAt(position, Vector3.Add(position, vector), Vector3.Up);
		}

		public void UpDate()
		{
			if (mouseEnabled==true)
			{
			    if(!looking)
			    {
                    MouseControl();
			    }

				if (pitch < -80)
					pitch = -80;
				else if (80 < pitch)
					pitch = 80;

                if (yaw < -180)
                    yaw += 360;
                else if (yaw > 180)
                    yaw -= 360;

				float pitchRadian = MathHelper.ToRadians(pitch);
                float yawRadian = MathHelper.ToRadians(yaw);

                toward.X=(float)(Math.Sin(yawRadian));
                toward.Y=(float)(Math.Cos(yawRadian));

				double cos = Math.Cos(pitchRadian);

				vector.X=(float)(toward.X * cos);
				vector.Y=(float)(Math.Sin(pitchRadian));
				vector.Z=(float)(toward.Y * cos);

				// Re-centring the cursor each frame means the next MouseControl reads only the
				// movement since this frame.
				Microsoft.Xna.Framework.Input.Mouse.SetPosition(325, 225);
			}

			if (keyEnabled && !looking)
			{
				KeyControl();
			}
			
			// The look vector is computed above, before this step, so it trails the scripted yaw
			// by one frame. After 30 frames the look ends in game over.
			if(looking)
			{
			    lookCount++;
			    
			    yaw+=aYaw;
			    pitch+=aPitch;
			    
			    if(lookCount==30)
			    {
			        looking = false;
			        lookCount=0;
			        world.game.pause=true;
			        world.game.GameOver();
			    }
			}
		}
		
		public void LookGhost(Vector3 target)
		{
		    // Heading from the camera to the target. With the target straight ahead on -Z, atan2
		    // gives 0 and deg is 180.
		    float deg=MathHelper.ToDegrees((float)Math.Atan2(position.X - target.X, position.Z - target.Z))+180;
		    if(deg < -180)
		    {
		        deg+=360;
		    }
		    else if(deg > 180)
		    {
		        deg-=360;
		    }
		    
			looking=true;

			aYaw=deg - yaw;
			// Pitch is spread over 30 frames toward zero; a pitch of 30 gives -1 per frame.
			aPitch=pitch/(-30);
						
            // Wrapping takes the shorter turn before the 30-frame split.
            if (aYaw < -180)
                aYaw += 360;
            else if (aYaw > 180)
                aYaw -= 360;
			
			
			aYaw/=30;
		}
		
		private void LightUpDate()
		{
		    // (-vector.Z, vector.X) is horizontal and perpendicular to the view. The light
		    // therefore sits 0.15 to the side and 0.35 below the eye, aimed at a point 5 units
		    // ahead.
		    world.light.position=position + new Vector3(- vector.Z * 0.15f, -0.35f, vector.X * 0.15f);
		    world.light.direction = Vector3.Normalize(vector * 5 + position - world.light.position);
		}

		private void MouseControl()
		{
			var mouse = Microsoft.Xna.Framework.Input.Mouse.GetState();
			yaw-=(mouse.X - 325) / world.game.speed;
			pitch-=(mouse.Y - 225) / world.game.speed;
		}

		private void KeyControl()
		{
			var key = Microsoft.Xna.Framework.Input.Keyboard.GetState();
            
			// Only one key acts per frame, with W checked first. Walking moves 0.045 per frame, or
			// 0.085 with Shift, and the other directions move 0.025.
			if(key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.W))
			{
			    if(key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.LeftShift) || key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.RightShift))
			    {
    				position.X+=toward.X * 0.085f;
    				position.Z+=toward.Y * 0.085f;
    				Step(1.75f);
			    }
                else
                {
    				position.X+=toward.X * 0.045f;
    				position.Z+=toward.Y * 0.045f;
    				Step(1f);
                }
			}
			else if(key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.S))
			{
			    position.X-=toward.X * 0.025f;
				position.Z-=toward.Y * 0.025f;
				Step(0.9f);
			}
			else if(key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A))
			{
			    position.X+=toward.Y * 0.025f;
				position.Z-=toward.X * 0.025f;
				Step(0.9f);
			}
			else if(key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D))
			{
			    position.X-=toward.Y * 0.025f;
				position.Z+=toward.X * 0.025f;
				Step(0.9f);
			}
			else if(wave!=0)
			{
			    Step(1f);
			}
			

		}
		
		private void Step(float speed)
		{
			// At 6 degrees per frame, a footstep plays every 31 frames when walking. With Shift,
			// 10.5 per frame gives one every 18 frames.
			wave+=6 * speed;
			if(wave> 180)
			{
				wave=0;
				SoundLibrary.Play(2);
			}

			position.Y=1.7f + (float)Math.Sin(MathHelper.ToRadians(wave)) * 0.03f;
		}
	}
}
