/*
 * Builds the Limbo area, a tall map that scrolls vertically. The constructor lays out platforms,
 * portals, a door lock, a story item, a gate platform and a character that is also registered with
 * the Forest of Ents map. Each frame, Update plays the ambience loop. It force-moves a player who
 * drops into a band near the bottom into Greed. Once the chapter flag finishedBeerQuestPlayed is
 * set, it removes the gate. Draw reads the same flag to choose between door and rope art. The
 * static portals let the other maps pair their own portals with this map's in
 * SetDestinationPortals.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class Limbo : MapClass
    {
        /// <summary>
        /// Static so Greed, NapoleonsCamp and HallOfTheReplaced can read these portals when they
        /// build their own destination pairs.
        /// </summary>
        public static Portal toGreed;
        public static Portal toHistory;
        public static Portal fromHistory;
        public static Portal toHallOfReplaced;

        Rectangle toGreedRec;

        DoorLock lock1;
        InfernoBeer beer;
        Sparkles sparkles;
        Platform greedGate;

        Texture2D foreground;
        Texture2D rope;
        Texture2D door;

        JarodKhan jarod;

        public Limbo(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 3041;
            mapWidth = 4096;
            mapName = "Limbo";
            zoomLevel = 0.9f;

            // The map rectangle is pinned so its bottom edge sits at y 1080: 1080 - 3041 gives a
            // top of -1961. Later positions are written as mapRec.Y plus an offset measured from
            // that top.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight);

            enemyAmount = 0;

            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            toGreedRec = new Rectangle(2761, mapRec.Y + 3000, 300, 100);

            // Starting value that UpdateMapAnimations then moves toward -125 or 0, depending on
            // the player's height.
            cameraOffset.Y = -100;

            // At mapRec.Y + 1418 = -543 in world space; registered under id "1" in storyItems.
            beer = new InfernoBeer(2399, mapRec.Y + 1418);
            storyItems.Add("1", beer);

            // The gate stays in platforms, covering x 2719 to 3019 at y -470, until Update sees
            // finishedBeerQuestPlayed and takes it out.
            greedGate = new Platform(Game1.whiteFilter, new Rectangle(2719, -470, 300, 50), false, false, false, Platform.PlatformType.Room);
            platforms.Add(greedGate);

            // The same JarodKhan instance also goes into the Forest of Ents map's jarods list. The
            // Forest of Ents map must therefore already be in Game1.mapManager.maps when Limbo is
            // constructed.
            jarod = new JarodKhan(878, mapRec.Y + 1128, player, false, "*sigh* Never thought I'd live to see the day I died-- Wait, is that a Jarod Stone? I'm freeeeeee!", "*sigh* Never thought I'd live to see the day I died.", false);
            interactiveObjects.Add("1", jarod);

            ((Game1.mapManager.maps["Forest of Ents"]) as ForestOfEnts).jarods.Add(jarod);
        }


        public override void LoadContent()
        {
            base.LoadContent();


            background.Add(content.Load<Texture2D>("Maps\\Literature\\Limbo\\background"));
            foreground = content.Load<Texture2D>("Maps\\Literature\\Limbo\\foreground");
            rope = content.Load<Texture2D>("Maps\\Literature\\Limbo\\rope");
            door = content.Load<Texture2D>("Maps\\Literature\\Limbo\\door");

            // UnloadNPCContent lists the same names and extra lists, so the content loaded here is
            // released there.
            LoadNPC("Julius Caesar", new List<string> { "Naked" });
            LoadNPC("Theater Custodian");
            LoadNPC("King Hasbended");
            LoadNPC("Cleopatra");
            LoadNPC("Poseidon's Daughter");
            LoadNPC("Napoleon");
            LoadNPC("Jarod Khan");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            
            UnloadNPC("Julius Caesar", new List<string> { "Naked" });
            UnloadNPC("Theater Custodian");
            UnloadNPC("King Hasbended");
            UnloadNPC("Cleopatra");
            UnloadNPC("Poseidon's Daughter");
            UnloadNPC("Napoleon");
            UnloadNPC("Jarod Khan");
        }

        public override void PlayAmbience()
        {
            base.PlayAmbience();

            Sound.PlayAmbience("ambience_limbo_loop");
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();

            // Uses world coordinates. With the map bottom at 1080, any player below y 800 whose
            // VitalRec.X is strictly between 2730 and 3200 is sent to Greed at Greed.fromLimbo.
            // For example, Rec.Y 850 with X 2900 triggers the move, but X 3200 does not.
            if(player.Rec.Y > 800 && player.VitalRec.X > 2730 && player.VitalRec.X < 3200)
            {
                ForceToNewMap(toGreed, Greed.fromLimbo);
            }

            // Checked every frame. The Contains guard makes the removal happen once and leaves
            // later frames as no-ops.
            if(game.ChapterFour.ChapterBooleans["finishedBeerQuestPlayed"])
            {
                if(platforms.Contains(greedGate))
                    platforms.Remove(greedGate);
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Above y mapRec.Y + 1625 the offset drops 2 per frame while it is above -125. Starting from -100
            // it steps to -124, then to -126, and stops there. Lower down it climbs 2 per frame
            // and is clamped at exactly 0.
            if(player.VitalRec.Y < mapRec.Y + 1625)
            {
                if(cameraOffset.Y > -125)
                    cameraOffset.Y -= 2;
            }

            else
            {
                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y += 2;

                    if (cameraOffset.Y > 0f)
                        cameraOffset.Y = 0f;
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The lock is stored under id "1" and passed by ref into the Hall of the Replaced
            // portal, so that portal and doorLocks refer to the same lock.
            lock1 = new DoorLock("Replacement Key");
            doorLocks.Add("1", lock1);

            // Depends on AddPlatforms having run first, because the portals are placed on
            // platforms[0]. fromHistory instead uses the map's top edge, mapRec.Y.
            toHistory = new Portal(1700, platforms[0], "Limbo");
            toGreed = new Portal(3050, platforms[0], "Limbo");
            fromHistory = new Portal(1640, mapRec.Y, "Limbo");
            toHallOfReplaced = new Portal(3560, platforms[0], "Limbo", ref lock1);

            // With the portal disabled, the shown route into Greed is the forced move in Update.
            toGreed.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Reads static portals from other maps, so those maps must have run SetPortals before
            // this runs. Otherwise the stored destinations are null.
            portals.Add(toHistory, NapoleonsCamp.toLimbo);

            portals.Add(toGreed, Greed.toLimbo);

            portals.Add(toHallOfReplaced, HallOfTheReplaced.toLimbo);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Before the quest flag is set the door art is drawn; afterwards the rope art replaces
            // it.
            if (!game.ChapterFour.ChapterBooleans["finishedBeerQuestPlayed"])
            {
                s.Draw(door, new Vector2(2657, mapRec.Y + 1461), Color.White);
            }

            else
            {
                s.Draw(rope, new Vector2(2956, mapRec.Y + 1324), Color.White);
            }

            // Draws only the first 516×388 frame of each NPC sheet as fixed scenery. Cleopatra is
            // mirrored to face the other way.
            s.Draw(game.NPCSprites["Cleopatra"], new Vector2(2250 + 60, mapRec.Y + 2201), new Rectangle(0, 0, 516, 388), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            s.Draw(game.NPCSprites["Poseidon's Daughter"], new Vector2(2093, mapRec.Y + 2198), new Rectangle(0, 0, 516, 388), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // A separate Begin/End pass with the camera transform, run after the base drawing, so
            // the foreground texture covers everything drawn before it.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
        }
    }
}
