/*
 * Runs a surprise party for the player in the janitor's closet, ending with the janitor granting a
 * quest. Play moves through a setup with confetti, a timed Surprise line, a longer speech the
 * player pages through, and then the quest talk, after which control returns to gameplay. The
 * current map is cast to JanitorCloset for the confetti, so the scene must start in that map. The
 * janitor is looked up on the first frame, so SkipCutscene must not run before that lookup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CelebratingScienceDestruction : Cutscene
    {
        NPC janitor;
        
        public CelebratingScienceDestruction(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            alpha = 1;
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();
            janitor.ClearDialogue();
                    
            // Skipping both adds and accepts the quest, whereas state 4 only calls AddQuest before
            // the talk.
            janitor.AddQuest(game.ChapterFour.targetHistory);
            janitor.AcceptQuestRemotely(game.ChapterFour.targetHistory);

            state = 0;
            timer = 0;

            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
        }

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

            switch(state)
            {
                case 0:
                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        janitor = game.CurrentChapter.NPCs["The Janitor"];
                        // The player is placed at (500, 290) facing right, with horizontal
                        // velocity zeroed so no leftover movement carries into the scene, and the
                        // camera snaps to them.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        player.PositionX = 500;
                        player.PositionY = 290;
                        player.UpdatePosition();
                        player.VelocityX = 0;
                        player.FacingRight = true;
                        camera.SetCenterInstantly(player);
                        (game.CurrentChapter.CurrentMap as JanitorCloset).TriggerConfetti();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Jumps straight to state 2 in the same call, so state 0 lasts a single frame.
                    state = 2;
                    timer = 0;
                    break;

                case 1:
                    state++;
                    timer = 0;
                    break;

                case 2:
                    // UpdateInteraction is not called here, so the player cannot page the Surprise
                    // line. It is cleared at timer 180, confetti fires again at 250, and the state
                    // moves on after 300 once Talking is false.
                    if(firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Surprise!");
                        janitor.Talking = true;
                    }

                    if(timer == 250)
                    {
                        (game.CurrentChapter.CurrentMap as JanitorCloset).TriggerConfetti();
                    }
                    if(timer == 180)
                    {
                        janitor.ClearDialogue();
                    }
                    
                    if(timer > 300 && !janitor.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    // These six lines are paged through UpdateInteraction, and the camera keeps
                    // following the player.
                    if(firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Aw Daryl, you've been doing so good! Look, I made paper hats!");
                        janitor.Dialogue.Add("Pa always used to say that every boy has gotta destroy their own sinister machine growin' up, and you've done two now!");
                        janitor.Dialogue.Add("Hell, I only destroyed one growing up and at that time he was still called Mohammed Ali. An' I got 'im in the grocery store.");
                        janitor.Dialogue.Add("That one wasn't easy, neither. Luckily I was able to catch him off guard with a nasty left hook in the frozen foods aisle.");
                        janitor.Dialogue.Add("Pa was so prouda me. I didn't get no hats or signs though, I was arrested. Lucky for me the world found peace and then ended soon after that and there weren't no more need for prisons. I guess I do owe that one to Kent and Eli.");
                        janitor.Dialogue.Add("Anyway Daryl, here I am ramblin'. I'm just proudah you, is all. You're a good kid Daryl. At this rate we'll all be outta here safe and sound in no time.");
                        janitor.Talking = true;
                    }
                    if(janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    else
                    {
                        state++;
                        timer = 0;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    break;
                case 4:
                    if(firstFrameOfTheState)
                    {
                        // No lines are added after clearing, so the talk runs on whatever AddQuest
                        // leaves in the janitor's dialogue.
                        janitor.ClearDialogue();
                        janitor.AddQuest(game.ChapterFour.targetHistory);
                        janitor.Talking = true;
                    }

                    if(janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    else
                    {
                        // state becomes 5, which has no case, so Play does nothing further while
                        // Draw's default branch keeps drawing the room.
                        state++;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                        UnloadContent();

                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }
        }


        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);


            switch(state)
            {
                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if(janitor !=  null && janitor.Talking)
                    {
                        janitor.DrawDialogue(s, false);
                    }
                    // A black cover hides the frame on which the player and camera are being
                    // placed.
                    if(state == 0)
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                    }

                    s.End();
                    break;
            }
        }
    }
}
