/*
 * Builds a mirrored, flickering version of a science classroom with a humming tear in space. Frame
 * counters changed in UpdateMapAnimations drive the drawing. A short cycle swaps between two
 * background and foreground textures, a random countdown briefly overlays one of two glitch
 * images, and a frame index animates the tear. Update enables the tear portal only while a chapter
 * flag is set. LoadContent sets up the looping hum at the tear.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class BackwardsScience105 : MapClass
    {
        static public Portal toScience104, toBreakRoom;
        Texture2D foreground, foreground2, back, back2, glitch, glitch2;
        /// <summary>
        /// Cycles through 0–10. Values 0–4 select the first texture pair and 5–10 select the
        /// second, so one flicker cycle lasts 11 updates (5 on the first pair, 6 on the second).
        /// </summary>
        int backgroundTimer = 5;
        /// <summary>
        /// Counts down to the next glitch. glitchNum picks which of the two glitch images is shown.
        /// </summary>
        int glitchTimer = 180, glitchNum;
        int ripDelay = 5, ripFrame;
        SoundEmitter tear;
        Dictionary<string, Texture2D> rip;
        public BackwardsScience105(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        { 
            mapHeight = 720;
            mapWidth = 2500;
            mapName = "Backwards Science 105";
            // The display name is the map name spelled backwards, to match the mirrored room.
            displayName = "501 ecneicS";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            // Platforms are added before SetPortals, because both portals are placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
        }
        public override void LoadContent()
        {
            base.LoadContent();
            back = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\back1");
            back2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\back2");
            foreground = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\foreground1");
            foreground2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\foreground2");
            glitch = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\glitch1");
            glitch2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\105\\glitch2");
            Sound.LoadZoneBank("science.bnk");
            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");
            // The list is cleared first so the tear emitter is the only entry, which lets it be
            // reached as soundEmitters[0].
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tear, 2352, mapRec.Y + 478, false);
            // The emitter is updated once before the loop starts, presumably so the hum plays from
            // the tear's position.
            soundEmitters[0].Update();
            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_ethereal");
        }
        public override void PlayBackgroundMusic()
        {
            // Called every frame from Update, so any music that starts again is paused straight
            // away.
            Sound.PauseCurrentMusic();
        }
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // The flag is checked every frame, so the tear portal opens as soon as the chapter
            // sets it, with no need to reload the map.
            if(game.ChapterFour.ChapterBooleans["openedSecondTear"])
            {
                toBreakRoom.IsUseable = true;
            }
            else toBreakRoom.IsUseable = false;
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // ripFrame indexes the rip dictionary through ElementAt, so it must stay below the
            // number of loaded frames.
            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref ripFrame, 31);
            backgroundTimer++;
            if(backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }
            // Trace: at 5 the glitch sound plays and an image is chosen; at 4, 3, 2 and 1 the
            // glitch is drawn; at 0 the timer is reset to a random 60–239. Because the minimum is
            // 60, every cycle passes through 5 before the glitch shows.
            glitchTimer--;
            if(glitchTimer == 5)
            {
                Sound.PlayGlobalSoundEvent("map_glitch");
                glitchNum = Game1.randomNumberGen.Next(2);
            }
            if (glitchTimer <= 0)
            {
                glitchTimer = Game1.randomNumberGen.Next(60, 240);
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The tear animation is drawn at a fixed world position, on top of whatever base.Draw
            // has already drawn.
            s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(1185, 138), Color.White);
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The foreground flicker follows backgroundTimer only, so it keeps flickering during a
            // glitch, when the background is replaced.
            if(backgroundTimer < 5)
            {
                s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(foreground2, new Vector2(0, mapRec.Y), Color.White);
            }
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The glitch overlay takes priority over the normal background flicker while it lasts.
            if (glitchTimer < 5)
            {
                if(glitchNum == 0)
                {
                    s.Draw(glitch, new Vector2(0, mapRec.Y), Color.White);
                }
                else
                {
                    s.Draw(glitch2, new Vector2(0, mapRec.Y), Color.White);
                }
            }
            else if (backgroundTimer < 5)
            {
                s.Draw(back, new Vector2(0, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back2, new Vector2(0, mapRec.Y), Color.White);
            }
            s.End();
        }
        public override void SetPortals()
        {
            base.SetPortals();
            toScience104 = new Portal(2275, platforms[0], "Backwards Science 105", Portal.DoorType.Door);
            toScience104.FButtonYOffset = -40;
            toScience104.PortalNameYOffset = -40;
            // Both portals carry this map's own name. The tear's use is governed by IsUseable in
            // Update.
            toBreakRoom = new Portal(1500, platforms[0], "Backwards Science 105", Portal.DoorType.Tear);
            toBreakRoom.FButtonYOffset = -40;
            toBreakRoom.PortalNameYOffset = -40;
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The other maps' static portal fields are read at the moment this runs, so those maps
            // must have created their portals first.
            portals.Add(toScience104, BackwardsScience104.toScience105);
            portals.Add(toBreakRoom, ScienceBreakRoom.toBackwards105);
        }
    }
}
