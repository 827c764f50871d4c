/*
 * Draws a ModelBase with per-part colour, texture and lighting parameters and keeps a world-space
 * axis-aligned box around it. The transform is rebuilt from WorldRotation and WorldPosition on
 * each Draw and UpDateAABB, and the box corners feed Distance and ClickContainer's ray test. The
 * box reflects the pose at the time UpDateAABB was last called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Container
{
  public class ModelObject : Container3D
  {
    public ModelBase model;
    public Vector3 maxCorner;
    public Vector3 minCorner;
    protected Matrix transform;
    public ModelObject(ModelBase model)
    {
      this.model = model;
    }
    public bool Distance(float distance)
    {
      // Only X and Z are used: e.g. box centre (0, 0) and camera at (2, 2) gives 4 + 4 = 8, under
      // 3 squared = 9, so Distance(3) is true.
      Vector2 center2D = new Vector2((minCorner.X + maxCorner.X) / 2, (minCorner.Z + maxCorner.Z) / 2);
      float cpX = world.camera.position.X - center2D.X;
      float cpZ = world.camera.position.Z - center2D.Y;
      return Math.Pow(cpX, 2) + Math.Pow(cpZ, 2) < Math.Pow(distance, 2);
    }
    public void PlaySound3D(int index)
    {
      SoundLibrary.Play3D(index, WorldPosition(), world.camera.position, world.camera.vector);
    }
    public override void Draw()
    {
      UpDateTransform();
      int meshCount = 0;
      // width meshes
      foreach (ModelMesh mesh in model.model.Meshes)
      {
        int effectCount = 0;
        // width mesh parts (effect)
        foreach (Effect effect in mesh.Effects)
        {
          // Every effect of the model is expected to declare each of these named parameters.
          effect.Parameters["Alpha"].SetValue(world.alpha);
          effect.Parameters["World"].SetValue(transform);
          effect.Parameters["View"].SetValue(world.camera.view);
          // The game's brightness setting becomes a grey ambient light.
          effect.Parameters["AmbientLightColor"].SetValue(new Vector3(world.game.brightness, world.game.brightness, world.game.brightness));
          effect.Parameters["LightPosition"].SetValue(world.light.position);
          effect.Parameters["LightDirection"].SetValue(world.light.direction);
          // colors, enabled and textures are indexed by mesh, then by effect within that mesh, in
          // the order these loops visit them.
          effect.Parameters["DiffuseColor"].SetValue(model.colors[meshCount][effectCount]);
          effect.Parameters["TextureEnabled"].SetValue(model.enabled[meshCount][effectCount]);
          effect.Parameters["BasicTexture"].SetValue(model.textures[meshCount][effectCount]);
          effectCount++;
        }
        meshCount++;
        mesh.Draw();
      }
      base.Draw();
    }
    public void UpDateAABB()
    {
      int allVerticesCount = 0;
      // 全ての頂点数を求める
      foreach (ModelMesh mesh in model.model.Meshes)
      {
        foreach (ModelMeshPart part in mesh.MeshParts)
        {
          allVerticesCount += part.NumVertices;
        }
      }
      VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[allVerticesCount];
      // Each mesh part's vertices are read from its own vertex buffer, from its VertexOffset on,
      // into the next free place; the vertices are assumed to use the VertexPositionNormalTexture
      // layout.
      int stride = VertexPositionNormalTexture.VertexDeclaration.VertexStride;
      int read = 0;
      foreach (ModelMesh mesh in model.model.Meshes)
      {
        foreach (ModelMeshPart part in mesh.MeshParts)
        {
          part.VertexBuffer.GetData(part.VertexOffset * stride, vertices, read, part.NumVertices, stride);
          read += part.NumVertices;
        }
      }
      UpDateTransform();
      // The first vertex seeds both corners, so the model needs at least one vertex.
      maxCorner = Vector3.Transform(vertices[0].Position, transform);
      minCorner = maxCorner;
      for (int i = 1; i < allVerticesCount; i++)
      {
        // E.g. vertex (1, 0, 0) with rotationY 90 degrees and position (2, 0, 0) lands at (2, 0,
        // -1).
        Vector3 corner = Vector3.Transform(vertices[i].Position, transform);
        maxCorner.X = MathHelper.Max(maxCorner.X, corner.X);
        maxCorner.Y = MathHelper.Max(maxCorner.Y, corner.Y);
        maxCorner.Z = MathHelper.Max(maxCorner.Z, corner.Z);
        minCorner.X = MathHelper.Min(minCorner.X, corner.X);
        minCorner.Y = MathHelper.Min(minCorner.Y, corner.Y);
        minCorner.Z = MathHelper.Min(minCorner.Z, corner.Z);
      }
    }
    protected void UpDateTransform()
    {
      transform = Matrix.Identity;
      Vector3 worldRotation = WorldRotation();
      // With XNA row vectors this rotates about X, then Y, then Z, and translates last.
      transform *= Matrix.CreateRotationX(worldRotation.X);
      transform *= Matrix.CreateRotationY(worldRotation.Y);
      transform *= Matrix.CreateRotationZ(worldRotation.Z);
      transform *= Matrix.CreateTranslation(WorldPosition());
    }
  }
}
