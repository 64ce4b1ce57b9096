/*
 * Builds a 4096 by 720 hallway room that scrolls only sideways. The constructor sets the size,
 * platforms, bounds and three doors, then places four orange pyramid torches, five barrels, a
 * table and a chair. LoadContent loads the zone sound bank and the hallway art, and every Update
 * asks for the music track again. Drawing happens in three passes: the sky at the back, then the
 * map with a torch sprite at each stored position, then foreground objects with the foreground art
 * on top. The three doors are public statics so the cellar, the skill room and the small room can
 * pair their own doors back to this hallway.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class NonDescriptHallOne : MapClass
    {
        public static Portal toCellar;
        public static Portal toSkillRoom;
        public static Portal tosmallRoom;

        Texture2D foreground;
        Texture2D sky;

        Texture2D torch;
        List<Vector2> torchPositions;

        public NonDescriptHallOne(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4096;
            mapName = "Nondescript Hallway One";
            displayName = "Nondescript Hallway";
            // mapRec starts at Y 0, so each mapRec.Y + n below is just n; the torches, for
            // example, sit at Y 282.
            mapRec = new Rectangle(0, 0, mapWidth, 720);
            zoomLevel = 1;
            enemyAmount = 0;
            yScroll = false;
            // SetPortals reads platforms[0], so AddPlatforms has to run before it.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Keys "1" to "11" name each object in this room's table, and each Add uses a new key.
            interactiveObjects.Add("1", new PyramidTorch(3819, mapRec.Y + 282, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(2641, mapRec.Y + 282, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("3", new PyramidTorch(1129, mapRec.Y + 282, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("4", new PyramidTorch(469, mapRec.Y + 282, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("5", new Barrel(game, 1068, mapRec.Y + 461, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("6", new Barrel(game, 3932, mapRec.Y + 475, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("7", new Barrel(game, 3827, mapRec.Y + 465, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("8", new Barrel(game, 1192, mapRec.Y + 461, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("9", new Barrel(game, 1129, mapRec.Y + 475, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("10", new Barrel(game, 2473, mapRec.Y + 491, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.table, true));
            interactiveObjects.Add("11", new Barrel(game, 2327, mapRec.Y + 365, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 1.46f, false, Barrel.BarrelType.chair, true));

            // Each sprite sits 16 or 17 pixels right of one of the PyramidTorch objects above and
            // 85 pixels below it, e.g. 3835, 367 for the torch at 3819, 282. Only Draw reads this
            // list.
            torchPositions = new List<Vector2> { new Vector2(3835f, mapRec.Y + 367), new Vector2(2658, mapRec.Y + 367), new Vector2(1145, mapRec.Y + 367), new Vector2(485, mapRec.Y + 367) };
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(MapClass.content.Load<Texture2D>("Maps\\Literature\\Hallway\\background"));

            foreground = content.Load<Texture2D>("Maps\\Literature\\Hallway\\foreground");
            sky = content.Load<Texture2D>("Maps\\Literature\\Hallway\\sky");

            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
          
        }

        public override void Update()
        {
            base.Update();
            // This runs on every update, not once on entry; what repeated calls do is left to
            // Sound.PlayTrack.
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
            // All three doors stand on the first platform, at X 100, 1414 and 3532, and the name
            // string repeats mapName.
            toCellar = new Portal(100, platforms[0], "Nondescript Hallway One", Portal.DoorType.Door);
            toSkillRoom = new Portal(1414, platforms[0], "Nondescript Hallway One", Portal.DoorType.Door);
            tosmallRoom = new Portal(3532, platforms[0], "Nondescript Hallway One", Portal.DoorType.Door);
           

        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair links a door here with the matching static door of the other room. Those
            // rooms must have run SetPortals first, or the static fields read here are still null.
            portals.Add(toCellar, TheCellar.toHallway);
            portals.Add(toSkillRoom, FrankensteinSkillRoom.toHallway);
            portals.Add(tosmallRoom, SmallRoomOne.toHallway);

        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // These are drawn after base.Draw, so the torch sprites appear over whatever the base
            // class draws in this pass.
            foreach (Vector2 v in torchPositions)
            {
                s.Draw(torch, v, Color.White);

            }
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // This pass uses camera.Transform, while the sky pass uses camera.GetTransform(1,
            // ...). Foreground objects are drawn before the foreground art, so the art covers
            // them.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // This override does not call base, so the sky, stretched across mapRec, is the only
            // thing drawn in this pass.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.End();
        }
    }
}
