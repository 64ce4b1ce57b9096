/*
 * Plays the skippable scene where the player returns the ship to the Princess in her locker room,
 * as a state machine advanced by Play. State 0 loads the Janitor and the repair sounds and plays
 * her greeting. State 1 marks the ship as given and shakes the camera, and state 2 waits for the
 * belt lever. State 3 runs a scripted exchange between the Princess and the Janitor, paced by
 * talkingState and specialTimer. State 4 swaps the Janitor's quest and returns control. In states
 * 3 and 4 the ship is moved each frame until MoveShip returns more than 1294 with the portal
 * active. SkipCutscene applies the same lasting outcome directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ReturningWithShip : Cutscene
    {
        private NPC princess;
        private NPC janitor;
        /// <summary>
        /// Counts the steps of state 3's exchange. It is bumped each time both NPCs are silent and
        /// specialTimer has run out, then picks the next line.
        /// </summary>
        private int talkingState;
        /// <summary>
        /// Frames left in the pause while the Princess makes the clothing. Step 5 sets it to 300,
        /// and the next step is blocked until it counts down to 0.
        /// </summary>
        private int specialTimer;

        public ReturningWithShip(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
            alpha = 1f;
            allowedToSkip = true;
        }

        /// <summary>
        /// Sets every lasting outcome of the full scene: targetHistory is completed, intoHell is
        /// added and accepted at once, both ship flags are set, and the Princess gets her idle
        /// line. The belt is turned off if it is running, the map's animations are reset, and
        /// control is returned.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            talkingState = 0;
            state = 0;
            timer = 0;
            // Uses janitor and princess, which are only assigned on state 0's first frame of Play.
            janitor.CompleteQuestSilently(game.ChapterFour.targetHistory);
            janitor.ClearDialogue();
            janitor.AddQuest(game.ChapterFour.intoHell);
            janitor.AcceptQuestRemotely(janitor.Quest);
            princess.ClearDialogue();
            princess.Dialogue.Add("太 阳 将 会 变 得 非 常 {italics}可 爱 {normal}， 达 里 尔 ！ ");
            Sound.PlaySoundEvent(princess.soundObject, "object_repair_stop"); 
            game.ChapterFour.ChapterBooleans["sentShipIntoPast"] = true;
            game.ChapterFour.ChapterBooleans["givenShipToPrincess"] = true;
            // Casts the current map to PrincessLockerRoom, so this must run on that map.
            if (((PrincessLockerRoom)game.CurrentChapter.CurrentMap).beltActive)
            {
                 ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).TurnBeltOnOff(false);
            }
            ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).ResetAnimationStates();
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            UnloadContent();
        }

        /// <summary>
        /// Loads the Janitor NPC with the "Hat" variant and two sound events. UnloadContent passes
        /// identical arguments, so the two lists must be kept in step.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", new List<string>() { "Hat" }, "student_male", false);
            Sound.LoadSoundEvents(new string[] { "object_repair_start", "object_repair_stop" }, 2);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", new List<string>() { "Hat" }, "student_male", false);
            Sound.UnloadSoundEvents(new string[] { "object_repair_start", "object_repair_stop" }, 2);
        }

        public override void Play()
        {
            base.Play();
           
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // The player is put in relaxedStanding for the whole scene; both exits set
                        // standing again.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        janitor = game.CurrentChapter.NPCs["The Janitor"];
                        princess = game.CurrentChapter.NPCs["The Princess"];
                        janitor.CurrentDialogueFace = "Hat";
                        // The Princess's pending quest is completed through CompleteQuestSilently
                        // only when one exists.
                        if (princess.Quest != null)
                            princess.CompleteQuestSilently(princess.Quest);
                        princess.ClearDialogue();
                        princess.Dialogue.Add("There you are! Yes! Give it here!");
                        princess.Talking = true;
                    }

                    // Her greeting is advanced on every frame, and state 1 begins once she stops
                    // talking.
                    princess.UpdateInteraction();
                    if (!princess.Talking)
                    {
                        state++;
                        timer = 0;
                    }

                    break;

                case 1:
                    // Equality on 3 makes this fire on a single frame. It sets
                    // givenShipToPrincess, shakes the camera and moves on.
                    if (timer == 3)
                    {
                        game.ChapterFour.ChapterBooleans["givenShipToPrincess"] = true;
                        game.Camera.ShakeCamera(5, 15, false);
                        state++;
                        timer = 0;
                    }
                   
                    break;

                case 2:
                    // After 30 frames, PullLever is tried on every frame. The scene advances only
                    // on the frame it returns true.
                    if (timer > 30)
                    {
                        if (((PrincessLockerRoom)game.CurrentChapter.CurrentMap).PullLever(PrincessLockerRoom.LeverType.belt))
                        {
                            state++;
                            timer = 0;
                            princess.FacePlayer();
                        }
                    }
                   
                    break;

                case 3: 
                    if (firstFrameOfTheState)
                    {
                        princess.ClearDialogue();
                        princess.Dialogue.Add("啊 ！ 我 还 以 为 你 {italics}永 远 {normal}都 回 不 来 了 ！ 这 可 真 是 我 生 命 中 最 漫 长 的 一 个 月 ！ ");
                        princess.Dialogue.Add("啊 ， 达 里 尔 ， 我 们 肯 定 会 过 得 很 开 心 的 ！ 我 在 太 阳 上 的 朋 友 们 都 说 那 里 很 好 。 我 们 可 以 去 参 加 俱 乐 部 和 日 光 浴 ， " +
                            "天 啊 ， 更 别 提 那 里 的 {italics}食 物 {normal}了 ！ ");
                        princess.Dialogue.Add("The FOOD, Daryl! Food!");
                        princess.Talking = true;
                    }

                    // Both NPCs are updated independently, but the chain below only ever sets one
                    // of them talking per step.
                    if (janitor.Talking)
                        janitor.UpdateInteraction();

                    if (princess.Talking)
                        princess.UpdateInteraction();

                    if (specialTimer > 0)
                        --specialTimer;

                    // Both lists are cleared before a step, so each NPC holds only its new line.
                    // Example: step 5 starts no speech but sets specialTimer to 300. Step 6 (stop
                    // sound plus the Princess's line) therefore waits until those 300 frames have
                    // counted down.
                    if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
                    {
                        janitor.ClearDialogue();
                        princess.ClearDialogue();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("Wait a minute... Hey, maniac - since you're goin' to the sun, I bet you prepared some protective wear for all the heat, right?");
                        }

                        if (talkingState == 2)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("切 ！ 哈 哈 哈 哈 哈 ！ 当 然 了 ！ 太 阳 上 的 白 昼 气 温 {italics}至 少 {normal}有 一 百 度 ！ ");
                        }

                        if (talkingState == 3)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("Well how do you know it works? How about lettin' Daryl take it out for a test drive? I'd hate for you two to get uh... sunburned when ya get there.");
                        }

                        if (talkingState == 4)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("Sunburn?! You didn't tell me there'd be sunburn! In that case we're gonna need some heat protective clothing, Daryl! Hold on, I bet I can throw something together real quick.");
                        }

                        if (talkingState == 5)
                        {
                            Sound.PlaySoundEvent(princess.soundObject, "object_repair_start"); 
                            specialTimer = 300;
                        }

                        if (talkingState == 6)
                        {
                            Sound.PlaySoundEvent(princess.soundObject, "object_repair_stop"); 
                            princess.Talking = true;
                            princess.Dialogue.Add("There! This ought to protect any human from heat of all varieties!");
                        }

                        if (talkingState == 7)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("...");
                            janitor.Dialogue.Add("That fast? That's it? You sure about that?");
                        }

                        if (talkingState == 8)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("Of course! They can't just turn us back at the door like that, silly. We have reservations!");
                        }

                        // talkingState is reset here because the field persists between runs and
                        // SkipCutscene is not the only path back to 0.
                        if (talkingState == 9)
                        {
                            talkingState = 0;
                            state++;
                            timer = 0;
                        }
                    }

                    // Runs on every frame of states 3 and 4. The short-circuit && stops MoveShip
                    // being called once sentShipIntoPast is set, so the belt is turned off only
                    // once.
                    if (!game.ChapterFour.ChapterBooleans["sentShipIntoPast"] && ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).MoveShip() > 1294 
                        && ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).PortalActivated())
                    {
                        ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).TurnBeltOnOff(false);
                        game.ChapterFour.ChapterBooleans["sentShipIntoPast"] = true;
                    }

                    break;

                case 4:
                    if (firstFrameOfTheState)
                    {
                        // Swaps the Janitor's quest and sets him talking, so his new dialogue
                        // plays before the scene ends.
                        janitor.CompleteQuestSilently(game.ChapterFour.targetHistory);
                        janitor.ClearDialogue();
                        janitor.AddQuest(game.ChapterFour.intoHell);
                        janitor.Talking = true;
                    }

                    janitor.UpdateInteraction();

                    if (!game.ChapterFour.ChapterBooleans["sentShipIntoPast"] && ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).MoveShip() > 1294 
                        && ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).PortalActivated())
                    {
                        ((PrincessLockerRoom)game.CurrentChapter.CurrentMap).TurnBeltOnOff(false);
                        game.ChapterFour.ChapterBooleans["sentShipIntoPast"] = true;
                    }

                    // The Princess is left with one idle line for later conversations, and control
                    // returns to the player.
                    if (!janitor.Talking) //Done
                    {
                        princess.ClearDialogue();
                        princess.Dialogue.Add("太 阳 将 会 变 得 非 常 {italics}可 爱 {normal}， 达 里 尔 ！ ");
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                       
                        UnloadContent();
                    }

                    break;
            }

            // The camera is updated after the switch on every frame, in every state.
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            // Draw GUI
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // Two separate ifs rather than else, so both boxes would draw if both NPCs talked at
            // once, with the Janitor's on top.
            if (princess != null && princess.Talking)
                princess.DrawDialogue(s, false);

            if (janitor != null && janitor.Talking)
                janitor.DrawDialogue(s, false);

            s.End();
        }
    }
}
