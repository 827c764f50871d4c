/*
 * Forms a scene tree of nodes with a local position and rotation, where each parent drives Init,
 * Reset, UpDate and Draw down to its children. AddChild hands the parent's spriteBatch and world
 * reference to the child, so those must be set on the parent before children are added. World
 * transforms come from summing offsets up the parent chain.
 */
using System.Collections;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ClosedTunnel.System3D.Object;

namespace ClosedTunnel.System3D.Container
{
	public class Container3D
	{
		/// <summary>
		/// Untyped list; every element is cast to Container3D by the foreach loops, so only
		/// Container3D instances may be added.
		/// </summary>
		private ArrayList children = new ArrayList();
		public SpriteBatch spriteBatch;
		public float x;
        public float y;
        public float z;

		public float rotationX;
        public float rotationY;
        public float rotationZ;

        public bool visible = true;

        protected Container3D parent;
        protected World world;

        /// <summary>
        /// Copies the references held at call time; a node added before its own parent is attached
        /// keeps whatever world and spriteBatch that node had then.
        /// </summary>
        public void AddChild(Container3D child)
        {
            child.spriteBatch = spriteBatch;
            child.parent = this;
            child.world = world;
            children.Add(child);
        }

        public virtual void Init()
        {
            foreach (Container3D child in children)
            {
                child.Init();
            }
        }

        /// <summary>
        /// Sums angles up the chain: parent rotationY 90 and child 10 give 100; nothing is
        /// multiplied as matrices.
        /// </summary>
        public Vector3 WorldRotation()
        {
            if (parent != null)
            {
                Vector3 v = parent.WorldRotation();
                return new Vector3(v.X + rotationX, v.Y + rotationY, v.Z + rotationZ);
            }
            return new Vector3(rotationX, rotationY, rotationZ);
        }

        /// <summary>
        /// Offsets add without applying the parent's rotation, so a child at x = 1 under a parent
        /// at x = 2 rotated 90 degrees still reports x = 3.
        /// </summary>
        public Vector3 WorldPosition()
        {
            if (parent != null)
            {
                Vector3 v = parent.WorldPosition();
                return new Vector3(v.X + x, v.Y + y, v.Z + z);
            }
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Recurses into every child whether visible or not, making the whole subtree visible again
        /// with zeroed transforms.
        /// </summary>
        public virtual void Reset()
        {
            visible = true;
            x = 0;
            y = 0;
            z = 0;
            rotationX = 0;
            rotationY = 0;
            rotationZ = 0;
            foreach (Container3D child in children)
            {
                child.Reset();
            }
        }

        /// <summary>
        /// A hidden child is skipped together with its whole subtree, so hiding a node also freezes
        /// its descendants.
        /// </summary>
        public virtual void UpDate()
        {
            foreach (Container3D child in children)
            {
                if (child.visible)
                {
                    child.UpDate();
                }
            }
        }

        public virtual void Draw()
        {
            foreach (Container3D child in children)
            {
                if (child.visible)
                {
                    child.Draw();
                }
            }
        }
	}
}
