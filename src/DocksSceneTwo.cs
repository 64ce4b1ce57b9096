/*
 * Plays a three-stage cutscene on the current map: Play advances one step per frame according to
 * `state` and `timer`, and Draw renders the same frame. Stage 0 shows the taunt. Once the taunt is
 * dismissed and `timer` is past 30, it clears the map's enemies and spawns two smoke poofs. Stage
 * 1 clears the map's trenchcoat flag at tick 15 and, at tick 60, registers five hostile enemies
 * with the map. Stage 2 fades a key sprite in, lets it sink while fading out, then returns control
 * to the game. Draw reads `state`, `keyAlpha` and `keyPosY`, which Play sets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DocksSceneTwo : Cutscene
    {
        /// <summary>
        /// Both NPCs sit at (-1000, -1000) with zero size, so only their dialogue boxes are ever
        /// visible.
        /// </summary>
        NPC trenchcoat;
        NPC princess;
        /// <summary>
        /// These stay null until stage 1 reaches tick 60, and all five are assigned in that one
        /// step.
        /// </summary>
        TrenchcoatEnemy t1;
        TrenchcoatEnemy t2;
        TrenchcoatEnemy t3;
        TrenchcoatEnemy t4;
        TrenchcoatEnemy t5;
        /// <summary>
        /// Added to the key's draw Y, so each increment moves the key one pixel down the screen.
        /// </summary>
        int keyPosY = 0;
        /// <summary>
        /// Stage 2 resets this to 0 on its first frame, so the starting value of 1 is never drawn.
        /// </summary>
        float keyAlpha = 1f;
        
        public DocksSceneTwo(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        { }

        public override void LoadContent()
        {
            base.LoadContent();


        }

        public override void UnloadContent()
        {
            base.UnloadContent();

        }

        public override void Play()
        {
            base.Play();
            // Updated in every stage so the smoke poofs from stage 0 keep animating after the
            // state changes.
            Chapter.effectsManager.Update();
            // Checking `t1` alone covers all five enemies, because they are assigned together.
            if (t1 != null)
            {
                t1.CutsceneUpdate();
                t2.CutsceneUpdate();
                t3.CutsceneUpdate();
                t4.CutsceneUpdate();
                t5.CutsceneUpdate();

                t1.UpdateRectangles();
                t2.UpdateRectangles();
                t3.UpdateRectangles();
                t4.UpdateRectangles();
                t5.UpdateRectangles();

                t1.UpdateRespawn();
                t2.UpdateRespawn();
                t3.UpdateRespawn();
                t4.UpdateRespawn();
                t5.UpdateRespawn();
            }

            switch (state)
            {
                default:
                    break;
                case 0:
                    {
                        // One-time setup: both NPCs are created and the trenchcoat NPC is made to
                        // start talking.
                        if (this.firstFrameOfTheState)
                        {
                            LoadContent();
                            trenchcoat = new NPC(Game1.whiteFilter, new List<string>(),
                                new Rectangle(-1000, -1000, 0, 0), player, game.Font, game,
                                "Detective Docks", "The Trenchcoat Kid", false, "student_male");
                            princess = new NPC(Game1.whiteFilter, new List<string>(),
                            new Rectangle(-1000, -1000, 0, 0), player, game.Font, game,
                            "Detective Docks", "The Princess", false, "student_male");
                            trenchcoat.ClearDialogue();
                            trenchcoat.Dialogue.Add("Too slow, Detective! Maybe next time... if your jig lasts that long!");
                            // The princess gets a face but is never set talking here; Draw shows
                            // her dialogue only if her `Talking` flag is set.
                            princess.CurrentDialogueFace = "Scared";
                            trenchcoat.Talking = true;
                        }

                        this.camera.Update(this.player, game, game.CurrentChapter.CurrentMap);
                        this.player.CutsceneUpdate();
                        trenchcoat.UpdateInteraction();

                        // Both conditions are required, so the taunt stays on screen for more than
                        // 30 ticks even if it is dismissed sooner.
                        if (trenchcoat.Talking == false && timer > 30)
                        {

                            // The spawn step in stage 1 indexes the "Trenchcoat" count directly,
                            // so that key must still exist after this reset.
                            game.CurrentChapter.CurrentMap.ResetEnemyNamesAndNumberInMap();
                            game.CurrentChapter.CurrentMap.EnemiesInMap.Clear();
                            state++;
                            timer = 0;
                            // Each poof is a 400x400 box whose top is `mapRec.Y` + 307; with
                            // `mapRec.Y` = 0 the boxes span Y 307–707, at X 2880 and 3195.
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(
                                3195, game.CurrentChapter.CurrentMap.mapRec.Y + 507 - 200, 400, 400), 2 );
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(
                                2880, game.CurrentChapter.CurrentMap.mapRec.Y + 507 - 200, 400, 400), 2);
                            Sound.PlayPlayerRandomRegularPoof();
                        }
                    }
                    break;
                case 1:
                    {
                        // The current map must be a `DetectiveDocks`; otherwise the `as` cast
                        // yields null and this line throws.
                        if (timer == 15)
                        {
                            (game.CurrentChapter.CurrentMap as DetectiveDocks).trenchcoatInDocks = false;
                        }
                        player.CutsceneUpdate();
                        this.camera.Update(this.player, game, game.CurrentChapter.CurrentMap);

                        if (timer == 60)
                        {
                            // Each enemy is built at `Vector2.Zero` and then moved, so its
                            // position is set before its rectangles are refreshed below.
                            t1 = new TrenchcoatEnemy(Vector2.Zero, "Trenchcoat", game, ref player,
                                game.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic);
                            // All five share Y -618. The two at X 3030 and 3235 face right, and
                            // the three at 3654, 3830 and 3991 face left, so the groups face each
                            // other.
                            t1.Position = new Vector2(3030, -618);
                            t1.Hostile = true;
                            t1.FacingRight = true;
                            game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(t1);
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"]++;

                            t2= new TrenchcoatEnemy(Vector2.Zero, "Trenchcoat", game, ref player,
                                game.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic);
                            t2.Position = new Vector2(3235, -618);
                            t2.Hostile = true;
                            t2.FacingRight = true;
                            game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(t2);
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"]++;

                            t3 = new TrenchcoatEnemy(Vector2.Zero, "Trenchcoat", game, ref player,
                                game.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic);
                            t3.Position = new Vector2(3654, -618);
                            t3.Hostile = true;
                            t3.FacingRight = false;
                            game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(t3);
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"]++;

                            t4 = new TrenchcoatEnemy(Vector2.Zero, "Trenchcoat", game, ref player,
                                game.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic);
                            t4.Position = new Vector2(3830, -618);
                            t4.Hostile = true;
                            t4.FacingRight = false;
                            game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(t4);
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"]++;

                            t5 = new TrenchcoatEnemy(Vector2.Zero, "Trenchcoat", game, ref player,
                                game.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic);
                            t5.Position = new Vector2(3991, -618);
                            t5.Hostile = true;
                            t5.FacingRight = false;
                            // Only the last enemy carries the key.
                            t5.hasKey = true;
                            // Rectangles are refreshed after positioning so the enemies' bounds
                            // match their new positions from the first frame.
                            t1.UpdateRectangles();
                            t2.UpdateRectangles();
                            t3.UpdateRectangles();
                            t4.UpdateRectangles();
                            t5.UpdateRectangles();
                            game.CurrentChapter.CurrentMap.AddEnemyToEnemyList(t5);
                            game.CurrentChapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"]++;

                            // Moving to stage 2 and zeroing `timer` happen in the same frame as
                            // the spawn, so the key fade starts right away.
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 2:
                    {
                        if(firstFrameOfTheState)
                        {
                            keyAlpha = 0;
                        }

                        // Adding 0.05 per frame takes alpha from 0 to 1 in 20 frames; it is then
                        // held at 1 until tick 120.
                        if (timer < 120)
                        {
                            keyAlpha += .05f;
                            if (keyAlpha > 1)
                            {
                                keyAlpha = 1;
                            }
                        }
                        player.CutsceneUpdate();
                        this.camera.Update(this.player, game, game.CurrentChapter.CurrentMap);
                        // At exactly tick 120 neither branch runs, giving one still frame. After
                        // that, alpha drops 0.02 per frame while the key sinks one pixel.
                        if(timer > 120)
                        {
                            keyAlpha -= 0.02f;
                            keyPosY++;
                        }
                        // Going from 1 to -0.25 takes 63 frames. The key becomes fully transparent
                        // after 50, so it stays invisible for about 13 more frames before control
                        // returns and `keyPosY` ends near 63.
                        if(keyAlpha <= -0.25f)
                        {                          
                            // These assignments hand control back: the chapter returns to normal
                            // gameplay, the player stands, and the map's entering flag is cleared.
                            UnloadContent();
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Layers are drawn back to front: the background, then a camera-transformed world pass,
        /// then the foreground layers, then a static-transform pass for dialogue.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            this.game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            // WITH CAMERA
            s.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            this.game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            Chapter.effectsManager.DrawPoofs(s);
            this.player.Draw(s);

            // The key is drawn only in stage 2, at X 4204 and Y `mapRec.Y` + 362 + `keyPosY`,
            // tinted by the current alpha.
            if (state == 2)
            {
                s.Draw(Game1.storyItems["Gold Key"], new Vector2(4204, game.CurrentChapter.CurrentMap.mapRec.Y + 362 + keyPosY), Color.White * keyAlpha);
            }

            s.End();
            this.game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
            this.game.CurrentChapter.CurrentMap.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);
            s.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // `trenchcoat` is null until stage 0's first frame. `princess` is created in the same
            // step, so checking `trenchcoat` alone covers both.
            if (trenchcoat != null)
            {
                if (trenchcoat.Talking)
                {
                    trenchcoat.DrawDialogue(s, false);
                }
                else if(princess.Talking)
                {
                    princess.DrawDialogue(s, false);
                }
            }
            s.End();
        }
    }
}
