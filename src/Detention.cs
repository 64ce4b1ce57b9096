/*
 * Runs the basement detention room, where a tear forms over a fixed countdown and then opens into
 * a portal. While the chapter flag detetionPortalOpened is false, each Update advances
 * portalOpenTimer, counts ripAppearTimer down, fades in the rip and queues the janitor's remarks
 * at set ticks. When the timer reaches maxPortalTimer, Update sets the flag, unlocks the tear
 * portal and plays its opening sounds. The draw methods read the same flag to swap every layer for
 * its portal version. The tear sound emitter sits on the toAxis portal, so SetPortals must run
 * before LoadContent.
 */
#region

using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace CynoNix
{
    class Detention : MapClass
    {
        public static Portal fromOffice;
        public static Portal toAxis;

        Texture2D back;
        Texture2D backPortal;
        Texture2D fore;
        Texture2D light;
        Texture2D forePortal;
        Texture2D lightPortal;
        Texture2D rip;

        Dictionary<string, Texture2D> portal;
        int portalFrame = 0;
        int portalFrameDelay = 5;

        public SoundEmitter tearSound;

        /// <summary>
        /// Update ticks until the tear opens. With 4500 ticks, the rip starts showing at tick 4275,
        /// because ripAppearTimer starts at 95% of this value.
        /// </summary>
        int maxPortalTimer = 4500;
        int portalOpenTimer = 0;

        int ripAppearTimer;
        int postPortalDialogueTimer;

        /// <summary>
        /// Opacity of the rip texture, rising from 0 to about 1; at 0 the rip is not visible.
        /// </summary>
        float ripAlpha; 
        public Detention(List<Texture2D> bg, Game1 g, ref Player play) 
            : base(bg, g, ref play) 
        {
            mapHeight = 720;
            mapWidth = 2000;

            mapName = "Detention";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;

            // 4500 * 0.95 = 4275, so the rip begins to appear 225 ticks before the portal opens.
            ripAppearTimer = (int)(maxPortalTimer * 0.95f);
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

        }

        /// <summary>
        /// Rewinds the countdowns and the fade, locks the door, and locks the tear unless the
        /// portal has already opened. The chapter flag is not
        /// cleared here, so once the portal has opened, Update keeps taking the post-opening
        /// branch.
        /// </summary>
        public override void ResetMap()
        {
            ripAlpha = 0;
            portalOpenTimer = 0;

            ripAppearTimer = (int)(maxPortalTimer * 0.95f);
            postPortalDialogueTimer = 0;
            maxPortalTimer = 4500;

            toAxis.IsUseable = game.ChapterFive.ChapterBooleans["detetionPortalOpened"];
            fromOffice.IsUseable = false;
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_haunted_mansion_cellar");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // The countdown runs only until the flag is set; after that, portalOpenTimer stays at
            // maxPortalTimer.
            if(!game.ChapterFive.ChapterBooleans["detetionPortalOpened"])
            {
                portalOpenTimer++;

                ripAppearTimer--;

                // Fires once, because setting the flag stops the counting from the next tick on.
                // The loop-start and open events are started together.
                if (portalOpenTimer >= maxPortalTimer)
                {
                    game.ChapterFive.ChapterBooleans["detetionPortalOpened"] = true;

                    toAxis.IsUseable = true;

                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_loop_start");
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_open");
                }

                // ripAppearTimer equals exactly zero on one tick only, so the crack sound starts
                // once, while the fade below runs on every tick at or below zero.
                if (ripAppearTimer == 0)
                {
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_crack_start");
                }

                // At 0.005 per tick, the rip takes about 200 ticks to reach full opacity, from
                // tick 4275 to near 4475, just before the portal opens at 4500.
                if (ripAppearTimer <= 0 && ripAlpha < 1)
                {
                    ripAlpha += 0.005f;
                }
            }
            else
            {
                // Counts 50 ticks after opening and then queues the janitor's reaction once. The
                // counter stops at 50, so the line does not repeat until ResetMap sets the counter
                // back to 0.
                if (postPortalDialogueTimer < 50)
                {
                    postPortalDialogueTimer++;

                    if (postPortalDialogueTimer == 50)
                    {
                        Chapter.effectsManager.AddInGameDialogue("哇 ！ {italics}那 个 到 底 是 什 么 鬼 ？ ", "The Janitor", "Normal", 240);
                    }
                }
            }

            // Each remark fires on the single tick the countdown passes its value: 360, 940 and
            // 2040. After opening, the timer stays at maxPortalTimer, so none of them repeat. The
            // two lines at 2040 are queued back to back.
            if (portalOpenTimer == 360)
            {
                Chapter.effectsManager.AddInGameDialogue("What the--? Daryl! What the hell happened? I turn away for twenty minutes to find more cleanin' supplies, and you get thrown in the basement?", "The Janitor", "Normal", 400);
            }
            else if (portalOpenTimer == 940)
            {
                Chapter.effectsManager.AddInGameDialogue("My god, kid. As if things weren't bad enough. Now you're stuck in that dump. How the hell am I sposed to get you outta there?", "The Janitor", "Normal", 400);
            }
            else if (portalOpenTimer == 2040)
            {
                Chapter.effectsManager.AddInGameDialogue("It doesn't matter anyway. Kent and Eli won, Daryl. There's nothing an old janitor and a teenager could have done. We tried.", "The Janitor", "Normal", 400);
                Chapter.effectsManager.AddInGameDialogue("Welp, I'm gonna go take a nap now. Maybe if we're lucky your girlfriend will fly the building into the sun.", "The Janitor", "Normal", 300);

            }
            
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // After each reset to 4, a frame lasts 5 ticks, and frames 0 to 19 loop in a 100-tick
            // cycle. The first frame holds one tick longer because the delay starts at 5.
            portalFrameDelay--;
            if (portalFrameDelay < 0)
            {
                portalFrame++;
                portalFrameDelay = 4;

                if (portalFrame > 19)
                {
                    portalFrame = 0;
                }

            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            back = content.Load<Texture2D>("Maps/School/Detention/background");
            light = content.Load<Texture2D>("Maps/School/Detention/light");
            fore = content.Load<Texture2D>("Maps/School/Detention/fore");

            rip = content.Load<Texture2D>("Maps/School/Detention/rip");

            backPortal = content.Load<Texture2D>("Maps/School/Detention/backgroundPortal");
            lightPortal = content.Load<Texture2D>("Maps/School/Detention/lightPortal");
            forePortal = content.Load<Texture2D>("Maps/School/Detention/forePortal");

            // Reuses portal frames from another map's folder. Keys are "Portal" plus an index,
            // matching the 0 to 19 range in UpdateMapAnimations.
            portal = ContentLoader.LoadContent(content, "Maps/History/InsideGreatWall/PortalFrames");

            // UnloadNPCContent unloads the same three event names with the same count, so the two
            // lists must stay in step.
            Sound.LoadSoundEvents(new string[] { "small_tear_loop_start", "small_tear_crack_start", "small_tear_open" }, 3);

            LoadNPC("The Janitor", null, "student_male", false);

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Clearing drops emitters left from an earlier visit before tearSound is placed at the
            // toAxis portal's position, which needs toAxis to exist already.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tearSound, toAxis.PortalRecX, toAxis.PortalRecY, false);
            tearSound.Update();

        }

        public override void UnloadNPCContent()
        {          
            UnloadNPC("The Janitor", null, "student_male", false);

            Sound.UnloadSoundEvents(new string[] { "small_tear_loop_start", "small_tear_crack_start", "small_tear_open" }, 3);
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The tear at x 1780 and the door at x 994 both start locked, and Update unlocks only
            // toAxis when the countdown ends.
            toAxis = new Portal(1780, platforms[0], "Detention", Portal.DoorType.Tear);
            toAxis.IsUseable = false;

            fromOffice = new Portal(994, platforms[0], "Detention", Portal.DoorType.Door);
            fromOffice.IsUseable = false;
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Only the tear gets a destination here; the code reads AxisOfLiterature2's static
            // portal at call time, so that portal must already exist.
            portals.Add(toAxis, AxisOfLiterature2.fromDetention);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);   
        }

        //bg, platforms, ect
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            if (game.ChapterFive.ChapterBooleans["detetionPortalOpened"])
            {
                s.Draw(backPortal, new Vector2(0, 0), Color.White);
                s.Draw(lightPortal, new Vector2(703, 0), Color.White);

                // Stretches each frame into a 228-by-518 box at x 1790 and mirrors it
                // horizontally.
                s.Draw(portal["Portal" + portalFrame],
                    new Rectangle(1790, 127, 228, 518), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            
            }
            else
            {
                s.Draw(back, new Vector2(0, 0), Color.White);
                s.Draw(light, new Vector2(703, 0), Color.White);
                // Multiplying Color.White by ripAlpha fades all channels together, so the rip
                // stays unseen until ripAppearTimer reaches zero.
                s.Draw(rip, new Vector2(1817, 209), Color.White * ripAlpha);
            }

            s.End();
        }

        //mainly foreground
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            
            // The foreground switches on the same flag as the background, so both layers change on
            // the same tick.
            if (game.ChapterFive.ChapterBooleans["detetionPortalOpened"])
            {
                s.Draw(forePortal, new Vector2(811, 532), Color.White);      
            }
            else
            {
                s.Draw(fore, new Vector2(811, 532), Color.White);
            }

            s.End();
        }
    }
}
