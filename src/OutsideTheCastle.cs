/*
 * Builds and runs one side-scrolling map: the constructor lays out platforms, portals, water bands
 * and five barrels, LoadContent pulls in art, NPCs and the ocean emitter, and Update drives
 * chapter-three events from shared ChapterBooleans flags. A finished lumber quest opens the
 * far-right gate once, and that flag then both enables the castle portal in Update and hides the
 * closed door in the background pass. A water-pulled flag starts a one-off bat flight that Update
 * moves and animates and Draw renders. Drawing is split across passes: water layers 0 to 18 go
 * behind the scenery, and layers 19 to 22 go in front with the foreground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class OutsideTheCastle : MapClass
    {
        /// <summary>
        /// Public and static so other maps can point their own portals back here; they are rebuilt
        /// every time SetPortals runs.
        /// </summary>
        public static Portal fromTerrace;
        public static Portal toGhostHall;
        public static Portal toFrankensteinsCastle;

        Texture2D door;
        Texture2D doorOpen;
        Texture2D farBack;
        Texture2D farBack2;
        Texture2D foreground;
        Texture2D foreground2;
        Texture2D rocks;
        Texture2D rocks2;
        Texture2D ship;
        Texture2D water1;
        Texture2D ghostDoor;

        DoorLock ghostLock;
        /// <summary>
        /// Bat animation state is used only while batScenePlaying is true; batDelay is not reset
        /// when a scene starts, so the first frame step can come immediately.
        /// </summary>
        int batFrame;
        int batDelay;
        int batPosX;
        int batPosY;
        int rogerTransformTimer;

        bool batScenePlaying;

        List<WaterLayer> waterLayers;
        SoundEmitter oceanSound;

        public OutsideTheCastle(List<Texture2D> bg, Game1 g, ref Player play) 
            : base(bg, g, ref play)
        {
            // The map is one screen tall (720) and scrolls only sideways, since yScroll is false.
            mapHeight = 720;
            mapWidth = 6778;

            mapName = "Outside the Castle";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            yScroll = false;

            zoomLevel = 1.0f;

            // AddPlatforms must run before SetPortals, because SetPortals reads platforms[0] to
            // platforms[2].
            AddPlatforms();

            AddBounds();

            AddNPCs();

            SetPortals();

            waterLayers = new List<WaterLayer>();

            // Twenty-three bands are spaced 37 pixels apart, starting at y = -57; for example i =
            // 22 gives -57 + 814 = 757, just below the 720-pixel map.
            for (int i = 0; i < 23; i++)
            {
                waterLayers.Add(new WaterLayer(new Vector2(0, -57 + (37 * i)), true));
            }

            interactiveObjects.Add("1", new Barrel(game, 4373, mapRec.Y + 440, 
                Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f, 
                false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("2", new Barrel(game, 5752, mapRec.Y + 400,
                Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f,
                false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("3", new Barrel(game, 3030, mapRec.Y + 424,
                Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f,
                false, Barrel.BarrelType.frankenBarrel, true));

            interactiveObjects.Add("4", new Barrel(game, 3096, mapRec.Y + 440,
                Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f,
                false, Barrel.BarrelType.frankenBarrel, true));

            // This barrel differs from the other four only in the eighth constructor argument,
            // which is true here.
            interactiveObjects.Add("5", new Barrel(game, 2866, mapRec.Y + 530,
                Game1.interactiveObjects["Barrel"], true, 2, new int[] { 10, 1 }, 1.26f,
                true, Barrel.BarrelType.frankenBarrel, true));
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The zone sound bank is loaded before the ocean emitter is set up at the end of this
            // method.
            Sound.LoadZoneBank("frankenstein.bnk");

            ship = content.Load<Texture2D>("Maps\\Literature\\TallTaleTerrace\\boat");
            background.Add(content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\background"));
            background.Add(content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\background2"));
            farBack = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\farBack");
            farBack2 = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\farBack2");
            foreground = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\foreground");
            foreground2 = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\foreground2");
            rocks = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\rocks");
            rocks2 = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\rocks2");
            door = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\door");
            doorOpen = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\doorOpen");
            water1 = content.Load<Texture2D>("Maps\\Literature\\OutsideTheCastle\\water");
            ghostDoor = content.Load<Texture2D>("GhostDoor");

            LoadNPC("Disgruntled Citizens", null, "student_male", false);
            LoadNPC("Captain Cascioli", null, "student_male", false);
            LoadNPC("The Magister of Maps", null, "student_male", false);
            LoadNPC("Count Roger", null, "student_male", false);

            // The two companion NPCs are loaded only in chapter three; UnloadNPCContent mirrors
            // the same check so load and unload stay paired.
            if (game.chapterState == Game1.ChapterState.chapterThree)
            {
                LoadNPC("The Janitor", null, "", true);
                LoadNPC("The Princess", null, "", true);                
            }

            // Runs once: gateBrokenFinished is set here, so a later visit skips the block. It also
            // sets frankensteinOpen, which the background pass uses to stop drawing the closed
            // door.
            if (game.ChapterThree.ChapterBooleans["finishedLumberQuest"] && !game.ChapterThree.ChapterBooleans["gateBrokenFinished"])
            {
                game.ChapterThree.ChapterBooleans["gateBrokenFinished"] = true;
                game.ChapterThree.ChapterBooleans["frankensteinOpen"] = true;

                game.ChapterThree.NPCs["Disgruntled Citizens"].PositionX = 5864;
                game.ChapterThree.NPCs["Disgruntled Citizens"].PositionY = 176;
                // After the position is changed directly, UpdateRecAndPosition brings the NPC's
                // rectangle in line with it.
                game.ChapterThree.NPCs["Disgruntled Citizens"].UpdateRecAndPosition();
            }

            batScenePlaying = false;

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // The list is cleared after the base call, so only the ocean emitter added below is
            // active on this map.
            soundEmitters.Clear();

            SetUpSoundEmitter(ref oceanSound, 316, mapRec.Y + 490, false);
            Sound.PlaySoundEvent(oceanSound.soundObject, "ambience_ocean_play");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("The Magister of Maps", null, "student_male", false);
            UnloadNPC("Disgruntled Citizens", null, "student_male", false);
            UnloadNPC("Captain Cascioli", null, "student_male", false);
            UnloadNPC("Count Roger", null, "student_male", false);

            if (game.chapterState == Game1.ChapterState.chapterThree)
            {
                UnloadNPC("The Janitor", null, "", true);
                UnloadNPC("The Princess", null, "", true); 
            }

            // Pairs with the play event in SetSoundEmittersOnEnter so the ocean loop stops when
            // leaving.
            Sound.PlaySoundEvent(oceanSound.soundObject, "ambience_ocean_stop");
            oceanSound.StopSound();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.BatEnemy(content);
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_frankenstein_outside");
        }

        public override void Update()
        {
            base.Update();

            // Called every frame; PlayAmbience only names the ambience event.
            PlayAmbience();

            // The flag is set before the two lines are queued, so the dialogue fires only on the
            // first frame the player passes x = 5440 in chapter three.
            if (game.chapterState == Game1.ChapterState.chapterThree && 
                    player.VitalRecX > 5440 && 
                    !game.ChapterThree.ChapterBooleans["janitorSpokeOutsideCastle"])
            {
                game.ChapterThree.ChapterBooleans["janitorSpokeOutsideCastle"] = true;
                Chapter.effectsManager.AddInGameDialogue("That's a spooky ass castle. No doubt something sinister is happening in there.", "The Janitor", "Normal", 200);
                Chapter.effectsManager.AddInGameDialogue("I bet there's wrenches, too!", "The Princess", "Normal", 200);
            }

            //Move roger over
            if (game.ChapterThree.ChapterBooleans["pulledRogerFromWater"] && !game.ChapterThree.ChapterBooleans["rogerMovedToCastle"])
            {
                // The rogerMovedToCastle guard makes the smoke puff and bat scene start only once.
                game.ChapterThree.ChapterBooleans["rogerMovedToCastle"] = true;

                batScenePlaying = true;
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(1883, 369, 250, 250), 2, true, null);
                Sound.PlayGlobalRandomRegularPoof();
                batPosX = 1903;
                batPosY = 414;
            }

            // Portal usability is recomputed every frame from the flag, not stored once.
            if (game.ChapterThree.ChapterBooleans["gateBrokenFinished"])
            {
                toFrankensteinsCastle.IsUseable = true;
            }
            else
            {
                toFrankensteinsCastle.IsUseable = false;
            }

            if (batScenePlaying)
            {
                batDelay--;

                // The frame advances every fifth update and wraps after 4, cycling frames 0 to 4;
                // frame 4 takes its source from x = 856 in the sheet.
                if (batDelay <= 0)
                {
                    batFrame++;
                    batDelay = 5;

                    if (batFrame > 4)
                    {
                        batFrame = 0;
                    }
                }

                batPosX += 5;   
                batPosY -= 3;

                // The bat starts at (1903, 414) and moves (+5, -3) per update, so y drops below
                // -160 after 192 updates, at x = 2863, well short of the map width. That means the
                // height test is the one that ends the scene.
                if (batPosY < -160 || batPosX > MapWidth)
                {
                    batScenePlaying = false;
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Every layer is updated here, even though the bands are split across two draw passes.
            foreach (WaterLayer wl in waterLayers)
            {
                wl.Update();
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // The lock is kept under key "1" and passed by ref to the ghost hall portal, so that
            // portal and the doorLocks entry share one instance.
            ghostLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);

            fromTerrace = new Portal(1600, platforms[1], "Outside the Castle", Portal.DoorType.none);
            toGhostHall = new Portal(3538, platforms[0], "Outside the Castle", ref ghostLock, Portal.DoorType.Door);
            // The rectangle Y is overridden after construction because this portal sits on a door
            // rather than at the platform's default height.
            toGhostHall.PortalRecY = 322;
            toFrankensteinsCastle = new Portal(6550, platforms[2], "Outside the Castle", Portal.DoorType.none);
        }

        /// <summary>
        /// This reads the static portals of other maps, so those must already be built when this
        /// runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toGhostHall, GhostHallway.toOutsideTheCastle);
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toOutsideTheCastle);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (batScenePlaying)
            {
                s.Draw(game.EnemySpriteSheets["Vent Bat"], new Vector2(batPosX, batPosY), 
                    new Rectangle(214 * batFrame, 0, 214, 164), Color.White);
            }

            // Drawn after the bat so the ghost door art appears above it.
            DrawGhostPortal(s, ghostDoor, toGhostHall);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // A separate begin/end pair uses the camera transform so the ship, front water and
            // foreground draw above the main scene.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null,
                null, null, camera.Transform);

            s.Draw(ship, new Vector2(312, mapRec.Y + 21), null, Color.White, 0.0f,
                Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0.0f);

            // Only the last four bands (19 to 22) are drawn in front; the first 19 are drawn in
            // DrawBackgroundAndParallax.
            for (int i = 19; i < 23; i++)
            {
                waterLayers[i].Draw(s, water1);
            }

            DrawForegroundObjects(s);

            s.Draw(foreground, new Vector2(2550, mapRec.Y + 134), Color.White);
            s.Draw(foreground2, new Vector2(4548, mapRec.Y + 568), Color.White);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Begins its own batch with a 1.0 camera factor; no base call is made, so this pass
            // draws the whole background itself.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null,
                null, null, camera.GetTransform(1.0f, this, game));

            for (int i = 0; i < 19; i++)
            {
                waterLayers[i].Draw(s, water1);

                // Rocks are drawn between water bands, rocks2 after band 7 and rocks after band
                // 12, so later bands overlap each rock's lower part.
                if (i == 12)
                {
                    s.Draw(rocks, new Vector2(2307, mapRec.Y + 348), Color.White);
                }
                else if (i == 7)
                {
                    s.Draw(rocks2, new Vector2(2430, mapRec.Y + 207), Color.White);
                }
            }

            // The far scenery is drawn after all background water, so it covers the water wherever
            // it is opaque.
            s.Draw(farBack, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(farBack2, new Vector2(4000, mapRec.Y), Color.White);

            // The closed door shows until LoadContent sets frankensteinOpen once the lumber quest
            // is done.
            if (!game.ChapterThree.ChapterBooleans["frankensteinOpen"])
            {
                s.Draw(door, new Vector2(6682, mapRec.Y + 282), Color.White);
            }

            s.End();
        }
    }
}
