/*
 * Builds a fixed 1280 by 720 room that does not scroll vertically, with one chest holding a Topaz
 * drop and a cluster of breakable barrels, tables and candelabras, and a single exit back to the
 * hallway's locked treasure door. Each call to UpdateMapAnimations moves posX and posY down by
 * 1.5. The background pass uses those offsets as source rectangles under a wrapping sampler, so
 * the two parallax layers drift diagonally and the rear layer moves at half speed. The constructor
 * must build platforms before SetPortals, because the portal stands on platforms[0].
 */
namespace CynoNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;

    public class HallwayTreasureRoom : MapClass
    {
        /// <summary>
        /// Static so that NonDescriptHallTwo can pair it with its own treasure portal. It is
        /// assigned in SetPortals, so it stays null until a HallwayTreasureRoom has been
        /// constructed.
        /// </summary>
        public static Portal toHallway;

        private Texture2D parallax1;
        private Texture2D parallax2;

        /// <summary>
        /// Scroll offsets for the parallax source rectangles. Both start at 0 and fall by 1.5 per
        /// animation update, so after 100 updates each is -150. Negative values still draw because
        /// the sampler wraps the texture.
        /// </summary>
        private float posX;
        private float posY;


        public HallwayTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            this.mapWidth = 1280;
            this.mapHeight = 720;
            this.mapName = "Hallway Treasure Room";
            this.displayName = "Treasure Room";

            this.mapRec = new Rectangle(0, 0, this.mapWidth, this.mapHeight);

            this.enemyAmount = 6;

            this.yScroll = false;
            this.zoomLevel = 1.0f;

            // Platforms come first because SetPortals places the exit on platforms[0].
            this.AddPlatforms();

            this.AddBounds();

            this.AddNPCs();

            this.SetPortals();

            // mapRec.Y is 0, so the chest's y works out to 455 + 190 = 645 in map coordinates.
            this.treasureChests.Add("1", new TreasureChest(957, this.mapRec.Y + 455 + 190, this.player, 0, new EnemyDrop("Topaz", default(Rectangle)), this, false));

            // Every object here is offset by mapRec.Y, which is 0, so the x and y values are plain
            // map coordinates.
            this.interactiveObjects.Add("1", new Barrel(this.game, 741, this.mapRec.Y + 393, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("2", new Barrel(this.game, 238, this.mapRec.Y + 515, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("3", new Barrel(this.game, 350, this.mapRec.Y + 515, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("4", new Barrel(this.game, 303, this.mapRec.Y + 533, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("5", new Barrel(this.game, 471, this.mapRec.Y + 515, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("6", new Barrel(this.game, 741, this.mapRec.Y + 515, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 10.26f, false, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("7", new Barrel(this.game, 598, this.mapRec.Y + 542, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 11.96f, false, Barrel.BarrelType.table, true));
            this.interactiveObjects.Add("8", new Barrel(this.game, 849, this.mapRec.Y + 542, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 11.96f, false, Barrel.BarrelType.table, true));
            this.interactiveObjects.Add("9", new Barrel(this.game, 603, this.mapRec.Y + 415, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 11.86f, true, Barrel.BarrelType.candelabra, true));
            this.interactiveObjects.Add("10", new Barrel(this.game, -25, this.mapRec.Y + 415, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 1, 3 }, 11.86f, true, Barrel.BarrelType.candelabra, true));
            this.interactiveObjects.Add("16", new Barrel(this.game, 1174, this.mapRec.Y + 570, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("17", new Barrel(this.game, 1174, this.mapRec.Y + 446, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("18", new Barrel(this.game, 505, this.mapRec.Y + 578, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("19", new Barrel(this.game, 1099, this.mapRec.Y + 582, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("20", new Barrel(this.game, 981, this.mapRec.Y + 578, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.frankenBarrel, true));
            this.interactiveObjects.Add("11", new Barrel(this.game, 834, this.mapRec.Y + 600, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 12.26f, true, Barrel.BarrelType.table, true));
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The zone sound bank is loaded again on every LoadContent, even though this room
            // plays no music of its own.
            Sound.LoadZoneBank("frankenstein.bnk");
            //Load all map textures here
            this.background.Add(MapClass.content.Load<Texture2D>("Maps\\TreasureRoom\\background"));
            this.parallax1 = MapClass.content.Load<Texture2D>("Maps\\TreasureRoom\\parallax");
            this.parallax2 = MapClass.content.Load<Texture2D>("Maps\\TreasureRoom\\parallax2");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Left empty, so the call in Update does nothing and the room stays silent apart from the
        /// base behaviour.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        public override void PlayBackgroundMusic()
        {

        }
        public override void Update()
        {
            base.Update();

            this.PlayAmbience();
            this.PlayBackgroundMusic();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Moves both axes by the same amount, so the drift is exactly diagonal. parallax2
            // reads these values halved, so it moves 0.75 per update.
            this.posX -= 1.5f;
            this.posY -= 1.5f;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            
            // The exit stands at x 175 on the first platform and has no door graphic type.
            toHallway = new Portal(175, this.platforms[0], this.mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Reads NonDescriptHallTwo's static portal, so the hallway must already have run its
            // SetPortals, or this pairs with null.
            this.portals.Add(toHallway, NonDescriptHallTwo.toHallwayTreasureRoom);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Foreground objects use the full camera transform, so they move with the map rather
            // than with the parallax.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            this.DrawForegroundObjects(s);
            s.End();

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            // The far layer is drawn first so the near layer covers it. Both use the 0.4 camera
            // factor, and the source rectangle is one map in size. The far layer offsets by half
            // of posX and posY, so at posX = -300 its source starts at x -150 while parallax1's
            // starts at -300.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, this.game));
            s.Draw(this.parallax2, new Vector2(0, 0), new Rectangle((int)(this.posX / 2), (int)(this.posY / 2), this.MapWidth, this.MapHeight), Color.White);
            s.End();
            // A second batch with the same settings draws the near layer at the full offset, on
            // top of parallax2.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, this.game));
            s.Draw(this.parallax1, new Vector2(0, 0), new Rectangle((int)this.posX, (int)this.posY, this.MapWidth, this.MapHeight), Color.White);
            s.End();

        }
    }
}
