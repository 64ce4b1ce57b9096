/*
 * Plays a two-state trap scene, one step per call to Play, using the base class's state, timer and
 * firstFrameOfTheState. State 0 builds a new HumanHamMelt, locks three exits of Biology101 and
 * runs its dialogue; once the player stands on a platform, the NPC appears beside them in a smoke
 * poof. State 1 poofs it away, hides it after 15 ticks and hands control back to the game. The
 * exits stay locked until Bio101TrapEnd re-enables them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    class Bio101TrapStart : Cutscene {
        /// <summary>
        /// Null until the first frame of state 0, which is why Play and Draw check it before use;
        /// Float is called before the switch, so the very first call already meets a null.
        /// </summary>
        private HumanHamMelt babeRuth;
        public Bio101TrapStart(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void LoadContent() {
            base.LoadContent();
        }

        public override void UnloadContent() {
            base.UnloadContent();
        }


        public override void Play() {
            base.Play();
          
            Chapter.effectsManager.Update();
            if (babeRuth != null)
            {
                babeRuth.Float();
            }
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // A new instance is made each time the scene starts, with MapName "None",
                        // so the map check below sees a mismatch and places the NPC once the
                        // player lands.
                        babeRuth = new HumanHamMelt(game.NPCSprites["Babe Ruth"], new List<string>(), new Rectangle(0, 0, 210, 299), Game1.g.Player, game.Font, game, "None", "Babe Ruth",false);
                        babeRuth.ClearDialogue();
                        babeRuth.Dialogue.Add("Ha HA! It's one, two, three strikes, you're DEAD, Daryl!");
                        babeRuth.Dialogue.Add("You'll never make it outta here alive! HAHAHAHAHA!");
                        babeRuth.Talking = true;
                        game.Camera.ShakeCamera(5, 5, false);
                        Biology101.toBiology102.IsUseable = false;
                        Biology101.toIntermediateScience.IsUseable = false;
                        Biology101.toTreasureRoom.IsUseable = false;
                    }
                    if (babeRuth.Talking)
                    {
                        babeRuth.UpdateInteraction();
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (player.CurrentPlat != null)
                    {
                        // The MapName mismatch makes the placement and poof run only once. The NPC
                        // is put 150 pixels left of and above the player, e.g. a player at (1000,
                        // 500) puts it at (850, 350), and the two are turned to face each other.
                        if (babeRuth.MapName != game.CurrentChapter.CurrentMap.MapName)
                        {
                            babeRuth.MapName = game.CurrentChapter.CurrentMap.MapName;
                            babeRuth.PositionX = player.RecX - 150;
                            babeRuth.FacingRight = true;
                            player.FacingRight = false;
                            babeRuth.PositionY = player.RecY - 150;
                            babeRuth.UpdateRecAndPosition();
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(babeRuth.Rec.Center.X-150,babeRuth.Rec.Center.Y-150,300,300), 2);
                            Sound.PlayGlobalRandomRegularPoof();
                        }
                        babeRuth.UpdateRecAndPosition();
                    }
                    // Both conditions are needed: if the dialogue finishes while the player is
                    // still airborne, the scene stays in state 0 until they land.
                    if(player.CurrentPlat != null && !babeRuth.Talking)
                    {
                        timer = 0;
                        state++;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // The 300 by 300 poof is centred on the NPC by offsetting its Rec centre
                        // by 150 on each axis.
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(babeRuth.Rec.Center.X - 150, babeRuth.Rec.Center.Y - 150, 300, 300), 2);
                        Sound.PlayGlobalRandomRegularPoof();
                    }
                    // timer was zeroed on entering this state, so this fires once after 15 ticks;
                    // the exact comparison holds only on that tick. Setting MapName to "None"
                    // hides the NPC, and resetting state to 0 lets the next run start over.
                    if(timer == 15)
                    {
                        babeRuth.MapName = "None";
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    }
                    break;
            }
           
        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            if(babeRuth != null)
            {
                babeRuth.Draw(s);
            }
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (babeRuth != null && babeRuth.Talking)
            {
                babeRuth.DrawDialogue(s, false);
            }
            s.End();
        }
    }
}
