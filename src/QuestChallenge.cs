/*
 * Runs a round-based challenge as a per-frame state machine. startingRound fades in, sets up the
 * round, plays optional keeper dialogue and a countdown. game runs the round until it completes.
 * endingRound then advances to the next or branch round, asks for a branch choice, or ends with
 * dialogue and the reward roulette. roulette claims and grants rewards, then returns to the lobby,
 * and quitting fades out and exits. Update changes state, but DrawForeground also advances the
 * countdown and roulette animations, including startingTimer, so both must run every frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class QuestChallenge : DwarvesDruidsChallenge
    {
        public int recommendedLevel;

        /// <summary>
        /// Branch choice returned by the decision prompt. 2 sends the challenge to
        /// currentRound.branchRound and any other value to nextRound. It is reset to 0 each time a
        /// round is advanced.
        /// </summary>
        public int decisionNum;
        /// <summary>
        /// Set once the player picks 1 or 2 at a branch point. It lets endingRound take the
        /// fade-and-advance path even though the round has a branch.
        /// </summary>
        public bool decisionMade;
        /// <summary>
        /// True while the branch prompt is active. DrawForeground uses it to show the decision UI
        /// instead of the clear card.
        /// </summary>
        public bool makingDecision;

        public QuestChallenge() : base()
        {

        }

        /// <summary>
        /// Starts the base challenge, then refills the player's health so every attempt begins at
        /// full health.
        /// </summary>
        public override void StartChallenge()
        {
            base.StartChallenge();
            player.Health = player.totalMaxHealth;
        }

        /// <summary>
        /// Does not call the base version, so returning the player here only restores full health.
        /// </summary>
        public override void ReturnPlayerToNormal()
        {
            player.Health = player.totalMaxHealth;
        }

        public override void Update()
        {
            // The base update runs before this state machine on every frame.
            base.Update();

            switch (state)
            {
                case State.startingRound:

                    // Prompt rectangles are cleared on every intro frame so no F-button prompt
                    // shows during the fade, the dialogue or the countdown.
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();

                    player.CutsceneUpdate();
                    // First intro frame of a round, recognised by startingAlpha 1 and
                    // startingTimer 0, which are the values set when a round is advanced. The
                    // first decrement here keeps setup from running again.
                    if (startingAlpha == 1f && startingTimer == 0)
                    {
                        currentRound.SetupRound();
                        // Chest state is reapplied right after SetupRound so chests opened earlier
                        // stay opened.
                        LoadChestData();
                        startingAlpha -= 0.02f ;
                    }
                    else if (startingAlpha > 0f)
                    {
                        // Fades from black at 0.02 per frame, which takes about 50 frames.
                        startingAlpha -= 0.02f;

                        // On the frame the fade reaches zero, a round with opening dialogue gives
                        // the keeper those lines. The keeper's usual dialogue is saved in
                        // normalNPCDialogue so it can be restored later.
                        if (startingAlpha <= 0f && currentRound.startingDialogue.Count > 0)
                        {
                            game.SideQuestManager.nPCs["Keeper of the Quests"].Talking = true;

                            currentRound.normalNPCDialogue = game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue;

                            game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue = currentRound.startingDialogue;
                        }
                    }
                    //Talking to NPC first
                    else
                    {
                        // The countdown waits for as long as the keeper is talking.
                        if (game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                        {
                            game.SideQuestManager.nPCs["Keeper of the Quests"].UpdateInteraction();
                        }

                        else
                        {
                            // Puts the keeper's usual dialogue back only if it was swapped for
                            // this round's opening lines.
                            if (game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue != currentRound.normalNPCDialogue && currentRound.startingDialogue.Count > 0 && currentRound.normalNPCDialogue != null)
                            {
                                game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue = currentRound.normalNPCDialogue;
                            }

                            // Clamps any negative remainder of the fade so the black overlay draws
                            // fully transparent.
                            startingAlpha = 0f;

                            // startingTimer is 0 only on the first countdown frame, so the sound
                            // plays once. DrawForeground rewinds the timer to 2 or 25, never to 0.
                            if (startingTimer == 0)
                            {
                                Sound.PlayGlobalSoundEvent("popup_d_and_d_countdown");
                            }

                            // DrawForeground reads this timer to pace the card and number
                            // animations, and sets it to 2500 when the countdown finishes.
                            startingTimer++;

                            // Reached when DrawForeground jumps the timer to 2500 at the end of
                            // the countdown animation. Along with starting gameplay, this resets
                            // the card positions and the clear-card timers for the next intro.
                            if (startingTimer >= 2500)
                            {
                                Sound.SetBackgroundVolume(Sound.musicVolume);
                                state = State.game;

                                // -210 is the off-screen height that the intro slides the card and
                                // numbers down from.
                                roundCardPosY = -210;
                                onePosY = -210;
                                twoPosY = -210;
                                threePosY = -210;

                                clearAlpha = 0f;
                                clearTimer = 0;
                            }
                        }
                    }
                    break;

                case State.game:
                    // The round updates itself until it sets roundCompleted.
                    currentRound.UpdateRound();
                    if (currentRound.roundCompleted)
                    {
                        // On completion, money and health drops are made to chase the player and
                        // enemy drops are picked up directly, so leftover drops still reach the
                        // player.
                        foreach (MoneyDrop m in game.CurrentChapter.CurrentMap.MoneyDrops)
                        {
                            m.ChasePlayer = true;
                        }

                        foreach (HealthDrop h in game.CurrentChapter.CurrentMap.HealthDrops)
                        {
                            h.ChasePlayer = true;
                        }

                        foreach (EnemyDrop e in game.CurrentChapter.CurrentMap.Drops)
                        {
                            player.PickUpDrop(e);
                        }

                        Chapter.effectsManager.fButtonRecs.Clear();
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();

                        state = State.endingRound;
                    }
                    break;

                case State.endingRound:
                    player.CutsceneUpdate();
                    // The clear card stays up for 60 frames before any transition starts.
                    if (clearTimer < 60)
                    {
                        clearTimer++;
                    }
                    else
                    {
                        // Advances when a branch has been chosen, or when the round has a next
                        // round and no branch. With no branch and no next round, the else-if below
                        // ends the challenge. With a branch but no choice yet, the last branch
                        // asks for one.
                        if (decisionMade || (currentRound.nextRound != null && currentRound.branchRound == null))
                        {
                            if (endingAlpha < 1f)
                            {
                                // Fades to black at 0.02 per frame, about 50 frames, before the
                                // hold timer starts.
                                endingAlpha += 0.02f;
                            }
                            else
                            {
                                endingTimer++;

                                // Enemies are unloaded 20 frames into the hold on black, while the
                                // screen is covered.
                                if (endingTimer == 20)
                                {
                                    game.dwarvesDruidsChallengeManager.UnloadEnemies();
                                }

                                // After 120 frames on black, object loop sounds are stopped and
                                // the next round is chosen.
                                if (endingTimer > 120)
                                {
                                    foreach (InteractiveObject i in currentRound.interactiveObjects)
                                    {
                                        i.StopSound();
                                    }
                                    Sound.PlayGlobalSoundEvent("Stop_All_Object_Loops");

                                    // decisionNum 2 takes the branch round. 0 (no prompt was
                                    // shown) or 1 takes nextRound.
                                    if (decisionNum == 2)
                                    {
                                        currentRound = currentRound.branchRound;
                                    }
                                    else
                                    {
                                        currentRound = currentRound.nextRound;
                                    }
                                    // currentRoundIndex is the number the round card shows, so it
                                    // rises on either path.
                                    currentRoundIndex++;

                                    state = State.startingRound;

                                    endingTimer = 0;
                                    endingAlpha = 0f;
                                    // Resetting startingAlpha to 1 and startingTimer to 0 is what
                                    // makes the startingRound case run setup for the new round.
                                    startingAlpha = 1f;
                                    startingTimer = 0;

                                    decisionMade = false;
                                    decisionNum = 0;
                                }
                            }
                        }
                        //Entered last round, ending challenge
                        else if (currentRound.branchRound == null)
                        {
                            // The ending dialogue starts once. When it ends, the check below moves
                            // to the roulette in that same frame, so this condition cannot restart
                            // it; moving that check before UpdateInteraction would break this. If
                            // endingDialogue is empty, the roulette starts at once.
                            if (endingDialogue.Count > 0 && !game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                            {
                                game.SideQuestManager.nPCs["Keeper of the Quests"].Talking = true;

                                // The keeper's usual dialogue is saved here and restored just
                                // before the roulette opens.
                                currentRound.normalNPCDialogue = game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue;

                                game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue = endingDialogue;
                            }

                            if (game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                            {
                                game.SideQuestManager.nPCs["Keeper of the Quests"].UpdateInteraction();
                            }

                            if (!game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                            {

                                // Each roulette reward is picked independently from
                                // possibleRewards, so the same reward can appear more than once,
                                // and possibleRewards must not be empty. The button X positions
                                // spread the slots across the screen, e.g. one slot at 605, or
                                // three at 393, 607 and 820.
                                if (numberOfRewardsAtEnd == 1)
                                {
                                    rewardOneButton.ButtonRecX = 605;

                                    rouletteReward1 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];
                                }
                                else if (numberOfRewardsAtEnd == 2)
                                {
                                    rouletteReward1 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];
                                    rouletteReward2 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];

                                    rewardOneButton.ButtonRecX = 484;
                                    rewardTwoButton.ButtonRecX = 735;
                                }
                                else if (numberOfRewardsAtEnd == 3)
                                {
                                    rouletteReward1 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];
                                    rouletteReward2 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];
                                    rouletteReward3 = possibleRewards[Game1.randomNumberGen.Next(possibleRewards.Count)];

                                    rewardOneButton.ButtonRecX = 393;
                                    rewardTwoButton.ButtonRecX = 607;
                                    rewardThreeButton.ButtonRecX = 820;
                                }

                                foreach (InteractiveObject i in currentRound.interactiveObjects)
                                {
                                    i.StopSound();
                                }
                                Sound.PlayGlobalSoundEvent("Stop_All_Object_Loops");

                                // A random quote is picked for the roulette screen.
                                rewardQuote = game.dwarvesDruidsChallengeManager.rewardQuotes[Game1.randomNumberGen.Next(game.dwarvesDruidsChallengeManager.rewardQuotes.Count)];

                                if (currentRound.normalNPCDialogue != null)
                                {
                                    game.SideQuestManager.nPCs["Keeper of the Quests"].Dialogue = currentRound.normalNPCDialogue;
                                }

                                // completed is set when the roulette opens, before any reward has
                                // been claimed.
                                completed = true;
                                fadingInRewards = true;
                                state = State.roulette;
                                Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_start");
                            }
                        }
                        //Branch decision
                        else
                        {
                            if (!makingDecision)
                            {
                                makingDecision = true;
                            }

                            if (makingDecision)
                            {
                                // Polled every frame. Any value other than 1 or 2 leaves the
                                // prompt open for the next frame.
                                decisionNum = Chapter.effectsManager.UpdateDecision(currentRound.branchDialogue, "Keeper of the Quests", null);
                                
                                if (decisionNum == 1)
                                {
                                    decisionMade = true;
                                    makingDecision = false;
                                }
                                else if (decisionNum == 2)
                                {
                                    decisionMade = true;
                                    makingDecision = false;
                                }
                            }
                        }
                    }
                    break;

                case State.roulette:
                    player.CutsceneUpdate();
                    // Fade-in: the white overlay rises by 0.015 to 1.5 (100 frames) and then falls
                    // back to 0 (another 100). The longer rise holds the white before the roulette
                    // is revealed underneath.
                    if (fadingInRewards)
                    {
                        if (fadingInUp)
                        {
                            rewardAlpha += 0.015f;

                            if (rewardAlpha >= 1.5f)
                            {
                                fadingInUp = false;
                            }
                        }
                        else
                        {
                            rewardAlpha -= 0.015f;

                            if (rewardAlpha <= 0f)
                            {
                                fadingInRewards = false;
                            }
                        }
                    }
                    else if (rewardsClaimed < numberOfRewardsAtEnd && !fadingOutRewards)
                    {
                        // Each Enter press locks in the next slot, up to numberOfRewardsAtEnd. The
                        // first press copies rouletteReward1 into rewardOne, the second copies
                        // rouletteReward2 into rewardTwo, and so on.
                        if (HelperMethods.Menu_EnterPressed())
                        {
                            rewardsClaimed++;

                            Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_hit");

                            if (rewardsClaimed == 1)
                            {
                                rewardOne = rouletteReward1;
                            }
                            else if (rewardsClaimed == 2)
                            {
                                rewardTwo = rouletteReward2;
                            }
                            else if (rewardsClaimed == 3)
                            {
                                rewardThree = rouletteReward3;
                            }

                            if (rewardsClaimed == numberOfRewardsAtEnd)
                            {
                                // The stop sound marks the last slot being locked.
                                Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_stop");
                            }
                        }
                    }
                    else if (rewardsClaimed >= numberOfRewardsAtEnd && !fadingOutRewards)
                    {
                        // Once every slot is locked, one more Enter grants the locked rewards,
                        // with rewardsClaimed deciding how many. For example, 2 grants rewardOne
                        // and rewardTwo.
                        if (HelperMethods.Menu_EnterPressed() && !fadingOutRewards)
                        {
                            GiveRewardToPlayer(rewardOne);

                            if (rewardsClaimed > 1)
                            {
                                GiveRewardToPlayer(rewardTwo);
                            }
                            if (rewardsClaimed > 2)
                            {
                                GiveRewardToPlayer(rewardThree);
                            }

                            // Starting the fade-out keeps this branch and the claiming branch from
                            // running again, so rewards are granted once.
                            fadingOutRewards = true;
                        }
                    }
                    else if (fadingOutRewards)
                    {
                        // rewardAlpha is at or just below 0 after the fade-in. It now rises by
                        // 0.013 to 1 (about 77 frames), drawn black because fadingInRewards is
                        // false. After 80 more frames the challenge ends and the player returns to
                        // the lobby.
                        if (rewardAlpha < 1f)
                        {
                            rewardAlpha += 0.013f;
                        }
                        else
                        {
                            rewardTimer++;

                            if (rewardTimer >= 80)
                            {
                                EndChallengeAndReturnToLobby();
                            }
                        }
                    }
                    break;

                case State.quitting:

                    player.CutsceneUpdate();
                    // Quitting fades to black at 0.02 per frame, then waits 80 frames before
                    // exiting.
                    if (quittingAlpha < 1f)
                    {
                        quittingAlpha += 0.02f;
                    }
                    else
                    {
                        quittingTimer++;
                        if (quittingTimer > 80)
                        {
                            ExitChallenge();
                        }
                    }
                    break;
            }
        }

        public override void DrawForeground(SpriteBatch s)
        {
            base.DrawForeground(s);
            switch (state)
            {
                case State.startingRound:
                    // Black overlay for the fade-in at the start of each round.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * startingAlpha);

                    // The countdown animation only runs once Update has started counting
                    // startingTimer, after the fade and any opening dialogue. Positions move once
                    // per draw call.
                    if (startingTimer > 1)
                    {
                        // Stage one: the round card drops 32 per draw from -210 to 78 (9 draws).
                        // The timer is then rewound to 2 to time the next stage.
                        if (roundCardPosY < 60)
                        {
                            roundCardPosY += 32;

                            if (roundCardPosY >= 60)
                            {
                                startingTimer = 2;
                            }
                        }
                        else if (threePosY < 243)
                        {
                            // Stage two: once the timer passes 35, the three image drops 30 per
                            // draw from -210 to 270 (16 draws), then the timer is rewound to 2.
                            if (startingTimer > 35)
                            {
                                threePosY += 30;
                            }

                            if (threePosY >= 243)
                            {
                                startingTimer = 2;
                            }
                        }
                        else if (twoPosY < 243)
                        {
                            // Stage three: like the three, but with a shorter wait of 25.
                            if (startingTimer > 25)
                            {
                                twoPosY += 30;

                                if (twoPosY >= 243)
                                {
                                    startingTimer = 2;
                                }
                            }
                        }
                        else if (onePosY < 243)
                        {
                            // Stage four: the one drops the same way, but the timer is rewound to
                            // 25 rather than 2. That makes the final pause last about 45 frames,
                            // until the timer passes 70.
                            if (startingTimer > 25)
                            {
                                onePosY += 30;
                             
                                if (onePosY >= 243)
                                {
                                    startingTimer = 25;
                                }
                            }
                        }
                        else
                        {
                            if (startingTimer > 70)
                            {
                                // Jumping to 2500 tells Update the countdown is over, and starts a
                                // 60-frame hold of the go image at full alpha.
                                startingTimer = 2500;
                                goTimer = 60;
                                goAlpha = 1f;
                            }
                        }
                    }

                    // The card and numbers are hidden once the timer reaches 2500.
                    if (startingTimer < 2500)
                    {
                        s.Draw(roundCard, new Vector2(320, roundCardPosY), Color.White);
                        // Centres the round text on x 641 by subtracting half its measured width.
                        s.DrawString(Game1.ddRoundNumFont, "Round " + currentRoundIndex, new Vector2(641 - (int)Game1.ddRoundNumFont.MeasureString("Round " + currentRoundIndex).X / 2, roundCardPosY + 38), Color.White);

                        s.Draw(three, new Vector2(258, threePosY), Color.White);
                        s.Draw(two, new Vector2(492, twoPosY), Color.White);
                        s.Draw(one, new Vector2(738, onePosY), Color.White);
                    }

                    // Opening dialogue is drawn over the intro while the keeper is talking.
                    if (game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                    {
                        game.SideQuestManager.nPCs["Keeper of the Quests"].DrawDialogue(s, false);
                    }
                    break;

                case State.game:

                    // The go image stays at full alpha for 60 draws, then fades by 0.01 per draw
                    // over about 100 more while gameplay runs.
                    if (goAlpha > 0f)
                    {
                        if (goTimer <= 0)
                        {
                            goAlpha -= 0.01f;
                        }
                        else
                        {
                            goTimer--;
                        }

                        s.Draw(go, new Vector2(491, 158), Color.White * goAlpha);
                    }
                    break;

                case State.endingRound:
                    // Dialogue takes priority, then the decision prompt. Otherwise the clear card
                    // is shown, including during the fade to black.
                    if (game.SideQuestManager.nPCs["Keeper of the Quests"].Talking)
                    {
                        game.SideQuestManager.nPCs["Keeper of the Quests"].DrawDialogue(s, false);
                    }
                    else if (makingDecision)
                    {
                        Chapter.effectsManager.DrawDecision(s);
                    }
                    else
                    {
                        s.Draw(clear, new Vector2(380, 242), Color.White);
                    }

                    // A black overlay driven by endingAlpha covers everything before the round
                    // changes.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * endingAlpha);
                    break;

                case State.quitting:

                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * quittingAlpha);
                    break;

                case State.roulette:

                    // Roulette contents are drawn once the white fade-in starts to fall, so they
                    // appear as the white clears.
                    if (!fadingInRewards || (fadingInRewards && !fadingInUp))
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                        s.Draw(questPending, new Vector2(194, 88), Color.White); //Draw Quest Name

                        //Darken and Fade In Enter
                        if (enterAlphaIncreasing)
                        {
                            // The Enter prompt alpha pulses between 0.3 and 1, changing by 0.025
                            // per draw.
                            enterAlpha += 0.025f;

                            if (enterAlpha >= 1f)
                            {
                                enterAlphaIncreasing = false;
                            }
                        }
                        else
                        {
                            enterAlpha -= 0.025f;

                            if (enterAlpha <= 0.3f)
                            {
                                enterAlphaIncreasing = true;
                            }
                        }

                        //Glow Rotation
                        rewardGlowRotation += 1.0f;
                        // Adding 1.0 keeps the angle on exact whole numbers, so the equality check
                        // hits 360 and wraps it to 0.
                        if (rewardGlowRotation == 360f)
                        {
                            rewardGlowRotation = 0f;
                        }


                        DrawRoulette(s);

                        // The quote is drawn at scale 0.5, so half its measured width is halved
                        // again to centre it on x 640.
                        s.DrawString(Game1.ddFont_Medium, "\"" + rewardQuote + "\"", new Vector2(640f - (Game1.ddFont_Medium.MeasureString("\"" + rewardQuote + "\"").X / 2f) * 0.5f, 561), Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);

                        DrawRewardDescriptions(s);
                    }

                    // The overlay is white during the fade-in and black during the fade-out, and
                    // both use rewardAlpha.
                    if (fadingInRewards)
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White * rewardAlpha);
                    }
                    else
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * rewardAlpha);
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks this round's chests as empty, opened and done with their pop-up when the manager's
        /// treasureChestsOpened table records their chestID as opened. Chests not recorded keep
        /// whatever state SetupRound gave them.
        /// </summary>
        public void LoadChestData()
        {
            for (int i = 0; i < currentRound.chests.Count; i ++)
            {
                if (game.dwarvesDruidsChallengeManager.treasureChestsOpened[currentRound.chests[i].chestID])
                {
                    currentRound.chests[i].chest.Empty = true;
                    currentRound.chests[i].chest.Opened = true;
                    currentRound.chests[i].chest.popUpFinised = true;
                }
            }
        }
    }
}
