/*
 * Defines one side-scrolling area in which the player can pick up a crashed pod as a story item,
 * which in turn allows the portal to the Pillars of Creation area. The constructor builds the map
 * and its portals, LoadContent loads the textures and NPCs and then starts the positioned
 * ambience, and Update watches the pod's trigger area and switches the portal on or off. The
 * drawing methods layer sky, sun, parallax strips and two-frame animated backgrounds behind the
 * play area, with the foreground drawn over it. Chapter-four story flags choose the music, which
 * scenery appears, and whether the pod, a dead troll or the Pastor Goblin sprite is shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using WwiseSharp;

namespace CynoNix
{
    internal class CrashSite : MapClass
    {
        /// <summary>
        /// Static so that other maps can pair their own portals with these in
        /// SetDestinationPortals; they are replaced each time SetPortals runs.
        /// </summary>
        public static Portal toPillarsOfCreation, toTowerOfHands;

        /// <summary>
        /// Counts 0 to 10 in UpdateMapAnimations and picks which of the two background frames is
        /// drawn.
        /// </summary>
        private int backgroundTimer;
        private Texture2D foreground, sky, parallax, sun, back1, back2, back12, back22, portal1, portal2, pod, hillLeft, hillRight, deadTroll;
        private Rectangle shipRec, shipFRec;
        /// <summary>
        /// Counts down after the pod is taken; the Pillars of Creation portal stays unusable until
        /// it reaches zero.
        /// </summary>
        private int takenShipTimer;
        private SoundEmitter amb1;
        public CrashSite(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5500;
            mapName = "Crash Site";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            // Platforms must exist before SetPortals, because both portals are placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // shipRec is the area the player must overlap to take the pod; shipFRec is where the
            // interact-button prompt is shown.
            shipRec = new Rectangle(1954, 274, 260, 320);
            shipFRec = new Rectangle(2058, 362, 43, 65);

            //interactive objects
            
            //pyramid torches ----------
            interactiveObjects.Add("1", new PyramidTorch(117, 224, PyramidTorch.FireColor.blue, true, 1)); 
            interactiveObjects.Add("2", new PyramidTorch(967, 224, PyramidTorch.FireColor.blue, true, 1));

            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\background11");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\background21");

            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\background22");

            portal1 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\portal1");
            portal2 = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\portal2");

            pod = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\pod");

            hillLeft = content.Load<Texture2D>("Maps\\History\\MikrovsHill\\hillLeft");
            hillRight = content.Load<Texture2D>("Maps\\History\\MikrovsHill\\hillRight");

            deadTroll = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\deadTroll");

            foreground = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\foreground");
            sky = content.Load<Texture2D>("Maps\\History\\DryDesert\\sky");
            parallax = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\parallax");
            sun = content.Load<Texture2D>("Maps\\History\\Glitches\\CrashSite\\sun");

            LoadNPC("Agent Brova");
            LoadNPC("Pastor Goblin");
            LoadNPC("Mikrov");

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
             // The emitter list is emptied before the ambience emitter is set up again on each
             // entry.
             soundEmitters.Clear();

            SetUpSoundEmitter(ref amb1, -226, 30, true);
            amb1.Update();
            // The one pyramid ambience object is given four points spread along the left side of
            // the map, from x -226 to 1026, all at height 30.
            List<WwiseSharpTransform> pos = new List<WwiseSharpTransform>();
            pos.Add(new WwiseSharpTransform(-226, 30, 0));
            pos.Add(new WwiseSharpTransform(226, 30, 0));
            pos.Add(new WwiseSharpTransform(626, 30, 0));
            pos.Add(new WwiseSharpTransform(1026, 30, 0));
            Sound.SetMultiplePositions(amb1.soundObject, pos.ToArray(), (ushort)pos.Count);
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_pyramid_general_play");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Agent Brova");
            UnloadNPC("Pastor Goblin");
            UnloadNPC("Mikrov");
        }

        public override void CheckSongChangeOnEnter()
        {
            base.CheckSongChangeOnEnter();
            // Wedding music plays only while Mikrov has left the hill and Brova is not divorced;
            // every other combination of flags falls back to the egypt track.
            if (game.ChapterFour.ChapterBooleans["mikrovLeftHill"] && !game.ChapterFour.ChapterBooleans["brovaDivorced"])
                currentBackgroundMusic = Sound.MusicNames.darylwedding;
            else
                currentBackgroundMusic = Sound.MusicNames.egypt;

        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }

        public override void Update()
        {
            base.Update();
           
            PlayBackgroundMusic();
            PlayAmbience();

            if (takenShipTimer > 0)
            {
                takenShipTimer--;
            }

            // The pod can only be taken once: after foundShip is set, this branch no longer runs
            // and the prompt is removed by the else branch.
            if (player.VitalRec.Intersects(shipRec) && !game.ChapterFour.ChapterBooleans["foundShip"])
            {
                if (HelperMethods.InteractPressed())
                {
                    game.ChapterFour.ChapterBooleans["foundShip"] = true;
                    player.AddStoryItem("Spaceship", "a Spaceship", 1);
                    // Setting the timer in the same update as the pickup keeps the portal shut for
                    // now: the check below sees 5 and disables it. It then counts 4, 3, 2, 1 and 0
                    // over the next five updates, and on the fifth the portal opens.
                    takenShipTimer = 5;
                }
                // The Contains check adds the prompt only once while the player stays in the area,
                // instead of adding a copy on every update.
                if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(shipFRec))
                {
                    Chapter.effectsManager.AddForeroundFButton(shipFRec);
                }
            }
            else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(shipFRec))
            {
                Chapter.effectsManager.foregroundFButtonRecs.Remove(shipFRec);
            }
            // The portal is set on every update, so it stays disabled until the flag is set and
            // the delay has run out.
            if (game.ChapterFour.ChapterBooleans["foundShip"] && takenShipTimer <= 0)
            {
                toPillarsOfCreation.IsUseable = true;
            }
            else
            {
                toPillarsOfCreation.IsUseable = false;
            }

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // From 10 the counter goes to 11 and is reset to 0, so it cycles through 11 values: 0
            // to 4 draw the first frame (5 updates) and 5 to 10 draw the second (6 updates).
            backgroundTimer++;
            if (backgroundTimer > 10)
                backgroundTimer = 0;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Both portals sit on the first platform, at x 2010 near the pod and at x 5156 near
            // the right end of the 5500-wide map.
            toPillarsOfCreation = new Portal(2010, platforms[0], "Crash Site");
            toTowerOfHands = new Portal(5156, platforms[0], "Crash Site");
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The pod drawing disappears once it has been taken, to match the story item the
            // player now holds.
            if (!game.ChapterFour.ChapterBooleans["foundShip"])
            {
                s.Draw(pod, new Vector2(1919,236), Color.White);
            }                    

            if (game.ChapterFour.ChapterBooleans["hitTrollKilled"] && !game.ChapterFour.ChapterBooleans["mikrovLeftHill"])
            {
                // The troll is drawn mirrored, and only between the troll being killed and Mikrov
                // leaving the hill.
                s.Draw(deadTroll, new Vector2(4068, 272), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0);         
            }
         
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The destination portals belong to the other maps, so their static fields must be set
            // by the time this runs.
            portals.Add(toPillarsOfCreation, PillarsOfCreation.toCrashSite);
            portals.Add(toTowerOfHands, TowerOfHands.toCrashLanding);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(foreground, new Vector2(1944, 595), Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Layers are drawn from back to front, each in its own batch with its own transform
            // factor: sky and the animated background use 1, the sun 0.1, the parallax strip 0.35
            // and the hills 0.9.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.End();

     
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.1f, this, game));
            s.Draw(sun, new Vector2(600, 0), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.35f, this, game));
            s.Draw(parallax, new Vector2(-200, 0), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.9f, this, game));

            // The hill pieces appear only after the hill is taken and before Brova's divorce.
            if (Game1.g.ChapterFour.ChapterBooleans["hillTaken"] && !Game1.g.ChapterFour.ChapterBooleans["brovaDivorced"])
            {
                s.Draw(hillLeft, new Vector2(2513, 279), Color.White);
                s.Draw(hillRight, new Vector2(2944, 288), Color.White);
            }
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            // The two background halves start at x 0 and x 4000, and the portal art is drawn with
            // the same frame, so all three switch together.
            if (backgroundTimer < 5)
            {
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back2, new Vector2(4000, mapRec.Y), Color.White);
                s.Draw(portal1, new Vector2(1657,185), Color.White);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(4000, mapRec.Y), Color.White);
                s.Draw(portal2, new Vector2(1657, 185), Color.White);
            }
             // This uses the same condition as the wedding music, so the Pastor Goblin sprite is
             // shown exactly when that music is chosen on entry.
             if (game.ChapterFour.ChapterBooleans["mikrovLeftHill"] && !game.ChapterFour.ChapterBooleans["brovaDivorced"])
            {
                s.Draw(game.NPCSprites["Pastor Goblin"], new Vector2(347,217), Color.White);
            }

            s.End();
        }
    }
}
