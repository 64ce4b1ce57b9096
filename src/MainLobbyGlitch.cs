/*
 * Two glitched maps share one pattern: a timer cycles three flickering background frames, and a
 * looping tear animation is drawn over it, with portals that start locked. The lobby map shakes
 * the camera at random intervals and draws one lit marker for each finished rift flag. Its door
 * opens only when all five flags are true. The quad map waits for its statue to be read, then runs
 * a one-time change: it widens the map, strips extra platforms, hides the statue, starts the tear
 * hum and opens the tear. The two maps link to each other through their static portals.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Lobby map whose animation state is advanced in UpdateMapAnimations and Draw, and whose door
    /// is unlocked from Update.
    /// </summary>
    class MainLobbyGlitch : MapClass
    {
        /// <summary>
        /// Static so that other maps' SetDestinationPortals can pair with them. They are only
        /// assigned once this map's constructor has run SetPortals.
        /// </summary>
        public static Portal toTowerOfHands;
        public static Portal toBridge;

        Texture2D back1;
        Texture2D back2;
        Texture2D back3;

        /// <summary>
        /// Runs 0 to 15. Starting at 5 makes the first frames show the second background set.
        /// </summary>
        int backgroundTimer = 5;

        Texture2D lights1;
        Texture2D lights2;
        Texture2D lights3;

        Texture2D light1;
        Texture2D light2;
        Texture2D light3;
        Texture2D light4;
        Texture2D light5;

        SoundEmitter tearSound;

        /// <summary>
        /// Tear animation frames, picked by position with ElementAt. The frame counter reaches 31,
        /// so at least 32 entries are needed.
        /// </summary>
        Dictionary<string, Texture2D> rip;
        int ripFrame;
        int ripDelay = 5;

        /// <summary>
        /// Frames left until the next camera shake. It counts down in Update.
        /// </summary>
        int rumbleTimer = 300;

        DoorLock bridgeLock;

        public MainLobbyGlitch(List<Texture2D> bg, Game1 g, ref Player play) : base (bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3325;
            mapName = "Main Lobby Glitch";
            displayName = "hahhahhAHHAHH HA HHAHHHAHAHHHAAHAHAH";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms must run before SetPortals, because both portals are placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
        }

        bool CapturedSpecialistOne()
        {
            return true;
        }


        public override void Update()
        {
            base.Update();

            // When the timer reaches zero, the camera shakes with a first argument of 3 to 29 and
            // a second of 1 to 5. The timer then restarts at 60 to 599 frames, so the shakes come
            // at irregular gaps.
            rumbleTimer--;
            if(rumbleTimer <= 0)
            {
                game.Camera.ShakeCamera(Game1.randomNumberGen.Next(3, 30), Game1.randomNumberGen.Next(1, 6), false);
                rumbleTimer = Game1.randomNumberGen.Next(60, 600);

            }
            // The door is enabled only when all five rift flags are true. Nothing in this class
            // sets it back to false once enabled.
            if (game.ChapterOne.ChapterBooleans["bridgeOfArmanhandRiftCompleted"] &&
                game.ChapterTwo.ChapterBooleans["centralSandsRiftCompleted"] &&
                game.ChapterTwo.ChapterBooleans["forestOfEntsRiftCompleted"] &&
                game.ChapterThree.ChapterBooleans["frankensteinRiftCompleted"] &&
                game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
                toBridge.IsUseable = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\lobbyGlitched0");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\lobbyGlitched1");
            back3 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\lobbyGlitched2");

            lights1 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalLights0");
            lights2 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalLights1");
            lights3= content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalLights2");

            light1 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalActivated1");
            light2 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalActivated2");
            light3 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalActivated3");
            light4 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalActivated4");
            light5 = content.Load<Texture2D>("Maps\\History\\Glitches\\MainLobby\\portalActivated5");

            // Loads the tear frames from the shared rip folder, the same set the quad map uses.
            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // After the clear, index 0 is the emitter just set up at the tear portal. It needs
            // toTowerOfHands to exist already. Unlike the quad map, the hum starts as soon as the
            // player enters.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tearSound, toTowerOfHands.PortalRecX, toTowerOfHands.PortalRecY, false);
            soundEmitters[0].Update();
            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_wasteland");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Cycles 0 to 15, one step per call. Values 0 to 4 show frame set one, 5 to 9 set two,
            // and 10 to 15 set three. The third set therefore stays up one tick longer.
            backgroundTimer++;
            if (backgroundTimer > 15) 
                backgroundTimer = 0;
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // The lobby background and the matching portal-light overlay at (1917, 111) are drawn
            // in the same batch. Both switch together on backgroundTimer.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            if (backgroundTimer < 5)
            {
                s.Draw(back1, Vector2.Zero, Color.White);
                s.Draw(lights1, new Vector2(1917, 111), Color.White);
            }
            else if (backgroundTimer < 10)
            {
                s.Draw(back2, Vector2.Zero, Color.White);
                s.Draw(lights2, new Vector2(1917, 111), Color.White);
            }
            else
            {
                s.Draw(back3, Vector2.Zero, Color.White);
                s.Draw(lights3, new Vector2(1917, 111), Color.White);
            }


            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The tear animation advances here in Draw, not in UpdateMapAnimations. The first step
            // waits 5 calls. After that ripDelay is reset to 1, so every later call moves one
            // frame, wrapping from 31 back to 0.
            ripDelay--;
            if (ripDelay <= 0)
            {
                ripFrame++;

                ripDelay = 1;

                if (ripFrame > 31)
                    ripFrame = 0;
            }



            // Each completed rift lights its own marker at a fixed point near the portal lights.
            // The lights grow one by one as the flags are set.
            if (game.ChapterOne.ChapterBooleans["bridgeOfArmanhandRiftCompleted"])
                s.Draw(light1, new Vector2(1965, 346), Color.White);
            if (game.ChapterTwo.ChapterBooleans["centralSandsRiftCompleted"])
                s.Draw(light2, new Vector2(1950, 221), Color.White);
            if (game.ChapterTwo.ChapterBooleans["forestOfEntsRiftCompleted"])
                s.Draw(light4, new Vector2(2187, 168), Color.White);
            if (game.ChapterThree.ChapterBooleans["frankensteinRiftCompleted"])
                s.Draw(light3, new Vector2(2067, 133), Color.White);
            if (game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
                s.Draw(light5, new Vector2(2269, 279), Color.White);


            // The tear sprite sits at (900, 187) and is always drawn, whatever the progress.
            s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(900, 187), Color.White);

        }

        public override void SetPortals()
        {
            base.SetPortals();

            // A tear stands at x 1222 and a door at x 2095, both on the first platform. The tear's
            // position is also where the hum emitter is placed.
            toTowerOfHands = new Portal(1222, platforms[0], mapName, Portal.DoorType.Tear);
            toBridge = new Portal(2095, platforms[0], mapName, Portal.DoorType.Door);
            toBridge.FButtonYOffset = -105;
            toBridge.PortalNameYOffset = -105;
            // The door starts locked, and only Update's five-flag check opens it.
            toBridge.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // The door and the quad's toMainLobby portal are each other's destinations. The other
            // maps' static portals must already exist here, or the entries would be paired with
            // null.
            portals.Add(toTowerOfHands, TowerOfHands.toRift);
            portals.Add(toBridge, TheQuadGlitch.toMainLobby);
        }
    }

    /// <summary>
    /// Quad map that switches, once, from a statue scene to a wider bridge scene after the statue
    /// is read. viewedStatue chooses which texture set every draw uses.
    /// </summary>
    public class TheQuadGlitch : MapClass
    {
        public static Portal toMainLobby;
        public static Portal toBridge;

        Texture2D back1;
        Texture2D back2;
        Texture2D back3;

        Texture2D fore1;
        Texture2D fore2;
        Texture2D fore3;

        Texture2D statue1;
        Texture2D statue2;
        Texture2D statue3;

        Texture2D bridgeBack1;
        Texture2D bridgeBack2;
        Texture2D bridgeBack3;

        Texture2D bridgeFore1;
        Texture2D bridgeFore2;
        Texture2D bridgeFore3;


        public Texture2D statueGlitchScene1;
        public Texture2D statueGlitchScene2;
        public Texture2D statueGlitchScene3;

        int statueFrame;
        int statueDelay = 5;

        int backgroundTimer = 5;

        /// <summary>
        /// Readable statue. Its hasBeenRead flag sets off the one-time change in Update.
        /// </summary>
        NoteStand statue;
        List<Texture2D> statueText;

        SoundEmitter tearSound;

        Dictionary<string, Texture2D> rip;
        int ripFrame;
        int ripDelay = 5;

        /// <summary>
        /// Set once and never cleared. It keeps the change in Update from running twice and
        /// switches the drawing to the bridge textures.
        /// </summary>
        bool viewedStatue;

        public TheQuadGlitch(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 2000;
            mapHeight = 720;
            mapName = "The Quad Glitch";
            displayName = "Altar of Our Most Glorious Saviours";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            AddPlatforms();
            AddBounds();


            // Platforms are added before SetPortals, because both portals use platforms[0].
            SetPortals();


            // Registered under key "1" as an interactive object, so the base map handles reading
            // it.
            statue = new NoteStand(902, 443, player, false, "", true, true, DarylHoldingSomethingMenu.HoldingThing.GlitchedStatue, 30, 0.01f);
            interactiveObjects.Add("1", statue);
            statueText = new List<Texture2D>();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Cleared first, so that loading content again does not add the four statue lines
            // twice.
            statueText.Clear();
            statueText.Add(content.Load<Texture2D>("Maps\\History\\Glitches\\Quad/line1"));
            statueText.Add(content.Load<Texture2D>("Maps\\History\\Glitches\\Quad/line2"));
            statueText.Add(content.Load<Texture2D>("Maps\\History\\Glitches\\Quad/line3"));
            statueText.Add(content.Load<Texture2D>("Maps\\History\\Glitches\\Quad/line4"));
            statue.SetTextToDraw(statueText);
            
            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitched0");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitched1");
            back3 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitched2");

            fore1 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitchedForeground0");
            fore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitchedForeground1");
            fore3 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\quadGlitchedForeground2");

            statueGlitchScene1 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\statue0");
            statueGlitchScene2 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\statue1");
            statueGlitchScene3 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\statue2");

            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");

            bridgeBack1 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeGlitched0");
            bridgeBack2 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeGlitched1");
            bridgeBack3 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeGlitched2");

            bridgeFore1 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeForeground0");
            bridgeFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeForeground1");
            bridgeFore3 = content.Load<Texture2D>("Maps\\History\\Glitches\\Quad\\bridgeForeground2");

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            soundEmitters.Clear();
            // The emitter sits at the tear. No sound starts here: the hum begins only in Update,
            // after the statue is read.
            SetUpSoundEmitter(ref tearSound, toBridge.PortalRecX, toBridge.PortalRecY, false);
            soundEmitters[0].Update();
        }

        /// <summary>
        /// Left empty, so the call on every Update plays no ambience from this class.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();

            // The same 0-to-15 flicker cycle as the lobby, but advanced in Update.
            backgroundTimer++;
            if (backgroundTimer > 15)
                backgroundTimer = 0;

            // Runs once, on the first Update after the statue is read.
            if(statue.hasBeenRead && !viewedStatue)
            {
                viewedStatue = true;

                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");

                // Widens the map from 2000 to 3000, keeping mapWidth and mapRec in step for the
                // bridge scene.
                mapWidth = 3000;
                mapRec.Width = 3000;

                //Delete the platforms
                if (platforms.Count > 1)
                {
                    // Keeps only platforms[0], which the portals stand on. For example, four
                    // platforms become one after RemoveRange(1, 3).
                    platforms.RemoveRange(1, platforms.Count - 1);
                }

                Game1.g.ChapterFour.ChapterBooleans["viewedGlitchedStatue"] = true;

                statue.IsHidden = true;

                // Clears the shown F-button prompts so that no statue prompt lingers once it is
                // hidden.
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();
                toBridge.IsUseable = true;

                // Runs again after the widening, so the bounds are rebuilt for the new map width.
                AddBounds();
            }
            
            
        }


        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // The tear animation steps here with the same timing as the lobby: a first wait of 5,
            // then one frame per call, wrapping after 31. It is only drawn once viewedStatue is
            // set.
            ripDelay--;
            if (ripDelay <= 0)
            {
                ripFrame++;

                ripDelay = 1;

                if (ripFrame > 31)
                    ripFrame = 0;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The quad and bridge backgrounds are drawn here in Draw, with the flicker set chosen
            // by backgroundTimer.
            if (backgroundTimer < 5)
            {
                if (viewedStatue)
                    s.Draw(bridgeBack1, new Vector2(0, 0), Color.White);
                else
                    s.Draw(back1, Vector2.Zero, Color.White);
            }
            else if (backgroundTimer < 10)
            {
                if (viewedStatue)
                    s.Draw(bridgeBack2, new Vector2(0, 0), Color.White);
                else
                    s.Draw(back2, Vector2.Zero, Color.White);
            }
            else
            {
                if (viewedStatue)
                    s.Draw(bridgeBack3, new Vector2(0, 0), Color.White);
                else
                    s.Draw(back3, Vector2.Zero, Color.White);
            }

            // The tear appears at (1076, 116) only after the statue is read, at the same moment
            // the tear portal opens.
            if (viewedStatue)
                s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(1076, 116), Color.White);

        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // The foreground uses a 1.05 transform before the statue is read and 1 afterwards.
            // This method does not call the base draw.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(viewedStatue ? 1f : 1.05f, this, game));

            if (backgroundTimer < 5)
            {
                // The bridge foreground is aligned to the right edge: x = MapWidth minus the
                // texture width. With the width at 3000, its right edge sits on the map's edge.
                // The quad foreground sits at x 1140.
                if (viewedStatue)
                    s.Draw(bridgeFore1, new Vector2(MapWidth - bridgeFore1.Width, 233), Color.White);
                else
                    s.Draw(fore1, new Vector2(1140, 0), Color.White);
            }
            else if (backgroundTimer < 10)
            {
                if (viewedStatue)
                    s.Draw(bridgeFore2, new Vector2(MapWidth - bridgeFore1.Width, 233), Color.White);
                else
                    s.Draw(fore2, new Vector2(1140, 0), Color.White);
            }
            else
            {
                if (viewedStatue)
                    s.Draw(bridgeFore3, new Vector2(MapWidth - bridgeFore1.Width, 233), Color.White);
                else
                    s.Draw(fore3, new Vector2(1140, 0), Color.White);
            }

            s.End();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // A door at x 10 and a tear at x 1400, both on the first platform, and both starting
            // unusable. Only the tear is opened, in Update's one-time change.
            toMainLobby = new Portal(10, platforms[0], mapName, Portal.DoorType.Door);
            toMainLobby.PortalNameYOffset = -90;
            toMainLobby.FButtonYOffset = -95;
            toMainLobby.IsUseable = false;

            toBridge = new Portal(1400, platforms[0], mapName, Portal.DoorType.Tear);
            toBridge.FButtonYOffset = -56;
            toBridge.PortalNameYOffset = -56;
            toBridge.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Makes the two-way link with the lobby door. The tear leads to the same destination
            // as the lobby's tear.
            portals.Add(toMainLobby, MainLobbyGlitch.toBridge);
            portals.Add(toBridge, TowerOfHands.toRift);
        }

    }
}
