/*
 * Runs the noir showdown room: a boss and respawning trenchcoat enemies, a wall bomb clock that
 * counts down, ticks, errors and resets, and art that switches to colour once a chapter flag is
 * set. Update drives everything from the Prologue chapter flags. Walking past x 650 plays the
 * showdown cutscene and unlocks attacking. The bomb countdown runs only while countdownTicking is
 * set, and respawns only after that cutscene. Killing the leader starts the closing cutscene and
 * switches the clock to a blinking ERROR. The clock text in Draw and the bomb sounds in Update
 * both read bombTimer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DepositoryOfDoom : MapClass
    {
        public DepositoryOfDoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2237;
            mapName = "Depository of Doom";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.none;
            enemyNamesAndNumberInMap.Add("Textbook Bat", 0);
            enemyNamesAndNumberInMap.Add("Trenchcoat", 0);
            // Replaces the 32.0 field initializer, so the countdown always begins at 30.
            bombTimer = 30.0f;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.StopAllMusic();
            background.Add(content.Load<Texture2D>("Maps\\Noir\\Depository\\background"));
            foreground = content.Load<Texture2D>("Maps\\Noir\\Depository\\foreground");
            poles = content.Load<Texture2D>("Maps\\Noir\\Depository\\poles");
            backgroundColor = content.Load<Texture2D>("Maps\\Noir\\Depository\\backgroundcolor");
            foregroundColor = content.Load<Texture2D>("Maps\\Noir\\Depository\\foregroundcolor");
            polesColor = content.Load<Texture2D>("Maps\\Noir\\Depository\\polescolor");
            light = content.Load<Texture2D>("Maps\\Noir\\Depository\\light");
            lightGray = content.Load<Texture2D>("Maps\\Noir\\Depository\\lightGray");
            princess = content.Load<Texture2D>("Maps\\Noir\\Depository\\princess");
            terminalFont = content.Load<SpriteFont>("Fonts2\\terminalbomb");
            // The emitter sits at the same point as the clock text drawn in Draw. Update plays
            // every bomb sound through soundEmitters[0], so this must be the first emitter in the
            // list.
            bombClock = new SoundEmitter(1430, 545, false);
            soundEmitters.Add(bombClock);
            soundEmitters[0].Update();

            //Level up the player
            foreach (Skill s in Game1.g.Player.EquippedSkills)
            {
                // Every equipped skill is forced to its maximum rank, then its content is unloaded
                // and reloaded, presumably so rank-dependent assets match the new level.
                s.SkillRank = s.maxLevel;
                s.ApplyLevelUp(true);
                s.UnloadContent(true);
                s.LoadContent(true);
            }
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.Trenchcoat(content);
            EnemyContentLoader.TextbookBat(content);
            EnemyContentLoader.TrenchcoatLeader(content);
            EnemyContentLoader.SharedTrenchcoatSounds(content);
            // The boss stands 399 pixels above the top of the first platform at x 1110, facing
            // left. It appears without the spawn poof.
            leader = new TrenchcoatLeader(new Vector2(1110, platforms[0].RecY - 399), "Trenchcoat Leader", game, ref player, this, Enemy.EnemyLevel.basic);
            leader.SpawnWithPoof = false;
            leader.FacingRight = false;
            enemiesInMap.Add(leader);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Clears the shared effect that Draw passes to SpriteBatch.Begin for the light layer
            // and the clock.
            Game1.currentGameEffect = null;
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // At most three ordinary trenchcoats are counted in at once.
            if(enemyNamesAndNumberInMap["Trenchcoat"] < 3)
            { 
                TrenchcoatEnemy tc = new TrenchcoatEnemy(pos, "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.five);
                // Puts the enemy's feet one pixel above the chosen platform's top edge.
                monsterY = platforms[platformNum].Rec.Y - tc.Rec.Height - 1;
                tc.Position = new Vector2(monsterX, monsterY);
                tc.Hostile = true;
                tc.TimeBeforeSpawn = 20;

                Rectangle monsterRec = new Rectangle(tc.RecX, monsterY, tc.Rec.Width, tc.Rec.Height);
                // A spawn that would overlap the player is dropped. The counter only goes up for
                // enemies that were actually added.
                if(!monsterRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(tc);
                    enemyNamesAndNumberInMap["Trenchcoat"] += 1;
                }
            }
        }

        public override void PlayBackgroundMusic()
        {
        }

        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
           
            // Each update takes 0.01 off the timer. Whenever the fraction rounds to .99, a further
            // 0.39 is removed and a tick plays. For example, 30.00 becomes 29.99, drops to 29.60,
            // and then needs 61 updates to reach 28.99. Below zero the fraction is negative, so
            // that skip never fires. At -0.01 the error sound plays, and at -3.01 the reset sound
            // plays. Once the timer falls to -4 or below, it goes back to 30.
            if (countdownTicking && game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] == false)
            {
                if (bombTimer > -4)
                {
                    bombTimer -= 0.01f;
                    double d = Math.Round(bombTimer - Math.Truncate((double)bombTimer), 2);

                    if (d == 0.99)
                    {
                        bombTimer -= 0.39f;
                        if (bombTimer >= 0.0f)
                        {
                            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_noir_bomb_tick");
                        }
                    }
                    else if (d == -0.01)
                    {
                        if (bombTimer > -1)
                        {
                            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_noir_bomb_error");
                        }
                        else if (bombTimer < -3 && bombTimer > -4)
                        {
                            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_noir_bomb_reset");
                        }
                    }
                }
                else
                {
                    bombTimer = 30.0f;
                }
            }
            else if(game.Prologue.ChapterBooleans["beatTrenchcoatLeader"])
            {
                // After the boss is beaten, the timer drops a whole unit per update from 30 to 0
                // and wraps back. Draw uses this to blink ERROR.
                if (bombTimer > 0.0f)
                {
                    bombTimer -= 1;
                }
                else
                {
                    bombTimer = 30.0f;
                }
            }
            

            // Comparing against backgroundColor makes the texture swap happen only once, on the
            // first update after the flag is set.
            if (game.Prologue.ChapterBooleans["depositoryColorAdded"] == true && background[0] != backgroundColor)
            {
                background[0] = backgroundColor;
                foreground = foregroundColor;
                poles = polesColor;
                lightGray = light;
            }

            //Prevent the player from attacking
            if(game.Prologue.ChapterBooleans["finalShowdownScenePlayed"] == false)
            {
                player.canAttack = false;
            }
            else
            {
                player.canAttack = true;
            }

            // enteringMap keeps the cutscene from firing while the player is still coming in
            // through a portal.
            if (player.PositionX >= 650 && game.Prologue.ChapterBooleans["finalShowdownScenePlayed"] == false && enteringMap == false)
            {
                game.Prologue.ChapterBooleans["finalShowdownScenePlayed"] = true;
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.Prologue.prologueScenes = Prologue.PrologueScenes.DaydreamFinalShowdown;
            }

            if(leader.IsDead() && game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] == false && game.Prologue.ChapterBooleans["finalShowdownScenePlayed"] == true)
            {
                // The cast needs every enemy in the list, the leader included, to be a
                // TrenchcoatEnemy. Health is zeroed for all of them.
                foreach (Enemy e in enemiesInMap)
                {
                    ((TrenchcoatEnemy)e).Health = 0;
                }
                game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] = true;
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.Prologue.prologueScenes = Prologue.PrologueScenes.DaydreamFinalShowdownEnd;
            }

            // Respawning runs only during normal play between the two cutscenes. respawnTimer
            // starts at 10, so the first wave comes about ten updates after play resumes, and
            // later waves come every 360 updates.
            if(game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] == false && game.CurrentChapter.state == Chapter.GameState.Game && game.Prologue.ChapterBooleans["finalShowdownScenePlayed"] == true)
            {
                respawnTimer--;
                if (respawnTimer <= 0)
                {
                    respawnTimer = 360;
                    spawnEnemies = true;
                }
                // While a wave is active, one spawn is tried per update until the enemy list,
                // leader included, holds four.
                if(spawnEnemies)
                {
                    RespawnGroundEnemies();
                    if(enemiesInMap.Count >= 4)
                    {
                        spawnEnemies = false;
                    }
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The door back to the docks exists but stays unusable in this room.
            toDocks = new Portal(200, platforms[0], "Depository of Doom", Portal.DoorType.Door);
            toDocks.IsUseable = false;
            toDocks.FButtonYOffset = -40;
            toDocks.PortalNameYOffset = -40;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toDocks, DetectiveDocks.toDepository);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // base.Draw leaves its batch open, so it is ended here. The princess layer is then
            // drawn without the shared effect, and a new batch with the effect is opened for the
            // light and the clock. That batch is left open for the caller.
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.camera.GetTransform(1.0f, this, game));
            s.Draw(princess, new Vector2(1194, 0), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1.0f, this, game));
            s.Draw(lightGray, new Vector2(0, 0), Color.White);
            string clock = "";

            // The int cast truncates toward zero. So RESET shows only from -3 downward, ERROR
            // shows between 0 and -3, and a value such as 7.4 shows as "00:07".
            if((int)bombTimer >= 30)
            {
                clock = "00:30";
            }
            else if((int)bombTimer < -2)
            {
                clock = "RESET";
            }else if(bombTimer < 0)
            {
                clock = "ERROR";
            }
            else if((int)bombTimer < 10)
            {
                clock = "00:0" + ((int)bombTimer).ToString("N0");
            }
            else
            {
                clock = "00:" + ((int)bombTimer).ToString("N0");
            }
            if(countdownStarted && game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] == false)
            {
                // The clock is drawn at the bomb emitter's position, turned by 0.16 radians.
                s.DrawString(terminalFont, clock, new Vector2(1430, 545), Color.Red, 0.16f, new Vector2(0, 0), 1f, SpriteEffects.None, 0);
            }
            else
            {
                if (game.Prologue.ChapterBooleans["beatTrenchcoatLeader"] == true)
                {
                   // With whole-number steps from 30 down to 0, remainders 0 to 4 show ERROR and 5
                   // to 9 hide it, so the text blinks in five-update halves.
                   if(bombTimer % 10 < 5)
                    s.DrawString(terminalFont, "ERROR", new Vector2(1430, 545), Color.Red, 0.16f, new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                }
            }
        }


        public override void DrawParallaxAndForegroundInFrontOfFlyingEnemies(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1.0f, this, game));
            s.Draw(foreground, mapRec, Color.White);
            s.Draw(poles, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Nothing is drawn in this pass for this room.
            return;
        }

        public static Portal toAlleyway, toDocks;

        Texture2D foreground, poles, princess, backgroundColor, foregroundColor, polesColor, light, lightGray;
        public int lightTimer, lightFrame;
        public TrenchcoatLeader leader;
        SpriteFont terminalFont;
        public bool countdownStarted,countdownTicking;
        SoundEmitter bombClock;
        /// <summary>
        /// Overwritten with 30 in the constructor.
        /// </summary>
        float bombTimer = 32.0f;
        int respawnTimer = 10;
    }
}
