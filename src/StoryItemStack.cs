/*
 * Pairs a story item name with a count, both set in the constructor and left public for direct
 * change, with no check on the name or the sign of the count.
 */
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#region XNA Framework
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion
namespace CynoNix
{
    public class StoryItemStack
    {
        public int amount;
        public string itemName;
        /// <summary>
        /// Both values are stored exactly as given.
        /// </summary>
        public StoryItemStack(string item, int amount)
        {
            itemName = item;
            this.amount = amount;
        }
    }
}
