/*
 * Rings a phone and then plays a conversation with the princess, unlocking the chapter's second
 * set of skills at the start. State 0 does the setup: it loads the princess NPC and the ring
 * sound, unlocks the skills and starts the ring. It then waits until the timer passes 180. State 1
 * runs her dialogue until she stops talking, then returns control and unloads what LoadContent
 * loaded. SkipCutscene performs the same wrap-up and also accepts her quest remotely.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    internal class PrincessGivesQuestOne : Cutscene
    {
        private NPC princess;

        public PrincessGivesQuestOne(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// It uses princess, which is assigned only in state 0's setup, so that setup must already
        /// have run. Unlike the normal ending, it also calls AcceptQuestRemotely with her current
        /// quest.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            princess.AcceptQuestRemotely(princess.Quest);
            state = 0;
            timer = 0;

            game.CurrentChapter.state = Chapter.GameState.Game;
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            // Releases the NPC and the sound that LoadContent registered. The argument lists in
            // the two methods match so that the pair balances.
            UnloadContent();
        }

        /// <summary>
        /// Registers "The Princess" with the current map and loads one copy of the ring sound. It
        /// is called from state 0's setup before the NPC lookup that follows it.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Princess", null, "student_male", false);
            Sound.LoadSoundEvents(new string[] {"cutscene_cell_phone_ring" }, 1);
        }

        /// <summary>
        /// Mirrors LoadContent argument for argument.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Princess", null, "student_male", false);
            Sound.UnloadSoundEvents(new string[] { "cutscene_cell_phone_ring" }, 1);
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Skills are unlocked as the scene starts, so they are already unlocked
                        // whether the scene is watched or skipped.
                        game.ChapterThree.UnlockPartTwoSkills();
                        LoadContent();
                        // The lookup comes after LoadContent, which registers this NPC on the map.
                        princess = game.ChapterThree.NPCs["The Princess"];
                        player.playerState = Player.PlayerState.relaxedStanding;
                        // Sprinting is cleared together with the relaxed stance, so the player
                        // doesn't keep a sprint state through the scene.
                        player.Sprinting = false;

                        Sound.PlayGlobalSoundEvent("cutscene_cell_phone_ring");
                    }
                    // Timer is reset on each state change. The ring therefore plays for a delay
                    // that ends once timer exceeds 180, counted from entry into state 0.
                    if (timer > 180)
                    {
                        state += 1;
                        timer = 0;
                    }
                    break;
                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Setting Talking on entry starts the dialogue. State 1 then updates
                            // it each frame until it ends.
                            princess.Talking = true;
                        }
                        if (princess.Talking)
                        {
                            princess.UpdateInteraction();
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        if (!princess.Talking)
                        {
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;

                            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                            player.playerState = Player.PlayerState.standing;
                            // Cleared along with the map timer, so the map's entering flag is off
                            // when play resumes.
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                            UnloadContent();
                        }
                        break;
                    }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (princess != null && princess.Talking)
                        princess.DrawDialogue(s, false);

                    s.End();
                    break;
                case 1:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (princess != null && princess.Talking)
                        princess.DrawDialogue(s, false);
                    s.End();
                    break;
            }
        }
    }
}
