/*
 * Plays the chapter five opening with the Journal Enthusiast quest giver and ends by attaching the
 * Making the Rounds quest. Play is a state machine. State 0 sets up the NPCs, player and camera
 * behind a black screen, and state 1 fades in with the giver's monologue loaded. State 2 runs that
 * monologue, and state 3 runs the quest conversation, then returns control to the player.
 * SkipCutscene reaches the same end directly, accepting the quest without the conversation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class ChapterFiveOpening2 : Cutscene
    {
        /// <summary>
        /// Assigned on the first frame of state 0. SkipCutscene and the later states use it without
        /// a check, while Draw tests it for null.
        /// </summary>
        NPC journalEnthusiastQuestGiver;

        public ChapterFiveOpening2(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            // alpha starts at 1 ahead of the FadeIn call in state 1.
            alpha = 1;
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();
            // The quest conversation was skipped, so the quest is attached and accepted remotely.
            // This leaves the same quest state as finishing state 3, and the lines after it match
            // state 3's hand-back.
            journalEnthusiastQuestGiver.ClearDialogue();
            journalEnthusiastQuestGiver.AddQuest(game.ChapterFive.makingTheRounds);
            journalEnthusiastQuestGiver.AcceptQuestRemotely(journalEnthusiastQuestGiver.Quest);
            state++;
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

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        journalEnthusiastQuestGiver = game.CurrentChapter.NPCs["Journal Enthusiast Quest Giver"];
                        // The side-quest copy of the Journal Enthusiast is left with one line, the
                        // same as MakingTheRounds' third quest line, as its only dialogue.
                        game.SideQuestManager.nPCs["Journal Enthusiast"].ClearDialogue();
                        game.SideQuestManager.nPCs["Journal Enthusiast"].Dialogue.Add("Let's hang out later, I'm all talked out, okay? Less talkin', more journal readin' - the world would be a whole lot better if everyone did that!");
                        game.SideQuestManager.nPCs["Journal Enthusiast"].FacingRight = true;
                        player.playerState = Player.PlayerState.relaxedStanding;

                        LoadContent();
                        // UpdatePosition applies the new position and velocity is zeroed before
                        // the camera snaps. This way the first visible frame is already centred on
                        // the player instead of panning from the old spot.
                        player.PositionX = 2432;
                        player.PositionY = 293;
                        player.UpdatePosition();
                        player.VelocityX = 0;
                        player.FacingRight = false;
                        camera.SetCenterInstantly(player);
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);


                    // State 0 always finishes in one call, so the setup above runs only once.
                    state++;
                    break;


                case 1:
                    if (firstFrameOfTheState)
                    {
                        journalEnthusiastQuestGiver.ClearDialogue();
                        journalEnthusiastQuestGiver.Dialogue.Add("...it even has a complete record of everything you've done so far! I mean, the love and care put into this thing-- It's not just like a regular thing you read, ya know? It's better than that, I think.");
                        journalEnthusiastQuestGiver.Dialogue.Add("Yep. This journal is great. I think I'm gonna read it again. I hear it gets better the millionth time, hahaha! Ah! I get goosebumps whenever I read this first sentence...");
                        journalEnthusiastQuestGiver.Dialogue.Add("...");
                        journalEnthusiastQuestGiver.Dialogue.Add("... ...");
                        journalEnthusiastQuestGiver.Talking = true;
                    }

                    FadeIn(120);

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;

                case 2:
                    journalEnthusiastQuestGiver.UpdateInteraction();
                    if (!journalEnthusiastQuestGiver.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;

                case 3:
                    if (firstFrameOfTheState)
                    {
                        // Clearing the monologue before AddQuest and Talking means none of the
                        // earlier lines carry into this conversation.
                        journalEnthusiastQuestGiver.ClearDialogue();
                        journalEnthusiastQuestGiver.AddQuest(game.ChapterFive.makingTheRounds);
                        journalEnthusiastQuestGiver.Talking = true;
                    }

                    journalEnthusiastQuestGiver.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!journalEnthusiastQuestGiver.Talking)
                    {
                        // Hand-back: the chapter returns to GameState.Game, the player stands, the
                        // map's entering flag is cleared, and content loaded in state 0 is
                        // unloaded.
                        state++;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                        UnloadContent();
                    }
                    break;
            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Map, NPCs and player draw in world space with camera.Transform, between the
            // background and foreground map passes. The dialogue box and overlays then draw in
            // screen space with StaticTransform, on top of everything.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (journalEnthusiastQuestGiver != null)
            {
                if (journalEnthusiastQuestGiver.Talking == true)
                {
                    journalEnthusiastQuestGiver.DrawDialogue(s);
                }
            }

            // State 1 draws the fade. State 0 covers the full 1280 by 720 screen in black, so the
            // repositioning on that frame is never seen.
            if (state == 1)
            {
                DrawFade(s, 1);
            }
            else if (state == 0)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            }
            s.End();
        }

    }
}
