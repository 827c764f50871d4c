/*
 * Story progress switches, plus the CheckPoint and ReachedTarget callback types.
 */
namespace ClosedTunnel.System3D.Object
{
	public delegate void CheckPoint();
	public delegate void ReachedTarget();
	public struct Flags
	{
		public bool fenceDoorAclosed;
		public bool tunnelReturn;
		public bool firstGhost;
		public bool tunnelDoorBStop;
		public bool tunnelDoorBOpen;
		/// <summary>
		/// Indexed by Item id; being an array, it is shared, not copied, when a Flags value is
		/// copied.
		/// </summary>
		public bool[] items;
		public int checkCount;
		public bool firstGhostDisappeared;
		public bool lightFell;
		public bool secondGhost;
		public bool fenceDoorBclosed;
		public bool firstGhostAppeared;
		public bool fenceDoorClosedClick;
		public bool hingeCut;
	}
}
