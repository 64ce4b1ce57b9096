/*
 * Builds the first library room: four monitors loop a static animation, each with a positional
 * static sound, and there are exits to the south hall and the second library room. LoadContent
 * loads the textures, the monitor frame set and the static sound event, then starts the emitters;
 * UnloadNPCContent releases the NPC and that sound event. UpdateMapAnimations advances two frame
 * counters that Draw shares among the monitors, and the two parallax draws add layers behind and
 * in front of the room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class LibraryOne : MapClass
    {
        public static Portal toSouthHall;
        public static Portal toLibrary2;
        
        Texture2D farBack;
        Texture2D fore;
        Texture2D foreParallax;
        /// <summary>
        /// Frame textures keyed by name. Draw looks up "skullStatic" plus a counter from 0 to 5, so
        /// the set must contain those six keys.
        /// </summary>
        Dictionary<string, Texture2D> monitors;

        /// <summary>
        /// The counters start two frames apart, which keeps neighbouring monitors out of step:
        /// after one advance they show 1 and 3, and each wraps from 5 back to 0.
        /// </summary>
        int staticFrame = 0, staticFrame2 = 2;
        /// <summary>
        /// Counts down the calls left before both frames advance.
        /// </summary>
        int staticDelay = 0;

        SoundEmitter mon1, mon2, mon3, mon4;

        public LibraryOne(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapWidth = 2320;
            mapHeight = 720;

            mapName = "Library One";
            displayName = "The Library";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;

            AddPlatforms();
            AddBounds();
            SetPortals();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\School\\Library1\\background"));

            foreParallax = content.Load<Texture2D>("Maps\\School\\Library1\\foreParallax");
            fore = content.Load<Texture2D>("Maps\\School\\Library1\\foreground");
            farBack = content.Load<Texture2D>("Maps\\School\\Library1\\farBack");

            monitors = ContentLoader.LoadContent(content, "Maps\\School\\Library1\\Skull Monitor Loop");

            LoadNPC("The Janitor", null, "student_male", false);

            // Loaded before SetSoundEmittersOnEnter below, which plays this event on every
            // emitter.
            Sound.LoadSoundEvents(new string[] {"axis_machine_static_start"}, 1);
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Emptied after the base call so that re-entering the room leaves only these four
            // emitters.
            soundEmitters.Clear();

            // Each emitter shares its x with the monitor Draw places at the same coordinate (513,
            // 881, 1249, 1610), so each static sound comes from its screen.
            SetUpSoundEmitter(ref mon1, 513, 360, false);
            mon1.Update();
            Sound.PlaySoundEvent(mon1.soundObject, "axis_machine_static_start");

            SetUpSoundEmitter(ref mon2, 881, 360, false);
            mon2.Update();
            Sound.PlaySoundEvent(mon2.soundObject, "axis_machine_static_start");

            SetUpSoundEmitter(ref mon3, 1249, 360, false);
            mon3.Update();
            Sound.PlaySoundEvent(mon3.soundObject, "axis_machine_static_start");

            SetUpSoundEmitter(ref mon4, 1610, 360, false);
            mon4.Update();
            Sound.PlaySoundEvent(mon4.soundObject, "axis_machine_static_start");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("The Janitor", null, "student_male", false);
            // Counterpart to the load in LoadContent.
            Sound.UnloadSoundEvents(new string[] { "axis_machine_static_start" }, 1);
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_elis_office");
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // The counter is decremented before the test, so the first call advances at once (0
            // becomes -1). After that, the reload to 3 makes every third call advance (3, 2, 1,
            // 0).
            staticDelay--;
            if (staticDelay <= 0)
            {
                staticDelay = 3;
                staticFrame++;
                staticFrame2++;

                if (staticFrame > 5)
                    staticFrame = 0;
                if (staticFrame2 > 5)
                    staticFrame2 = 0;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The first two monitors are mirrored, and the counters alternate, so monitors one and
            // three share one frame while two and four share the other.
            s.Draw(monitors["skullStatic" + staticFrame2], new Vector2(513, 260), null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            s.Draw(monitors["skullStatic" + staticFrame], new Vector2(881, 260), null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            s.Draw(monitors["skullStatic" + staticFrame2], new Vector2(1249, 260), Color.White);
            s.Draw(monitors["skullStatic" + staticFrame], new Vector2(1610, 260), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(fore, new Vector2(0, 0), Color.White);
            s.End();

            // Drawn after the foreground, so this layer sits on top of it, and it uses its own
            // 1.15 factor.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.15f, this, game));
            s.Draw(foreParallax, new Vector2(384, 208), Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // Drawn after the base background, so farBack covers it where they overlap.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(farBack, new Vector2(0, 0), Color.White);
            s.End();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toSouthHall = new Portal(10, platforms[0], mapName, Portal.DoorType.Door);
            // mapWidth - 200 gives 2120 in this 2320-wide room, on the same first platform as the
            // south-hall door.
            toLibrary2 = new Portal(mapWidth - 200, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toSouthHall, CH5SouthHall.toLibrary);
            portals.Add(toLibrary2, LibraryTwo.toLibrary1);
        }
    }
}
