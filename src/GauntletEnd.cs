/*
 * Builds a single fixed room: the constructor sets the size, camera zoom and vertical scrolling,
 * lays out platforms, bounds, NPCs and the exit portal, and then registers torches, barrels, a
 * talking character, a treasure chest and a skill pickup under string keys. LoadContent loads the
 * zone sound bank, the room textures and the character, and UnloadNPCContent releases that
 * character again. Each Update asks for the background music, and UpdateMapAnimations lifts the
 * camera while the player is on the right side of the room. Drawing stacks the sky behind
 * everything, torch sprites over the base scene, and the foreground texture on top.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class GauntletEnd : MapClass
    {
        public static Portal toMapFour;
        Texture2D foreground;
        Texture2D torch;
        Texture2D sky;
        JarodKhan jarod;

        /// <summary>
        /// The order of the setup calls matters: SetPortals places the portal on platforms[0], so
        /// AddPlatforms has to run first.
        /// </summary>
        public GauntletEnd(List<Texture2D> bg, Game1 g, ref Player play)
            :base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;
            mapName = "Gauntlet End";

            displayName = "Dr. Frankenstein's Prize";

            // mapRec is only 885 tall while mapHeight is 1230, and the sky and foreground textures
            // are both stretched to mapRec, not to the full map height.
            mapRec = new Rectangle(0, 0, mapWidth, 885);
            zoomLevel = 0.95f;
            enemyAmount = 0;
            yScroll = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            
            // The keys "1" to "6" share one dictionary, and Dictionary.Add throws on a duplicate
            // key, so any new object needs an unused key.
            interactiveObjects.Add("1", new PyramidTorch(373, mapRec.Y + 475, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("2", new PyramidTorch(896, mapRec.Y + 311, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(1761, mapRec.Y + 292, PyramidTorch.FireColor.orange, true, 0.7f));

            interactiveObjects.Add("4", new Barrel(game, 2306, mapRec.Y + 392, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));
            interactiveObjects.Add("5", new Barrel(game, 1175, mapRec.Y + 296, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 2.46f, false, Barrel.BarrelType.armor, true));

            // This same instance goes into this map's objects and into the jarods list of the
            // "Forest of Ents" map. That map must already be in mapManager and must be a
            // ForestOfEnts, or the indexer or the null from the "as" cast will throw.
            jarod = new JarodKhan(1406, mapRec.Y + 280, player, false, "Wow a Jarod Stone! I already looted this place, anyway.",
                "That was a tough gauntlet. Luckily us Khan's are battle trained.", false);

            interactiveObjects.Add("6", jarod);
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);

            // The chest sits 190 pixels lower than the listed y, and its drop is a Sapphire.
            treasureChests.Add("1", new TreasureChest(1911, mapRec.Y + 457 + 190, player, 0f, new EnemyDrop("Sapphire", new Rectangle()), this, false));

            collectibles.Add("1", new CollectibleSkill(2176, mapRec.Y + 484 + 57, "Reap What You Sow", game));

            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            background.Add(content.Load<Texture2D>("Maps\\Literature\\SmallRoom\\background"));
            foreground = content.Load<Texture2D>("Maps\\Literature\\SmallRoom\\foreground");
            sky = content.Load<Texture2D>("Maps\\Literature\\LargeRoom\\sky");
            LoadNPC("Jarod Khan");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Jarod Khan");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false);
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

            // Camera example: with the player at X 800, the offset falls by 2 each frame from 0
            // and stops exactly at -150 after 75 frames. Back at X 756 or less, it climbs by 2
            // each frame to 0. Even steps from 0 never overshoot either bound.
            if (player.VitalRec.X > 756)
            {
                if (cameraOffset.Y > -150)
                {
                    cameraOffset.Y -= 2;
                }
            }
            else if (cameraOffset.Y < 0)
            {
                cameraOffset.Y += 2;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // This is the only exit. SetDestinationPortals pairs it with the static
            // GauntletMapFour.toMapFive, so that map's portals must exist before the pairing runs.
            toMapFour = new Portal(94, platforms[0], "Gauntlet End", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toMapFour, GauntletMapFour.toMapFive);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The torch sprites are drawn after base.Draw at fixed world positions, so they cover
            // whatever the base pass drew there.
            s.Draw(torch, new Vector2(390, 560), Color.White);
            s.Draw(torch, new Vector2(912, 378), Color.White);
            s.Draw(torch, new Vector2(1777, 378), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Foreground objects are drawn first and the foreground texture second in the same
            // camera-transformed batch, so the texture covers them.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // The sky uses camera.GetTransform(1, this, game) rather than camera.Transform, so it
            // moves differently from the layers drawn with the normal camera.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.End();
        }
    }
}
