/*
 * Runs the warehouse level. It layers the level's art, starts an Octopaul cutscene once the player
 * has walked past x 2450 and come back, and then runs two enemy waves while the nested Octopaul
 * drops ExplodingTextbook projectiles. Update is the hub. It counts accepted spawns in
 * enemiesSlain, moves from wave 0 to wave 1 after 8 spawns, and clears the map after 18 once
 * enemiesInMap is empty; clearing slides the door and unlocks both portals. Octopaul owns the
 * textbook list, which the map draws in its foreground pass, and each textbook handles its own
 * fall, fuse, explosion and damage to one or both players. LoadContent must run before Update,
 * because it creates octoPaul and the three sound emitters that Update reads by index 0 to 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class OldWarehouse : MapClass
    {
        /// <summary>
        /// Created in SetPortals, which the constructor calls. Both stay unusable until the door
        /// reaches y 0 in Update.
        /// </summary>
        public static Portal toAlleyway;
        public static Portal toDocks;

        /// <summary>
        /// Frame sprites keyed by name and handed to Octopaul; see Octopaul.Draw for the keys it
        /// builds.
        /// </summary>
        Dictionary<string, Texture2D> paul;
        List<Texture2D> rain;

        /// <summary>
        /// Index into rain that cycles 0 to 2, so rain must hold at least three textures.
        /// </summary>
        int rainFrame;

        Texture2D backgroundClosed;
        Texture2D backgroundOpen;
        Texture2D door;
        Texture2D farBackground;
        Texture2D foreground0;
        Texture2D foreground1;
        Texture2D foreground2;
        Texture2D foreground3;
        Texture2D lights0;
        Texture2D lights1;
        Texture2D lights2;
        Texture2D parallax;
        Texture2D sky;
        Texture2D drip;
        Texture2D splashSheet;

        /// <summary>
        /// Ticks left before the rain advances a frame: the first advance comes after 5 ticks, then
        /// one every 4.
        /// </summary>
        int rainFrameDelay = 5;

        /// <summary>
        /// Set once, when the second wave is gone. It stops attacks, spawns and chatter, swaps
        /// backgroundClosed for backgroundOpen and starts the door moving.
        /// </summary>
        bool clearedMap;

        /// <summary>
        /// Draw Y of the door. After clearing it moves 2 px per frame from -600 to 0, which takes
        /// 300 frames.
        /// </summary>
        int garageDoorY = -600;

        /// <summary>
        /// Splash sheet frame: values 0 to 4 are drawn and 5 hides the splash.
        /// </summary>
        int splashFrame;
        int splashFrameDelay;
        int timeUntilNextDrip;
        /// <summary>
        /// Y of the falling drop, which restarts at -50 after each landing.
        /// </summary>
        float dropPosY = -50;
        float dripVel;

        /// <summary>
        /// lightFrame picks the light and foreground overlays (0 to 3), and a value of 3 ends the
        /// silhouette phase. This class only reads it.
        /// </summary>
        public int lightTimer;
        public int lightFrame;

        /// <summary>
        /// Latched when the player passes x 2450 before the cutscene; the cutscene can only trigger
        /// after this.
        /// </summary>
        bool passedOctopaul;

        /// <summary>
        /// Incremented only when an enemy is actually added, so it counts spawns rather than kills.
        /// The wave thresholds 8 and 18 compare against it.
        /// </summary>
        int enemiesSlain;

        /// <summary>
        /// 0 in the first wave and 1 in the second. It also raises the trenchcoat cap and shifts
        /// Octopaul's timings.
        /// </summary>
        int wave;

        /// <summary>
        /// Frames until Octopaul's next attack. It only counts down while he is idle, after the
        /// cutscene and before clearing.
        /// </summary>
        int paulAttackTimer = 600;

        /// <summary>
        /// Frames to wait after wave 0 before wave 1 starts spawning.
        /// </summary>
        int intermissionTimer;

        public Octopaul octoPaul;

        SoundEmitter doorSound;
        SoundEmitter windowSound;
        SoundEmitter paulSound;

        /// <summary>
        /// SetPortals reads platforms[0], so AddPlatforms has to run before it. Both enemy tallies
        /// start at 0 because the Respawn methods index them directly. silhouetteDaryl starts true,
        /// which Update uses to block attacks.
        /// </summary>
        public OldWarehouse(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3250;
            mapName = "Old Warehouse";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noir_intro;

            coopOneScreen = true;

            silhouetteDaryl = true;

            enemyNamesAndNumberInMap.Add("Textbook Bat", 0);
            enemyNamesAndNumberInMap.Add("Trenchcoat", 0);
        }
        /// <summary>
        /// Grayscale is set only while the cutscene is unplayed, and UnloadNPCContent clears it
        /// along with the Octopaul face.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Noir\\Warehouse\\backgroundFront"));

            backgroundClosed = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\backgroundClosed");
            backgroundOpen = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\backgroundOpen");
            door = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\door");
            farBackground = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\farBackground");
            foreground0 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\foreground0");
            foreground1 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\foreground1");
            foreground2 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\foreground2");
            foreground3 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\foreground3");
            lights0 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\lights0");
            lights1 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\lights1");
            lights2 = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\lights2");
            parallax = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\parallax");
            sky = content.Load<Texture2D>("Maps\\Noir\\Warehouse\\sky");
            drip = content.Load<Texture2D>("Maps\\School\\Closet\\drip");
            splashSheet = content.Load<Texture2D>("Maps\\School\\Closet\\splashSheet");

            Game1.npcFaces["Octopaul"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\Octopaul");

            rain = ContentLoader.LoadContent(content, "Maps\\Noir\\Alleyway\\Rain").Values.ToList();

            paul = ContentLoader.LoadContent(content, "Maps\\Noir\\Warehouse\\Paul");

            if (!game.Prologue.ChapterBooleans["octopaulScenePlayed"])
            {
                Game1.currentGameEffect = Game1.grayscale;
            }
            // Octopaul is placed at the map origin, and his rectangle takes the size of the first
            // sprite in paul, so that dictionary must not be empty.
            octoPaul = new Octopaul(paul, 0, 0, content.Load<Texture2D>("Maps\\Noir\\Warehouse\\ExplodingTextbooks"));

            // Clearing first puts the door, window and Paul emitters at indices 0, 1 and 2 in that
            // order. This method and Update address them by those indices.
            soundEmitters.Clear();

            if (soundEmitters.Contains(doorSound) == false)
            {
                doorSound = new SoundEmitter(toAlleyway.PortalRec.Center.X, toAlleyway.PortalRec.Center.Y, false);
                soundEmitters.Add(doorSound);
            }
            soundEmitters[0].Update();
            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_warehouse_rain_door_play");

            if (soundEmitters.Contains(windowSound) == false)
            {
                windowSound = new SoundEmitter(2383, 301, false);
                soundEmitters.Add(windowSound);
            }
            soundEmitters[1].Update();
            Sound.PlaySoundEvent(soundEmitters[1].soundObject, "object_warehouse_rain_window_loop_play");

            if (soundEmitters.Contains(paulSound) == false)
            {
                paulSound = new SoundEmitter(1610, 378, false);
                soundEmitters.Add(paulSound);
            }
            soundEmitters[2].Update();
            // Octopaul plays his agitate sounds through this emitter in StartAttack and
            // StopAttack, so it has to be set before any attack starts.
            octoPaul.paulSound = paulSound;
        }

        /// <summary>
        /// Adds at most one Textbook Bat, and only when none is tallied. Spawn X is the player's
        /// centre - 1250 + side*2000 + 0..299. With the player at 1600, side 0 gives 350..649 and
        /// side 1 gives 2350..2649. A candidate outside 100..mapWidth is dropped, and this call
        /// does not retry.
        /// </summary>
        public override void RespawnFlyingEnemies(Rectangle bounds)
        {
            base.RespawnFlyingEnemies(bounds);

            if (enemyNamesAndNumberInMap["Textbook Bat"] < 1)
            {
                TextbookBat textbookBat = new TextbookBat(pos, "Textbook Bat", game, ref player, this, mapRec, false, Enemy.EnemyLevel.basic);
                int randomSide = Game1.randomNumberGen.Next(2);

                textbookBat.Hostile = true;

                textbookBat.RecX = player.Rec.Center.X - 1250 + randomSide * 2 * 1000 + Game1.randomNumberGen.Next(300);

                textbookBat.PositionX = textbookBat.RecX;

                if (textbookBat.RecX >= 100 && textbookBat.RecX + textbookBat.Rec.Width <= mapWidth)
                {
                    enemiesSlain++;

                    enemyNamesAndNumberInMap["Textbook Bat"]++;

                    AddEnemyToEnemyList(textbookBat);
                }
            }
        }
        /// <summary>
        /// Adds one Trenchcoat per call while the tally is below 3 + wave, which is 3 in wave 0 and
        /// 4 in wave 1. Update calls this every frame, so the cap is refilled whenever the tally is
        /// below it. X uses the same formula as the bats. With the player at 300, side 0 gives
        /// -950..-651 and is rejected, while side 1 gives 1050..1349.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            if (enemyNamesAndNumberInMap["Trenchcoat"] < 3 + wave)
            {
                TrenchcoatEnemy trenchcoat = new TrenchcoatEnemy(pos, "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);

                // Puts the enemy's feet 10 px above the top of platforms[platformNum].
                monsterY = platforms[platformNum].Rec.Y - trenchcoat.Rec.Height - 10;

                trenchcoat.Hostile = true;

                int randomSide = Game1.randomNumberGen.Next(2);

                trenchcoat.RecX = player.Rec.Center.X - 1250 + randomSide * 2 * 1000 + Game1.randomNumberGen.Next(300); 

                trenchcoat.PositionX = trenchcoat.RecX;

                trenchcoat.Position = new Vector2(trenchcoat.RecX, monsterY);
 
                // A rejected spawn neither adds an enemy nor moves enemiesSlain, so only accepted
                // spawns advance the wave.
                if (trenchcoat.RecX >= 100 && trenchcoat.RecX + trenchcoat.Rec.Width <= mapWidth)
                {
                    enemiesSlain++;

                    enemyNamesAndNumberInMap["Trenchcoat"]++;

                    AddEnemyToEnemyList(trenchcoat);
                }
            }
        }
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SharedTrenchcoatSounds(content);
            EnemyContentLoader.Trenchcoat(content);
            EnemyContentLoader.TextbookBat(content);
        }

        /// <summary>
        /// Undoes the global changes made in LoadContent: it drops the grayscale effect, sets the
        /// Octopaul face back to whiteFilter and stops the door rain sound.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Game1.currentGameEffect = null;
            Game1.npcFaces["Octopaul"].faces["Normal"] = Game1.whiteFilter;
            Sound.PlayGlobalSoundEvent("object_warehouse_rain_door_stop");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_warehouse");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Attacks stay disabled for both players while the silhouette phase lasts. Once it
            // ends, the else branch turns them back on the next frame, and only if they are still
            // off.
            if (silhouetteDaryl)
            {
                player.canAttack = false;
                if (game.coOpMode)
                {
                    game.Player2.canAttack = false;
                }
            }
            else if(player.canAttack == false)
            {
                player.canAttack = true;
                if (game.coOpMode)
                {
                    game.Player2.canAttack = true;
                }
            }

            // The silhouette phase ends when lightFrame reaches 3, which also removes the light
            // overlay in Draw.
            if(lightFrame == 3)
            {
                silhouetteDaryl = false;
            }

            //Intro

            if (player.Rec.Center.X > 2450 && game.Prologue.ChapterBooleans["octopaulScenePlayed"] == false)
            {
                // Passing x 2450 arms the trigger, so the scene plays only as the player walks
                // back toward Octopaul.
                passedOctopaul = true;
            }

            if (game.Prologue.ChapterBooleans["octopaulScenePlayed"] == false && passedOctopaul == true)
            {
                // The cutscene fires when the player's centre lies strictly inside 1420..1480 or
                // 1756..1800. Setting octopaulScenePlayed stops it firing again and enables the
                // attack and spawn logic below.
                if ((player.Rec.Center.X > 1420 && player.Rec.Center.X < 1480)
                    || (player.Rec.Center.X > 1756 && player.Rec.Center.X < 1800))
                {
                    game.Prologue.prologueScenes = Prologue.PrologueScenes.DaydreamOctopaul;
                    game.Prologue.ChapterBooleans["octopaulScenePlayed"] = true;
                    game.CurrentChapter.StartCutscene();

                    Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_3");
                }
            }

            // Wave Stuff

            if (intermissionTimer > 0)
            {
                intermissionTimer--;
            }

            // Random.Next excludes its upper bound. In wave 0 Octopaul waits 350..649 frames and
            // attacks for 250..499; in wave 1 he waits 300..599 and attacks for 400..649.
            if (!octoPaul.attacking && game.Prologue.ChapterBooleans["octopaulScenePlayed"] && clearedMap == false
                && game.CurrentChapter.state == Chapter.GameState.Game)
            {
                paulAttackTimer--;

                if (paulAttackTimer <= 0)
                {
                    paulAttackTimer = Game1.randomNumberGen.Next(350 - wave * 50, 650 - wave * 50);
                    octoPaul.StartAttack(Game1.randomNumberGen.Next(250 + wave * 150, 500 + wave * 150));
                }
            }

            if (octoPaul.attacking)
            {
                // This check runs before octoPaul.Update, which resets frameDelay to 6 and then
                // decrements it. frameDelay therefore reads 5 on exactly one tick per animation
                // frame, so the throw sound plays once each time frame 0 or frame 4 comes up.
                if (octoPaul.frame == 0 || octoPaul.frame == 4 )
                {
                    if (octoPaul.frameDelay == 5)
                    {
                        Sound.PlaySoundEvent(soundEmitters[2].soundObject, "octopaul_book_throw");
                    }
                }
            }

            // canTalk is false once the map is cleared, so random chatter stops while textbooks
            // already falling keep updating.
            octoPaul.Update(clearedMap == false);

            // Respawning Enemies
            if (game.Prologue.ChapterBooleans["octopaulScenePlayed"] 
                && clearedMap == false
                && game.CurrentChapter.state == Chapter.GameState.Game)
            {
                // Wave 0 spawns until 8 have been accepted. Wave 1 waits out the intermission and
                // then spawns until the total reaches 18, which is 10 more.
                if ((enemiesSlain < 8 && wave == 0) || 
                    (wave == 1 && intermissionTimer <= 0 && enemiesSlain < 18))
                {
                    RespawnGroundEnemies();
                }
            }

            // Wave Stuff
            if (enemiesSlain >= 8 && wave == 0 && enemiesInMap.Count == 0)
            {
                octoPaul.StopAttack();
                octoPaul.ResetRandomDialogue();

                Chapter.effectsManager.ClearDialogue();
                Chapter.effectsManager.AddInGameDialogue("Uh oh, buddy, here comes more of them! Don't worry, how about some textbooks???", "Octopaul", "Normal", 240);

                wave = 1;
                intermissionTimer = 220;
                paulAttackTimer = 60;
            }

            // Door Opening
            if (enemiesSlain >= 18 && wave == 1 && enemiesInMap.Count == 0 && clearedMap == false)
            {
                Sound.PlayGlobalSoundEvent("object_warehouse_steel_door_close");
                Sound.PlaySoundEvent(soundEmitters[2].soundObject, "octopaul_water_bubble_stop");

                clearedMap = true;
                octoPaul.StopAttack();
                octoPaul.ResetRandomDialogue();
                Chapter.effectsManager.ClearDialogue();
                Chapter.effectsManager.AddInGameDialogue("Wait! Don't leave yet, I was just about to promote you! How does Super Detective sound?", "Octopaul", "Normal", 300);

            }

            // The door steps from -600 by 2, so it lands exactly on 0 after 300 frames with a
            // light shake on each. At 0 a stronger shake plays and both portals unlock.
            if (clearedMap && garageDoorY < 0)
            {
                garageDoorY += 2;
                game.Camera.ShakeCamera(1, 1, false);
                if (garageDoorY >= 0)
                {
                    //Music Switch
                    Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_3");

                    game.Camera.ShakeCamera(5, 5, false);
                    toAlleyway.IsUseable = true;
                    toDocks.IsUseable = true;
                }
            }

            rainFrameDelay--;

            if (rainFrameDelay <= 0)
            {
                rainFrameDelay = 4;
                rainFrame++;

                if (rainFrame > 2)
                {
                    rainFrame = 0;
                }
            }

            // After a landing the splash advances one frame every 4 ticks, so frames 0 to 4 play
            // over about 20 ticks and frame 5 hides it.
            if (splashFrame < 5)
            {
                splashFrameDelay--;

                if (splashFrameDelay <= 0)
                {
                    splashFrame++;
                    splashFrameDelay = 4;
                }
            }

            // The drop's speed grows by 0.4 each frame, so after n frames its Y is -50 +
            // 0.2·n(n+1). After 58 frames it is at 634.4 and after 59 at 658, so it lands on the
            // 59th frame. It then starts a splash and waits 250 frames before falling again.
            if (timeUntilNextDrip > 0)
            {
                timeUntilNextDrip--;
            }
            else
            {
                if (dropPosY < 653)
                {
                    dripVel += 0.4f;
                    dropPosY += dripVel;
                }
                else
                {
                    splashFrame = 0;
                    splashFrameDelay = 4;
                    dropPosY = -50;
                    dripVel = 0;
                    timeUntilNextDrip = 250;
                }
            }


        }
        /// <summary>
        /// Both doors stand on platforms[0], at x 430 and x 2860, and stay locked until the door
        /// finishes. The -40 offsets raise the button prompt and the name label.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            toAlleyway = new Portal(430, platforms[0], "Old Warehouse", Portal.DoorType.Door);
            toAlleyway.IsUseable = false;
            toAlleyway.FButtonYOffset = -40;
            toAlleyway.PortalNameYOffset = -40;

            toDocks = new Portal(2860, platforms[0], "Old Warehouse", Portal.DoorType.Door);
            toDocks.IsUseable = false;
            toDocks.FButtonYOffset = -40;
            toDocks.PortalNameYOffset = -40;
        }

        /// <summary>
        /// Pairs each door with the matching portal of the linked map.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toAlleyway, DarkAlleyway.toOldWarehouse);
            portals.Add(toDocks, DetectiveDocks.toOldWarehouse);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();
        }

        /// <summary>
        /// Draws the light overlay on top of the base map. lightFrame 3 has no light texture, so
        /// nothing is drawn for it.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch(lightFrame)
            {
                case 0:
                    s.Draw(lights0, mapRec, Color.White);
                    break;
                case 1:
                    s.Draw(lights1, mapRec, Color.White);
                    break;
                case 2:
                    s.Draw(lights2, mapRec, Color.White);
                    break;
            }
        }

        /// <summary>
        /// Runs with the current game effect, which is grayscale before the cutscene. Textbooks,
        /// the drip and the splash are drawn first, so the foreground covers them.
        /// </summary>
        public override void DrawParallaxAndForegroundInFrontOfFlyingEnemies(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);

            game.CalculateEffectMatrix(Game1.camera.GetTransform(1, this, game));

            s.Begin(SpriteSortMode.Immediate,
            BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1, this, game));

            for (int i = 0; i < octoPaul.textbooks.Count; i++)
            {
                octoPaul.textbooks[i].Draw(s);
            }

            s.Draw(drip, new Vector2(2305, dropPosY), Color.White);

            if (splashFrame < 5)
            {
                // Each splash frame is a 400x100 cell; frame 3, for example, reads x 1200..1599.
                s.Draw(splashSheet, new Vector2(2250, 620), new Rectangle(400 * splashFrame, 0, 400, 100), Color.White);
            }

            switch (lightFrame)
            {
                case 0:
                    s.Draw(foreground0, mapRec, Color.White);
                    break;
                case 1:
                    s.Draw(foreground1, mapRec, Color.White);
                    break;
                case 2:
                    s.Draw(foreground2, mapRec, Color.White);
                    break;
                case 3:
                    s.Draw(foreground3, mapRec, Color.White);
                    break;
            }

            s.End();

        }

        /// <summary>
        /// Draws four batches. The sky uses camera factor 0, the parallax uses .93, and rain,
        /// farBackground and Octopaul use 1. Every batch that carries Game1.currentGameEffect first
        /// calls CalculateEffectMatrix with the same transform it passes to Begin.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            game.CalculateEffectMatrix(Game1.camera.GetTransform(0, this, game));

            s.Begin(SpriteSortMode.Immediate,
            BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(0, this, game));

            s.Draw(sky, mapRec, Color.White);

            s.End();

            game.CalculateEffectMatrix(Game1.camera.GetTransform(.93f, this, game));

            s.Begin(SpriteSortMode.Immediate,
            BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(.93f, this, game));

            // Places the parallax so its right edge sits 100 px left of the map's right edge.
            s.Draw(parallax, new Vector2(mapWidth - parallax.Width - 100, 0), Color.White);

            s.End();

            game.CalculateEffectMatrix(Game1.camera.GetTransform(1, this, game));

            s.Begin(SpriteSortMode.Immediate,
            BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1, this, game));

            // The rain rectangle covers x 2000..3477, which runs past the 3250 map width.
            s.Draw(rain[rainFrame], new Rectangle(2000,0, 1477, 720), Color.White);
            s.Draw(farBackground, mapRec, Color.White);

            octoPaul.Draw(s);

            s.End();

            //front

            s.Begin(SpriteSortMode.Deferred,
            BlendState.AlphaBlend, null, null, null, null, game.Camera.Transform);

            if (clearedMap)
            {
                s.Draw(backgroundOpen, mapRec, Color.White);
            }
            else
            {
                s.Draw(backgroundClosed, mapRec, Color.White);
            }

            s.End();

            game.CalculateEffectMatrix(game.Camera.Transform);

            s.Begin(SpriteSortMode.Deferred,
            BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, game.Camera.Transform);

            s.Draw(door, new Vector2(1248, garageDoorY), Color.White);

            s.End();
        }
        #region Octopaul
        /// <summary>
        /// Octopaul runs his idle and attack animations, a bubble loop, timed chatter and the
        /// textbooks he spawns. The map starts and stops his attacks and calls Update once per
        /// frame.
        /// </summary>
        public class Octopaul
        {
            public int frame;
            public int frameDelay = 5;
            public int attackTimer;
            public int bubblesFrame;
            public int bubblesTimer = 5;

            public bool attacking;

            Rectangle rec;

            bool attackedFirstTime;

            int randomDialogueTimer;

            Texture2D textbookSprite;

            Dictionary<string, Texture2D> sprites;

            List<string> randomDialogue;
            public List<ExplodingTextbook> textbooks;

            public SoundEmitter paulSound;

            public Octopaul(Dictionary<string, Texture2D> sprites, int x, int y, Texture2D textbookSprite)
            {
                this.sprites = sprites;

                this.textbookSprite = textbookSprite;

                // Draws at x, y and takes the size of the first sprite.
                rec = new Rectangle(x, y, sprites.ElementAt(0).Value.Width, sprites.ElementAt(0).Value.Height);

                textbooks = new List<ExplodingTextbook>();

                randomDialogue = new List<string>() { "Detective Alan never understood our friendship anyway!", "You were always the best at collecting textbooks, Detective Daryl!",
                    "Don't be sad, buddy. There are always more textbooks in the sea."};
            }

            /// <summary>
            /// The caller chooses the duration, and Update drops textbooks while it runs. This
            /// needs paulSound to be set.
            /// </summary>
            public void StartAttack(int time)
            {
                attacking = true;
                attackTimer = time;

                frameDelay = 6;
                frame = 0;

                Sound.PlaySoundEvent(paulSound.soundObject, "octopaul_water_agitate_play");
            }

            /// <summary>
            /// Ends an attack at once. Unlike a timed-out attack in Update, it never plays the
            /// first-attack line.
            /// </summary>
            public void StopAttack()
            {
                attacking = false;
                attackTimer = 0;

                frameDelay = 6;
                frame = 0;

                Sound.PlaySoundEvent(paulSound.soundObject, "octopaul_water_agitate_stop");
            }

            public void ResetRandomDialogue()
            {
                randomDialogueTimer = Game1.randomNumberGen.Next(800, 1100);
            }

            public void Update(bool canTalk)
            {
                frameDelay--;
                bubblesTimer--;

                if (randomDialogueTimer > 0)
                {
                    randomDialogueTimer--;
                }

                // Stepping i back after RemoveAt means the element that moved into slot i is still
                // updated this frame.
                for (int i = 0; i < textbooks.Count; i++)
                {
                    textbooks[i].Update();

                    if (textbooks[i].dead)
                    {
                        textbooks.RemoveAt(i);
                        i--;
                    }
                }

                // Chatter starts only after the first attack has ended, then repeats every
                // 800..1099 frames.
                if (attackedFirstTime && randomDialogueTimer <= 0 && canTalk)
                {
                    Chapter.effectsManager.AddInGameDialogue(randomDialogue[Game1.randomNumberGen.Next(randomDialogue.Count)], "Octopaul", "Normal", 200);
                    randomDialogueTimer = Game1.randomNumberGen.Next(800, 1100);
                }

                // Bubbles loop through frames 0..16, advancing every 7 ticks after the first
                // advance at 5.
                if (bubblesTimer <= 0)
                {
                    bubblesFrame++;
                    bubblesTimer = 7;

                    if (bubblesFrame >= 17)
                    {
                        bubblesFrame = 0;
                    }
                }

                if (frameDelay <= 0)
                {
                    frame++;
                    frameDelay = 6;
                }

                if (attacking)
                {
                    attackTimer--;

                    // A book spawns whenever the decremented timer is a multiple of 30, including
                    // the final 0, so an attack of t ticks drops ceil(t/30) books. For t = 300
                    // that is 10 books, at 270, 240 and so on down to 0. Spawn X is
                    // 75..mapWidth-257 at Y -120, and the landing line is 50 px above
                    // platforms[0].
                    if (attackTimer % 30 == 00)
                    {
                        textbooks.Add(new ExplodingTextbook(Game1.randomNumberGen.Next(75, Game1.g.CurrentChapter.CurrentMap.MapWidth - 256),
                            -120, Game1.g.CurrentChapter.CurrentMap.Platforms[0].RecY - 50, textbookSprite));
                    }

                    // The attack animation loops frames 0..6, while idle loops 0..17 in the else
                    // branch below.
                    if (frame > 6)
                    {
                        frame = 0;
                    }

                    // When an attack times out the first time, Octopaul says the tired line and
                    // starts the chatter timer.
                    if (attackTimer <= 0)
                    {
                        attacking = false;
                        frame = 0;
                        frameDelay = 5;
                        Sound.PlaySoundEvent(paulSound.soundObject, "octopaul_water_agitate_stop");

                        if (attackedFirstTime == false)
                        {
                            attackedFirstTime = true;
                            Chapter.effectsManager.AddInGameDialogue("Wowee, giving you textbooks sure is tiring. Don't worry buddy, there's more coming soon!", "Octopaul", "Normal", 200);
                            randomDialogueTimer = Game1.randomNumberGen.Next(800, 1100);
                        }
                    }
                }

                else
                {
                    if (frame > 17)
                    {
                        frame = 0;
                    }
                }

                
            }

            /// <summary>
            /// Builds sprite keys of "Paul" plus a two-digit idle frame (for example "Paul07"),
            /// "PaulAttack0" plus the attack frame ("PaulAttack03"), and "Bubbles" plus two digits
            /// ("Bubbles16"). A key missing from sprites throws KeyNotFoundException. The bubbles
            /// are drawn over the body using the same rectangle.
            /// </summary>
            public void Draw(SpriteBatch s)
            {
                string spriteType = "Paul";

                if (attacking)
                {
                    spriteType += "Attack0" + frame;
                }
                else
                {
                    if (frame < 10)
                    {
                        spriteType += "0";
                    }
                    spriteType += frame;
                }

                string bubbleSpriteType = "Bubbles";

                if (bubblesFrame < 10)
                {
                    bubbleSpriteType += "0";
                }

                bubbleSpriteType += bubblesFrame;

                s.Draw(sprites[spriteType], rec, Color.White);
                s.Draw(sprites[bubbleSpriteType], rec, Color.White);
            }
        }
        #endregion

        #region Exploding Textbook
        /// <summary>
        /// The book moves through four states: falling, landed, exploding, then dead, at which
        /// point Octopaul.Update removes it. On the sheet each cell is 181x111 and the row is type.
        /// Column 0 is the book itself, and columns 1..8 hold the shadow frames 0..7.
        /// </summary>
        public class ExplodingTextbook : Projectile
        {
            int frame;
            int timeBeforeExplode;

            int type;

            int fallingDamage;
            int explosionDamage;

            int timer;

            Rectangle rec;
            Rectangle explosionRec;

            bool exploding;
            bool onGround;

            float fallSpeed;
            float accel;

            int frameDelay = 5;

            int groundY;

            Texture2D sprite;

            public ExplodingTextbook(int x, int y, int groundY, Texture2D sprite) : base(x, y, 0, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, 0, ProjType.arrow, 0, false)
            {
                this.rec = new Rectangle(x, y, 181, 111);
                // Picks sheet row 0, 1 or 2 for the book's look.
                this.type = Game1.randomNumberGen.Next(3);

                this.groundY = groundY;
                this.sprite = sprite;

                damage = 10;
                level = 10;
            }

            /// <summary>
            /// Returns the cell in column frame+1, so shadow frame 0 reads column 1.
            /// </summary>
            public Rectangle GetShadowSourceRectangle()
            {
                return new Rectangle(181 * frame + 181, 111 * type, 181, 111);
            }

            public override void Update()
            {
                // The sound object is assigned on the first Update, moved to the book's centre on
                // every later one, and released when the book dies.
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(this.soundObject, rec.Center.X, rec.Center.Y, 0);
                }

                if (!onGround)
                {
                    // Acceleration grows by 0.8 per tick, so fallSpeed runs 0.8, 2.4, 4.8 and so
                    // on. Truncated to int, the book moves 0, 2 and then 4 px on the first three
                    // ticks.
                    accel += .8f;
                    fallSpeed += accel;

                    rec.Y += (int)fallSpeed;

                    // The shadow grows over four 200 px bands above the ground. With groundY 500
                    // it shows frame 0 at Y -120 and frame 3 at Y 300, and values outside the
                    // range are clamped to 0..4.
                    frame = (rec.Y - (groundY - 800)) / 200;

                    if (frame > 4)
                    {
                        frame = 4;
                    }
                    else if (frame < 0)
                    {
                        frame = 0;
                    }

                    // The book lands once Y is at least groundY + 50. Frame 5 stops drawing the
                    // book, frames 5 to 7 then play at 5 ticks each, and a 60-tick fuse follows,
                    // so the explosion comes about 70 ticks after landing.
                    if (rec.Y - 50 >= groundY)
                    {
                        onGround = true;
                        timeBeforeExplode = 60;
                        frame = 5;
                    }
                }

                else if (!exploding)
                {
                    if (frame < 7)
                    {
                        frameDelay--;

                        if (frameDelay <= 0)
                        {
                            frame++;
                            frameDelay = 5;
                        }
                    }
                    else
                    {
                        timeBeforeExplode--;

                        if (timeBeforeExplode <= 0)
                        {
                            if (soundObject != null)
                            {
                                Sound.PlaySoundEvent(soundObject, "octopaul_book_explode");
                            }

                            exploding = true;

                            // A 150x150 box centred on the book, with its top edge on groundY.
                            explosionRec = new Rectangle(rec.Center.X - 75, groundY, 150, 150);

                            Chapter.effectsManager.AddSmokePoof(explosionRec, 3, null);
                        }
                    }
                }

                else
                {
                    // Runs on every tick of the 20-tick blast. Knockback is 20 px away from the
                    // blast centre horizontally and -8 vertically, and each player who is hit gets
                    // damage, a shake and rumble.
                    if ((Game1.g.Player.CheckIfHit(explosionRec) && Game1.g.Player.InvincibleTime <= 0)
                        || (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(explosionRec) && Game1.g.Player2.InvincibleTime <= 0))
                    {
                        knockback = new Vector2(20f, -8f);

                        // Player 1 damage
                        if (Game1.g.Player.CheckIfHit(explosionRec) && Game1.g.Player.InvincibleTime <= 0)
                        {
                            if (Game1.g.Player.VitalRec.Center.X > explosionRec.Center.X)
                            {
                                knockback.X = Math.Abs(knockback.X);
                            }
                            else
                            {
                                knockback.X = -Math.Abs(knockback.X);
                            }

                            Game1.g.Player.TakeDamage(damage, level, GameObject.DamageType.normal);
                            Game1.g.Player.KnockPlayerBack(knockback, 45);

                            Game1.g.Player.HitPauseTimer = hitPauseTime;

                            Game1.camera.ShakeCamera(5, 5, false);
                            MyGamePad.SetRumble(3, (cameraShake / 100f) * 10f);

                            Chapter.effectsManager.AddDamageFX((Rectangle.Intersect(explosionRec, Game1.g.Player.VitalRec)), facingRight, Skill.SkillEffectType.Impact, 0f);

                        }

                        // Player 2 damage
                        if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(explosionRec) && Game1.g.Player2.InvincibleTime <= 0)
                        {

                            if (Game1.g.Player2.VitalRec.Center.X > explosionRec.Center.X)
                            {
                                knockback.X = Math.Abs(knockback.X);
                            }
                            else
                            {
                                knockback.X = -Math.Abs(knockback.X);
                            }

                            Game1.g.Player2.TakeDamage(damage, level, GameObject.DamageType.normal);
                            Game1.g.Player2.KnockPlayerBack(knockback, 45);

                            Game1.g.Player2.HitPauseTimer = hitPauseTime;

                            Game1.camera.ShakeCamera(5, 5, false);
                            MyGamePad.SetRumble(3, (cameraShake / 100f) * 10f);

                            Chapter.effectsManager.AddDamageFX((Rectangle.Intersect(explosionRec, Game1.g.Player2.VitalRec)), facingRight, Skill.SkillEffectType.Impact, 0f);
                        }
                    }

                    // Twenty ticks after the blast starts, the book frees its sound object and is
                    // marked dead for removal.
                    timer++;
                    if (timer >= 20)
                    {
                        Sound.UnassignSoundObject(soundObject);
                        dead = true;
                    }
                }
            }

            /// <summary>
            /// The book is drawn only while falling (frames 0..4). Its shadow is drawn at groundY
            /// until it explodes; after that only the smoke poof added in Update shows.
            /// </summary>
            public override void Draw(SpriteBatch s)
            {
                if (frame < 5)
                {
                    s.Draw(sprite, rec, new Rectangle(0, 111 * type, 181, 111), Color.White);
                }

                if (!exploding)
                {
                    s.Draw(sprite, new Rectangle(rec.X, groundY, 181, 111), GetShadowSourceRectangle(), Color.White);
                }
            }
        }
        #endregion
    }
}
