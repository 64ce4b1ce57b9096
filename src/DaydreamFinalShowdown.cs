/*
 * The last stand in the Depository of Doom. The Trenchcoat Kid, holding the princess next to his
 * bomb, taunts Detective Daryl once he walks in; when the taunt closes the bomb clock starts and
 * play returns, with attacking unlocked by the map because finalShowdownScenePlayed is set, and
 * his leader wakes to fight.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Everything happens in state 0: a 30-frame pause, the kid's lines, the princess's line, then
    /// EndScene. Skipping runs EndScene too, so both paths leave the map in the same state.
    /// </summary>
    class DaydreamFinalShowdown : Cutscene
    {
        NPC trenchcoat;
        NPC princess;

        public DaydreamFinalShowdown(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The faces go into the shared npcFaces table, whose entries for these names must
            // already exist. UnloadContent puts the white placeholder back, so nothing keeps using
            // the unloaded textures.
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Trenchcoat Kid");
            Game1.npcFaces["The Princess"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Princess Noir");
            Game1.npcFaces["The Princess"].faces["Scared"] = content.Load<Texture2D>("NPCFaces\\The Princess Scared");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = Game1.whiteFilter;
            Game1.npcFaces["The Princess"].faces["Normal"] = Game1.whiteFilter;
            Game1.npcFaces["The Princess"].faces["Scared"] = Game1.whiteFilter;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();
            // Clearing Talking stops Draw from showing a dialogue box after a skip.
            trenchcoat.Talking = false;
            princess.Talking = false;
            EndScene();
        }

        /// <summary>
        /// Starts the bomb clock and hands control back.
        /// </summary>
        void EndScene()
        {
            // EndScene expects the current map to be a DepositoryOfDoom. The as casts give null on
            // any other map, and the field writes would then throw.
            UnloadContent();
            // state and timer are reset so that a later run of this cutscene starts from its first
            // frame.
            state = 0;
            timer = 0;
            (game.CurrentChapter.CurrentMap as DepositoryOfDoom).countdownStarted = true;
            (game.CurrentChapter.CurrentMap as DepositoryOfDoom).countdownTicking = true;
            // The leader stood by relaxed and out of reach until the kid had spoken; now he fights.
            (game.CurrentChapter.CurrentMap as DepositoryOfDoom).leader.relaxedStanding = false;
            (game.CurrentChapter.CurrentMap as DepositoryOfDoom).leader.CanBeHit = true;
            // Handing back control also puts Daryl from his relaxed cutscene pose back to
            // standing, and ends the map's entering phase.
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // Both NPCs are placed off-screen with no size. They exist only to run and
                        // draw the dialogue boxes, not to appear in the room.
                        trenchcoat = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Depository of Doom", "The Trenchcoat Kid", false, "student_male");
                        princess = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Depository of Doom", "The Princess", false, "student_male");
                        trenchcoat.Dialogue.Add("So you made it all the way to the Depository of Doom, Detective Daryl. Too bad your jig ends here!");
                        trenchcoat.Dialogue.Add("This bomb is wired to every textbook in the city. When that clock hits zero, the whole town goes back to summer school!");
                        // The princess's line uses the "Scared" face loaded in LoadContent.
                        princess.CurrentDialogueFace = "Scared";
                        princess.Dialogue.Add("Daryl! Don't worry about me, stop that bomb!");
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    player.CutsceneUpdate();
                    // The kid starts talking after 30 frames.
                    if (timer == 30)
                    {
                        trenchcoat.Talking = true;
                    }
                    if (trenchcoat.Talking)
                    {
                        trenchcoat.UpdateInteraction();
                        // When the kid's last line closes, the princess starts on that same frame,
                        // so there is no gap between the two boxes.
                        if (!trenchcoat.Talking)
                        {
                            princess.Talking = true;
                        }
                    }
                    else if (princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }

                    // The timer > 30 check matters because neither NPC is talking before frame 30.
                    // Without it, the scene would end on its first frame.
                    if (timer > 30 && !trenchcoat.Talking && !princess.Talking)
                    {
                        EndScene();
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The world is drawn first, through the game effect and the camera transform. Dialogue
            // is drawn last in screen space with the menu effect, so it stays fixed on top.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
            game.CurrentChapter.CurrentMap.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // Draw can run before the first Play frame creates the NPCs, so the dialogue is drawn
            // only once they exist.
            if (trenchcoat != null)
            {
                if (trenchcoat.Talking)
                    trenchcoat.DrawDialogue(s, false);
                else if (princess.Talking)
                    princess.DrawDialogue(s, false);
            }
            s.End();
        }
    }
}
