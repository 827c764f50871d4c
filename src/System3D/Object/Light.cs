/*
 * Scene light position and direction; Create puts it five units up, pointing straight down.
 */
using ClosedTunnel.Sprite.Page;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ClosedTunnel.System3D.Object
{
	public class Light
	{
		public Vector3 position;
		public Vector3 direction;

		public void Create()
		{
			position=new Vector3(0,5,0);
			direction=new Vector3(0,-1,0);
		}
	}
}
