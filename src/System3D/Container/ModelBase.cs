/*
 * Pairs a Model with per-part data. The outer lists are indexed by mesh and the inner lists by
 * effect, the same order Ghost.Draw uses for textures[indexMesh][indexEffect].
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClosedTunnel.System3D.Container
{
    public class ModelBase
    {
        public Model model;
        public List<List<Texture2D>> textures = new List<List<Texture2D>>();
        public List<List<Vector3>> colors = new List<List<Vector3>>();
        public List<List<bool>> enabled = new List<List<bool>>();
    }
}
