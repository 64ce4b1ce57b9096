/*
 * Holds one binding as an id paired with a gamepad button and a keyboard key, both stored as plain
 * ints, in a serializable class.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace CynoNix {
	[Serializable]
	public class KeyBindingWrapper {
		public int gamePadButton;
		public int key;
		public string id;

		public KeyBindingWrapper() { }

		public KeyBindingWrapper(string id, int button, int key)
		{
			gamePadButton = button;
			this.id = id;
			this.key = key;
        }

	}
}
