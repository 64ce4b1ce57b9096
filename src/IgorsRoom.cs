/*
 * Defines a single-screen room whose 1280×720 map rectangle matches its full size, with no
 * vertical scrolling. The constructor places platforms, a chest that holds a GardenKey, two
 * candelabras and a door back to the castle. LoadContent and UnloadNPCContent load and release the
 * resident NPC with identical arguments. Drawing consists of the base scene, then a foreground
 * overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    class IgorsRoom : MapClass
    {
        public static Portal toFrankensteinsCastle;

        Texture2D foreground;

        public IgorsRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Igor's Quarters";
            // Because mapRec equals the whole map, the fixed coordinates below are screen-sized
            // positions inside one 1280×720 view.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            this.enemyAmount = 0;
            this.yScroll = false;
            this.zoomLevel = 1.0f;

            // SetPortals must follow AddPlatforms, because the door is placed on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // This chest sits at (1004, 604) and holds a GardenKey.
            treasureChests.Add("1", new TreasureChest(1004, 604, player, 0, new GardenKey(0, 0), this, false));

            // Both candelabras sit at y 261, 433 px apart, at scale 0.26 with a { 3, 1 } pair.
            interactiveObjects.Add("1", new Barrel(game, 329, 261, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.26f, false, Barrel.BarrelType.candelabra, true));
            interactiveObjects.Add("2", new Barrel(game, 762, 261, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.26f, false, Barrel.BarrelType.candelabra, true));

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(content.Load<Texture2D>("Maps\\Literature\\IgorsRoom\\background"));
            foreground = content.Load<Texture2D>("Maps\\Literature\\IgorsRoom\\foreground");
            // The arguments must match the UnloadNPC call in UnloadNPCContent so that the same NPC
            // content is released.
            LoadNPC("Bride of Frankenstein", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Bride of Frankenstein", null, "student_male", false);
        }

        public override void PlayBackgroundMusic()
        {
            // Like Update below, this runs every frame.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The door takes its height from the first platform at x 90; the two -30 offsets raise
            // the button prompt and the name label by 30 px.
            toFrankensteinsCastle =  new Portal(90, platforms[0], "Igor's Quarters", Portal.DoorType.Door) 
                { FButtonYOffset = -30, PortalNameYOffset = -30 };
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // FrankensteinsCastle.toIgorsRoom must already be set by that room's SetPortals, or
            // this pairing stores a null.
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toIgorsRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.Transform);

            s.Draw(foreground, mapRec, Color.White);

            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // This batch is begun and ended with nothing drawn in it.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.GetTransform(1f, this, game));

            s.End();
        }
    }
}
