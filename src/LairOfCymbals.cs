/*
 * Builds a tall, vertically scrolling cave whose giant cymbal opens once the chapter flag
 * foundCymbalKey is set. The constructor places barrels, a locked chest and a RogueHamMelt that
 * holds a silver key and a textbook. It also registers five small top platforms in the shared
 * platforms list, but holds back the bottom cymbal platform. Update then eases bottomCymbalOffset
 * from 0 to -300, moves the top platforms by the same steps and adds the held-back platforms at
 * the end. Draw raises the cymbal sprite by that offset. backgroundTimer, advanced in
 * UpdateMapAnimations, makes every draw pass alternate between two texture frames.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using static CynoNix.Enemy;

namespace CynoNix
{
    class LairOfCymbals : MapClass
    {
        /// <summary>
        /// Static so other maps can link to them, the same way SetDestinationPortals here links to
        /// CityOfGhosts.toCymbal.
        /// </summary>
        public static Portal toTreasureRoom, toCity;

        /// <summary>
        /// Names ending in 1 and 2 (and cymbalTop/cymbalTop2 and the other pairs) are two frames of
        /// the same art; the draw methods pick one by backgroundTimer.
        /// </summary>
        private Texture2D cymbalTop, cymbalTop2, foreground, foreground2, parallax, parallax2, sky, back11, back12, back21, back22,
            back31, back32;

        /// <summary>
        /// Vertical offset of the cymbal top: 0 while closed, -300 when fully open. The same value
        /// moves the cymbal sprite in Draw and the top platforms in Update.
        /// </summary>
        private float bottomCymbalOffset;
        private TreasureChest chest;
        /// <summary>
        /// Cycles 0 to 10. Values 0–4 show the first frame set and 5–10 the second, so starting at
        /// 5 opens on the second set.
        /// </summary>
        private int backgroundTimer = 5;
        /// <summary>
        /// Kept out of platforms until the cymbal has finished opening, then added once in Update.
        /// </summary>
        private Platform bottomCymbalPlatform;
        /// <summary>
        /// The same instances are also in platforms, so changing their RecY here moves the
        /// platforms the map actually uses.
        /// </summary>
        private List<Platform> topPlatforms;
        private RogueHamMelt hammelt;
        private SilverKey key;
        private Textbook textbook;

        public LairOfCymbals(List<Texture2D> bg, Game1 g, ref CynoNix.Player play) : base(bg, g, ref play)
        {
            mapHeight = 2735;
            mapWidth = 9060;
            mapName = "Lair of Cymbals";
            // The top edge is -2735 + 1080 = -1655, so the bottom of mapHeight lands at y 1080;
            // later placements are written as mapRec.Y plus a depth.
            mapRec = new Rectangle(0, -1 * mapHeight + 1080, mapWidth, 2335);
            enemyAmount = 7;
            zoomLevel = .85f;
            yScroll = true;
            // AddPlatforms must run before SetPortals, which anchors toCity on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // Both counters start at zero so that RespawnGroundEnemies fills the map to its
            // targets.
            enemyNamesAndNumberInMap.Add("Sire Cymbal", 0);
            enemyNamesAndNumberInMap.Add("Sergeant Cymbal", 0);

            bottomCymbalPlatform = new Platform(Game1.whiteFilter, new Rectangle(6756, -547, 1500, 50), true, false,
                false, Platform.PlatformType.Cymbal_Open, false);

            currentBackgroundMusic = Sound.MusicNames.none;
            topPlatforms = new List<Platform>
            {
                new Platform(Game1.whiteFilter, new Rectangle(6739, -621, 50, 50), true, false, false,
                    Platform.PlatformType.Cymbal_Closed, false),
                new Platform(Game1.whiteFilter, new Rectangle(6653, -612, 50, 50), true, false, false,
                    Platform.PlatformType.Cymbal_Closed, false),
                new Platform(Game1.whiteFilter, new Rectangle(8349, -624, 50, 50), true, false, false,
                    Platform.PlatformType.Cymbal_Closed, false),
                new Platform(Game1.whiteFilter, new Rectangle(8430, -617, 50, 50), true, false, false,
                    Platform.PlatformType.Cymbal_Closed, false),
                new Platform(Game1.whiteFilter, new Rectangle(6818, -630, 1500, 50), true, false,
                    false, Platform.PlatformType.Cymbal_Closed, false)
            };
            foreach (var p in topPlatforms)
            {
                platforms.Add(p);
            }

            interactiveObjects.Add("1", new FloatingTV(game, 818, mapRec.Y + 1733, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = true});
            interactiveObjects.Add("2", new FloatingTV(game, 4781, mapRec.Y + 879, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = true});
            interactiveObjects.Add("3", new FloatingTV(game, 6282, mapRec.Y + 1681, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = true});
            interactiveObjects.Add("4", new FloatingTV(game, 8390, mapRec.Y + 1521, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = true});

            interactiveObjects.Add("5", new FloatingTV(game, 290, mapRec.Y + 674, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f, true) {facingRight = false});
            interactiveObjects.Add("6", new FloatingTV(game, 3640, mapRec.Y + 1890, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f, true) {facingRight = false});
            interactiveObjects.Add("7", new FloatingTV(game, 4192, mapRec.Y + 1787, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f, true) {facingRight = false});
            interactiveObjects.Add("8", new FloatingTV(game, 6931, mapRec.Y + 777, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f, true) {facingRight = false});

            interactiveObjects.Add("9", new FloatingTV(game, 2562, mapRec.Y + 991, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = false});
            interactiveObjects.Add("10", new FloatingTV(game, 5820, mapRec.Y + 777, Game1.interactiveObjects["Barrel"], true, 2, new[]{6,5}, 1.36f) {facingRight = false});
            // The chest starts locked; Update sets canOpen every frame once the key flag is set.
            chest = new TreasureChest(7593, mapRec.Y + (907 + 190), player, 0f, new CityKey(0,0), this) {canOpen = false};
            treasureChests.Add("1", chest);
            hammelt = new RogueHamMelt(7876, mapRec.Y + 354, player, false, new List<string>(), 4,
                Skill.SkillTag.Burn, Skill.SkillTier.Excellent, true, true);
            interactiveObjects.Add("11", hammelt);
            key = new SilverKey(8158, mapRec.Y + 503);
            // The key and the textbook are both tied to the same hammelt instance through
            // Imprison.
            key.Imprison(ref hammelt);
            collectibles.Add("1", key);
            textbook = new Textbook(7764, mapRec.Y + 473);
            textbook.Imprison(ref hammelt);
            collectibles.Add("2", textbook);
        }
        
        public override void LoadContent()
        {
            base.LoadContent();
            back11 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background11");
            back21 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background21");
            back31 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background31");
            back12 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background12");
            back22 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background22");
            back32 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/background32");
            
            
            cymbalTop = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/cymbalTop1");
            foreground = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/foreground1");
            parallax = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/parallax1");
            
            cymbalTop2 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/cymbalTop2");
            foreground2 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/foreground2");
            parallax2 = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/parallax2");
            
            sky = content.Load<Texture2D>("Maps/History/Glitches/LairOfCymbals/sky");
            // When the map is entered with the key already found, skip the animation: snap to
            // fully open and raise the top platforms 300 at once. The != -300 check stops a second
            // load from raising them again; Update then adds the bottom platforms on its first
            // pass.
            if (game.ChapterFour.ChapterBooleans["foundCymbalKey"] && bottomCymbalOffset != -300)
            {
                bottomCymbalOffset = -300;
                foreach (var p in topPlatforms)
                {
                    p.type = Platform.PlatformType.Cymbal_Open;
                    p.RecY -= 300;
                }
            }

            // Released again in UnloadNPCContent.
            Sound.LoadSoundEvents(new[] {"object_giant_cymbal_open"});
        }

        public override void LoadEnemyData()
        {
            // Both cymbal contents load before RespawnGroundEnemies creates any cymbal.
            base.LoadEnemyData();
            EnemyContentLoader.SireCymbalEnemy(content);
            EnemyContentLoader.SergeantCymbalEnemy(content);
            RespawnGroundEnemies();
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Sound.UnloadSoundEvents(new[] {"object_giant_cymbal_open"});
        }

        public override void RespawnGroundEnemies()
        {
            // Tops up to ten Sergeant Cymbals. Each pass reads pos, monsterX and platformNum as
            // they stand after the base call.
            while (enemyNamesAndNumberInMap["Sergeant Cymbal"] < 10)
            {
                base.RespawnGroundEnemies();
                Enemy enemy = new SergeantCymbal(pos, "Sergeant Cymbal", game, ref player, this,
                    EnemyLevel.ch4Tier1);
                // Stands the enemy 10 pixels above the top of the chosen platform. For example, a
                // platform at y -600 and a 150-tall enemy give y -760.
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.TimeBeforeSpawn = 0;
                enemy.SpawnWithPoof = false;
                enemy.UpdateRectangles();
                enemyNamesAndNumberInMap["Sergeant Cymbal"]++;
                AddEnemyToEnemyList(enemy);
            }

            // Only one Sire Cymbal exists. It uses the current platformNum for height but a fixed
            // x of 7300.
            if (enemyNamesAndNumberInMap["Sire Cymbal"] < 1)
            {
                Enemy enemy = new SireCymbal(pos, "Sire Cymbal", game, ref player, this, EnemyLevel.basic);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(7300, monsterY);
                enemy.TimeBeforeSpawn = 0;
                enemy.SpawnWithPoof = false;
                enemy.UpdateRectangles();
                AddEnemyToEnemyList(enemy);
                enemyNamesAndNumberInMap["Sire Cymbal"]++;
            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_cassette_room");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            
            // Opening runs in two phases plus a finish. Phase one steps down 2 per frame while
            // above -140: 0, -2 … -140, which takes 70 frames of light shake. Phase two eases
            // toward -300. The finish snaps to -300 and adds the bottom platforms.
            if (game.ChapterFour.ChapterBooleans["foundCymbalKey"])
            {
                chest.canOpen = true;
                if (bottomCymbalOffset > -140)
                {
                    bottomCymbalOffset -= 2;
                    game.Camera.ShakeCamera(1, 2, false);
                    foreach (var p in topPlatforms)
                    {
                        // Retyped every frame of phase one; after that they keep the Cymbal_Open
                        // type.
                        p.type = Platform.PlatformType.Cymbal_Open;
                        p.RecY -= 2;
                    }
                }
                else if (bottomCymbalOffset > -299)
                {
                    // Phase one ends exactly on -140 because it moves in steps of 2 from 0. So
                    // this harder shake fires only on the first frame of phase two.
                    if (bottomCymbalOffset == -140)
                    {
                        game.Camera.ShakeCamera(3, 5, false);
                    }

                    // Moves 8% of the remaining distance each frame. The first step is (-300 +
                    // 140) × .08 = -12.8, giving -152.8. The platforms move (int)-12.8 = -12,
                    // because the cast truncates toward zero.
                    var i = (-300f - bottomCymbalOffset) * .08f;
                    var previousOffset = (int) bottomCymbalOffset;
                    bottomCymbalOffset += i;
                    foreach (var p in topPlatforms)
                    {
                        p.RecY += (int) bottomCymbalOffset - previousOffset;
                    }
                }

                // The ease only approaches -300 (the gap shrinks by a factor of .92 each frame),
                // so crossing -299 is treated as done and snapped.
                if (bottomCymbalOffset <= -299)
                {
                    foreach (var p in topPlatforms)
                    {
                        p.RecY += -300 - (int) bottomCymbalOffset;
                    }
                    bottomCymbalOffset = -300;
                    // Update runs every frame, so this check makes the bottom cymbal and its four
                    // small ledges get added only once.
                    if (!platforms.Contains(bottomCymbalPlatform))
                    {
                        platforms.Add(bottomCymbalPlatform);
                        platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(8292, -563, 50, 50), true, false,
                            false, Platform.PlatformType.Cymbal_Open, false));
                        platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(8380, -579, 100, 50), true, false,
                            false, Platform.PlatformType.Cymbal_Open, false));
                        platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(6676, -567, 50, 50), true, false,
                            false, Platform.PlatformType.Cymbal_Open, false));
                        platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(6612, -579, 50, 50), true, false,
                            false, Platform.PlatformType.Cymbal_Open, false));
                    }
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Counts 0 to 10 and wraps, giving 11 ticks per animation loop.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }

            SetCameraLockY(240);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // x 67 on the first platform.
            toCity = new Portal(67, platforms[0], "Lair of Cymbals");
            toCity.FButtonYOffset = -30;
            toCity.PortalNameYOffset = -30;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCity, CityOfGhosts.toCymbal);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (backgroundTimer < 5)
            {
                // A negative offset draws the cymbal higher. At -300 it sits at mapRec.Y + 190.
                s.Draw(cymbalTop, new Vector2(6582, mapRec.Y + 490 + bottomCymbalOffset), Color.White);
            }
            else
            {
                s.Draw(cymbalTop2, new Vector2(6582, mapRec.Y + 490 + bottomCymbalOffset), Color.White);
            }
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null,
                camera.GetTransform(1f, this, game));
            // LinearWrap plus a map-sized source rectangle tiles the sky across the whole map.
            s.Draw(sky, new Vector2(0, mapRec.Y), new Rectangle(0, 0, MapWidth, MapHeight), Color.White);

            s.End();
            // A separate batch is needed because the parallax uses a different camera transform
            // (.46) from the sky and panels.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.GetTransform(.46f, this, game));
            if (backgroundTimer < 5)
            {
                s.Draw(parallax, new Vector2(0, mapRec.Y + 1665), Color.White);
                s.Draw(parallax, new Vector2(2490, mapRec.Y + 1665), Color.White);
            }
            else
            {
                s.Draw(parallax2, new Vector2(0, mapRec.Y + 1665), Color.White);
                s.Draw(parallax2, new Vector2(2490, mapRec.Y + 1665), Color.White);
            }
            s.End();
            
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.GetTransform(1f, this, game));
            
            // Three panels sit side by side at 4096-pixel intervals to cover the 9060-wide map.
            if (backgroundTimer < 5)
            {
                s.Draw(back11, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back21, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back31, new Vector2(8192, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back32, new Vector2(8192, mapRec.Y), Color.White);
            }
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Foreground objects are drawn first, so the foreground art covers them.
            DrawForegroundObjects(s);
            if (backgroundTimer < 5)
            {
                s.Draw(foreground, new Vector2(2702, mapRec.Y + 2051), Color.White);
            }
            else
            {
                s.Draw(foreground2, new Vector2(2702, mapRec.Y + 2051), Color.White);
            }
            s.End();
        }
    }
}
