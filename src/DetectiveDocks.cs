/*
 * Builds and runs one level area. The constructor sizes the map and creates its platforms, bounds
 * and two door portals, and LoadContent and LoadEnemyData fetch its art and enemy assets. Each
 * frame, Update advances a neon-sign blink cycle and switches the first platform's material by
 * player position. Once a story flag is set, Update also tops enemies up to enemyAmount through
 * the two respawn methods. The flags docksSceneOnePlayed and docksSceneTwoPlayed pick the spawn
 * rules, and spawnEnemies, re-armed on every entry, stops the first wave once it is full and
 * triggers a single taunt. Four draw passes stack sky, parallax, water, fog, the level, the
 * princess and Trenchcoat sprites, and foreground pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class DetectiveDocks : MapClass
    {
        /// <summary>
        /// Static so neighbouring maps can pair their own exits with these; both doors sit on
        /// platforms[0].
        /// </summary>
        public static Portal toOldWarehouse, toDepository;
        /// <summary>
        /// While true, Draw shows the princess and the Trenchcoat leader sprite.
        /// </summary>
        public bool trenchcoatInDocks = true;
        DoorLock lock1;
        /// <summary>
        /// Frames left before lightState advances: 60 for states 1–5, and 40 for states 6–12 and 0.
        /// </summary>
        int lightTimer = 60;
        /// <summary>
        /// Neon sign phase from 0 to 12; DrawBackgroundAndParallax decides which letters each phase
        /// lights.
        /// </summary>
        int lightState;
        Texture2D d, a, r, y, l, buoy, fog1, fog2, foreground, foreground2, foregroundFence, foregroundWall,
            hangingPlatform, moon, parallax2, sky, textbooksText, water, princess, trenchcoat;
        /// <summary>
        /// Opacity of the locker hint text; it starts at 0 and fades in before oscillating.
        /// </summary>
        float textAlpha;
        /// <summary>
        /// Used for the first frame only, because Draw then replaces it with plus or minus 0.0035.
        /// </summary>
        float textIncrement = 0.001f;
        bool clearedMap;

        #region Initialization
        public DetectiveDocks(List<Texture2D> bg, Game1 g, ref Player play) : base(bg,g, ref play)
        {
            // With mapHeight 2000, mapRec.Y becomes 1080 - 2000 = -920, so the area extends upward
            // from the bottom of a 1080-pixel screen; its height is 1740, leaving the bottom 260
            // pixels out.
            mapHeight = 2000;
            mapWidth = 7000;
            mapName = "Detective Docks";
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight - 260);
            enemyAmount = 8;
            yScroll = true;
            zoomLevel = 0.9f;

            // Platforms must exist before SetPortals, which places both doors on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noir_intro;

            // Per-type live counters that the respawn methods check to cap each enemy type.
            enemyNamesAndNumberInMap.Add("Textbook Bat", 0);
            enemyNamesAndNumberInMap.Add("Trenchcoat", 0);
            // The locker's Y works out to -920 + 2000 - 975 = 105, which relies on mapRec being
            // set above.
            interactiveObjects.Add("1", new LivingLocker(game, new Rectangle(340, mapRec.Y + mapHeight - 975, 690, 430)));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Noir\Docks\background")); background.Add(content.Load<Texture2D>(@"Maps\Noir\Docks\background2"));
            d = content.Load<Texture2D>(@"Maps\Noir\Docks\D");
            a = content.Load<Texture2D>(@"Maps\Noir\Docks\A");
            r = content.Load<Texture2D>(@"Maps\Noir\Docks\R");
            y = content.Load<Texture2D>(@"Maps\Noir\Docks\Y");
            l = content.Load<Texture2D>(@"Maps\Noir\Docks\L");
            buoy = content.Load<Texture2D>(@"Maps\Noir\Docks\buoy");
            fog1 = content.Load<Texture2D>(@"Maps\Noir\Docks\fog2");
            fog2 = content.Load<Texture2D>(@"Maps\Noir\Docks\fog2");
            foregroundFence = content.Load<Texture2D>(@"Maps\Noir\Docks\foregroundFence");
            foregroundWall = content.Load<Texture2D>(@"Maps\Noir\Docks\foregroundWall");
            foreground = content.Load<Texture2D>(@"Maps\Noir\Docks\foreground");
            foreground2 = content.Load<Texture2D>(@"Maps\Noir\Docks\foreground2");
            hangingPlatform = content.Load<Texture2D>(@"Maps\Noir\Docks\hangingPlatform");
            moon = content.Load<Texture2D>(@"Maps\Noir\Docks\moon");
            parallax2 = content.Load<Texture2D>(@"Maps\Noir\Docks\parallax2");
            sky = content.Load<Texture2D>(@"Maps\Noir\Docks\sky");
            water = content.Load<Texture2D>(@"Maps\Noir\Docks\water");
            textbooksText = content.Load<Texture2D>(@"Maps\Noir\Docks\textbooksText");
            princess = content.Load<Texture2D>(@"Maps\Noir\Depository\princess");
            trenchcoat = content.Load<Texture2D>(@"EnemySprites\Trenchcoat Kid Leader");
            // Swaps in the portrait for this dialogue face; UnloadNPCContent puts the white filter
            // back when this map's NPC content is released.
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = content.Load<Texture2D>(@"NPCFaces\The Trenchcoat Kid");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Also clears the screen effect, which the later draw passes of this map hand to
            // SpriteBatch.Begin.
            Game1.currentGameEffect = null;
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = Game1.whiteFilter;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SharedTrenchcoatSounds(content);
            EnemyContentLoader.Trenchcoat(content);
            EnemyContentLoader.TextbookBat(content);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Re-arms the first wave on every entry, so the scene-one wave and its taunt can
            // happen again.
            spawnEnemies = true;
        }

        public override void RespawnFlyingEnemies(Rectangle bounds)
        {
            base.RespawnFlyingEnemies(bounds);
            // Bats appear only after the second docks scene, capped at 5 counted bats.
            if (game.Prologue.ChapterBooleans["docksSceneTwoPlayed"])
            {
                if (enemyNamesAndNumberInMap["Textbook Bat"] < 5)
                {
                    TextbookBat bat = new TextbookBat(pos, "Textbook Bat", game, ref player, this, mapRec, false, Enemy.EnemyLevel.basic);
                    bat.TimeBeforeSpawn = 120;
                    Rectangle batRec = new Rectangle(bat.RecX, monsterY, bat.Rec.Width, bat.Rec.Height);
                    // If the bat's rectangle overlaps the player, it is dropped without being
                    // counted, and the next Update call tries again.
                    if (batRec.Intersects(player.Rec) == false)
                    {
                        enemyNamesAndNumberInMap["Textbook Bat"]++;
                        AddEnemyToEnemyList(bat);
                    }
                }
            }
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // After scene two, Trenchcoats respawn continuously up to 10 on platform 0, regardless
            // of spawnEnemies.
            if(game.Prologue.ChapterBooleans["docksSceneTwoPlayed"])
            {
                if (enemyNamesAndNumberInMap["Trenchcoat"] < 10)
                {
                    TrenchcoatEnemy enemy = new TrenchcoatEnemy(pos, "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    // Stands the enemy one pixel above the top of platform 0.
                    monsterY = platforms[0].Rec.Y - enemy.Rec.Height - 1;
                    enemy.Position = new Vector2(monsterX, monsterY);
                    enemy.Hostile = true;
                    // Random 50/50 choice of facing.
                    if (Game1.randomNumberGen.Next(2) == 1)
                        enemy.FacingRight = false;
                    Rectangle enemyRec = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                    if (enemyRec.Intersects(player.Rec) == false)
                    {
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Trenchcoat"]++;
                    }
                }
            }
            else if (game.Prologue.ChapterBooleans["docksSceneOnePlayed"] && spawnEnemies)
            {
                if (enemyNamesAndNumberInMap["Trenchcoat"] < 8)
                {
                    // The first four always go on platform 0; later ones use whatever platformNum
                    // currently holds.
                    if (enemyNamesAndNumberInMap["Trenchcoat"] < 4)
                        platformNum = 0;
                    TrenchcoatEnemy enemy = new TrenchcoatEnemy(pos, "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    // X is random from the platform's left edge to 300 pixels short of its right
                    // edge; for example, a platform at X 0 with width 7000 gives 0 to 6699.
                    monsterX = Game1.randomNumberGen.Next(platforms[platformNum].Rec.X, platforms[platformNum].Rec.X +
                        platforms[platformNum].Rec.Width - 300);
                    monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 1;
                    enemy.Position = new Vector2(monsterX, monsterY);
                    enemy.Hostile = true;
                    enemy.TimeBeforeSpawn = 120;
                    if (Game1.randomNumberGen.Next(2) == 1)
                        enemy.FacingRight = false;
                    Rectangle enemyRec = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                    if (enemyRec.Intersects(player.Rec) == false)
                    {
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Trenchcoat"]++;
                    }
                }
            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_shipyard");
        }

        #endregion
        #region Update
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Platform 0 reports Stone while the player's vital rectangle is left of x 2230, and
            // Wood from there rightwards.
            if (player.VitalRecX < 2230)
                platforms[0].type = Platform.PlatformType.Stone;
            else
                platforms[0].type = Platform.PlatformType.Wood;
            // Trace: states 1–5 each last 60 frames. Once the state passes 5, the timer drops to
            // 40, so states 6–12 change faster. At 13 the timer is already set to 40 when the
            // state wraps to 0, so state 0 also lasts 40.
            lightTimer--;
            if (lightTimer <= 0)
            {
                lightTimer = 60;
                lightState++;
                if (lightState > 5)
                    lightTimer = 40;
                if (lightState > 12)
                    lightState = 0;
            }
            // Respawns happen only in the Game state; the flying area is the map inset 800 pixels
            // from each side, starting 400 below the top and 1200 shorter than the map.
            if (enemiesInMap.Count < enemyAmount && game.CurrentChapter.state == Chapter.GameState.Game)
            {
                RespawnFlyingEnemies(new Rectangle(800, mapRec.Y + 400, mapWidth - 1600, mapHeight - 1200));
                RespawnGroundEnemies();
            }
            else if (enemiesInMap.Count == enemyAmount && spawnEnemies)
            {
                // The taunt shows only before scene two has played.
                if(!game.Prologue.ChapterBooleans["docksSceneTwoPlayed"])
                    Chapter.effectsManager.AddInGameDialogue("Come and get her, Detective Daryl!", "The Trenchcoat Kid", "Normal", 150);
                spawnEnemies = false;
            }
        }
        #endregion
        #region Portals
        public override void SetPortals()
        {
            base.SetPortals();
            // The lock is registered under key "1" and passed by reference to the depository door,
            // so that exit needs the Warehouse Key.
            lock1 = new DoorLock("Warehouse Key");
            doorLocks.Add("1", lock1);
            toOldWarehouse = new Portal(150, platforms[0], "Detective Docks", Portal.DoorType.Door);
            toDepository = new Portal(6580, platforms[0], "Detective Docks", ref lock1, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links each exit to the matching static portal that the neighbouring map exposes.
            portals.Add(toOldWarehouse, OldWarehouse.toDocks);
            portals.Add(toDepository, DepositoryOfDoom.toDocks);
        }
        #endregion

        public override void AddNPCs()
        {
            base.AddNPCs();
        }

        #region Drawing

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Alpha rises at 0.0035 per frame from 0 until it passes 0.88, then bounces between
            // about 0.7 and 0.88, taking roughly 51 frames each way.
            textAlpha += textIncrement;
            if (textAlpha > 0.88f)
                textIncrement = -0.0035f;
            if (textAlpha < 0.7f)
                textIncrement = 0.0035f;
            s.DrawString(Game1.TWCondensedExtraBold_Large, "Change skills at your locker", new Vector2(360, mapRec.Y + 1130),
                Color.White * textAlpha, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
            s.Draw(hangingPlatform, new Vector2(4736, mapRec.Y), Color.White);
            s.Draw(textbooksText, new Vector2(3694, mapRec.Y), Color.White);
            if (trenchcoatInDocks)
            {
                SpriteEffects direction = SpriteEffects.None;
                // The Trenchcoat sprite is flipped before scene one and during any cutscene, until
                // scene two has played; after that it keeps its normal facing.
                if (game.Prologue.ChapterBooleans["docksSceneTwoPlayed"] == false)
                {
                    if (game.Prologue.ChapterBooleans["docksSceneOnePlayed"] == false ||
                    game.CurrentChapter.state == Chapter.GameState.Cutscene)
                        direction = SpriteEffects.FlipHorizontally;
                }
                s.Draw(princess, new Vector2(3037, mapRec.Y - 19), Color.White);
                // The source rectangle picks the cell at column 2, row 1 (zero-based) of a sheet
                // of 518×398 frames, drawn at its own size.
                s.Draw(trenchcoat, new Rectangle(3136, mapRec.Y + 308, 518, 398), new Rectangle(1036, 398, 518, 398), Color.White,
                        0, Vector2.Zero, direction, 0);
            }
        }

        public override void DrawEnemiesAndHazards(SpriteBatch s, Camera camera)
        {
            base.DrawEnemiesAndHazards(s, camera);
            // Drawn after the enemies so these pieces cover them.
            s.Draw(foregroundFence, new Vector2(4380, mapRec.Y + 1193), Color.White);
            s.Draw(foregroundWall, new Vector2(2670, mapRec.Y), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Uses scroll factor 1 and the current game effect, the same as the level layer.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect,
                Game1.camera.GetTransform(1, this, game));
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(foreground.Width, mapRec.Y), Color.White);
            // The fence is drawn again in front of everything only while the player's Y position
            // is below 120.
            if (player.PositionY < 120)
                s.Draw(foregroundFence, new Vector2(4380, mapRec.Y + 1193), Color.White);
            s.Draw(foregroundWall, new Vector2(2670, mapRec.Y), Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Layers are drawn back to front, each in its own batch because each passes a
            // different scroll factor to GetTransform: sky 1, moon 0.1, skyline 0.2, water 1, buoy
            // 0.4, fog 0.7.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(sky, mapRec, Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.1f, this, game));
            s.Draw(moon, new Vector2(900, mapRec.Y), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.2f, this, game));
            s.Draw(parallax2, new Vector2(-200, mapRec.Y), Color.White);
            // Sign trace: state 0 lights nothing, and states 1–5 add one texture each, starting
            // with d. States 6, 8, 10 and 12 are dark and states 7, 9 and 11 light all five, so
            // the letters spell in and then flash three times.
            if (lightState < 6 || lightState == 7 || lightState == 9 || lightState == 11)
            {
                if (lightState > 4)
                    s.Draw(l, new Vector2(728, mapRec.Y), Color.White);
                if (lightState > 3)
                    s.Draw(y, new Vector2(728, mapRec.Y), Color.White);
                if (lightState > 2)
                    s.Draw(r, new Vector2(728, mapRec.Y), Color.White);
                if (lightState > 1)
                    s.Draw(a, new Vector2(728, mapRec.Y), Color.White);
                if (lightState > 0)
                    s.Draw(d, new Vector2(728, mapRec.Y), Color.White);
            }
            s.End();
            // From the water onward the batches carry Game1.currentGameEffect; the sky, moon and
            // skyline layers are drawn without it.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1, this, game));
            s.Draw(water, mapRec, Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(.4f, this, game));
            s.Draw(buoy, new Vector2(1590, mapRec.Y), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(.7f, this, game));
            s.Draw(fog1, new Vector2(1170, mapRec.Y), Color.White);
            // The second fog texture sits directly after the first to extend the layer.
            s.Draw(fog2, new Vector2(1170 + fog1.Width, mapRec.Y), Color.White);
            s.End();
        }
        #endregion
    }
}
