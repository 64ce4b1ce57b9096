/*
 * Ends the daydream. With the Trenchcoat Kid's leader beaten, the kid gets his last words, the
 * princess thanks her detective and the depository fills with colour as the daydream fades. After
 * the fade to black the game moves on to chapter one: the chapter switches, and the map change of
 * the new chapter brings Daryl out in North Hall.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// The states run in order: 0 is the kid's lines after 40 frames, 1 is the princess's two lines
    /// as the colour returns, 2 is the fade out, and 3 holds black for 60 frames before switching
    /// to chapter one.
    /// </summary>
    class DaydreamFinalShowdownEnd : Cutscene
    {
        NPC trenchcoat;
        NPC princess;

        public DaydreamFinalShowdownEnd(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Only the "Normal" faces are loaded here. Neither NPC changes face in this scene.
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Trenchcoat Kid");
            Game1.npcFaces["The Princess"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Princess Noir");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = Game1.whiteFilter;
            Game1.npcFaces["The Princess"].faces["Normal"] = Game1.whiteFilter;
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            // Daryl is updated in every state, including while the screen is fading and while it
            // is black.
            player.CutsceneUpdate();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        player.playerState = Player.PlayerState.relaxedStanding;
                        trenchcoat = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Depository of Doom", "The Trenchcoat Kid", false, "student_male");
                        princess = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Depository of Doom", "The Princess", false, "student_male");
                        trenchcoat.Dialogue.Add("Curses! Foiled by Detective Daryl again! I guess my jig... is finally up...");
                        princess.Dialogue.Add("Oh, Daryl! You did it! I knew a big, strong detective like you would save me.");
                        princess.Dialogue.Add("Daryl...? Daryl, are you even listening to me?");
                    }
                    // The kid starts talking after 40 frames.
                    if (timer == 40)
                    {
                        trenchcoat.Talking = true;
                    }
                    if (trenchcoat.Talking)
                    {
                        trenchcoat.UpdateInteraction();
                    }
                    // As in the opening scene, timer > 40 keeps state 0 from ending before the kid
                    // has spoken.
                    if (timer > 40 && !trenchcoat.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                // The colour comes back while the princess talks: the daydream is breaking.
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // The flag records in the prologue's booleans that the colour has come
                        // back. Clearing currentGameEffect leaves the world draw with no effect
                        // from this frame on.
                        game.Prologue.ChapterBooleans["depositoryColorAdded"] = true;
                        Game1.currentGameEffect = null;
                        princess.Talking = true;
                    }
                    princess.UpdateInteraction();
                    // State 1 ends once the princess has finished both of her lines.
                    if (!princess.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 2:
                    // The fade to black is given 120 frames. Draw covers the screen with it while
                    // the state is 2.
                    FadeOut(120f);
                    break;

                case 3:
                    // The screen stays fully black for 60 frames before the chapter switch.
                    if (timer > 60)
                    {
                        // The scene is reset and the notifications and all sound are stopped
                        // before the switch, so nothing from the daydream carries into chapter
                        // one.
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        Chapter.effectsManager.EmptyNotificationQueue();
                        Sound.StopAllAmbience();
                        Sound.StopAllMusic();
                        Sound.StopAllSoundEffects();

                        // Chapter one takes over the depository as its map, so its own map change
                        // unloads it and brings Daryl out in North Hall without another fade.
                        game.chapterState = Game1.ChapterState.chapterOne;
                        game.ChapterOne.CurrentMap = game.CurrentChapter.CurrentMap;
                        game.CurrentChapter = game.ChapterOne;
                        // From here on CurrentChapter is chapter one: its NPCs are added, and the
                        // starting portal and next map tell its map change where to bring Daryl
                        // out.
                        game.CurrentChapter.AddNPCs();
                        game.CurrentChapter.StartingPortal = NorthHall.ToUpstairsRight;
                        game.CurrentChapter.NextMap = "North Hall";
                        Chapter.skipMapFade = true;
                        game.CurrentChapter.state = Chapter.GameState.ChangingMaps;
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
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
            if (trenchcoat != null)
            {
                if (trenchcoat.Talking)
                    trenchcoat.DrawDialogue(s, false);
                else if (princess.Talking)
                    princess.DrawDialogue(s, false);
            }
            // In state 2 the fade is drawn over the dialogue too. In state 3 a full 1280x720 black
            // rectangle keeps the screen dark until the map change takes over.
            if (state == 2)
            {
                DrawFade(s, 0f);
            }
            else if (state == 3)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
            }
            s.End();
        }
    }
}
