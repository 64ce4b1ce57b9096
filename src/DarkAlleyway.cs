/*
 * Runs one rainy, greyscale alley level whose guards, rain, thunder and sign are all advanced by
 * Update and shown by the Draw overrides. The constructor lays out the map and creates the locked
 * exit portal. LoadContent loads the art and switches on the grayscale effect, and
 * UnloadNPCContent switches it off again. LoadEnemyData places the first pair of guards, unless
 * the map was cleared earlier. Each Update counts down timers, keeps the rain splashes around the
 * player and spawns a second pair once the first is gone. When that pair is gone too, it unlocks
 * the portal.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    public class DarkAlleyway : MapClass
    {
        /// <summary>
        /// Static so the paired map can link back through it, and Update reads its IsUseable flag
        /// on every frame, so SetPortals must have run before the first Update.
        /// </summary>
        public static Portal toOldWarehouse;
        private StringBuilder rainString;
        private List<Texture2D> rain;
        private List<Texture2D> rainDrop;

        private int rainFrame;
        /// <summary>
        /// Starts at 5 but is reset to 4, so only the first rain frame lasts one update longer.
        /// </summary>
        private int rainFrameDelay = 5;
        private Rectangle rainRec;
        private bool rainLoaded;
        private int rainLoadTimer;
        private List<RainSplash> rainSplashes;

        private int thunderTimer = 300;

        private Texture2D balto;

        private Texture2D deadAlan;

        /// <summary>
        /// Starts above the screen and moves down 3 per update, from -505 up to a clamped 0.
        /// </summary>
        private int signPosY = -505;
        private Texture2D controls;
        /// <summary>
        /// The first Draw already finds textAlpha under 0.6 and replaces this value, so it is used
        /// for one step only.
        /// </summary>
        private float textIncrement = 0.001f;

        /// <summary>
        /// Once set, LoadEnemyData stops adding the first pair of guards.
        /// </summary>
        private bool clearedMap = false;
        private bool killedFirstGuards = false;
        private float textAlpha;

        public DarkAlleyway(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3445;
            mapName = "Dark Alleyway";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.none;
            // A 2000 by 104 strip centred on the player, covering y 610 to 713, where splashes
            // respawn. Update moves it with the player.
            rainRec = new Rectangle(player.Rec.Center.X - 1000, 610, 2000, 104);

            rainSplashes = new List<RainSplash>();
            // A fixed pool of 190 splashes. Finished ones are moved to a new spot instead of being
            // replaced.
            for (int i = 0; i < 190; i++)
            {
                rainSplashes.Add(new RainSplash(new Point()));
            }
            coopOneScreen = true;
            rainString = new StringBuilder();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("noir.bnk");
            background.Add(content.Load<Texture2D>(@"Maps\Noir\Alleyway\Noir Alleyway"));

            balto = content.Load<Texture2D>(@"Maps\Noir\Alleyway\balto");
            deadAlan = content.Load<Texture2D>(@"Maps\Noir\Alleyway\alanDead");
            rain = ContentLoader.LoadContent(content, @"Maps\Noir\Alleyway\Rain").Values.ToList();
            rainDrop = ContentLoader.LoadContent(content, @"Maps\Noir\Alleyway\Rain Splash").Values.ToList();

            // Chosen once, when content loads, so plugging in a gamepad later does not change the
            // sign.
            if (Game1.gamePadConnected)
                controls = content.Load<Texture2D>(@"Maps\Noir\Alleyway\controller");
            else
                controls = content.Load<Texture2D>(@"Maps\Noir\Alleyway\keyboard");

            // Left on for the whole map and cleared in UnloadNPCContent.
            Game1.currentGameEffect = Game1.grayscale;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.Trenchcoat(content);
            EnemyContentLoader.SharedTrenchcoatSounds(content);
            if (!clearedMap)
            {
                TrenchcoatEnemy e1 = new TrenchcoatEnemy(new Vector2(2590, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                // Puts the guard's feet one pixel above the top of the first platform.
                e1.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;

                TrenchcoatEnemy e2 = new TrenchcoatEnemy(new Vector2(2757, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                e2.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;

                // Both guards face left and start non-hostile, and Update wakes them when the
                // player passes x 2144.
                e1.FacingRight = false;
                e2.FacingRight = false;
                e1.SpawnWithPoof = false;
                e2.SpawnWithPoof = false;
                enemiesInMap.Add(e1);
                enemiesInMap.Add(e2);
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Game1.currentGameEffect = null;
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_rain_outdoors");
        }

        public override void Update()
        {
            base.Update();
            
            PlayBackgroundMusic();
            PlayAmbience();

            if (game.CurrentChapter.state == Chapter.GameState.Game)
            {
                if (signPosY < 0)
                {
                    signPosY += 3;
                    // Fires on the first step only, since the sign starts at -505 and moves in
                    // steps of 3.
                    if (signPosY == -502)
                        Sound.PlayGlobalSoundEvent("object_noir_controls_drop");
                    // -505 + 3 × 168 is -1, so the 169th step reaches 2 and is clamped to 0.
                    if (signPosY > 0)
                        signPosY = 0;
                }

                thunderTimer--;
                // The first clap comes after 300 updates, then every 500 to 999 updates at random.
                if (thunderTimer <= 0)
                {
                    thunderTimer = Game1.randomNumberGen.Next(500, 1000);
                    Sound.PlayGlobalSoundEvent("thunder_outside");
                }
            }
            if(player.PositionX > 2144 && enemiesInMap.Count > 0)
                if(!enemiesInMap[0].Hostile)
                    foreach (Enemy e in enemiesInMap)
                        e.Hostile = true;

            #region RainUpdate
            rainFrameDelay--;
            if (rainFrameDelay <= 0)
            {
                // Cycles rain frames 0, 1, 2, moving on once every 4 updates.
                rainFrameDelay = 4;
                rainFrame++;
                if (rainFrame > 2)
                    rainFrame = 0;
            }

            rainRec.X = player.Rec.Center.X - 1000;

            for (int i = 0; i < rainSplashes.Count; i++)
            {
                if (!rainSplashes[i].finished)
                    rainSplashes[i].Update();
                else
                    rainSplashes[i].Set(new Point(rainRec.X + Game1.randomNumberGen.Next(0, rainRec.Width) + 0, rainRec.Y + Game1.randomNumberGen.Next(0, rainRec.Height) + 0));
            }

            if (!rainLoaded)
            {
                rainLoaded = true;
            }
            #endregion

            #region SpawnEnemies
            // Runs once, on the first update that finds the list empty. After that,
            // killedFirstGuards holds it back.
            if (enemiesInMap.Count == 0 && !killedFirstGuards)
            {
                killedFirstGuards = true;
                TrenchcoatEnemy e1, e2;
                // The second pair appears in the half of the map the player is not in. For
                // example, a player centred at x 2000, past 3445 / 2 = 1722, gets guards at 990
                // and 1157.
                if(player.Rec.Center.X > mapWidth/2)
                {
                    e1 = new TrenchcoatEnemy(new Vector2(990, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    e1.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;
                    e2 = new TrenchcoatEnemy(new Vector2(1157, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    e2.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;
                }
                else
                {
                    e1 = new TrenchcoatEnemy(new Vector2(2590, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    e1.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;
                    e2 = new TrenchcoatEnemy(new Vector2(2757, platforms[0].RecY), "Trenchcoat", game, ref player, this, Enemy.EnemyLevel.basic);
                    e2.PositionY = platforms[0].Rec.Y - e1.Rec.Height - 1;
                }

                e1.FacingRight = false;
                e2.FacingRight = false;
                e1.SpawnWithPoof = true;
                e2.SpawnWithPoof = true;
                // Unlike the first pair, these attack at once, wherever the player is.
                e2.Hostile = true;
                e1.Hostile = true;
                enemiesInMap.Add(e1);
                enemiesInMap.Add(e2);
            }

            
            // The IsUseable check keeps this from repeating every frame after the second pair
            // dies.
            if (enemiesInMap.Count == 0 && killedFirstGuards && !toOldWarehouse.IsUseable)
            {
                clearedMap = true;
                toOldWarehouse.IsUseable = true;
            }
            #endregion
            
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Created locked. Only Update unlocks it, after both pairs are dead.
            toOldWarehouse = new Portal(3045, platforms[0], "Dark Alleyway", Portal.DoorType.Door);
            toOldWarehouse.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links to OldWarehouse.toAlleyway, so that portal must exist before this runs.
            portals.Add(toOldWarehouse, OldWarehouse.toAlleyway);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Drawn in the batch that base.Draw leaves open, before it is ended.
            s.Draw(controls, new Vector2(893, signPosY), Color.White);
            s.End();
            // Changes by 0.0035 on each Draw and turns around past 0.8 and below 0.6, so the hint
            // text pulses between those alphas.
            textAlpha += textIncrement;
            if (textAlpha > .8f)
                textIncrement = -.0035f;
            if (textAlpha < .6f)
                textIncrement = .0035f;

            // No effect is given here, so the hint text is drawn without the grayscale effect.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Game1.camera.GetTransform(1f, this, game));
            s.DrawString(Game1.TWCondensedExtraBold_Large, "Skills have cooldowns", new Vector2(2066, 157), Color.White * textAlpha, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            s.DrawString(Game1.TWCondensedExtraBold_Large, "Chains skills together to attack efficiently", new Vector2(2066, 235), Color.White * textAlpha, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            s.End();

            game.CalculateEffectMatrix(Game1.camera.GetTransform(1f, this, game));
            // Reopened with the grayscale effect for the splashes. It has no matching End in this
            // method.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1f, this, game));
            foreach (RainSplash r in rainSplashes)
            {
                // Each splash picks its own frame and rectangle from RainSplash, drawn over
                // rainDrop.
                s.Draw(rainDrop[r.frame], r.rec, Color.White);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            game.CalculateEffectMatrix(Game1.camera.GetTransform(1f, this, game));
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(1f, this, game));
            // The body is hidden while a cutscene plays, but balto is always drawn.
            if(game.CurrentChapter.state != Chapter.GameState.Cutscene)
                s.Draw(deadAlan, new Vector2(641, 457), Color.White);
            s.Draw(balto, new Vector2(849, 655), Color.White);
            s.End();

            // The rain sheet uses camera factor 0 and no effect, filling a 1477 × 720 rectangle.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0f, this,game));
            s.Draw(rain[rainFrame], new Rectangle(0, 0, 1477, 720), Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Does not call the base method. It only opens and closes a batch.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, Game1.camera.GetTransform(0.93f, this, game));
            s.End();
        }
    }
}
