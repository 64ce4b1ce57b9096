/*
 * Runs a timed battle-training challenge as a per-frame state machine. StartChallenge saves the
 * player's gear, level, experience and skill slots, then swaps in a fixed loadout;
 * ReturnPlayerToNormal rebuilds the player from those saved fields. Update takes each round
 * through startingRound (fade, optional NPC dialogue, countdown), game and endingRound, and after
 * the last round moves to roulette for first-time and roulette rewards; quitting fades out to
 * ExitChallenge. DrawForeground draws each state and also advances the countdown, go and pulse
 * animations, writing timers such as startingTimer that Update then reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    /// <summary>
    /// State, round, timer, alpha and reward members used below are not declared here, so they are
    /// inherited; this subclass adds the loadout swap and the frame-by-frame flow of each phase.
    /// </summary>
    public class BattleTrainingChallenge:DwarvesDruidsChallenge
    {
        //Player Gear
        public Hat requiredHat, ownedHat;
        /// <summary>
        /// Each required field is the loadout worn during the challenge, and its owned twin holds
        /// what the player wore at setup so it can be re-equipped on return.
        /// </summary>
        public Outfit requiredOutfit, ownedOutfit;
        public Accessory requiredAccessoryOne, requiredAccessoryTwo, ownedAccessoryOne, ownedAccessoryTwo;
        public Weapon requiredWeaponOne, requiredWeaponTwo, ownedWeaponOne, ownedWeaponTwo;

        //Player Skills
        public List<Skill> requiredSkills, requiredSkillsTwo, equippedSkills, equippedSkillsTwo;

        //Level Up And Exp
        public int requiredLevel, playerLevel, playerExperience;

        /// <summary>
        /// Nothing is set up here: requiredSkills must be assigned before StartChallenge, because
        /// both the swap and the restore read its Count, while requiredSkillsTwo may stay null.
        /// </summary>
        public BattleTrainingChallenge()
        {
        }
        /// <summary>
        /// Base setup runs first, then the loadout swap; the saved fields it fills are what
        /// ReturnPlayerToNormal later restores from.
        /// </summary>
        public override void StartChallenge()
        {
            base.StartChallenge();
            SetUpPlayerForBattleTraining();
        }
        /// <summary>
        /// Undoes SetUpPlayerForBattleTraining and depends on it having run, since equippedSkills,
        /// equippedSkillsTwo, playerLevel and the owned gear are only filled there.
        /// </summary>
        public override void ReturnPlayerToNormal()
        {
            // Strip the loadout first so its stat bonuses are gone before the stats are rebuilt.
            game.Notebook.Inventory.UnequipAllEquipment(false);

            // Same fixed baseline the setup uses, so leveling back up gives the stats the player's
            // level would give from scratch rather than stacking on the training stats.
            player.BaseMaxHealth = 100;
            player.Health = player.BaseMaxHealth;
            player.BaseStrength = 18;
            player.BaseDefense = 15;

            // Reset to level 1 and rebuild to the saved level; for example a saved level 7 replays
            // the level-ups from 1 to 7 on the 100/18/15 baseline.
            player.Level = 1;
            player.Experience = 0;
            player.ExperienceUntilLevel = 4;
            player.UpdateStats();
            player.LevelUpToLevel(playerLevel);
            player.UpdateStats();
            // Experience is written back only after leveling, so the saved value is what remains
            // rather than whatever LevelUpToLevel left behind.
            player.Experience = playerExperience;
            player.Health = player.BaseMaxHealth;

            // Training skills are unloaded and, if still in a slot, replaced by a BlankSkill at
            // that same index, so slot positions and count stay unchanged for the restore loop
            // below.
            for (int i = 0; i < requiredSkills.Count; i++)
            {
                requiredSkills[i].UnloadContent((player is Player1), true);
                requiredSkills[i].Equipped = false;
                if (player.EquippedSkills.Contains(requiredSkills[i]))
                {
                    player.EquippedSkills.Remove(requiredSkills[i]);
                    player.EquippedSkills.Insert(i, new BlankSkill());
                }
            }

            // The second skill list is optional, so it is handled only when set.
            if (requiredSkillsTwo != null)
            {
                for (int i = 0; i < requiredSkillsTwo.Count; i++)
                {
                    requiredSkillsTwo[i].UnloadContent((player is Player1), true);
                    requiredSkillsTwo[i].Equipped = false;
                    if (player.secondEquippedSkills.Contains(requiredSkillsTwo[i]))
                    {
                        player.secondEquippedSkills.Remove(requiredSkillsTwo[i]);
                        player.secondEquippedSkills.Insert(i, new BlankSkill());
                    }
                }
            }

            // Put each saved skill back at its original index; the slots still hold blanks or
            // training skills there, so RemoveAt then Insert swaps one slot without shifting the
            // others.
            for (int i = 0; i < equippedSkills.Count; i++)
            {
                equippedSkills[i].LoadContent(true);
                equippedSkills[i].Equipped = true;
                player.EquippedSkills.RemoveAt(i);
                player.EquippedSkills.Insert(i, equippedSkills[i]);
            }

            if (equippedSkillsTwo != null)
            {
                for (int i = 0; i < equippedSkillsTwo.Count; i++)
                {
                    equippedSkillsTwo[i].LoadContent(true);
                    equippedSkillsTwo[i].Equipped = true;
                    player.secondEquippedSkills.RemoveAt(i);
                    player.secondEquippedSkills.Insert(i, equippedSkillsTwo[i]);
                }
            }

            // Owned gear goes back on last, after the level rebuild, so its bonuses apply to the
            // restored base stats.
            game.Notebook.Inventory.EquipItem(ownedAccessoryOne);
            game.Notebook.Inventory.EquipItem(ownedAccessoryTwo);
            game.Notebook.Inventory.EquipItem(ownedHat);
            game.Notebook.Inventory.EquipItem(ownedOutfit);
            game.Notebook.Inventory.EquipItem(ownedWeaponOne);
            game.Notebook.Inventory.EquipItem(ownedWeaponTwo);

            // Health is refilled from totalMaxHealth once the gear is on, after the earlier refill
            // from BaseMaxHealth.
            player.Health = player.totalMaxHealth;
        }
        /// <summary>
        /// Order matters: gear, level and experience are captured before anything is reset, and
        /// each skill slot is saved before it is blanked.
        /// </summary>
        public virtual void SetUpPlayerForBattleTraining()
        {
            equippedSkills = new List<Skill>();
            equippedSkillsTwo = new List<Skill>();

            // Captured before UnequipAllEquipment so the player's own items can be re-equipped by
            // ReturnPlayerToNormal.
            ownedAccessoryOne = (player.EquippedAccessory != null ? player.EquippedAccessory : null);
            ownedAccessoryTwo = (player.SecondAccessory != null ? player.SecondAccessory : null);
            ownedHat = (player.EquippedHat != null ? player.EquippedHat : null);
            ownedOutfit = (player.EquippedHoodie != null ? player.EquippedHoodie : null);
            ownedWeaponOne = (player.EquippedWeapon != null ? player.EquippedWeapon : null);
            ownedWeaponTwo = (player.SecondWeapon != null ? player.SecondWeapon : null);
            game.Notebook.Inventory.UnequipAllEquipment(true);

            // Saved before the level reset below; ReturnPlayerToNormal levels back to these
            // values.
            playerLevel = player.Level;
            playerExperience = player.Experience;
            // Fixed base stats before leveling, so every player enters training with the same
            // stats for requiredLevel whatever their own progress.
            player.BaseMaxHealth = 100;
            player.Health = player.BaseMaxHealth;
            player.BaseStrength = 18;
            player.BaseDefense = 15;

            player.Level = 1;
            player.Experience = 0;
            player.ExperienceUntilLevel = 4;
            player.UpdateStats();
            // Starts from level 1 with 4 experience to the next level, then levels up to the
            // required level.
            player.LevelUpToLevel(requiredLevel);

            game.Notebook.Inventory.EquipItem(requiredAccessoryOne);
            game.Notebook.Inventory.EquipItem(requiredAccessoryTwo);
            game.Notebook.Inventory.EquipItem(requiredHat);
            game.Notebook.Inventory.EquipItem(requiredOutfit);
            game.Notebook.Inventory.EquipItem(requiredWeaponOne);
            game.Notebook.Inventory.EquipItem(requiredWeaponTwo);

            // Refilled after the loadout is equipped so health starts at the full value computed
            // with the training gear on.
            player.Health = player.totalMaxHealth;

            // Each slot's skill is copied into equippedSkills at the same index, unloaded and
            // marked unequipped, then swapped for a BlankSkill in place; remove-then-insert at i
            // keeps the list length, so the loop visits every original slot once.
            for (int i = 0; i < player.EquippedSkills.Count; i++)
            {
                equippedSkills.Add(player.EquippedSkills[i]);
                player.EquippedSkills[i].UnloadContent((player is Player1), true);
                player.EquippedSkills[i].Equipped = false;
                player.EquippedSkills.Remove(player.EquippedSkills[i]);
                player.EquippedSkills.Insert(i, new BlankSkill());
            }
            // Same save-and-blank pass for the second skill list; equippedSkillsTwo is always
            // created above, so the restore can loop over it even when it ends up empty.
            for (int i = 0; i < player.secondEquippedSkills.Count; i++)
            {
                equippedSkillsTwo.Add(player.secondEquippedSkills[i]);
                player.secondEquippedSkills[i].UnloadContent((player is Player1), true);
                player.secondEquippedSkills[i].Equipped = false;
                player.secondEquippedSkills.Remove(player.secondEquippedSkills[i]);
                player.secondEquippedSkills.Insert(i, new BlankSkill());
            }

            // Training skills fill slots 0 to n-1, so the player's slot list must be at least as
            // long as requiredSkills or RemoveAt(i) fails; any slots past n stay blank.
            for (int i = 0; i < requiredSkills.Count; i++)
            {
                requiredSkills[i].LoadContent(true);
                requiredSkills[i].Equipped = true;
                Game1.g.Player.EquippedSkills.RemoveAt(i);
                Game1.g.Player.EquippedSkills.Insert(i, requiredSkills[i]);
            }
            // Skipped when no second training list is given, leaving all second slots blank.
            if (requiredSkillsTwo != null)
            {
                for (int i = 0; i < requiredSkillsTwo.Count; i++)
                {
                    requiredSkillsTwo[i].LoadContent(true);
                    requiredSkillsTwo[i].Equipped = true;
                    Game1.g.Player.secondEquippedSkills.RemoveAt(i);
                    Game1.g.Player.secondEquippedSkills.Insert(i, requiredSkillsTwo[i]);
                }
            }
        }
        #region Update
        /// <summary>
        /// Base Update runs every frame before the state-specific step below.
        /// </summary>
        public override void Update()
        {
            base.Update();
            switch (state)
            {
                // Player input is held in cutscene mode for the whole intro.
                case State.startingRound:
                    player.CutsceneUpdate();
                    // First frame of a round: startingAlpha is 1 and the timer 0 only right after
                    // a round switch, and alpha drops at once, so SetupRound runs a single time
                    // per round.
                    if (startingAlpha == 1 && startingTimer == 0)
                    {
                        currentRound.SetupRound();
                        startingAlpha -= 0.02f;
                    }
                    else
                    {
                        // The black fade drops 0.02 per frame, about 50 frames; as it reaches zero
                        // the NPC's normal dialogue is stashed and replaced by the round's
                        // starting lines, but only when the round has any.
                        if (startingAlpha > 0)
                        {
                            startingAlpha -= 0.02f;
                            if (startingAlpha <= 0 && currentRound.startingDialogue.Count > 0)
                            {
                                game.SideQuestManager.nPCs["Weapons Master"].Talking = true;
                                currentRound.normalNPCDialogue = game.SideQuestManager.nPCs["Weapons Master"].Dialogue;
                                game.SideQuestManager.nPCs["Weapons Master"].Dialogue = currentRound.startingDialogue;
                            }
                        }
                        else
                        {
                            // While the NPC talks, Update returns early, so the countdown and
                            // timer wait until the dialogue ends.
                            if (game.SideQuestManager.nPCs["Weapons Master"].Talking)
                            {
                                game.SideQuestManager.nPCs["Weapons Master"].UpdateInteraction();
                                return;
                            }
                            else if (game.SideQuestManager.nPCs["Weapons Master"].Dialogue != currentRound.normalNPCDialogue
                                    && currentRound.normalNPCDialogue != null)
                            {
                                game.SideQuestManager.nPCs["Weapons Master"].Dialogue = currentRound.normalNPCDialogue;
                            }

                            startingAlpha = 0;
                            // The countdown sound plays once, on the frame the timer leaves zero.
                            if (startingTimer == 0)
                            {
                                Sound.PlayGlobalSoundEvent("popup_d_and_d_countdown");
                            }
                            // DrawForeground resets startingTimer as each card lands and sets it
                            // to 2500 when the count is done, so this increment only measures the
                            // delay between cards until that jump ends the intro.
                            startingTimer++;
                            if (startingTimer >= 2500)
                            {
                                // Switching to play resets the card positions to -210 off-screen
                                // and the clear timers, so the next round's countdown and clear
                                // banner start fresh.
                                Sound.SetBackgroundVolume(Sound.musicVolume);
                                state = State.game;
                                roundCardPosY = -210;
                                onePosY = -210;
                                threePosY = -210;
                                twoPosY = -210;
                                clearAlpha = 0;
                                clearTimer = 0;
                            }
                        }
                    }
                    break;
                case State.game:
                    // The round runs until it flags completion; remaining health drops are then
                    // set to chase the player and pending prompt rectangles are cleared before the
                    // ending phase.
                    currentRound.UpdateRound();
                    if (currentRound.roundCompleted)
                    {
                        foreach (HealthDrop h in game.CurrentChapter.CurrentMap.HealthDrops)
                        {
                            h.ChasePlayer = true;
                        }
                        Chapter.effectsManager.fButtonRecs.Clear();
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();
                        state = State.endingRound;
                    }
                    break;
                case State.endingRound:
                    player.CutsceneUpdate();
                    // The clear banner shows for 60 frames before any fade or reward step starts.
                    if (clearTimer < 60)
                    {
                        clearTimer++;
                    }
                    else
                    {
                        // More rounds remain: fade to black at 0.02 per frame, about 50 frames,
                        // then count frames behind the black screen.
                        if (currentRound.nextRound != null)
                        {
                            if (endingAlpha < 1)
                            {
                                endingAlpha += 0.02f;
                            }
                            else
                            {
                                endingTimer++;
                                // Enemies unload at frame 20, while the screen is already black.
                                if (endingTimer == 20)
                                {
                                    game.dwarvesDruidsChallengeManager.UnloadEnemies();
                                }
                                if (endingTimer > 120)
                                {
                                    //Stop Sounds, dialogue must finish first
                                    foreach (InteractiveObject i in currentRound.interactiveObjects)
                                    {
                                        i.StopSound();
                                    }
                                    Sound.PlayGlobalSoundEvent("Stop_All_Object_Loops");

                                    // At frame 121 the next round becomes current and the intro
                                    // values are reset, with startingAlpha 1 and startingTimer 0
                                    // so the startingRound setup fires again.
                                    currentRound = currentRound.nextRound;
                                    currentRoundIndex++;
                                    state = State.startingRound;
                                    endingTimer = 0;
                                    endingAlpha = 0;
                                    startingAlpha = 1;
                                    startingTimer = 0;
                                }
                            }
                        }
                        else
                        {
                            // Last round: the ending lines are swapped in once, guarded by Talking
                            // so the NPC's normal dialogue is stashed only a single time.
                            if (endingDialogue.Count > 0 && !game.SideQuestManager.nPCs["Weapons Master"].Talking)
                            {
                                game.SideQuestManager.nPCs["Weapons Master"].Talking = true;
                                currentRound.normalNPCDialogue = game.SideQuestManager.nPCs["Weapons Master"].Dialogue;
                                game.SideQuestManager.nPCs["Weapons Master"].Dialogue = endingDialogue;
                            }

                            if (game.SideQuestManager.nPCs["Weapons Master"].Talking)
                            {
                                game.SideQuestManager.nPCs["Weapons Master"].UpdateInteraction();
                            }

                            // Rewards start only after the ending dialogue is finished, or at once
                            // when there are no ending lines.
                            if (!game.SideQuestManager.nPCs["Weapons Master"].Talking)
                            {
                                // Each roulette slot draws independently from possibleRewards, so
                                // the same reward can land in more than one slot; button X
                                // positions centre one slot at 605, two at 484 and 735, and three
                                // at 393, 607 and 820.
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

                                // Object sounds and loops are stopped before the reward screen so
                                // they do not carry on under it.
                                foreach (InteractiveObject i in currentRound.interactiveObjects)
                                {
                                    i.StopSound();
                                }
                                Sound.PlayGlobalSoundEvent("Stop_All_Object_Loops");

                                rewardQuote = game.dwarvesDruidsChallengeManager.rewardQuotes[Game1.randomNumberGen.Next(game.dwarvesDruidsChallengeManager.rewardQuotes.Count)];

                                // First-time rewards appear only while completed is still false;
                                // their buttons sit 107 pixels apart from x 335, so the third is
                                // at 549.
                                if (!completed)
                                {
                                    showingFirstTimeRewards = true;
                                    firstTimeRewardButtons = new List<Button>();
                                    for (int i = 0; i < firstTimeRewards.Count; i++)
                                    {
                                        firstTimeRewardButtons.Add(new Button(new Rectangle(335 + (i * 107), 322, 70, 70)));
                                    }
                                }

                                if (currentRound.normalNPCDialogue != null)
                                {
                                    game.SideQuestManager.nPCs["Weapons Master"].Dialogue = currentRound.normalNPCDialogue;
                                }
                                // Marking completed here means a repeat run skips the first-time
                                // rewards.
                                completed = true;
                                fadingInRewards = true;
                                state = State.roulette;

                                // Without first-time rewards the roulette sound plays now;
                                // otherwise it waits until those rewards are accepted.
                                if (!showingFirstTimeRewards)
                                {
                                    Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_start");
                                }
                            }
                        }
                    }
                    break;
                case State.roulette:
                    player.CutsceneUpdate();
                    // The flash rises by 0.015 to 1.5 and then falls to 0. Values above 1 still
                    // draw as full white, so roughly the last 33 frames of the rise hold a solid
                    // white screen before about 100 frames of fade back down.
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
                            if (rewardAlpha <= 0)
                            {
                                fadingInRewards = false;
                            }
                        }
                    }
                    else if (showingFirstTimeRewards)
                    {
                        // One Enter grants every first-time reward together, then the roulette
                        // begins.
                        if (HelperMethods.Menu_EnterPressed())
                        {
                            for (int i = 0; i < firstTimeRewards.Count; i++)
                            {
                                GiveRewardToPlayer(firstTimeRewards[i]);
                            }
                            showingFirstTimeRewards = false;
                            Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_start");
                        }
                    }
                    else
                    {
                        // The first-time panel fades out at 0.04 per frame, about 25 frames,
                        // before roulette input is read.
                        if (firstTimeAlpha > 0)
                        {
                            firstTimeAlpha -= 0.04f;
                        }
                        else if (rewardsClaimed >= numberOfRewardsAtEnd && !fadingOutRewards)
                        {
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
                                fadingOutRewards = true;
                            }
                        }
                        else if(!fadingOutRewards)
                        {
                            // Each Enter locks the next slot in order, copying its roulette pick
                            // into rewardOne, rewardTwo or rewardThree; for two slots, the first
                            // press locks slot one and the second locks slot two and plays the
                            // stop sound.
                            if (HelperMethods.Menu_EnterPressed())
                            {
                                rewardsClaimed++;
                                Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_hit");

                                if (rewardsClaimed == 1)
                                {
                                    rewardOne = rouletteReward1;
                                }
                                else if(rewardsClaimed == 2)
                                {
                                    rewardTwo = rouletteReward2;
                                }
                                else if(rewardsClaimed == 3)
                                {
                                    rewardThree = rouletteReward3;
                                }

                                if(rewardsClaimed == numberOfRewardsAtEnd)
                                {
                                    Sound.PlayGlobalSoundEvent("ui_d_and_d_reward_stop");
                                }
                            }
                        }
                        else if (fadingOutRewards)
                        {
                            // The fade to black runs from the near-zero alpha the flash left, at
                            // 0.013 per frame (about 77 frames), then holds 80 frames before
                            // leaving for the lobby.
                            if (rewardAlpha >= 1)
                            {
                                rewardTimer++;
                                if (rewardTimer >= 80)
                                {
                                    EndChallengeAndReturnToLobby();
                                }
                            }
                            else
                            {
                                rewardAlpha += 0.013f;
                            }
                        }
                    }
                    break;
                case State.quitting:
                    player.CutsceneUpdate();
                    // Quitting fades to black at 0.02 per frame and then waits 81 frames before
                    // ExitChallenge.
                    if (quittingAlpha < 1)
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
        #endregion
        #region Draw
        /// <summary>
        /// Base foreground is drawn first, and each state then layers its overlays on top.
        /// </summary>
        public override void DrawForeground(SpriteBatch s)
        {
            base.DrawForeground(s);
            switch (state)
            {
                case State.startingRound:
                    //Draws Fade
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * startingAlpha);

                    // Drives the countdown from startingTimer, which Update raises each frame. The
                    // round card drops 32 per frame from -210 to 60 or more in 9 frames, then the
                    // timer resets to 2; "3" waits until the timer passes 35, then drops 30 per
                    // frame to 243 or more in 16 frames; "2" and "1" each wait for a timer above
                    // 25.
                    if (startingTimer > 1)
                    {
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
                            if (startingTimer > 35)
                            {
                                threePosY += 30;
                            }
                            if (threePosY >= 243)
                            {
                                startingTimer = 2;
                            }
                        }
                        else if (twoPosY < 243 && startingTimer > 25)
                        {
                            twoPosY += 30;
                            if (twoPosY >= 243)
                            {
                                startingTimer = 2;
                            }
                        }
                        else if (onePosY < 243 && startingTimer > 25)
                        {
                            onePosY += 30;
                            if (onePosY >= 243)
                            {
                                // After "1" lands the timer goes to 25 rather than 2, so the wait
                                // for the go step, a timer over 70, is about 45 frames.
                                startingTimer = 25;
                            }
                        }
                        else if (startingTimer > 70)
                        {
                            // Setting 2500 hides the cards, and Update's next increment passes its
                            // 2500 check and switches to the game state; the go image is then held
                            // for 60 frames.
                            startingTimer = 2500;
                            goTimer = 60;
                            goAlpha = 1;
                        }
                    }

                    if (startingTimer < 2500)
                    {
                        s.Draw(roundCard, new Vector2(320, roundCardPosY), Color.White);
                        // The round text is centred on x 641 using its measured width.
                        s.DrawString(Game1.ddRoundNumFont, "Round " + currentRoundIndex, new Vector2(641 - ((int)Game1.ddRoundNumFont.MeasureString("Round " + currentRoundIndex).X / 2), roundCardPosY + 38), Color.White);
                        s.Draw(three, new Vector2(258, threePosY), Color.White);
                        s.Draw(two, new Vector2(492, twoPosY), Color.White);
                        s.Draw(one, new Vector2(738, onePosY), Color.White);

                        if (game.SideQuestManager.nPCs["Weapons Master"].Talking)
                        {
                            game.SideQuestManager.nPCs["Weapons Master"].DrawDialogue(s, false);
                        }
                    }
                    break;

                case State.game:
                    if (goAlpha > 0)
                    {
                        // After the 60-frame hold the go image fades at 0.01 per frame, about 100
                        // frames.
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
                    // Shows the ending dialogue while the NPC talks and the clear banner
                    // otherwise, with the black fade drawn over both.
                    if (game.SideQuestManager.nPCs["Weapons Master"].Talking)
                    {
                        game.SideQuestManager.nPCs["Weapons Master"].DrawDialogue(s, false);
                    }
                    else
                    {
                        s.Draw(clear, new Vector2(380, 242), Color.White);
                    }
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * endingAlpha);
                    break;
                case State.quitting:
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * quittingAlpha);
                    break;
                case State.roulette:
                    // The reward screen is drawn only once the white flash has peaked, so the
                    // switch from the arena happens under full white.
                    if (!fadingInRewards || (fadingInRewards && !fadingInUp))
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);

                        // The Enter prompt pulses between 0.3 and 1 in 0.025 steps.
                        if (enterAlphaIncreasing)
                        {
                            enterAlpha += 0.025f;
                            if (enterAlpha >= 1)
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

                        // The glow angle counts up one per frame and wraps to 0 on reaching 360.
                        rewardGlowRotation++;
                        if (rewardGlowRotation == 360)
                        {
                            rewardGlowRotation = 0;
                        }

                        if (showingFirstTimeRewards)
                        {
                            s.Draw(trainingPending, new Vector2(194, 88), Color.White);
                            s.Draw(firstTimeBackground, new Vector2(194, 84), Color.White);
                            s.Draw(beholdText, new Vector2(440, 230), Color.White);
                            // Buttons and rewards share an index, so firstTimeRewardButtons must
                            // match firstTimeRewards in length, which the endingRound step ensures
                            // when it builds them.
                            for (int i = 0; i < firstTimeRewards.Count; i++)
                            {
                                DrawReward(s, firstTimeRewards[i], firstTimeRewardButtons[i], true);
                            }
                            if (!Game1.gamePadConnected)
                            {
                                s.Draw(Game1.enterButton, new Vector2(610, 453), Color.White * enterAlpha);
                            }
                            else
                            {
                                HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(620, 445, 40, 40), Color.White * enterAlpha, true);
                            }   
                        }
                        else
                        {
                            s.Draw(trainingPending, new Vector2(194, 88), Color.White);
                            DrawRoulette(s);
                            // The first-time panel is drawn over the roulette at firstTimeAlpha,
                            // so it fades away as Update lowers that value.
                            s.Draw(firstTimeBackground, new Vector2(194, 84), Color.White * firstTimeAlpha);
                        }
                        // The quote is drawn at half scale, so half its measured width is scaled
                        // by 0.5 to centre it on x 640; a 400-pixel-wide quote starts at 540.
                        s.DrawString(Game1.ddFont_Medium, "\"" + rewardQuote + "\"", new Vector2(640 - (Game1.ddFont_Medium.MeasureString("\"" + rewardQuote + "\"").X / 2) * 0.5f, 561), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                        
                        DrawRewardDescriptions(s);
                    }

                    // One overlay uses the same rewardAlpha for both phases: white while the flash
                    // runs, black while fading out; between the two it is near zero, so the black
                    // overlay is invisible.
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
        #endregion
    }
}
