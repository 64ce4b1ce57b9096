/*
 * Runs one timed flooded level: the constructor places the bananas, five wall switches, the
 * bubbles and the exit portal, all relative to mapRec.Y. Each Update tracks whether the player is
 * in the water, counts the 90-second limit down and keeps spawning enemies while the rift is
 * unsolved. Destroying a switch's bananas sets that switch's canUse. Once all five switches are
 * active before time runs out, the portal reopens and a chapter flag records success. If time runs
 * out first, the player is forced back through the portal. Two draw passes layer the parallax, the
 * cave walls that fade near the edges, the splashes and the water.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CynoNix;

namespace CynoNix
{
    public class Biology102Tear : MapClass
    {
        /// <summary>
        /// Exit portal, closed while the timed challenge runs. It is static, so it is shared by
        /// every instance, and SetPortals reassigns it.
        /// </summary>
        public static Portal toBiology102;

        /// <summary>
        /// Area counted as water: everything from 620 pixels below the map's top edge down, across
        /// the full map width.
        /// </summary>
        Rectangle waterRec;

        Microsoft.Xna.Framework.Graphics.Texture2D cave, caveRight, foreground, water1, water2, bananas, parallaxBack, parallax1, parallax2, grade, grade2, farBack;

        /// <summary>
        /// Splash animations in play, each removed by Update once it reports finished.
        /// </summary>
        List<SplashEffect> splashes;

        /// <summary>
        /// Index of the frame in the rip dictionary that Draw shows.
        /// </summary>
        int ripFrame;

        /// <summary>
        /// Emitter for the looping hum, positioned near the portal in LoadContent.
        /// </summary>
        SoundEmitter tear;

        Dictionary<string, Texture2D> rip, splash, bubbles, foregroundBubbles;

        Bubbles b1, b2, b3;
        ForegroundBubbles foreBubbles;

        WallSwitch switch1, switch2, switch3, switch4, switch5;

        Banana ban1, ban12, ban21, ban22, ban23, ban31, ban41, ban42, ban5, ban52;

        /// <summary>
        /// Opacity of the left and right cave overlays, eased by 0.05 per drawn frame toward 0 or
        /// 1.
        /// </summary>
        float wallAlpha = 1, wallAlpha2 = 1;

        /// <summary>
        /// Seconds left in the challenge, lowered by one each time timer reaches 60.
        /// </summary>
        double timeToComplete;
        /// <summary>
        /// Update counter, from 0 to 60, that paces timeToComplete.
        /// </summary>
        int timer;

        int ripDelay = 5;

        /// <summary>
        /// AddPlatforms must run before SetPortals, because SetPortals places the portal on
        /// platforms[2].
        /// </summary>
        public Biology102Tear(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapWidth = 7600;
            mapHeight = 1900;

            mapName = "Biology 102 - Rift";

            // With mapHeight 1900, Y is -1900 + 1080 = -820. Every placement below is an offset
            // from mapRec.Y, so changing it moves the whole level together.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1800);

            enemyAmount = 50;

            yScroll = true;

            zoomLevel = 0.85f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            mapWithMapQuest = true;
            
            currentBackgroundMusic = Sound.MusicNames.noir_intro;

            // Depends on mapRec already being set; with Y = -820 the water starts at y = -200.
            waterRec = new Rectangle(0, mapRec.Y + 620, mapWidth, mapHeight);

            splashes = new List<SplashEffect>();

            // Each banana's Y is its layout offset plus a shared 134 shift. Dictionary.Add throws
            // on a repeated key, so new keys must stay unique even though the numbering has gaps.
            interactiveObjects.Add("1", new Banana(game, 1899, mapRec.Y + 918 + 134, false, false, true));

            interactiveObjects.Add("2", new Banana(game, 5650, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("3", new Banana(game, 5747, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("5", new Banana(game, 3858, mapRec.Y + 32 + 134, false, false, true));
            interactiveObjects.Add("6", new Banana(game, 6498, mapRec.Y + 19 + 134, false, false, true));
            interactiveObjects.Add("7", new Banana(game, 7004, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("8", new Banana(game, 7285, mapRec.Y + 40 + 134, false, false, true));
            interactiveObjects.Add("9", new Banana(game, 2728, mapRec.Y + 196 + 134, false, false, true));
            interactiveObjects.Add("10", new Banana(game, 1641, mapRec.Y + 380 + 134, false, false, true));
            interactiveObjects.Add("11", new Banana(game, 1391, mapRec.Y + 380 + 134, false, false, true));
            interactiveObjects.Add("12", new Banana(game, 4724, mapRec.Y + 225 + 134, false, false, true));
            interactiveObjects.Add("13", new Banana(game, 4959, mapRec.Y + 225 + 134, false, false, true));
            interactiveObjects.Add("14", new Banana(game, 2161, mapRec.Y + 918 + 134, false, false, true));
            interactiveObjects.Add("15", new Banana(game, 1110, mapRec.Y + 946 + 134, false, false, true));
            interactiveObjects.Add("16", new Banana(game, 1708, mapRec.Y + 966 + 134, false, false, true));
            interactiveObjects.Add("17", new Banana(game, 71, mapRec.Y + 923 + 134, false, false, true));
            interactiveObjects.Add("18", new Banana(game, 4678, mapRec.Y + 938 + 134, false, false, true));
            interactiveObjects.Add("19", new Banana(game, 3627, mapRec.Y + 966 + 134, false, false, true));
            interactiveObjects.Add("20", new Banana(game, 6666, mapRec.Y + 898 + 134, false, false, true));
            interactiveObjects.Add("21", new Banana(game, 6947, mapRec.Y + 910 + 134, false, false, true));
            interactiveObjects.Add("22", new Banana(game, 6806, mapRec.Y + 923 + 134, false, false, true));
            interactiveObjects.Add("23", new Banana(game, 7211, mapRec.Y + 939 + 134, false, false, true));
            interactiveObjects.Add("24", new Banana(game, 6155, mapRec.Y + 917 + 134, false, false, true));
            interactiveObjects.Add("25", new Banana(game, 5796, mapRec.Y + 960 + 134, false, false, true));
            interactiveObjects.Add("26", new Banana(game, 7144, mapRec.Y + 960 + 134, false, false, true));
            interactiveObjects.Add("27", new Banana(game, 4225, mapRec.Y + 986 + 134, false, false, true));
            interactiveObjects.Add("30", new Banana(game, -21, mapRec.Y + 933 + 134, false, false, true));
            interactiveObjects.Add("31", new Banana(game, 3913, mapRec.Y + 933 + 134, false, false, true));
            interactiveObjects.Add("32", new Banana(game, 1343, mapRec.Y + 923 + 134, false, false, true));
            interactiveObjects.Add("33", new Banana(game, 2485, mapRec.Y + 966 + 134, false, false, true));
            interactiveObjects.Add("34", new Banana(game, 2485, mapRec.Y + 196 + 134, false, false, true));
            interactiveObjects.Add("35", new Banana(game, 2953, mapRec.Y + 919 + 134, false, false, true));
            interactiveObjects.Add("36", new Banana(game, 3234, mapRec.Y + 912 + 134, false, false, true));
            interactiveObjects.Add("37", new Banana(game, 3519, mapRec.Y + 919 + 134, false, false, true));
            interactiveObjects.Add("38", new Banana(game, 3093, mapRec.Y + 965 + 134, false, false, true));
            interactiveObjects.Add("39", new Banana(game, 2766, mapRec.Y + 965 + 134, false, false, true));
            interactiveObjects.Add("40", new Banana(game, 6331, mapRec.Y + 933 + 134, false, false, true));
            interactiveObjects.Add("41", new Banana(game, 3761, mapRec.Y + 923 + 134, false, false, true));
            interactiveObjects.Add("42", new Banana(game, 4903, mapRec.Y + 966 + 134, false, false, true));
            interactiveObjects.Add("43", new Banana(game, 5652, mapRec.Y + 912 + 134, false, false, true));
            interactiveObjects.Add("45", new Banana(game, 5511, mapRec.Y + 965 + 134, false, false, true));
            interactiveObjects.Add("46", new Banana(game, 5184, mapRec.Y + 965 + 134, false, false, true));
            interactiveObjects.Add("47", new Banana(game, 0, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("48", new Banana(game, 1062, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("49", new Banana(game, 969, mapRec.Y + 36 + 134, false, false, true));
            interactiveObjects.Add("50", new Banana(game, 855, mapRec.Y + 36 + 134, false, false, true));

            interactiveObjects.Add("53", new Banana(game, 1940, mapRec.Y + 960 + 134, false, false, false));
            interactiveObjects.Add("55", new Banana(game, 3234, mapRec.Y + 1008 + 134, false, false, false));
            interactiveObjects.Add("56", new Banana(game, 3438, mapRec.Y + 954 + 134, false, false, false));
            interactiveObjects.Add("57", new Banana(game, 3711, mapRec.Y + 940 + 134, false, false, false));
            interactiveObjects.Add("58", new Banana(game, 4256, mapRec.Y + 988 + 134, false, false, false));
            interactiveObjects.Add("59", new Banana(game, 5117, mapRec.Y + 985 + 134, false, false, false));
            interactiveObjects.Add("60", new Banana(game, 5866, mapRec.Y + 985 + 134, false, false, false));
            interactiveObjects.Add("61", new Banana(game, 6070, mapRec.Y + 931 + 134, false, false, false));
            interactiveObjects.Add("62", new Banana(game, 6343, mapRec.Y + 917 + 134, false, false, false));
            interactiveObjects.Add("63", new Banana(game, 6888, mapRec.Y + 965 + 134, false, false, false));
            interactiveObjects.Add("64", new Banana(game, 5005, mapRec.Y + 988 + 134, false, false, false));
            interactiveObjects.Add("65", new Banana(game, 5209, mapRec.Y + 934 + 134, false, false, false));
            interactiveObjects.Add("66", new Banana(game, 3363, mapRec.Y + 938 + 134, false, false, false));
            interactiveObjects.Add("67", new Banana(game, 3908, mapRec.Y + 986 + 134, false, false, false));
            interactiveObjects.Add("68", new Banana(game, 4657, mapRec.Y + 986 + 134, false, false, false));
            interactiveObjects.Add("69", new Banana(game, 4861, mapRec.Y + 932 + 134, false, false, false));
            interactiveObjects.Add("70", new Banana(game, 2188, mapRec.Y + 959 + 134, false, false, false));
            interactiveObjects.Add("71", new Banana(game, -21, mapRec.Y + 939 + 134, false, false, false));
            interactiveObjects.Add("74", new Banana(game, 646, mapRec.Y + 78 + 134, false, false, false));
            interactiveObjects.Add("76", new Banana(game, 5370, mapRec.Y + 78 + 134, false, false, false));
            interactiveObjects.Add("77", new Banana(game, 7293, mapRec.Y + 967 + 134, false, false, false));
            interactiveObjects.Add("78", new Banana(game, 7169, mapRec.Y + 987 + 134, false, false, false));
            interactiveObjects.Add("79", new Banana(game, 212, mapRec.Y + 78 + 134, false, false, false));
            interactiveObjects.Add("80", new Banana(game, 532, mapRec.Y + 919 + 134, false, false, false));
            interactiveObjects.Add("81", new Banana(game, 1068, mapRec.Y + 965 + 134, false, false, false));
            interactiveObjects.Add("82", new Banana(game, 4657, mapRec.Y + 238 + 134, false, false, false));
            interactiveObjects.Add("83", new Banana(game, 1370, mapRec.Y + 422 + 134, false, false, false));
            interactiveObjects.Add("84", new Banana(game, 6232, mapRec.Y + 78 + 134, false, false, false));
            interactiveObjects.Add("85", new Banana(game, 7293, mapRec.Y + 78 + 134, false, false, false));

            interactiveObjects.Add("86", new Banana(game, 3465, mapRec.Y + 57 + 134, false, false, false));

            // The bananas that unlock switches are kept in fields for Update's checks and are also
            // added to interactiveObjects, so LoadContent resets their Health and Finished and
            // gives them the banana sprite like the others.
            ban1 = new Banana(game, 3788, mapRec.Y + 32 + 134, false, false, true);
            ban12 = new Banana(game, 3557, mapRec.Y + 61 + 134, false, false, false);
            interactiveObjects.Add("4", ban1);
            interactiveObjects.Add("87", ban12);
            // Switch 1 becomes usable only after both ban1 and ban12 are Finished.
            switch1 = new WallSwitch(Game1.switchTexture, new Rectangle(3671, mapRec.Y + 96 + 134, 333, 335), false);

            ban21 = new Banana(game, 365, mapRec.Y + 917 + 134, false, false, true);
            ban22 = new Banana(game, 141, mapRec.Y + 938 + 134, false, false, false);
            ban23 = new Banana(game, 71, mapRec.Y + 934 + 134, false, false, false);
            interactiveObjects.Add("29", ban21);
            interactiveObjects.Add("73", ban22);
            interactiveObjects.Add("72", ban23);
            // Switch 2 needs all three of ban21, ban22 and ban23.
            switch2 = new WallSwitch(Game1.switchTexture, new Rectangle(202, mapRec.Y + 976 + 134, 333, 335), false);

            ban31 = new Banana(game, 5937, mapRec.Y + 919 + 134, false, false, true);
            interactiveObjects.Add("44", ban31);
            // Switch 3 needs only ban31.
            switch3 = new WallSwitch(Game1.switchTexture, new Rectangle(5806, mapRec.Y + 976 + 134, 333, 335), false);

            ban41 = new Banana(game, 50, mapRec.Y + 78 + 134, false, false, false);
            ban42 = new Banana(game, 92, mapRec.Y + 36 + 134, false, false, true);
            interactiveObjects.Add("75", ban41);
            interactiveObjects.Add("51", ban42);
            // Switch 4 needs ban41 and ban42.
            switch4 = new WallSwitch(Game1.switchTexture, new Rectangle(81, mapRec.Y + 142 + 134, 333, 335), false);

            ban5 = new Banana(game, 2588, mapRec.Y + 943 + 134, false, false, true);
            ban52 = new Banana(game, 2485, mapRec.Y + 1008 + 134, false, false, false);
            interactiveObjects.Add("28", ban5);
            interactiveObjects.Add("54", ban52);
            // Switch 5 needs ban5 and ban52.
            switch5 = new WallSwitch(Game1.switchTexture, new Rectangle(2523, mapRec.Y + 1020 + 134, 333, 335), false);

            switches.Add("1", switch1);
            switches.Add("2", switch2);
            switches.Add("3", switch3);
            switches.Add("4", switch4);
            switches.Add("5", switch5);

            b1 = new Bubbles(1300, mapRec.Y + 731, game);
            b2 = new Bubbles(4281, mapRec.Y + 613, game);
            b3 = new Bubbles(5500, mapRec.Y + 635, game);

            foreBubbles = new ForegroundBubbles(2127, mapRec.Y + 751, game);


            // RespawnGroundEnemies reads these counters by indexer, so both keys must exist from
            // the start; a missing key would throw KeyNotFoundException.
            enemyNamesAndNumberInMap.Add("Future Frog", 0);
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);

            upsideDown = true;

            hasTimer = true;
        }

        /// <summary>
        /// Runs on each entry. It locks and deactivates all five switches and clears the started
        /// flag, so the next Update starts a fresh 90-second run and closes the portal again. The
        /// completed flag is not touched here.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            spawnEnemies = true;

            switch1.canUse = false;
            switch2.canUse = false;
            switch3.canUse = false;
            switch4.canUse = false;
            switch5.canUse = false;

            switch1.Active = false;
            switch2.Active = false;
            switch3.Active = false;
            switch4.Active = false;
            switch5.Active = false;

            game.ChapterThree.ChapterBooleans["bio104RiftStarted"] = false;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.PogoTheMouseEnemy(content);
            EnemyContentLoader.Frog(content);
        }

        /// <summary>
        /// Reloads art and sound, then restores every interactive object to full health and
        /// unfinished, so bananas destroyed on an earlier visit come back.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Science/CH3/Biology104/background"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/Biology104/background2"));
            foreground = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foreground");
            water1 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foregroundWater");
            water2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foregroundWater2");
            cave = content.Load<Texture2D>("Maps/Science/CH3/Biology104/cave");
            bananas = content.Load<Texture2D>("Maps/Science/CH3/Biology104/bananas");

            Sound.LoadZoneBank("science.bnk");

            splash = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/splash");
            bubbles = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/bubbles");
            foregroundBubbles = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/foreground bubbles");

            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");

            parallaxBack = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallaxBack");
            parallax1 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallax1");
            parallax2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallax2");

            grade = content.Load<Texture2D>("Maps/Science/CH3/Biology104/grade");
            grade2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/grade2");

            farBack = content.Load<Texture2D>("Maps/Science/CH3/Biology104/farBack");

            caveRight = content.Load<Texture2D>("Maps/Science/CH3/Biology104/caveRight");

            // All three bubble groups share the same texture dictionary.
            b1.textures = bubbles;
            b2.textures = bubbles;
            b3.textures = bubbles;

            foreBubbles.textures = foregroundBubbles;

            foreach (KeyValuePair<string, InteractiveObject> i in interactiveObjects)
            {
                i.Value.Health = i.Value.MaxHealth;
                i.Value.Finished = false;

                if (i.Value is Banana)
                    i.Value.Sprite = bananas;
            }

            // The list is cleared first, so index 0 below refers to the first emitter added after
            // this point.
            soundEmitters.Clear();

            SetUpSoundEmitter(ref tear, 6869, mapRec.Y + 296, false);

            // The hum plays only until the rift has been completed.
            if (!game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
            {
                // Update runs before the sound event starts, presumably so the emitter has its
                // position when the loop begins.
                soundEmitters[0].Update();

                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
            }            
        }   

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Runs every Update while the rift is unsolved and tries at most one mouse and one frog
        /// per call. The first two spawns use pos, platformNum and monsterX, which this method does
        /// not set. A spawn that would overlap the player is skipped without retrying, and its
        /// counter only rises when the enemy is actually added.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // Mice are capped at 7.
            if (enemyNamesAndNumberInMap["Pogo the Mouse"] < 7)
            {
                PogoTheMouse newFF = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);

                // Places the enemy so its bottom sits 1 pixel above the chosen platform's top.
                monsterY = platforms[platformNum].Rec.Y - newFF.Rec.Height - 1;

                newFF.Position = new Vector2(monsterX, monsterY);

                Rectangle newRec = new Rectangle(newFF.RecX, monsterY, newFF.Rec.Width, newFF.Rec.Height);

                if (!newRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newFF);
                    enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                }
            }

            // The first 7 frogs use the value 200 and the shared spawn point.
            if (enemyNamesAndNumberInMap["Future Frog"] < 7)
            {
                FutureFrog newFF = new FutureFrog(pos, "Future Frog", game, ref player, this, 200, Enemy.EnemyLevel.basic);

                monsterY = platforms[platformNum].Rec.Y - newFF.Rec.Height - 1;

                newFF.Position = new Vector2(monsterX, monsterY);

                Rectangle newRec = new Rectangle(newFF.RecX, monsterY, newFF.Rec.Width, newFF.Rec.Height);

                if (!newRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newFF);

                    enemyNamesAndNumberInMap["Future Frog"]++;
                }
            }
            else if (enemyNamesAndNumberInMap["Future Frog"] < 10)
            {
                FutureFrog newFF = new FutureFrog(pos, "Future Frog", game, ref player, this, 150, Enemy.EnemyLevel.basic);

                // Random.Next excludes its upper bound. For a platform at X 100 with width 1000, X
                // is drawn from 100 to 799, so the frog keeps 300 pixels clear of the right end.
                // The platform must be at least 300 wide, or Next throws.
                monsterX = Game1.randomNumberGen.Next(platforms[1].Rec.X, platforms[1].Rec.X + platforms[1].Rec.Width - 300);

                monsterY = platforms[1].Rec.Y - newFF.Rec.Height - 1;

                newFF.Position = new Vector2(monsterX, monsterY);

                newFF.Hostile = true;

                Rectangle newRec = new Rectangle(newFF.RecX, monsterY, newFF.Rec.Width, newFF.Rec.Height);

                if (!newRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newFF);

                    enemyNamesAndNumberInMap["Future Frog"]++;
                }
            }
        }

        /// <summary>
        /// Clears the water flag so it does not carry into the next map.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();

            player.underwater = false;
        }

        public override void PlayAmbience()
        {
            // Feeds the player's vertical position to the ambience blend parameter, so the pool
            // sound changes with depth each frame.
            Sound.SetRTPC("Science_Pool_Blend", player.PositionY);
            Sound.PlayAmbience("ambience_science_pool");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_3");
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        /// <summary>
        /// Order per frame: base update, water transitions, audio, splash cleanup, the timed rift
        /// logic, then unlocking and checking switches.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // The underwater flag still holds the previous frame's state here, so the splash and
            // sound fire only on the frame the player crosses the surface, not on every frame
            // spent in the water.
            if (player.VitalRec.Intersects(waterRec))
            {
                if (player.underwater == false && player.playerState == Player.PlayerState.jumping)
                {
                    player.AttackFalling = true;
                }

                if (player.underwater == false)
                {
                    Sound.PlaySoundEventForPlayer("enter_water");

                    // The 601-pixel splash spans 300 pixels on each side of the player's center
                    // and starts 30 pixels above the top of the player's hitbox.
                    splashes.Add(new SplashEffect() { splashRec = new Rectangle(player.VitalRec.Center.X - 300, player.VitalRecY - 30, 601, 126), splashTimer = 5 });
                }

                player.underwater = true;

            }
            else
            {
                if (player.underwater == true)
                {
                    Sound.PlaySoundEventForPlayer("leave_water");

                    // On leaving, the splash's Y is also shifted by the player's vertical
                    // velocity.
                    splashes.Add(new SplashEffect() { splashRec = new Rectangle(player.VitalRec.Center.X - 300, player.VitalRecY - (int)player.VelocityY - 30, 601, 126), splashTimer = 5 });
                }

                player.underwater = false;
            }

            PlayAmbience();

            PlayBackgroundMusic();

            // After RemoveAt, i is decremented so the element that slides into slot i is not
            // skipped.
            for (int i = 0; i < splashes.Count; i++)
            {
                splashes[i].Update();

                if (splashes[i].finished)
                {
                    splashes.RemoveAt(i);
                    i--;
                }
            }

            if (!game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
            {
                RespawnGroundEnemies();

                // Entered only on the first Update after ResetMapAssetsOnEnter. It starts the run:
                // closes the portal, shakes the camera, sets 90 seconds and shows the on-screen
                // timer.
                if (!game.ChapterThree.ChapterBooleans["bio104RiftStarted"])
                {
                    game.ChapterThree.ChapterBooleans["bio104RiftStarted"] = true;

                    toBiology102.IsUseable = false;

                    game.Camera.ShakeCamera(5, 15, false);

                    timeToComplete = 90;

                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.AddTimer(timeToComplete);
                }

                if (game.ChapterThree.ChapterBooleans["bio104RiftStarted"])
                {
                    // timer climbs to 60 and resets as timeToComplete drops by one. At 60 updates
                    // per second, 90 seconds take 5400 updates.
                    if (timer < 60)
                        timer++;

                    if (timer >= 60)
                    {
                        timeToComplete--;

                        timer = 0;
                    }

                    // The IsUseable check makes the timeout act only once, because the first pass
                    // reopens the portal. It also keeps the success branch, which sets the time to
                    // 0 with the portal already open, from forcing the player out.
                    if (timeToComplete <= 0 && !toBiology102.IsUseable)
                    {
                        toBiology102.IsUseable = true;

                        game.Camera.ShakeCamera(5, 15, false);

                        ForceToNewMap(toBiology102, Biology102.toRift);
                    }

                    // Success counts only while time remains, so activating the last switch on the
                    // tick the time hits 0 does not win.
                    if (switch1.Active && switch2.Active && switch3.Active && switch4.Active && switch5.Active
                        && timeToComplete > 0)
                    {
                        game.ChapterThree.ChapterBooleans["bio104RiftCompleted"] = true;

                        toBiology102.IsUseable = true;

                        game.Camera.ShakeCamera(5, 15, false);

                        timeToComplete = 0;

                        // Sets the on-screen timer to 0 once the switches are done.
                        Chapter.effectsManager.AddTimer(0);
                    }
                }
            }
            else
                Chapter.effectsManager.timerCleared = true;

            // Runs every frame. canUse is only set to true here; it returns to false only through
            // ResetMapAssetsOnEnter.
            if (ban1.Finished && ban12.Finished)
                switch1.canUse = true;

            if (ban21.Finished && ban22.Finished && ban23.Finished)
                switch2.canUse = true;

            if (ban31.Finished)
                switch3.canUse = true;

            if (ban41.Finished && ban42.Finished)
                switch4.canUse = true;

            if (ban5.Finished && ban52.Finished)
                switch5.canUse = true;

            // Switches that are already active are not checked again.
            if (!switch1.Active)
                CheckSwitch(switch1);
            if (!switch2.Active)
                CheckSwitch(switch2);
            if (!switch3.Active)
                CheckSwitch(switch3);
            if (!switch4.Active)
                CheckSwitch(switch4);
            if (!switch5.Active)
                CheckSwitch(switch5);
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            b1.Update();
            b2.Update();
            b3.Update();

            foreBubbles.Update();

            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref ripFrame, 31);
        }

        /// <summary>
        /// Relies on AddPlatforms having run, because the portal is anchored to platforms[2].
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            toBiology102 = new Portal(6690, platforms[2], "Biology 102 - Rift", Portal.DoorType.Tear);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toBiology102, Biology102.toRift);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Draws the rip animation frame at a fixed spot over the base map drawing.
            s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(6357, mapRec.Y + 18 + 31), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // Opens its own sprite batch in world space on top of what the base call drew, and
            // closes it at the end.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            foreach (KeyValuePair<string, InteractiveObject> i in interactiveObjects)
            {
                if (i.Value.Foreground == true)
                {
                    i.Value.Draw(s);
                }
            }

            // The left cave overlay fades out while the player is within 565 pixels of the left
            // edge and fades back in otherwise. At 0.05 per frame, a full fade takes 20 frames.
            if (player.VitalRec.X < 565)
            {
                if (wallAlpha > 0)
                    wallAlpha -= 0.05f;
            }
            else
            {
                if (wallAlpha < 1)
                    wallAlpha += 0.05f;
            }

            s.Draw(cave, new Vector2(0, mapRec.Y + 717), Color.White * wallAlpha);

            // The right overlay mirrors this for the last 565 pixels, X above 7035 with mapWidth
            // 7600.
            if (player.VitalRec.X > mapWidth - 565)
            {
                if (wallAlpha2 > 0)
                    wallAlpha2 -= 0.05f;
            }
            else
            {
                if (wallAlpha2 < 1)
                    wallAlpha2 += 0.05f;
            }

            s.Draw(caveRight, new Vector2(4987, mapRec.Y + 717), null, Color.White * wallAlpha2, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

            for (int i = 0; i < splashes.Count; i++)
            {
                // Picks each splash's frame texture by the key "splash" followed by the frame
                // number, so the splash assets need keys in that form.
                splashes[i].Draw(s, splash["splash" + splashes[i].splashFrame]);
            }

            foreBubbles.Draw(s);

            s.Draw(foreground, new Vector2(4390, mapRec.Y + 648 + 575), Color.White);
            // Water is drawn last, over the splashes and bubbles. The second water strip starts
            // where the first ends, so the two tile without a gap.
            s.Draw(water1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(water2, new Vector2(water1.Width, mapRec.Y), Color.White);
                        
            s.End();
        }

        /// <summary>
        /// Draws from back to front. Layers using camera.Transform move with the world, while the
        /// vertical-parallax transforms at 0.3 and 0.8 move slower, the farther layer moving
        /// slowest.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(farBack, mapRec, Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.3f, 0.3f, this, game));
            s.Draw(parallaxBack, new Vector2(916, mapRec.Y + 817), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(grade, new Vector2(0, mapRec.Y + 444), Color.White);
            s.Draw(grade2, new Vector2(grade.Width, mapRec.Y + 444), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.8f, 0.8f, this, game));
            s.Draw(parallax1, new Vector2(1324, mapRec.Y + 970 + 76), Color.White);
            s.Draw(parallax2, new Vector2(3741, 1029 + mapRec.Y + 76), Color.White);
            s.End();

            // The bubbles are drawn last, after the parallax layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            b1.Draw(s);
            b2.Draw(s);
            b3.Draw(s);
            s.End();
        }
    }
}
