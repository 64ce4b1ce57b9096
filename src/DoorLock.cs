/*
 * A serializable record naming the item that opens a lock. Neither constructor sets id, and the
 * empty one leaves both fields null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	[Serializable]
	public class DoorLock
	{
		public string id;
		public string itemNameToUnlock;
		public DoorLock ()
		{
			
		}
		public DoorLock (string itemNameToUnlock)
		{
			this.itemNameToUnlock = itemNameToUnlock;
		}
	}
}
