/*
 * A shack door that plays sound 5 as it starts opening and sound 9 once it has finished closing.
 */
using System;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Object.DoorObject
{
  public class ShackDoor : Door
  {
    public ShackDoor()
      : base(ModelLibrary.shackdoor)
    {
      finishClosing = () =>
      {
        PlaySound3D(9);
      };
    }
    public override void Open()
    {
      PlaySound3D(5);
      base.Open();
    }
  }
}
