/*
 * Ends the Biology101 trap. On its first frame it takes the registered HumanHamMelt from
 * SideQuestManager, completes its quest silently, unlocks the three exits locked by
 * Bio101TrapStart and starts its dialogue. Once the player is on a platform, the NPC poofs in
 * beside them. When the dialogue ends it poofs out, and 15 ticks later it is moved to a fixed spot
 * on "Intermediate Science" with one new idle line before control returns to the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    class Bio101TrapEnd : Cutscene {
        private HumanHamMelt babeRuth;
        public Bio101TrapEnd(Game1 g, Camera cam, Player p) : base(g, cam, p)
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
            // Float runs every frame once the NPC is set; on the first call, state 0 has not yet
            // assigned it, hence the null check.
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
                        // The as cast gives null unless the registered entry is a HumanHamMelt,
                        // and the next line would then throw. Because this is the shared instance,
                        // its position, map and dialogue changes outlast the scene.
                        babeRuth = Game1.g.SideQuestManager.nPCs["Babe Ruth"] as HumanHamMelt;
                        babeRuth.CompleteQuestSilently(babeRuth.Quest);
                        babeRuth.ClearDialogue();
                        babeRuth.Dialogue.Add("HAHAHAHA! I did it! I killed Daryl! HAHAHA--");
                        babeRuth.Dialogue.Add("Oh, you're not dead. Whoops. Oh boy, I didn't think this would happen. There's a bounty on your head, is all. Nothin' personal..");
                        babeRuth.Dialogue.Add("Here, have some cream and money. That oughta patch things up between the two of us.");
                        babeRuth.Talking = true;
                        // Re-enables the exits Bio101TrapStart disabled, before the dialogue even
                        // runs.
                        Biology101.toBiology102.IsUseable = true;
                        Biology101.toIntermediateScience.IsUseable = true;
                        Biology101.toTreasureRoom.IsUseable = true;
                    }
                    if (babeRuth.Talking)
                    {
                        babeRuth.UpdateInteraction();
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (player.CurrentPlat != null)
                    {
                        // The mismatch check places the NPC once. It lands 150 pixels above the
                        // player and 150 pixels to the side nearer the map's centre, and the two
                        // face each other. With MapWidth 4000, a player centred at X 2500 is past
                        // 2000 and turns left.
                        if (babeRuth.MapName != game.CurrentChapter.CurrentMap.MapName)
                        {
                            babeRuth.MapName = game.CurrentChapter.CurrentMap.MapName;
                            if (player.VitalRec.Center.X > game.CurrentChapter.CurrentMap.MapWidth / 2)
                            {
                                babeRuth.PositionX = player.RecX - 150;
                                babeRuth.FacingRight = true;
                                babeRuth.PositionY = player.RecY - 150;
                                player.FacingRight = false;
                            }
                            else {
                                babeRuth.PositionX = player.RecX + 150;
                                babeRuth.FacingRight = false;
                                babeRuth.PositionY = player.RecY - 150;
                                player.FacingRight = true;
                            }
                            babeRuth.UpdateRecAndPosition();
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(babeRuth.Rec.Center.X - 150, babeRuth.Rec.Center.Y - 150, 300, 300), 2);
                            Sound.PlayGlobalRandomRegularPoof();
                        }
                        babeRuth.UpdateRecAndPosition();
                    }
                    // If the dialogue finishes mid-air, the scene waits until the player lands.
                    if(player.CurrentPlat != null && !babeRuth.Talking)
                    {
                        timer = 0;
                        state++;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(babeRuth.Rec.Center.X - 150, babeRuth.Rec.Center.Y - 150, 300, 300), 2);
                        Sound.PlayGlobalRandomRegularPoof();
                    }
                    if(timer == 15)
                    {
                        // On tick 15 the NPC gets its new map, position (6119, 605) with Rec
                        // refreshed, and a single line for later visits, instead of being hidden
                        // as in Bio101TrapStart.
                        babeRuth.PositionX = 6119;
                        babeRuth.PositionY = 605;
                        babeRuth.UpdateRecAndPosition();
                        babeRuth.MapName = "Intermediate Science";
                        babeRuth.ClearDialogue();
                        babeRuth.Dialogue.Add("Sorry about that whole bounty thing, slugger. I made some bad friends. Need some more cream?");
                        // state is reset so a later run starts from case 0.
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
            // babeRuth is not drawn separately in this pass, unlike in Bio101TrapStart; only its
            // dialogue is drawn below.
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
