/*
 * Plays a crowd-dispersal scene through the shared side-quest NPC, then closes the trenchcoat
 * meeting side quest. Play runs a state machine. State 0 renames the borrowed NPC and shows three
 * lines on a fixed timer. State 1 fades out. State 2 waits, hands control back to the game, sends
 * the player to Upper Vents V and rewrites the door and vent NPCs. Draw renders the world under
 * the moving camera, then draws dialogue and the fade or a black cover under the static transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class BoughtPlansScene : Cutscene
    {

        /// <summary>
        /// Taken from SideQuestManager.randomNPC on the first frame and renamed. It stays null
        /// until then, which is why Draw checks it.
        /// </summary>
        NPC randomNPC;
        /// <summary>
        /// Tracks which timed line has been shown: 1 and 2 select the next line, and anything above
        /// 2 ends the talking.
        /// </summary>
        int specialState = 0;

        public BoughtPlansScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            // The player gets its normal Update every frame here, not a cutscene-only update.
            player.Update();
            switch (state)
            {
                
                case 0: //Speaking with npc
                    
                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.displayName = "Trenchcoat Employee";
                        randomNPC.Name = "Trenchcoat Employee";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Alright everyone, boss says it's time to go back to work!");
                    }
                    if(timer ==60) //single line dialogue
                    {
                        randomNPC.Talking = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if(timer>60 && timer%240 ==0) //speak every 4 seconds
                    {
                        // Trace: the first line shows at timer 60. At 240 specialState becomes 1
                        // and the second line shows, and at 480 it becomes 2 for the third line.
                        // At 720 it becomes 3, which sets Talking false and lets the check below
                        // leave the state. Dialogue is cleared first so each step holds a single
                        // line.
                        randomNPC.ClearDialogue();
                        specialState++;
                        if(specialState ==1)
                        {
                            randomNPC.Dialogue.Add("We'll meet up in a few hours at the end of the day for the usual.");
                        }
                        else if(specialState==2)
                        {
                            randomNPC.Dialogue.Add("Take some cake with ya and sell it if you can! And happy birthday, Steve!");
                        }
                        
                        randomNPC.Talking = true;
                        if(specialState>2)
                        {
                            randomNPC.Talking = false;
                        }
                    }
                    if(specialState>2 && !randomNPC.Talking ) //after delivering last line
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1: //fade out
                    // Nothing in this method moves state from 1 to 2, so that step is left to
                    // FadeOut.
                    FadeOut(120);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 2://reset
                    if(timer > 60)
                    {
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                        // The player is moved to Upper Vents V through the named entrance while
                        // the screen is still covered in black.
                        game.CurrentChapter.CurrentMap.ForceToNewMap(TrenchcoatMeeting.toUpperVentsV, UpperVentsV.ToUpperVents2);
                        game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                        player.ToggleTrenchcoatMode(); //remove trenchcoat
                        game.ChapterThree.ChapterBooleans["finishedTrenchcoatMeetingQuest"] = true; //set quest to finished
                        //setup new door and vent npcs
                        game.SideQuestManager.nPCs["TrenchcoatCronyVents"].MapName = "Upper Vents V";
                        game.SideQuestManager.nPCs["Trenchcoat Door Man"].ClearDialogue();
                        game.SideQuestManager.nPCs["Trenchcoat Door Man"].Dialogue.Add("Sorry pal, Trenchcoats only.");
                        // RecX and PositionX are both set to 54 so the door man's rectangle and
                        // position agree.
                        game.SideQuestManager.nPCs["Trenchcoat Door Man"].RecX = 54;
                        game.SideQuestManager.nPCs["Trenchcoat Door Man"].PositionX = 54;


                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                case 1:
                case 2:
                default:
                    
                    // The world pass uses camera.Transform. The second pass uses StaticTransform
                    // so dialogue and fades stay fixed on screen.
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // Dialogue is drawn only while the NPC talks. randomNPC is null before the
                    // first Play frame.
                    if (randomNPC != null && randomNPC.Talking)
                    {
                        randomNPC.DrawDialogue(s, false);
                    }
                    // State 1 draws the fade. State 2 covers the 1280 by 720 screen in black so it
                    // stays dark until the map change.
                    if (state == 1)
                    {
                        DrawFade(s, 0);
                    }
                    else if (state == 2)
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    }
                    s.End();
                    break;
            }
        }
    }
}
