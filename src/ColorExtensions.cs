/*
 * Looks up a Color by the name of one of its public static properties, such as "Red", returning
 * Black for unknown names.
 */
using Microsoft.Xna.Framework;
using System.Reflection;

namespace CynoNix {
  public static class ColorExtensions {
    public static Color FromName(string Name) {
      PropertyInfo prop = typeof(Color).GetProperty(Name, BindingFlags.Static | BindingFlags.Public);
      if (prop == null)
        return Color.Black;
      object val = prop.GetValue(null);
      if (val == null)
        return Color.Black;
      return (Color)val;
    }
  }
}
