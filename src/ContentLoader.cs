/*
 * Loads every texture of one content folder at once, keyed by file name without extension, in
 * natural order ("frame2" before "frame10"), so that callers can index animation frames by name or
 * take the values as an ordered frame list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public static class ContentLoader
    {
        public static Dictionary<string, Texture2D> LoadContent(ContentManager content, string folder)
        {
            string relative = Regex.Replace(folder.Replace('\\', '/'), "/+", "/").Trim('/');
            string directory = Path.Combine(AppContext.BaseDirectory, content.RootDirectory, relative);
            Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
            if (!Directory.Exists(directory))
            {
                return textures;
            }

            IEnumerable<string> names = Directory.GetFiles(directory, "*.xnb")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .OrderBy(n => Regex.Replace(n, @"\d+", m => m.Value.PadLeft(10, '0')), StringComparer.Ordinal);
            foreach (string name in names)
            {
                textures.Add(name, content.Load<Texture2D>(relative + "/" + name));
            }
            return textures;
        }
    }
}
