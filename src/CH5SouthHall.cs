/*
 * Runs the hall's laser fence, which blocks the library door until the player uses the Library
 * Card. A player who holds the card, stands inside cardRec and presses interact or the left bumper
 * sets libraryUnlocked and powers the fence down. After that, Update fades the fence out and only
 * then makes the library door usable. The drawing code animates the tear portal and the laser
 * sprite sheet and shows the F prompt only while the card would work. Sound emitters for the tear
 * and the fence are rebuilt on each entry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    public class CH5SouthHall : MapClass {
        public static Portal ToMainLobby {
            get { return toMainLobby; }
        }

        Texture2D laserSprite, foreground, outhouse, backgroundTex;
        private int laserFrame, laserDelay = 5;
        /// <summary>
        /// Starts above 1, so at 0.005 per frame the fade takes about 300 updates before the alpha
        /// reaches 0 and the door opens.
        /// </summary>
        private float laserAlpha = 1.5f;
        /// <summary>
        /// frec is the F-prompt rectangle. cardRec is the area where the card can be used.
        /// </summary>
        Rectangle frec, cardRec;

        private Dictionary<string, Texture2D> portal;
        private int portalFrameDelay = 5, portalFrame;
        private static Portal toMainLobby;
        public static Portal toBathroom, toLibrary, toPrincessRoom;
        public SoundEmitter tearSound, laserSound;

        public CH5SouthHall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play) {
            mapHeight = 720;
            mapWidth = 5000;

            mapName = "South Hall 2";
            displayName = "South Hall";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            AddPlatforms();
            AddBounds();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.noirhalls;
            // Covers x 3890 to 4070 and y 457 to 545, just right of the fence.
            cardRec = new Rectangle(3890, 457, 180, 88);
        }

        public override void ResetMap()
        {
            // Restores the fence to full strength and locks the door again. LoadContent then
            // clears the alpha if the library was already unlocked.
            laserAlpha = 1.5f;
            toLibrary.IsUseable = false;
        }

        public override void PlayBackgroundMusic()
		{
			Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
		}

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_haunted_mansion_cellar");
        }

        public override void LoadContent() {
            base.LoadContent();

            backgroundTex = content.Load<Texture2D>("Maps/School/South Hall/backgroundCh5");
            foreground = content.Load<Texture2D>("Maps/School/South Hall/foregroundCh5");

            laserSprite = content.Load<Texture2D>("Maps/School/South Hall/laserSprite");

            // Frames are keyed "Portal0" to "Portal19", matching the range portalFrame cycles
            // through.
            portal = ContentLoader.LoadContent(content, "Maps/History/InsideGreatWall/PortalFrames");

            if (game.ChapterFive.ChapterBooleans["libraryUnlocked"])
            {
                // Skips the fade on re-entry. Update then sees the alpha at 0 and opens the door
                // on the first frame.
                laserAlpha = 0f; 
            }

            LoadNPC("The Janitor", null, "student_male", false);
            // These sound events must be loaded before SetSoundEmittersOnEnter plays them.
            Sound.LoadSoundEvents(new string[] { "small_tear_loop_start" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_laser_fence_start", "laser_fence_power_down" }, 2);
            SetSoundEmittersOnEnter();


        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // Starts from an empty list on each entry, so emitters from a previous visit are not
            // kept.
            soundEmitters.Clear();

            // Needs SetPortals to have created toPrincessRoom, because the emitter sits at that
            // portal's position.
            SetUpSoundEmitter(ref tearSound, toPrincessRoom.PortalRecX, toPrincessRoom.PortalRecY, false);
            tearSound.Update();
            Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_loop_start");

            SetUpSoundEmitter(ref laserSound, 3650, 360, false);
            laserSound.Update();

            // The fence hum starts only while the fence is still up.
            if (!game.ChapterFive.ChapterBooleans["libraryUnlocked"])
                Sound.PlaySoundEvent(laserSound.soundObject, "object_laser_fence_start");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("The Janitor", null, "student_male", false);  
            Sound.UnloadSoundEvents(new string[] { "object_laser_fence_start", "laser_fence_power_down" }, 2);
            Sound.UnloadSoundEvents(new string[] { "small_tear_loop_start" }, 1);

        }

        public override void Update()
        {
            base.Update();

            // This counter is decremented here but checked and reset in UpdateMapAnimations.
            // Starting from 5, it goes negative after 6 updates and moves the sheet on one frame.
            laserDelay--;

            PlayBackgroundMusic();
            PlayAmbience();

            // Sets the flag on the first update in this map and never changes it after that.
            if(!game.ChapterFive.ChapterBooleans["princessPortalOpened"])
            {
                game.ChapterFive.ChapterBooleans["princessPortalOpened"] = true;                   
            }

            if (game.ChapterFive.ChapterBooleans["libraryUnlocked"])
            {
                // The door stays locked until the fade has fully finished.
                if (laserAlpha > 0)
                    laserAlpha -= 0.005f;
                else
                    toLibrary.IsUseable = true; 
            }

            if(player.StoryItems.ContainsKey("Library Card"))
            {
                // All three conditions are needed: the story item, overlap with cardRec and a
                // fence that is still up. Once the flag is set this block can't fire again.
                if (player.VitalRec.Intersects(cardRec) && !game.ChapterFive.ChapterBooleans["libraryUnlocked"])
                {
                    if(HelperMethods.KeyPressed(Controls.interact.key) || MyGamePad.LeftBumperPressed())
                    {
                        Sound.PlaySoundEvent(laserSound.soundObject, "laser_fence_power_down");
                        game.ChapterFive.ChapterBooleans["libraryUnlocked"] = true;
                        Chapter.effectsManager.AddInGameDialogue("Strange. Doesn't look like they changed much in here.", "The Janitor", "Normal", 200);
                    }
                }
            }

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            if(laserDelay < 0)
            {
                laserFrame++;
                laserDelay = 5;
                if (laserFrame > 2)
                    laserFrame = 0;

            }

            portalFrameDelay--;
            if(portalFrameDelay < 0)
            {
                portalFrame++;
                // After the first wait the delay resets to 4, so the frame advances every 5 calls
                // and wraps after frame 19.
                portalFrameDelay = 4;
                if (portalFrame > 19)
                    portalFrame = 0;
            }
        }

        public override void SetPortals() {
            base.SetPortals();

            toMainLobby = new Portal(4800, platforms[0], mapName, Portal.DoorType.Door);
			toMainLobby.FButtonYOffset = -20;
			toMainLobby.PortalNameYOffset = -20;

            toLibrary = new Portal(3650, platforms[0], mapName, Portal.DoorType.Door);
            toLibrary.IsUseable = false; 

            toPrincessRoom = new Portal(2552, platforms[0], mapName, Portal.DoorType.Tear);

            

        }
		
		public override void SetDestinationPortals() {
            base.SetDestinationPortals();

            portals.Add(toMainLobby, CH5MainLobby.ToSouthHall);
            portals.Add(toLibrary, LibraryOne.toSouthHall);
            portals.Add(toPrincessRoom, PrincessLockerRoom.toSouthHall); 
        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);

            // Drawn at a fixed Y and shifted 180 left of the portal, so the 546-wide art spans
            // both sides of the doorway.
            s.Draw(portal["Portal" + portalFrame], new Rectangle(toPrincessRoom.PortalRecX - 180, 161, 546, 518), Color.White);
            // Each frame is a 209-wide column of the sheet, so frame 2 reads from x 418.
            // laserAlpha fades the fence.
            s.Draw(laserSprite, new Rectangle(3637, 276, 209, 330), new Rectangle(209 * laserFrame, 0, 209, 330), Color.White * laserAlpha);

            // Rectangle compares by value, so a fresh frec each draw still matches the one already
            // in the list.
            frec = new Rectangle(3914, 411, 43, 65);

            // The prompt is added only while the card can be used and removed in every other case,
            // including when the player doesn't hold the card.
            if(player.StoryItems.ContainsKey("Library Card"))
            {
                if (player.VitalRec.Intersects(cardRec) && !game.ChapterFive.ChapterBooleans["libraryUnlocked"])
                {
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                        Chapter.effectsManager.AddForeroundFButton(frec); 
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                }
            }
            else
            {
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
            }
            

        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // A separate batch with the camera transform makes the hall background scroll with the
            // world. It is drawn at x 1000 in map space.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(backgroundTex, new Vector2(1000, 0), Color.White);
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Drawn after the base parallax, so it covers the scene, starting at x 600.
            s.Draw(foreground, new Vector2(600, 0), Color.White);
            s.End();
        }
    }
}
