/*
 * Plays the skippable scene where the NPC keyed "Julius" receives his beer and Napoleon arrives in
 * Limbo in a puff of smoke. All of it runs in state 0. Its first frame completes the quest and
 * queues the opening lines. After that, each time both NPCs are silent and specialTimer has run
 * out, talkingState advances and picks the next line. Step 1 is wordless: it spawns a smoke poof
 * and starts a 180-frame countdown during which Napoleon is placed and looks around. The last step
 * leaves both NPCs with idle lines and returns control, and SkipCutscene sets that same end state
 * directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class BeerForCaesar : Cutscene
    {
        NPC napoleon, caesar;

        /// <summary>
        /// Step counter for the exchange in state 0. It is reset to 0 at the end and on skip.
        /// </summary>
        int talkingState;
        /// <summary>
        /// Countdown that pauses the exchange. It is only set in step 1, where it drives Napoleon's
        /// arrival.
        /// </summary>
        int specialTimer;

        #region Initializers and loaders

        public BeerForCaesar(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Mirrors the outcome of steps 1 and 9: Napoleon is moved to his spot and both NPCs are
        /// left with their idle lines. Both rely on fields assigned on state 0's first frame of
        /// Play.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            talkingState = 0;
            state = 0;
            timer = 0;

            // Same placement as the 165 mark in Play: map "Limbo" at (266, -849), facing left,
            // with UpdateRecAndPosition called after the coordinates are set.
            napoleon.MapName = "Limbo";
            napoleon.PositionX = 266;
            napoleon.PositionY = -849;
            napoleon.UpdateRecAndPosition();
            napoleon.FacingRight = false;
            caesar.ClearDialogue();
            napoleon.ClearDialogue();
            caesar.Dialogue.Add("Stick around for a while, Daryl! Of course, as a living being you're allowed to peruse the depths of the Inferno.");
            napoleon.Dialogue.Add("Zis is better zan nothing.");
            game.CurrentChapter.state = Chapter.GameState.Game;
            talkingState = 0;
            state = 0;
            timer = 0;
            specialTimer = 0;
            player.playerState = Player.PlayerState.standing;
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion

        #region Play methods
        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0: //Caesar receives the beer, then Napoleon shows up.
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // relaxedStanding lasts for the whole scene; both exits restore standing.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        caesar = game.CurrentChapter.NPCs["Julius"];
                        napoleon = game.CurrentChapter.NPCs["Napoleon"];
 
                        caesar.CompleteQuestSilently(caesar.Quest);
                        caesar.ClearDialogue();
                        caesar.Dialogue.Add("Ah! Just in time-- a \"soldier that hasn't died yet!\" That's what I'm going to call unopened beers from now on! I hope it catches on.");
                        caesar.Dialogue.Add("当 你 擅 自 打 开 那 里 的 活 板 门 时 ， 我 感 到 特 别 的 {italics}鲁 莽 {normal}。 我 敢 打 赌 ，" +
                            " 下 层 的 更 多 饮 酒 狂 欢 者 会 爬 上 来 带 着 足 够 多 的 噪 音 加 入 我 们 ！ ");
                        caesar.Dialogue.Add("我 听 说 那 些 异 教 徒 真 的 知 道 如 何 {italics}发 泄 {normal}， 在 那 里 。 ");
                        caesar.Talking = true;
                    }
                       
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (caesar.Talking)
                        caesar.UpdateInteraction();

                    if (napoleon.Talking)
                        napoleon.UpdateInteraction();

                    // Worked example: step 1 sets the timer to 180. When it reads 165, Napoleon is
                    // moved onto the map. At 120 he turns right, at 60 he turns back left, and
                    // when it reaches 0 the next step is free to run.
                    if (specialTimer > 0)
                    {
                        if (talkingState == 1)
                        {
                            if (specialTimer == 165)
                            {
                                napoleon.MapName = "Limbo";
                                napoleon.PositionX = 266;
                                napoleon.PositionY = -849;
                                napoleon.UpdateRecAndPosition();
                                napoleon.FacingRight = false;
                                napoleon.ClearDialogue();
                            }

                            else if (specialTimer == 120)
                                napoleon.FacingRight = true;

                            else if (specialTimer == 60)
                                napoleon.FacingRight = false;
                        }

                        --specialTimer;
                    }

                    // The lists are cleared before each step, so every NPC holds only the line
                    // added for that step.
                    if (!napoleon.Talking && !caesar.Talking && specialTimer <= 0)
                    {
                        caesar.ClearDialogue();
                        napoleon.ClearDialogue();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            specialTimer = 180;
                            // A 400 by 400 poof at (332, -822), near the spot Napoleon is moved to
                            // 15 frames later. The sound plays alongside it.
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(332, -822, 400, 400), 2, true, null);
                            Sound.PlayGlobalRandomRegularPoof();
                        }

                        if (talkingState == 2)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("...");
                        }
                           
                        if (talkingState == 3)
                        {
                            caesar.Talking = true;
                            caesar.Dialogue.Add("Hark! We are joined by yet another friend! And this time it's a fellow departed soul!");
                        }
                            
                        if (talkingState == 4)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("What have I done?");
                        }
                            
                        if (talkingState == 5)
                        {
                            caesar.Talking = true;
                            caesar.Dialogue.Add("Welcome, dearest Napoleon! The party was in need of a more... unrefined spirit to loosen things up!");
                        }
                    
                        if (talkingState == 6)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("If I knew I would have to spend ze rest of eternity with you, I would have made a few different choices in life.");
                        }
                          
                        if (talkingState == 7)
                        {
                            caesar.Talking = true;
                            caesar.Dialogue.Add("There it is! That charmingly insolent attitude you wield so well. Well go on, grab a soldier that hasn't died yet and go to town!");
                        }
                            
                        if (talkingState == 8)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("...Excuse moi?");
                        }

                        // The lines are added without setting Talking, so they wait as idle
                        // dialogue for the player. The counters are then reset so a later run
                        // starts from state 0's setup.
                        if (talkingState == 9)
                        {
                            caesar.Dialogue.Add("Stay for as long as you desire, Daryl. There's no stopping this party caravan! My only regret is that Cleopatra is no where to be found. Of course, who needs women when you've got your bros?");
                            napoleon.Dialogue.Add("What have I done?");
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            talkingState = 0;
                            state = 0;
                            timer = 0;
                            specialTimer = 0;
                            player.playerState = Player.PlayerState.standing;
                        }
                    }
                       
                    break;
            }
        }

        /// <summary>
        /// The poofs are drawn after the NPCs and before the player. Both dialogue boxes draw
        /// independently, with Caesar's on top if both talk.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            // Draw GUI
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (napoleon != null && napoleon.Talking)
                napoleon.DrawDialogue(s, false);

            if (caesar != null && caesar.Talking)
                caesar.DrawDialogue(s, false);

            s.End();
        }

    }
    #endregion
}
