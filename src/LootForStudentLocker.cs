/*
 * Holds a loot type name and an amount, set together at construction; both fields are public, and
 * nothing here checks the type or bounds the amount.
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
using System.Xml.Serialization;
#endregion

namespace CynoNix
{
    public class LootForStudentLocker
    {
        public int amount;
        public string type;
        /// <summary>
        /// Stores both values as given, including zero or negative amounts.
        /// </summary>
        public LootForStudentLocker(string type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }
}
