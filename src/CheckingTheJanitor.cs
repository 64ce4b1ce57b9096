/*
 * Plays the Janitor's six-line confession scene, then leaves him his closing line to repeat.
 * Everything happens in state 0. The first frame loads the lines and starts the talk, and later
 * frames advance it while the camera follows the player. Once he stops talking, the chapter
 * returns to play, the cutscene goes back to state 0, and the repeat line is set. SkipCutscene
 * gives the same end state immediately.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class CheckingTheJanitor : Cutscene
    {
        /// <summary>
        /// Assigned from ChapterFive's NPCs under "The Janitor" on the first frame of state 0, and
        /// SkipCutscene and Play's later frames rely on that.
        /// </summary>
        NPC janitor;
        int talkingState;

        public CheckingTheJanitor(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            janitor.ClearDialogue();
            // Skipping ends exactly like the normal ending: play resumes, the player stands, and
            // only the repeat line is left.
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            UnloadContent();
            player.playerState = Player.PlayerState.standing;
            janitor.ClearDialogue();
            janitor.Dialogue.Add("I'm sorry, Daryl... It's all my fault... Oh god.");
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        janitor = game.ChapterFive.NPCs["The Janitor"];

                        LoadContent();

                        // Existing dialogue is cleared so only the six scene lines play. The sixth
                        // line is also the one he keeps afterwards.
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Daryl, I don't know how to bring this up, but... I think-- I'm pretty sure we been killin' people, Daryl. What's been happening to the people in those tubes, Daryl? I--I mean we're destroying these, uh-- machines an-and what happens to the tubes, Daryl?");
                        janitor.Dialogue.Add("We ain't never pulled anyone out or-- helped anyone... We're talkin' dozens of people, Daryl. For a couple guys out tryin' to save the world, we're at an astronomical net loss here.");
                        janitor.Dialogue.Add("Oh god, and the Honor Students, Daryl! They're just--- I'm pretty sure we saw that Monica girl disintegrate, the more I think about it. And hell, that History one collpased dead right in fronta ya! And who knows what happened to Karin!");
                        janitor.Dialogue.Add("They were just a lil' messed up in the head, Daryl! What if we coulda saved'm somehow?! Hell, maybe I coulda hit'm in the head a coupla times or somethin', who knows? I hit you in the head a few times and you're fine!");
                        janitor.Dialogue.Add("I-I'm spiralling, Daryl. I tried gettin' drunk off turpentine... Aw I shoulda just stayed a janitor! I was never in no position to make choices like this! I'm just a cleaner!");
                        janitor.Dialogue.Add("I'm sorry, Daryl... It's all my fault... Oh god.");
                        janitor.Talking = true;
                        talkingState = 0;
                        // relaxedStanding is the player's pose during the scene, and standing is
                        // restored when control returns.
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    // The camera updates on every frame of the scene, before the dialogue check,
                    // whether or not he is still talking.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Example: once the sixth line is done and Talking turns false, the next call
                    // takes the else branch and ends the scene in that same call.
                    if (janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    else
                    {
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        // UnloadContent pairs with the LoadContent call made on the first frame.
                        UnloadContent();
                        player.playerState = Player.PlayerState.standing;
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("I'm sorry, Daryl... It's all my fault... Oh god.");

                    }
                    break;


            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            // Map, NPCs, player and poofs draw in world space with camera.Transform, between the
            // background and foreground map passes.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // The dialogue box draws last, in screen space with StaticTransform and the current
            // menu effect, so it stays over the scene.
            if (janitor != null)
            {
                if (janitor.Talking == true)
                {
                    janitor.DrawDialogue(s);
                }
            }
            if (state == 2)
            {
                Chapter.effectsManager.DrawToolTip(s);
            }
            s.End();
        }

    }
}
