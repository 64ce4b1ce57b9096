/*
 * Plays Deaf Beethoven's return after the first trial and his disappearance. He appears in a smoke
 * poof on the trial-two map, finishes the sentence cut off in the waiting room, rants, and
 * vanishes in a second poof. Play ticks the effects manager and platforms on every call so the
 * poofs animate while the timer-driven states run. LoadContent adds the "Beethoven" NPC resources
 * and sprite, and both the final state and SkipCutscene unload them before handing control back.
 */
using System.Collections.Generic;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class ClearedTrialOneScene : Cutscene
    {
        /// <summary>
        /// Set in state 0's setup; SkipCutscene and Draw dereference it and rely on that having
        /// run.
        /// </summary>
        NPC beethoven;

        public ClearedTrialOneScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Leaves Beethoven off every map ("None") rather than on trial two, matching where state 1
        /// leaves him, and returns the player to play.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            UnloadContent();

            state = 0;
            beethoven.Talking = false;
            beethoven.MapName = "None";
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The face list "Horn", "Crazy" covers both faces state 0 uses; UnloadContent passes
            // the same list so the same resources are released.
            game.CurrentChapter.CurrentMap.LoadNPC("Beethoven", new List<string> { "Horn", "Crazy" }, "student_male", false);
            game.NPCSprites["Beethoven"] = content.Load<Texture2D>(@"NPC\BeethovenParty");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            game.CurrentChapter.CurrentMap.UnloadNPC("Beethoven", new List<string> { "Horn", "Crazy" }, "student_male", false);
        }

        public override void Play()
        {
            base.Play();

            // Effects and platforms are updated ahead of the switch so they keep moving in every
            // state, including while dialogue is open.
            Chapter.effectsManager.Update();
            foreach (Platform p in game.CurrentChapter.CurrentMap.Platforms)
                p.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        beethoven = game.CurrentChapter.NPCs["Deaf Beethoven"];
                        beethoven.CurrentDialogueFace = "Horn";
                        beethoven.FacingRight = true;

                        beethoven.ClearDialogue(); 
                        
                        player.FacingRight = false;
                    }

                    // The poof starts at timer 50 and Beethoven is only placed on the map at 65,
                    // so he appears under smoke that is already on screen.
                    if (timer == 50)
                    {
                        Sound.PlayPlayerRandomRegularPoof();
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(2091, 419, 450, 450),2,true);
                    }

                    player.CutsceneUpdate();
                    if (timer == 65)
                    {
                        beethoven.Dialogue.Add("--hind you.");
                        beethoven.Dialogue.Add("...");
                        beethoven.Dialogue.Add("My goodness, servant boy, what the hell just happened? This isn't where I just was!");
                        beethoven.Dialogue.Add("What sort of mess have you gotten us into now? ");
                        beethoven.Dialogue.Add("Wait... it's coming back to me. I was saying something to you... and then I was cast away to some sort of unholy, cosmic waiting area...");
                        beethoven.Dialogue.Add("And you had left me, servant boy! I am gravely disappointed in you.");
                        beethoven.Dialogue.Add("Well, you can be sure I'll be keeping my eye on you this time, servant boy. You won't be wandering off without me ag--");

                        beethoven.MapName = "Musical Trial Two";
                        beethoven.Position = new Vector2(2058, 420);
                        beethoven.UpdateRecAndPosition();

                        beethoven.Talking = true;
                    }

                    // The flag is checked first, since Beethoven's dialogue is not started until
                    // timer 65.
                    if (beethoven.Talking)
                        beethoven.UpdateInteraction();

                    // After the first line ("--hind you.") the face switches from horn to crazy
                    // and stays so for the rest of the rant.
                    if (beethoven.DialogueState > 0)
                        beethoven.CurrentDialogueFace = "Crazy";

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The timer > 65 guard stops the state from advancing during the ticks before
                    // the dialogue starts, when Talking is still false.
                    if (beethoven.Talking == false && timer > 65)
                    {
                        state++; timer = 0;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayPlayerRandomRegularPoof();
                        // The 450-square poof is centred on Beethoven horizontally but sits 30
                        // pixels lower than centred. With his centre at (2100, 470), the box is
                        // (1875, 275).
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(beethoven.Rec.Center.X - 225, beethoven.Rec.Center.Y - 195, 450, 450), 2, true);
                    }

                    player.CutsceneUpdate();
                    // Setting the map name to "None" at timer 15 removes him while the new poof
                    // still hides the spot.
                    if (timer == 15)
                    {
                        beethoven.MapName = "None";
                    }

                    // Control is handed back only at timer 135, long after he has gone, so the
                    // smoke can play out. The state stays 1 afterwards rather than returning to 0.
                    if (timer == 135)
                    {
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        UnloadContent();
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }
        }

        /// <summary>
        /// Both states draw the same world layers, including enemies and hazards, then Beethoven's
        /// box in screen space while he is talking.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                case 0:
                case 1:

                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    game.CurrentChapter.CurrentMap.DrawInFrontOfNPC(s);
                    game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (timer > 1 && beethoven.Talking)
                    {
                        beethoven.DrawDialogue(s);
                    }
                    s.End();

                    break;
            }
        }

    }
}
