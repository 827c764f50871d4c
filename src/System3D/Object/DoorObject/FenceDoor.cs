/*
 * A fence door model that plays sound 0 at its own position both when it starts opening and when
 * it starts closing.
 */
using System;
using Microsoft.Xna.Framework;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Collision2D;
namespace ClosedTunnel.System3D.Object.DoorObject
{
  public class FenceDoor : Door
  {
    public FenceDoor()
      : base(ModelLibrary.fencedoor)
    {
    }
    public override void Open()
    {
      PlaySound3D(0);
      base.Open();
    }
    public override void Close()
    {
      PlaySound3D(0);
      base.Close();
    }
  }
}
