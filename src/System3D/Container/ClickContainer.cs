/*
 * A model that fires mouseDownFunction when the left button goes down while the camera is within 3
 * units horizontally and its view ray hits the model's box. mouseDownFunction starts as the
 * virtual MouseDown, so subclasses override that and other code can append handlers with +=.
 * Clicks stay off until Reset runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Container
{
  public class ClickContainer : ModelObject
  {
    public bool enabled = false;
    public MouseDownFunction mouseDownFunction = null;
    public bool mouseDown = false;
    public ClickContainer(ModelBase model)
      : base(model)
    {
      mouseDownFunction = MouseDown;
    }
    public override void Reset()
    {
      enabled = true;
      base.Reset();
    }
    public override void UpDate()
    {
      if (enabled)
      {
        if (world.game.stage.mouseState.LeftButton == ButtonState.Pressed && mouseDown == false && Distance(3))
        {
          // Latched even when the ray misses, so one press fires at most once and the button must
          // be released before another click counts.
          mouseDown = true;
          if (Looking())
          {
            mouseDownFunction();
          }
        }
        else if (world.game.stage.mouseState.LeftButton == ButtonState.Released && mouseDown == true)
        {
          mouseDown = false;
        }
      }
      base.UpDate();
    }
    protected virtual void MouseDown()
    {
    }
    protected bool Looking()
    {
      // Rayを作成
      Vector3 direction;
      direction = new Vector3();
      direction.X = 1 / world.camera.vector.X;
      direction.Y = 1 / world.camera.vector.Y;
      direction.Z = 1 / world.camera.vector.Z;
      // 各Ray平面交差方程式
      float tx1 = (minCorner.X - world.camera.position.X) * direction.X;
      float tx2 = (maxCorner.X - world.camera.position.X) * direction.X;
      float ty1 = (minCorner.Y - world.camera.position.Y) * direction.Y;
      float ty2 = (maxCorner.Y - world.camera.position.Y) * direction.Y;
      float tz1 = (minCorner.Z - world.camera.position.Z) * direction.Z;
      float tz2 = (maxCorner.Z - world.camera.position.Z) * direction.Z;
      // Slab test: e.g. camera at origin with vector (1, 0.5, 0.5) and box (2, -1, -1) to (4, 1.5,
      // 1.5) gives tx 2..4, ty and tz -2..3, so tmin 2, tmax 3 and a hit.
      float tmin = MathHelper.Max(MathHelper.Max(MathHelper.Min(tx1, tx2), MathHelper.Min(ty1, ty2)), MathHelper.Min(tz1, tz2));
      float tmax = MathHelper.Min(MathHelper.Min(MathHelper.Max(tx1, tx2), MathHelper.Max(ty1, ty2)), MathHelper.Max(tz1, tz2));
      // tmax below zero puts the box behind the camera.
      if (tmax < 0)
      {
        return false;
      }
      if (tmin > tmax)
      {
        return false;
      }
      return true;
    }
  }
}
