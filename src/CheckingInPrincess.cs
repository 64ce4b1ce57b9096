/*
 * Plays the Princess's six-line check-in scene, then leaves her a single line to repeat.
 * Everything happens in state 0. The first frame loads her lines and starts the talk, and later
 * frames advance it. Once she stops talking, the chapter returns to play, the cutscene goes back
 * to state 0, and the repeat line is set. SkipCutscene produces the same end state at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class CheckingInPrincess : Cutscene
    {
        /// <summary>
        /// Set from ChapterFive's NPCs under "The Princess" on the first frame of state 0.
        /// SkipCutscene and Play's later frames use it without a null check.
        /// </summary>
        NPC princess;
        int talkingState;

        public CheckingInPrincess(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            princess.ClearDialogue();
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            UnloadContent();
            player.playerState = Player.PlayerState.standing;
            princess.ClearDialogue();
            princess.Dialogue.Add("PULVERIZED LIQUID ATOMS, Daryl! Definitely not canned!");
        }

        public override void Play()
        {
            base.Play();
            // The effects manager updates every frame, so the poofs drawn in Draw keep animating
            // during the scene.
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        princess = game.ChapterFive.NPCs["The Princess"];

                        LoadContent();

                        // Her existing dialogue is cleared first, so the six scene lines are all
                        // she says during the talk.
                        princess.ClearDialogue();
                        princess.Dialogue.Add("DARYL! Thank GOD! YOU'RE! HERE!");
                        princess.Dialogue.Add("Quick! I need to know, okay? There has to be EVIDENCE! Because THEY don't know!");
                        princess.Dialogue.Add("Right? I knew it! Hahaha. With PULVERIZED LIQUID ATOMS!");
                        princess.Dialogue.Add("I need them frozen, Daryl! They're no good warm! I won't even look at them warm.");
                        princess.Dialogue.Add("We need them, Daryl! We'll never have the EVIDENCE without them!");
                        princess.Dialogue.Add("This is how we get to the sun, Daryl! The SUN!");
                        princess.Talking = true;
                        talkingState = 0;
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // UpdateInteraction runs only while she is talking. On the first call where
                    // she is silent, the scene ends in that same call.
                    if (princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }
                    else
                    {
                        // state returns to 0 and is not advanced, since the whole scene lives in
                        // state 0.
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        UnloadContent();
                        player.playerState = Player.PlayerState.standing;
                        // The repeat line replaces the scene lines, so later conversations with
                        // her give only that line.
                        princess.ClearDialogue();
                        princess.Dialogue.Add("PULVERIZED LIQUID ATOMS, Daryl! Definitely not canned!");
                        
                    }
                    break;


            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // The dialogue box draws in screen space after the world and foreground passes, so it
            // sits on top of the scene.
            if (princess != null)
            {
                if (princess.Talking == true)
                {
                    princess.DrawDialogue(s);
                }
            }
            if(state == 2)
            {
                Chapter.effectsManager.DrawToolTip(s);
            }
            s.End();
        }

    }
}
