/*
 * The dialogue portraits of one character, keyed by expression ("Normal", "Scared", ...).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FaceSet
    {
        public Dictionary<string, Texture2D> faces = new Dictionary<string, Texture2D>();
    }
}
