/*
 * Closed fence door whose Open plays 3D sound 4 before the base opening logic runs.
 */
using ClosedTunnel.Library;
using System;

namespace ClosedTunnel.System3D.Object.DoorObject
{
	public class FenceDoorClosed : Door
	{
		public FenceDoorClosed()
			: base(ModelLibrary.fencedoorclosed)
		{

		}

		public override void Open()
		{
            PlaySound3D(4);
			base.Open();
		}
	}
}
