/*
 * The notebook's world map, built from MapNodeJSON: one region at a time, each discovered room as
 * a box with its bathroom, locker, trenchcoat and blacksmith icons and its keyed doors, the room
 * the player is in highlighted, and what the bought map upgrades reveal (unopened chests,
 * textbooks, Rogue H.A.M. M.E.L.T.s, map quests). The quick map draws the current region small.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Draws the notebook's world map one region at a time. The regions are the distinct parentName
    /// values of MapNodeJSON.allMapNodes in first-seen order, leaving out "Unavailable". Open
    /// selects the region that holds the player's current room, and Update steps regionIndex left
    /// or right through that list. Draw and DrawQuickMap both call DrawRegion, which scales a
    /// region's room boxes to fit a screen rectangle and shows only discovered rooms plus the
    /// current one. The full page also draws the upgrade letters from Revealed and a legend, while
    /// the quick map shows only the player's own region, slightly faded and without letters.
    /// </summary>
    public class MapPage
    {
        Game1 game;
        List<string> regions;
        int regionIndex;
        Dictionary<string, Texture2D> icons = new Dictionary<string, Texture2D>();

        public MapPage(Game1 g)
        {
            game = g;
            // Distinct keeps first appearances, so the order of regions on the page follows the
            // order of nodes in the JSON data.
            regions = MapNodeJSON.allMapNodes.Select(n => n.parentName).Where(n => n != "Unavailable").Distinct().ToList();
            icons.Add("bathroom", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\bathroom"));
            icons.Add("locker", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\locker"));
            icons.Add("trenchcoat", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\trenchcoat"));
            icons.Add("blacksmith", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\blacksmith"));
            icons.Add("lock", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\lock"));
            icons.Add("player", g.Content.Load<Texture2D>("Menus\\Notebook\\Map\\player"));
        }

        /// <summary>
        /// Matches the loaded map's MapName against node names, and returns null when there is no
        /// chapter or map or when no node has that name.
        /// </summary>
        MapNode CurrentNode()
        {
            if (game.CurrentChapter == null || game.CurrentChapter.CurrentMap == null)
                return null;
            string mapName = game.CurrentChapter.CurrentMap.MapName;
            return MapNodeJSON.allMapNodes.FirstOrDefault(n => n.name == mapName);
        }

        public void Open()
        {
            MapNode here = CurrentNode();
            // Falls back to the first region when the player's room is unknown or its region is
            // not in the list, for example an "Unavailable" room.
            regionIndex = here != null && regions.Contains(here.parentName) ? regions.IndexOf(here.parentName) : 0;
        }

        public void Update()
        {
            // The index is clamped to 0..regions.Count-1, so pressing past either end does nothing
            // instead of wrapping around.
            if (HelperMethods.Menu_LeftPressed() && regionIndex > 0)
                regionIndex--;
            if (HelperMethods.Menu_RightPressed() && regionIndex < regions.Count - 1)
                regionIndex++;
        }

        static bool Discovered(MapNode node)
        {
            // A room with no entry in mapManager.maps counts as undiscovered.
            return Game1.mapManager.maps.ContainsKey(node.name) && Game1.mapManager.maps[node.name].Discovered;
        }

        /// <summary>
        /// Counts what the bought upgrades reveal in a room.
        /// </summary>
        string Revealed(MapNode node)
        {
            // A room that the map manager does not hold reveals nothing.
            if (!Game1.mapManager.maps.ContainsKey(node.name))
                return "";
            MapClass map = Game1.mapManager.maps[node.name];
            List<MapUpgrade.Type> upgrades = game.Notebook.mapUpgrades;
            // Letters are appended in the fixed order C, T, H, Q, each only when its upgrade is
            // bought and at least one matching item remains. For example, chest and quest upgrades
            // with one unopened visible chest and all quests done give "C". Hidden chests never
            // count.
            string text = "";
            if (upgrades.Contains(MapUpgrade.Type.chest) && map.TreasureChests.Values.Any(c => !c.Opened && !c.isHidden))
                text += "C";
            if (upgrades.Contains(MapUpgrade.Type.textbook) && map.Collectibles.Values.Any(c => c is Textbook && !c.PickedUp))
                text += "T";
            if (upgrades.Contains(MapUpgrade.Type.hammelt) && map.InteractiveObjects.Values.Any(o => o is RogueHamMelt && !o.Finished))
                text += "H";
            if (upgrades.Contains(MapUpgrade.Type.mapQuest) && map.MapQuestSigns.Values.Any(q => !q.CompletedQuest))
                text += "Q";
            return text;
        }

        /// <summary>
        /// Draws the discovered rooms of a region scaled into the area.
        /// </summary>
        void DrawRegion(SpriteBatch s, string region, Rectangle area, float alpha, bool labels)
        {
            List<MapNode> nodes = MapNodeJSON.allMapNodes.Where(n => n.parentName == region).ToList();
            if (nodes.Count == 0)
                return;
            // The bounding box covers every room of the region, discovered or not, so the layout
            // does not shift as rooms are found.
            int minX = nodes.Min(n => n.xPos), minY = nodes.Min(n => n.yPos);
            int maxX = nodes.Max(n => n.xPos + n.width), maxY = nodes.Max(n => n.yPos + n.height);
            // The uniform scale takes the tighter axis. A region 2160 by 470 units drawn into
            // 1080x470 gets min(0.5, 1) = 0.5, and origin then centres the resulting 1080x235 map
            // vertically in the area.
            float scale = System.Math.Min(area.Width / (float)(maxX - minX), area.Height / (float)(maxY - minY));
            Vector2 origin = new Vector2(area.Center.X - (maxX - minX) * scale / 2, area.Center.Y - (maxY - minY) * scale / 2);
            MapNode here = CurrentNode();

            foreach (MapNode node in nodes)
            {
                if (!Discovered(node) && node != here)
                    continue;
                Rectangle box = new Rectangle((int)(origin.X + (node.xPos - minX) * scale), (int)(origin.Y + (node.yPos - minY) * scale), (int)(node.width * scale), (int)(node.height * scale));
                s.Draw(Game1.whiteFilter, box, (node == here ? Color.Orange : Color.White) * alpha);
                // Insetting by 2 pixels leaves a 2-pixel rim of the first fill as an outline.
                s.Draw(Game1.whiteFilter, new Rectangle(box.X + 2, box.Y + 2, box.Width - 4, box.Height - 4), (node == here ? Color.DarkOrange : Color.SteelBlue) * alpha);

                Vector2 iconPos = new Vector2(box.X + node.iconPosX * scale, box.Y + node.iconPosY * scale);
                // Icons shrink with the scale but never below 12 pixels, so at scale 0.5 they are
                // max(12, 20) = 20 pixels.
                int iconSize = (int)System.Math.Max(12, 40 * scale);
                // A null entry marks a service the room lacks. The present services are drawn left
                // to right from the icon position, each shifted by one icon width.
                string[] services = { node.bathroom ? "bathroom" : null, node.locker ? "locker" : null, node.trenchcoat ? "trenchcoat" : null, node.blacksmith ? "blacksmith" : null };
                foreach (string service in services)
                {
                    if (service == null)
                        continue;
                    s.Draw(icons[service], new Rectangle((int)iconPos.X - iconSize / 2, (int)iconPos.Y - iconSize / 2, iconSize, iconSize), Color.White * alpha);
                    iconPos.X += iconSize;
                }
                if (node.locks != null)
                    foreach (MapNode.Locks l in node.locks)
                        s.Draw(icons["lock"], new Rectangle((int)(origin.X + (l.x - minX) * scale) - iconSize / 2, (int)(origin.Y + (l.y - minY) * scale) - iconSize / 2, iconSize, iconSize), Color.White * alpha);
                if (node == here)
                    s.Draw(icons["player"], new Rectangle(box.Center.X - iconSize / 2, box.Center.Y - iconSize / 2, iconSize, iconSize), Color.White * alpha);

                if (labels)
                {
                    string revealed = Revealed(node);
                    // Only the full page draws these letters, because the quick map passes labels
                    // as false.
                    if (revealed != "")
                        s.DrawString(Game1.CalibriBold_Small, revealed, new Vector2(box.X + 3, box.Bottom - 20), Color.Yellow * alpha);
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            string region = regions[regionIndex];
            // The arrows appear only on a side where another region exists. The x position centres
            // the name alone around 640, not counting the arrows.
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, (regionIndex > 0 ? "< " : "") + region + (regionIndex < regions.Count - 1 ? " >" : ""), 2, 640 - Game1.TWCondensedExtraBold_Medium.MeasureString(region).X / 2, 110, Color.Black, Color.White);
            DrawRegion(s, region, new Rectangle(100, 160, 1080, 470), 1f, true);

            MapNode here = CurrentNode();
            if (here != null)
                s.DrawString(Game1.CalibriBold_Small, "You are in: " + here.name, new Vector2(100, 645), Color.Black);
            // The legend appears as soon as any map upgrade has been bought.
            if (game.Notebook.mapUpgrades.Count > 0)
                s.DrawString(Game1.CalibriBold_Small, "C: Chester Chest   T: Textbook   H: Rogue H.A.M. M.E.L.T.   Q: Map Quest", new Vector2(600, 645), Color.Black);
        }

        public void DrawQuickMap(SpriteBatch s)
        {
            MapNode here = CurrentNode();
            // The quick map draws nothing when the current room has no matching map node.
            if (here == null)
                return;
            Rectangle area = new Rectangle(240, 110, 800, 500);
            // The backing panel extends 20 pixels past the area on each side and 50 pixels above
            // it, leaving room for the title.
            s.Draw(Game1.whiteFilter, new Rectangle(area.X - 20, area.Y - 50, area.Width + 40, area.Height + 70), Color.Black * 0.7f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, here.parentName, 1, area.X, area.Y - 40, Color.Black, Color.White);
            DrawRegion(s, here.parentName, area, 0.9f, false);
        }
    }
}
