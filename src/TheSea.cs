/*
 * Renders and runs a sea map that has no enemies and a vertical scroll. The constructor sizes the
 * map, builds platforms, bounds, NPCs and portals, then stacks thirteen scrolling water layers.
 * Each animation tick advances every layer. Drawing paints the sky, the back water, fog, the ship
 * and captain, the middle water, a floating figure and the last water layer, in that order, so
 * that later draws cover earlier ones. The ship's foreground is drawn in a separate later pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    class TheSea : MapClass
    {
        Texture2D sky;
        Texture2D ship;
        Texture2D shipForeground;
        Texture2D waterFog;
        Texture2D water1;
        Texture2D roger;
        List <WaterLayer> waterLayers;
        /// <summary>
        /// Horizontal position of the floating figure. It starts at 2300 and only CountRogerFloats
        /// changes it.
        /// </summary>
        float countRogerPosX = 2300;
        public static Portal fromTerrace;
        public static Portal fromFrankenstein;
        public TheSea(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1400;
                mapWidth = 2700;
                mapName = "The Sea";
                // The Y is 1080 - 1400 = -320, so the map reaches above the screen top. Every draw
                // position below is an offset from mapRec.Y.
                mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 849);
                enemyAmount = 0;
                yScroll = true;
            zoomLevel = 800.0f / 1000;

            cameraOffset.Y = -75;

                AddPlatforms();
                AddBounds();
                AddNPCs();
                // SetPortals reads platforms[0], so AddPlatforms must run before it.
                SetPortals();

            // With mapRec.Y at -320, the layers sit 40 apart from 190 (index 0) to 670 (index 12).
            // The draw code indexes 0 to 12 directly, so the list needs at least 13 entries.
            waterLayers = new List<WaterLayer>();
            for (int slide = 0; slide < 13; slide++)
                waterLayers.Add(new WaterLayer(new Vector2(0, mapRec.Y + 510 + 40*slide), true));
        }
        public override void LoadContent()
        {
            base.LoadContent();
            sky = content.Load<Texture2D>(@"Maps\Literature\Ocean\sky");
            ship = content.Load<Texture2D>(@"Maps\Literature\Ocean\boat");
            shipForeground = content.Load<Texture2D>(@"Maps\Literature\Ocean\boatFore");
            waterFog = content.Load<Texture2D>(@"Maps\Literature\Ocean\fog");
            roger = content.Load<Texture2D>(@"Maps\Literature\Ocean\roger");
            water1 = content.Load<Texture2D>(@"Maps\Literature\Ocean\water");

            LoadNPC("Count Roger");
            LoadNPC("Captain Cascioli");
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Count Roger");
            UnloadNPC("Captain Cascioli");
        }
        public override void PlayAmbience()
        {
            base.PlayAmbience();
            Sound.PlayAmbience("ambience_ocean");
        }
        public override void Update()
        {
            base.Update();
            // Ambience is requested on every update, not once on entry.
            PlayAmbience();
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            foreach (var waterLayer in waterLayers)
                waterLayer.Update();
        }
        //count animation
        public bool CountRogerFloats()
        {
            // Each call moves the figure 1.25 left. From 2300, passing below 1597 takes 563 calls
            // (703 / 1.25 = 562.4). There is no clamp, so the position keeps falling on later
            // calls.
            countRogerPosX -= 1.25f;
            if (countRogerPosX < 1597)
                return true;
            else return false;
        }
        public override void SetPortals()
        {
            base.SetPortals();
            // The entry portal sits at x 1403 on the first platform.
            fromTerrace = new Portal(1403, platforms[0], "The Sea", Portal.DoorType.none);
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

		}
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // The foreground hull is drawn at the ship's own position after the base pass, so it
            // covers whatever stands on the deck.
            s.Begin(transformMatrix: camera.Transform);
            //this is drawn over everything
            s.Draw(shipForeground, new Vector2(401, mapRec.Y + 256), Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Draw order sets depth. Water layers 0 to 9 go behind the fog, ship and captain,
            // layers 10 and 11 go in front of them, and layer 12 goes in front of the floating
            // figure.
            s.Begin(transformMatrix: camera.Transform);
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, mapHeight), Color.White);
            s.End();

            // LinearWrap sampling lets a water layer repeat its texture when its source area is
            // wider than the texture.
            s.Begin(blendState: BlendState.AlphaBlend, samplerState: SamplerState.LinearWrap, transformMatrix: camera.Transform);
                waterLayers[0].DrawLinearWrap(s, water1);
                waterLayers[1].DrawLinearWrap(s, water1);
            waterLayers[2].DrawLinearWrap(s, water1);
            waterLayers[3].DrawLinearWrap(s, water1);
            waterLayers[4].DrawLinearWrap(s, water1);
            waterLayers[5].DrawLinearWrap(s, water1);
            waterLayers[6].DrawLinearWrap(s, water1);
            waterLayers[7].DrawLinearWrap(s, water1);
            waterLayers[8].DrawLinearWrap(s, water1);
            waterLayers[9].DrawLinearWrap(s, water1);

            s.End();
            s.Begin(transformMatrix: camera.Transform);
                s.Draw(waterFog, new Vector2(0, mapRec.Y+200), Color.White);
                s.Draw(ship, new Vector2(401, mapRec.Y + 256), Color.White);
                s.Draw(game.NPCSprites["Captain Cascioli"], new Vector2(1732, mapRec.Y + 490), Color.White);
            s.End();

            s.Begin(blendState: BlendState.AlphaBlend, samplerState: SamplerState.LinearWrap, transformMatrix: camera.Transform);
            waterLayers[10].DrawLinearWrap(s, water1);
            waterLayers[11].DrawLinearWrap(s, water1);
            s.End();

            s.Begin(transformMatrix: camera.Transform);
                // This condition covers only the single Draw below, so the figure disappears once
                // the flag is set.
                if (!game.ChapterThree.ChapterBooleans["pulledRogerFromWater"])

            s.Draw(roger, new Vector2(countRogerPosX, mapRec.Y + 877
                    + waterLayers[12].yOffset), Color.White);
            s.End();

            //the last layer of water
            s.Begin(blendState: BlendState.AlphaBlend, samplerState: SamplerState.LinearWrap, transformMatrix: camera.Transform);
                // The figure's Y adds this layer's yOffset, so it bobs with the layer. Drawing the
                // layer last lets the water cover the figure's lower part.
                waterLayers[12].DrawLinearWrap(s, water1);
            s.End();
        }
    }
}
