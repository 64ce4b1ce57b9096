/*
 * Plays the scene where the ghost elves Shiv and Omar see off the last ghost followers, thank the
 * player, fade away and are moved to the Oasis. Play is called once per frame and switches on the
 * inherited state counter. Each state does its per-frame work, uses firstFrameOfTheState for
 * one-time setup, and advances by incrementing state and zeroing timer. The two elves are fetched
 * from the side quest manager in state 0 and are then shared by every later state and by Draw,
 * while talkingState steps the back-and-forth dialogue inside states 1 and 3. State 7 hands
 * control back to the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CynoNix
{
    class ElvesMoveOn : Cutscene
    {
        /// <summary>
        /// Set in the first frame of state 0 and null before that, which both Play and Draw check.
        /// </summary>
        private GhostElfNPC omarTheElf;
        private GhostElfNPC shivTheElf;
        /// <summary>
        /// Counts finished dialogue turns in states 1 and 3: 1 starts Omar's line, 2 starts Shiv's
        /// reply and 3 ends the state. It starts at 0 from the field default and is reset to 0 when
        /// state 3 begins.
        /// </summary>
        private int talkingState;
        /// <summary>
        /// Holds the direction of each elf's alpha flicker in state 3: true raises the alpha and
        /// false lowers it.
        /// </summary>
        private bool shivAlphaInc = true;
        private bool omarAlphaInc = true;
        
        public ElvesMoveOn(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
                        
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
            // Effects, and the elves' Float calls below, run on every frame regardless of state.
            Chapter.effectsManager.Update();
            if (omarTheElf != null)
                omarTheElf.Float();
            if (shivTheElf != null)
                shivTheElf.Float();
            switch(this.state)
            {
                case 0:
                    if (this.firstFrameOfTheState)
                    {
                        this.LoadContent();
                        // Both elves are references into the side quest manager's shared NPC
                        // table, so the alpha, map, quest and dialogue changes made in this scene
                        // stay on those NPCs after it ends.
                        omarTheElf = game.SideQuestManager.nPCs["Omar the Elf"] as GhostElfNPC;
                        shivTheElf = game.SideQuestManager.nPCs["Shiv the Elf"] as GhostElfNPC;
                        // Starting both elves invisible lets state 1 fade them in. Shiv's quest is
                        // completed silently, and both elves lose their old dialogue so that only
                        // the scripted lines below are shown.
                        omarTheElf.Alpha = 0;
                        shivTheElf.Alpha = 0;
                        shivTheElf.CompleteQuestSilently(shivTheElf.Quest);
                        shivTheElf.ClearDialogue();
                        omarTheElf.ClearDialogue();
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Nothing past the camera update happens until the player stands on a
                    // platform, so the elves are placed relative to where the player has landed.
                    if (player.CurrentPlat != null)
                    {
                        // The map-name check makes the placement run only once: after the elves
                        // are moved to the current map, the names no longer differ.
                        if (shivTheElf.MapName != game.CurrentChapter.CurrentMap.MapName)
                        {
                            shivTheElf.MapName = game.CurrentChapter.CurrentMap.MapName;
                            omarTheElf.MapName = game.CurrentChapter.CurrentMap.MapName;
                            // In the right half of the map, the elves go 120 and 240 px left of
                            // the player's left edge facing right, and the player turns left to
                            // face them. Otherwise their X is measured back from the player's
                            // right edge (380 px for Shiv, 260 px for Omar), they face left and
                            // the player faces right.
                            if (this.player.VitalRec.Center.X > game.CurrentChapter.CurrentMap.MapWidth / 2)
                            {
                                shivTheElf.PositionX = player.RecX - 120;
                                shivTheElf.FacingRight = true;
                                player.FacingRight = false;
                                omarTheElf.PositionX = player.RecX - 240;
                                omarTheElf.FacingRight = true;
                            }
                            else
                            {
                                shivTheElf.PositionX = player.RecX + player.Rec.Width - 380;
                                shivTheElf.FacingRight = false;
                                player.FacingRight = true;
                                omarTheElf.PositionX = player.RecX + player.Rec.Width - 260;
                                omarTheElf.FacingRight = false;
                                player.FacingRight = true;
                            }
                            // Y is set after UpdateRecAndPosition, putting Shiv 150 px and Omar
                            // 100 px above the player's top edge.
                            shivTheElf.UpdateRecAndPosition();
                            shivTheElf.PositionY = player.RecY - 150;
                            omarTheElf.UpdateRecAndPosition();
                            omarTheElf.PositionY = player.RecY - 100;
                        }
                        // Every frame, each follower is told to stop attacking and fade. The state
                        // only advances on a frame where all alphas have reached 0. With no
                        // followers the loop never runs and the state advances at once.
                        bool allFaded = true;
                        foreach (ElfGhostFollower follower in SideQuestManager.ghostFollowers)
                        {
                            follower.StopAttacking();
                            follower.FadeOut();
                            if (follower.alpha > 0)
                                allFaded = false;
                        }
                        if (allFaded)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 1:
                    if (this.firstFrameOfTheState)
                    {
                        shivTheElf.Dialogue.Add("We did it!");
                        shivTheElf.Dialogue.Add("All of our friends have moved on to the Great Big Barbeque in the Desert!");
                        shivTheElf.Talking = true;
                        // The faded followers are dropped from the shared list once the thank-you
                        // starts.
                        SideQuestManager.ghostFollowers.Clear();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    // Both elves fade in from the zero alpha set in state 0, with a step of 1/240
                    // passed on each frame while the dialogue runs.
                    shivTheElf.FadeIn(1f/240f);
                    omarTheElf.FadeIn(1f / 240f);
                    // Only one elf's dialogue is updated per frame, with Shiv taking priority.
                    // When neither is talking, the next turn is queued below.
                    if (shivTheElf.Talking)
                        shivTheElf.UpdateInteraction();
                    else if (omarTheElf.Talking)
                        omarTheElf.UpdateInteraction();
                    if (!omarTheElf.Talking && !shivTheElf.Talking)
                    {
                        shivTheElf.Dialogue.Clear();
                        omarTheElf.Dialogue.Clear();
                        // Both dialogue lists are emptied before the next line is added, so each
                        // turn shows only its own text.
                        this.talkingState++;
                        if (talkingState == 1)
                        {
                            omarTheElf.Talking = true;
                            omarTheElf.Dialogue.Add("Yup! It's beautiful!");
                        }
                        if (talkingState == 2)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("We couldn't have done it without you, Daryl. You're a true hero.");
                            shivTheElf.Dialogue.Add("It's not much, but take these as tokens of our gratitude. We'll always be with you in spirit.");
                        }

                        if (this.talkingState == 3)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 2:
                    if (this.firstFrameOfTheState)
                    {
                        // The bracelet message is given 240 as its duration, but Draw only shows
                        // action text in state 2, which moves on once timer passes 160.
                        Chapter.effectsManager.AddActionText("You obtained Shiv & Omar Friendship Bracelets!", 240);
                        Sound.PlaySoundEventForPlayer("object_pickup_misc");
                    }
                    if (timer > 160)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    if (this.firstFrameOfTheState)
                    {
                        shivTheElf.ClearDialogue();
                        shivTheElf.Dialogue.Add("Uh-oh! Looks like we're starting to move on, Omar!");
                        shivTheElf.Talking = true;
                        talkingState = 0;
                    }
                    // Alpha moves 0.009 per frame and turns around above 0.7 and below 0.3, so one
                    // sweep across that 0.4 band takes about 45 frames. Omar's flicker starts only
                    // after timer passes 60, which puts the two elves out of step.
                    if (shivAlphaInc)
                    {
                        shivTheElf.Alpha += 9 / 1000f;
                        if (shivTheElf.Alpha > .7f)
                            shivAlphaInc = false;
                    }
                    else
                    {
                        shivTheElf.Alpha -= 9 / 1000f;
                        if (shivTheElf.Alpha < .3f)
                            shivAlphaInc = true;
                    }
                    if (timer > 60)
                    {
                        if (omarAlphaInc)
                        {
                            omarTheElf.Alpha += 9 / 1000f;
                            if (omarTheElf.Alpha > .7f)
                                omarAlphaInc = false;
                        }
                        else
                        {
                            omarTheElf.Alpha -= 9 / 1000f;
                            if (omarTheElf.Alpha < .3f)
                                omarAlphaInc = true;
                        }
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    if (shivTheElf.Talking)
                        shivTheElf.UpdateInteraction();
                    else if (omarTheElf.Talking)
                        omarTheElf.UpdateInteraction();
                    if (!omarTheElf.Talking && !shivTheElf.Talking)
                    {
                        shivTheElf.Dialogue.Clear();
                        omarTheElf.Dialogue.Clear();
                        this.talkingState++;
                        if (talkingState == 1)
                        {
                            omarTheElf.Talking = true;
                            omarTheElf.Dialogue.Add("Oh! This is so exciting! The Great Big Barbeque! What do you think it'll be like, Shiv?");
                        }
                        if (talkingState == 2)
                        {
                            shivTheElf.Talking = true;
                            shivTheElf.Dialogue.Add("Paradise, buddy.");
                        }
                        if (this.talkingState == 3)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 4:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    // Because && short-circuits, Omar's FadeOut is only called on frames where
                    // Shiv's returns true. The state advances only when both return true in the
                    // same frame.
                    if (shivTheElf.FadeOut(1f/180f) && omarTheElf.FadeOut(1f / 180f))
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 5:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    // Runs the inherited screen fade with 120 as its length. Draw paints it with
                    // DrawFade only while in state 5.
                    this.FadeOut(120);
                    break;
                case 6:
                    if (this.firstFrameOfTheState)
                    {
                        shivTheElf.ClearDialogue();
                        shivTheElf.Dialogue.Add("It'll be Paradise.");
                    }
                    // The line starts only when timer is exactly 60, and the exit test needs timer
                    // above 60, so the state cannot end on the frame the talk starts.
                    if (timer == 60)
                    {
                        shivTheElf.Talking = true;
                    }
                    if (shivTheElf.Talking)
                        shivTheElf.UpdateInteraction();
                    // On exit, the elves are moved to the Oasis map at fixed coordinates, turned
                    // to face each other (Shiv on the left facing right, Omar on the right facing
                    // left) and given new lines.
                    if (!shivTheElf.Talking && timer > 60)
                    {
                        state++;
                        timer = 0;
                        omarTheElf.MapName = "Oasis";
                        shivTheElf.MapName = "Oasis";
                        omarTheElf.Position = new Vector2(770,323);
                        shivTheElf.Position = new Vector2(619, 238);
                        omarTheElf.UpdateRecAndPosition();
                        shivTheElf.UpdateRecAndPosition();
                        shivTheElf.FacingRight = true;
                        omarTheElf.FacingRight = false;
                        shivTheElf.ClearDialogue();
                        omarTheElf.ClearDialogue();
                        omarTheElf.Dialogue.Add("Wow, we finally made it! The Great Big Barbeque in the Desert!");
                        shivTheElf.Dialogue.Add("...It actually exists. It's paradise!");
                    }
                    break;
                case 7:
                    // Once timer passes 180, state and timer are reset to 0, the chapter returns
                    // to normal play, the side quest scene is cleared and the player is left
                    // standing.
                    if (timer > 180)
                    {
                        this.state = 0;
                        this.timer = 0;
                        this.game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                        player.playerState = Player.PlayerState.standing;
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws in layers. First come the background and parallax, then the map, NPCs and player
        /// in one batch using the camera's world transform, then the foreground parallax. Last is a
        /// screen-space batch with StaticTransform and currentMenuEffect for the fade, the dark
        /// overlay, the dialogue and the action text.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, this.camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            this.player.Draw(s);
            s.End();
            
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, this.game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, this.camera.StaticTransform);
            if (this.state == 5)
                DrawFade(s,0);
            // During states 6 and 7, the map rectangle is covered with whiteFilter tinted to (25,
            // 25, 25). Only the dialogue drawn after it in this batch stays on top.
            if (this.state == 7 || state == 6)
                s.Draw(Game1.whiteFilter, game.CurrentChapter.CurrentMap.mapRec, new Color(25, 25, 25));
            // Omar doubles as the null check for both elves, since the two are assigned together
            // in the first frame of state 0.
            if (omarTheElf != null)
            {
                if (this.omarTheElf.Talking)
                    this.omarTheElf.DrawDialogue(s, false);
                if (this.shivTheElf.Talking)
                    this.shivTheElf.DrawDialogue(s, false);
            }
            if (state == 2)
                Chapter.effectsManager.DrawActionText(s);
            s.End();
        }
    }
}
