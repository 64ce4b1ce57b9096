/*
 * Builds a shop item that reveals one kind of collectible on the map page. The constructor fills
 * the shown name, description and icon from the chosen Type.
 */
using System;
using Microsoft.Xna.Framework;


namespace CynoNix
{
    public class MapUpgrade : ItemForSale
    {
        /// <summary>
        /// Which collectible this upgrade reveals. It is set once by the constructor.
        /// </summary>
        public Type type;

        public enum Type { chest, hammelt, textbook, mapQuest }

        public MapUpgrade(float cost, Type upgradeType) : base(cost, true)
        {
            type = upgradeType;

            // Each case fetches its icon by a fixed key from Game1.storyItemIcons, so those keys
            // must exist there. A Type value outside the four named ones matches no case, and this
            // constructor leaves name, description and icon untouched.
            switch (type)
            {
                case Type.chest:
                    name = "Map Upgrade - Chester Chests";
                    description = "Reveals the location of Chester Chests on your Map Page.";
                    icon = Game1.storyItemIcons["Chest"];
                break;

                case Type.hammelt:
                    name = "Map Upgrade - H.A.M. M.E.L.Ts";
                    // The \n splits the longer description over two lines.
                    description = "Reveals the location of Rogue \n" +
                                  "H.A.M. M.E.L.T.S on your Map Page.";
                    icon = Game1.storyItemIcons["Rogue bot"];
                break;

                case Type.textbook:
                    name = "Map Upgrade - Textbooks";
                    description = "Reveals the location of Textbooks on your Map Page.";
                    icon = Game1.storyItemIcons["Textbook"];
                break;

                case Type.mapQuest:
                    name = "Map Upgrade - Map Quests";
                    description = "Reveals the location of Map Quests on your Map Page.";
                    icon = Game1.storyItemIcons["Map Quest"];
                break;
            }
        }
    }
}
