/*
 * Two skippable cutscenes close the ghost-elf quest line, and each is a state machine driven by
 * repeated calls to Play. Play switches on state and resets timer to 0 on every change, so each
 * state's waits count from that state's start. Setup inside the firstFrameOfTheState blocks runs
 * when a state begins. The first scene completes Omar's quest, fades him out and back in, then
 * offers elvenSpirits. The second reveals Shiv, runs an alternating conversation, then offers
 * allElvesGoToHeaven. Both end by setting the chapter back to Game and clearing sideQuestScenes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    class FinishingOmarQuestOne : Cutscene
    {
        /// <summary>
        /// Stays null until state 0's first frame fetches Omar, which is why Play and Draw check it
        /// before use.
        /// </summary>
        private GhostElfNPC omarTheElf;
        
        public FinishingOmarQuestOne(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Ends where state 3 would, except that Omar's quest is added and accepted directly rather
        /// than through dialogue, and control returns to the Game state.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            omarTheElf.AddQuest(game.SideQuestManager.elvenSpirits);
            omarTheElf.AcceptQuestRemotely(omarTheElf.Quest);
            player.playerState = Player.PlayerState.standing;

            state++;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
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

            // Float runs before the switch in every state, so Omar's floating continues through
            // dialogue and fades.
            if (omarTheElf != null)
            {
                omarTheElf.Float();
            }

            switch (state)
            {
                default:
                    break;

                case 0: //intro
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // Omar is looked up by his name key in the manager's nPCs table. His
                        // current quest is closed with CompleteQuestSilently, and his dialogue is
                        // replaced by a single line.
                        omarTheElf = game.SideQuestManager.nPCs["Omar the Elf"] as GhostElfNPC;
                        omarTheElf.CompleteQuestSilently(omarTheElf.Quest);
                        player.playerState = Player.PlayerState.relaxedStanding;
                        omarTheElf.ClearDialogue();
                        omarTheElf.Dialogue.Add("You did it! Here I go!");
                        omarTheElf.Talking = true;
                    }
                    // The dialogue advances while the camera keeps following the player, and the
                    // state ends once Talking turns false.
                    omarTheElf.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (omarTheElf.Talking == false)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Moves on once FadeOut reports true. If alpha runs from 1 to 0, the 1/180
                    // step per call makes that about 180 frames.
                    if (omarTheElf.FadeOut(1f/180f))
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    // Omar stays hidden until timer passes 180, so 181 is the first frame that
                    // fades. He then fades in at the slower 1/240 step. The camera update sits
                    // outside the check, so it also runs during the wait.
                    if(timer > 180)
                    {
                        if(omarTheElf.FadeIn(1f/240f))
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        omarTheElf.ClearDialogue();
                        // Clearing first leaves none of the farewell line when the quest is added
                        // and he talks again.
                        omarTheElf.AddQuest(game.SideQuestManager.elvenSpirits);
                        omarTheElf.Talking = true;
                    }
                    omarTheElf.UpdateInteraction();
                    if (omarTheElf.Talking == false)
                    {
                        // Setting state to 0 and the chapter back to Game ends the scene, and the
                        // player leaves relaxedStanding.
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    }
                    break;
               
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Draw order sets the layering. Background and parallax come first, then the map, NPCs
            // and player through the world transform, then parallax and foreground over them. Last
            // is a screen-space batch with StaticTransform and the menu effect for the dialogue
            // box.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred,
                   BlendState.AlphaBlend,
                   null,
                   null,
                   null,
                   null,
                   camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred,
                    BlendState.AlphaBlend,
                    null,
                    null,
                    null,
                    Game1.currentMenuEffect,
                    camera.StaticTransform);
            if (omarTheElf != null)
            {
                if (omarTheElf.Talking)
                {
                    omarTheElf.DrawDialogue(s, false);
                }
            }
            s.End();
        }
    }
    class FinishingOmarQuestTwo : Cutscene
    {
        /// <summary>
        /// Both are null until state 0's first frame assigns them together, so a non-null
        /// omarTheElf means shivTheElf is set too.
        /// </summary>
        private GhostElfNPC omarTheElf;
        private GhostElfNPC shivTheElf;

        /// <summary>
        /// Counts turns in state 3's exchange. Odd values give Shiv the next line, even values give
        /// Omar one, and 8 ends the exchange.
        /// </summary>
        private int talkingState = 0;

        public FinishingOmarQuestTwo(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Leaves Omar with no dialogue, gives Shiv the allElvesGoToHeaven quest accepted directly,
        /// and returns control to the Game state.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            omarTheElf.ClearDialogue();
            player.playerState = Player.PlayerState.standing;
        
            shivTheElf.Alpha = 1f;
            shivTheElf.AddQuest(game.SideQuestManager.allElvesGoToHeaven);
            shivTheElf.AcceptQuestRemotely(shivTheElf.Quest);

            state++;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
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

            if (omarTheElf != null)
            {
                omarTheElf.Float();
            }

            if (shivTheElf != null)
            {
                shivTheElf.Float();
            }

            switch (state)
            {
                default:
                    break;

                case 0: //intro
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        omarTheElf = game.SideQuestManager.nPCs["Omar the Elf"] as GhostElfNPC;
                        shivTheElf = game.SideQuestManager.nPCs["Shiv the Elf"] as GhostElfNPC;

                        // Shiv starts fully transparent in the Unused Bedroom at (591, 237), and
                        // UpdateRecAndPosition applies the new coordinates.
                        shivTheElf.Alpha = 0f;
                        shivTheElf.MapName = "Unused Bedroom";
                        shivTheElf.PositionX = 591;
                        shivTheElf.PositionY = 237f;
                        shivTheElf.UpdateRecAndPosition();

                        omarTheElf.CompleteQuestSilently(omarTheElf.Quest);
                        player.playerState = Player.PlayerState.relaxedStanding;
                        shivTheElf.ClearDialogue();
                        omarTheElf.ClearDialogue();

                        omarTheElf.Dialogue.Add("I can't sense the anger anymore! But where's Shiv?");
                        omarTheElf.FacingRight = true;
                        shivTheElf.FacingRight = false;

                        // Puts leavingMapTimer one past maxMapFadeTime and clears enteringMap
                        // before the scene's own dark overlay takes over.
                        game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                        game.CurrentChapter.CurrentMap.enteringMap = false;

                        player.FacingRight = false;
                        player.PositionX = 456;
                        player.UpdatePosition();
                        // Moves the player to x 456, then jumps the camera straight to the new
                        // position.
                        camera.SetCenterInstantly(player);

                        game.ChapterTwo.ChapterBooleans["shivHauntingPlayer"] = false;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Holds for 121 frames behind the solid overlay that Draw paints while state
                    // is 0.
                    if (timer > 120)
                    {
                        state++;
                        timer = 0;
                    }

                    break;
                case 1:
                    // The equality fires once, at frame 80 of the fade, while Draw's overlay is
                    // still at 1 - 80/120, about one third strength. The state cannot end before
                    // timer passes 120, when the overlay is gone, even if Omar is done.
                    if (timer == 80)
                    {
                        omarTheElf.Talking = true;
                    }

                    if (omarTheElf.Talking)
                    {
                        omarTheElf.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (omarTheElf.Talking == false && timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        // Added without clearing, because state 0 already emptied Shiv's dialogue.
                        shivTheElf.Dialogue.Add("... ooooOOoOoOoooOOOOOoOO");
                        shivTheElf.Dialogue.Add("Feeling scared yet, jerk?");
                        shivTheElf.Dialogue.Add("OOOOooOOo--");
                        shivTheElf.Talking = true;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (shivTheElf.Talking)
                    {
                        shivTheElf.UpdateInteraction();
                    }

                    // FadeIn runs every frame here and in state 3 regardless of its result. The
                    // state ends when Shiv's three lines finish, whether or not the fade has.
                    shivTheElf.FadeIn(1f / 240f);

                    if (shivTheElf.Talking == false)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        omarTheElf.ClearDialogue();
                        omarTheElf.Dialogue.Add("Shiv!");
                        omarTheElf.Talking = true;
                    }

                    shivTheElf.FadeIn(1f / 240f);
                    // Shiv is updated first and Omar only while Shiv is silent, so at most one of
                    // them advances dialogue in a frame.
                    if (shivTheElf.Talking)
                    {
                        shivTheElf.UpdateInteraction();
                    }
                    else if (omarTheElf.Talking)
                    {
                        omarTheElf.UpdateInteraction();
                    }
                    // Each time both fall silent, both lists are cleared and the next line is
                    // handed out. Omar's "Shiv!" ending makes talkingState 1, so Shiv speaks. When
                    // Shiv's line at 7 ends, the count reaches 8 and the scene moves to state 4.
                    if (omarTheElf.Talking == false && shivTheElf.Talking == false)
                    {
                        shivTheElf.Dialogue.Clear();
                        omarTheElf.Dialogue.Clear();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("Wha-? Oh, hey Omar.");
                        }
                        if (talkingState == 2)
                        {
                            omarTheElf.Talking = true;
                            omarTheElf.Dialogue.Add("You're back and not haunting anymore! See, my buddy here helped you snap out of it by destroying your anger projections.");
                        }
                        if (talkingState == 3)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("Anger what? Omar, those were the spirits of all of our friends!");
                        }
                        if (talkingState == 4)
                        {
                            omarTheElf.Talking = true;
                            omarTheElf.Dialogue.Add("Oh. Haha, whoops!");
                            omarTheElf.Dialogue.Add("Well at least we're back together now and we can finally move on to the Great Big Barbeque in the Desert!");
                        }
                        if (talkingState == 5)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("Well then why haven't we? The Barbeque is just a myth, Omar. There is no real afterlife. We're just doomed to haunt this stupid house forever.");
                        }
                        if (talkingState == 6)
                        {
                            omarTheElf.Talking = true;
                            omarTheElf.Dialogue.Add("Aw come on, buddy. If that's true then what about all of our friends that Daryl just freed?");
                            omarTheElf.Dialogue.Add("Surely they're in the desert right now enjoying the Great Big Barbeque!");
                        }
                        if (talkingState == 7)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("You know, Omar... you have a point. What if our purpose here is to free all of our friends from their earthly tethers?");
                        }

                        if (talkingState == 8)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 4:
                    if(firstFrameOfTheState)
                    {
                        shivTheElf.ClearDialogue();
                        // Cleared so no conversation line carries over when the quest is added.
                        shivTheElf.AddQuest(game.SideQuestManager.allElvesGoToHeaven);
                        shivTheElf.Talking = true;
                    }
                    shivTheElf.UpdateInteraction();
                    if (shivTheElf.Talking == false)
                    {
                        // Ends the scene as the first cutscene does, then leaves Omar with one new
                        // line.
                        state = 0;
                        timer = 0;

                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                        player.playerState = Player.PlayerState.standing;
                        
                        
                        omarTheElf.ClearDialogue();
                        omarTheElf.Dialogue.Add("Together, the three of us will save all of our ghostly friends!");
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred,
                   BlendState.AlphaBlend,
                   null,
                   null,
                   null,
                   null,
                   camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred,
                    BlendState.AlphaBlend,
                    null,
                    null,
                    null,
                    Game1.currentMenuEffect,
                    camera.StaticTransform);
            // Shiv's dialogue can be drawn inside Omar's null check because state 0 assigns both
            // elves in the same frame.
            if (omarTheElf != null)
            {
                if (omarTheElf.Talking)
                {
                    omarTheElf.DrawDialogue(s, false);
                }
                if (shivTheElf.Talking)
                {
                    shivTheElf.DrawDialogue(s, false);
                }
            }
            // The overlays come after the dialogue in this deferred batch, so they cover it. State
            // 0 gets solid dark. In state 1 the alpha is 1 - timer/120, for example 0.5 at timer
            // 60 and zero from 120 on. The 120f divisor keeps the division in floating point.
            if (state == 1 && timer < 120)
            {
                s.Draw(Game1.whiteFilter, game.CurrentChapter.CurrentMap.mapRec, new Color(25, 25, 25) * (1f - timer / 120f));
            }
            if (state == 0)
            {
                s.Draw(Game1.whiteFilter, game.CurrentChapter.CurrentMap.mapRec, new Color(25, 25, 25));
            }
            s.End();
        }
    }
}
