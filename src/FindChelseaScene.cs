/*
 * Plays a scripted conversation between the chelsea and michelle NPCs as a three-step state
 * machine, then hands the game over to ChapterThree's opening. State 0 alternates their dialogue
 * through talkingState, queuing new lines whenever neither NPC is talking. State 1 plays one line
 * under a shake that grows with timer. State 2 stops all audio, plays a sound event, blacks the
 * screen and, after a wait, performs the chapter switch. SkipCutscene performs that same switch
 * directly; LoadContent and UnloadContent pair up the sound event, and Draw layers map, NPCs,
 * player and dialogue.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class FindChelseaScene : Cutscene
    {
        /// <summary>
        /// NPC references fetched from the side-quest manager on the first frame of state 0; they
        /// stay null until then, which is why Draw checks chelsea and michelle for null.
        /// </summary>
        NPC chelsea;
        NPC michelle;
        NPC paul;
        NPC alan;

        /// <summary>
        /// Counts finished exchanges in state 0. It stays at 0 while chelsea's two opening lines
        /// play, each value from 1 to 6 queues one NPC's next lines, and reaching 7 ends the
        /// conversation; nothing in this class sets it back to 0.
        /// </summary>
        int talkingState;

        public FindChelseaScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the state Play reaches at the end of state 2, repeating the same
        /// switch steps in the same order, so a change to one path needs the same change in the
        /// other. It uses chelsea and michelle, which are assigned on the first frame of state 0.
        /// </summary>
        public override void SkipCutscene()
        {
            chelsea.ClearDialogue();
            michelle.ClearDialogue();
            // The party flag is set on ChapterThree before that chapter becomes current.
            game.ChapterThree.ChapterBooleans["FinishedParty"] = true;

            // The scene's sound event and then the map in use are unloaded while CurrentMap still
            // refers to that map; once CurrentChapter is swapped, CurrentMap reads from
            // ChapterThree instead.
            UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadContent();
            game.chapterState = Game1.ChapterState.chapterThree;
            game.CurrentChapter = game.ChapterThree;
            // Leaves ChapterThree in its cutscene state with no scene object and the opening
            // selected in chapterThreeScenes.
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            game.CurrentChapter.currentScene = null;
            game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.ChapterThreeOpening;

            player.playerState = Player.PlayerState.standing;

            // Portal and map are set before yScroll is copied from the new map, and the map's
            // content is loaded only after all ambience, music and effects are stopped.
            game.CurrentChapter.StartingPortal = JanitorCloset.ToArtHall;
            game.CurrentChapter.CurrentMap = Game1.mapManager.maps["Janitor's Closet"];
            Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
            Chapter.lastMap = "East Hall";
            Sound.StopAllAmbience(); Sound.StopAllMusic(); Sound.StopAllSoundEffects();
            game.CurrentChapter.CurrentMap.LoadContent();
            timer = 0;

            // Setting center equal to centerTarget puts the camera on the player's horizontal
            // middle at once; for PositionX 400 and a Rec 60 wide, both become (430, 0).
            game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0f);
            game.Camera.center = game.Camera.centerTarget;
            player.ResetStatus();
            // Both F-button rectangle lists are emptied so none carries over into the new map.
            Chapter.effectsManager.fButtonRecs.Clear();
            Chapter.effectsManager.foregroundFButtonRecs.Clear();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Loads the one sound event that state 2 plays; UnloadContent releases the same name
            // with the same count, and both the finishing path and SkipCutscene call it.
            Sound.LoadSoundEvents(new string[] { "popup_prologue_end" }, 1);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            Sound.UnloadSoundEvents(new string[] { "popup_prologue_end" }, 1);
        }

        public override void Play()
        {
            base.Play();

            // Effects are updated every frame in every state, before the state's own logic.
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // The ChapterThree synopsis is set on the first frame, before any dialogue
                        // plays.
                        game.ChapterThree.Synopsis = "After one week of horrible first impressions you somehow managed to score an invite to your first Wake-Up Day party, and boy did you let loose! Between (soda) keg stands and massive (soda) bong rips, you and the other partiers didn't even notice when Chelsea rudely sneaked out to probably start another party of her own. As the newly crowned \"King of the Party,\" the duty fell on you to locate your missing host and bring her back to the bash."
                            + "\n\nAfter a harrowing trek through the old fields you finally found Chelsea with another strange girl who was wearing a glowing brain hat and harshing everyone's mellow with some nonsense talk about Wake-Up Day and phases and new world orders. Chelsea decided that the girl (and you, by proxy) clearly had enough party for one night and drove you both home."
                            + "\n\nMeanwhile - approximately 48 hours later - a diabolical man, somewhere in the depths of a place quite evil and still unknown, received news that his plan to turn an innocent high school football team into mutant gorilla soldiers was ultimately unsuccessful. And, to make matters worse, the news was followed up with even /worse/ news that a strange, handsome, popular student who may or may not have once been crowned \"King of the Party\" has been causing some problems with the classrooms and the Vice Principal. All this information bothered the diabolical man, who ordered everyone to please do their jobs better so that these types of things would stop happening."
                            + "\n\nAs all boys your age do, you started your Monday bright and early with a visit to the custodial closet. There, like millions of other young boys across the country, you were made aware that the janitor was on to you and your magic book, and if you didn't help him investigate his crackpot conspiracy theories concerning the school administration, and help him escape the closet he's forced to live in, then there would be hell to pay.";

                        // Loading here makes the sound event available by the time state 2 plays
                        // it.
                        LoadContent();

                        // The four NPCs are fetched by name from the side-quest manager's nPCs
                        // collection and kept in fields for the rest of the scene and for Draw.
                        paul = game.SideQuestManager.nPCs["Party Paul"];
                        alan = game.SideQuestManager.nPCs["Party Alan"];
                        michelle = game.SideQuestManager.nPCs["Party Michelle"];
                        chelsea = game.SideQuestManager.nPCs["Chelsea"];

                        // alan's quest is completed silently, and his and paul's dialogue is
                        // replaced with one line each.
                        alan.CompleteQuestSilently(alan.Quest);
                        alan.ClearDialogue();
                        paul.ClearDialogue();

                        alan.Dialogue.Add("Lots of kids here, Devon. Balto's out of commission, so that means we need you to step up your game.");
                        paul.Dialogue.Add("Eyyy! Junior Baby Intern! Chelsea's parties are pretty great, eh? Ha!");

                        // chelsea opens the conversation: her two lines are queued and Talking is
                        // set, so talkingState stays 0 until she finishes.
                        chelsea.FacingRight = true;
                        player.playerState = Player.PlayerState.relaxedStanding;
                        chelsea.ClearDialogue();
                        chelsea.Dialogue.Add("You look like shit, girl. Where have you been the last two weeks?");
                        chelsea.Dialogue.Add("You know you're not supposed to be out in these fields. It's like, the only rule I have at these parties!");
                        chelsea.Talking = true;

                        Game1.g.Player.UnlockCharacterBio("Chelsea");
                    }

                    // The camera is updated in every state.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Only one NPC is updated per frame, with chelsea taking precedence; the shake
                    // in the else branch runs only while michelle speaks.
                    if (chelsea.Talking)
                    {
                        // chelsea faces the player throughout exchange 4, and in exchange 6 once
                        // her DialogueState reaches 1, after that exchange set FacingRight for its
                        // first line.
                        if (talkingState == 4 || (talkingState == 6 && chelsea.DialogueState == 1))
                        {
                            chelsea.FacePlayer();
                        }

                        chelsea.UpdateInteraction();
                    }

                    else if (michelle.Talking)
                    {
                        game.Camera.ShakeCamera(2, 2f, false);
                        michelle.UpdateInteraction();
                    }

                    // Runs in the same frame the last line closes, so the next exchange starts
                    // without a gap. Both lists are cleared before the counter moves, so each
                    // exchange holds only its new lines. Example: when chelsea's opening ends,
                    // talkingState goes from 0 to 1 and michelle speaks; after her line it goes to
                    // 2 and chelsea speaks, alternating up to 7.
                    if (!michelle.Talking && !chelsea.Talking)
                    {
                        chelsea.ClearDialogue();
                        michelle.ClearDialogue();

                        talkingState++;

                        if (talkingState == 1)
                        {
                            michelle.Talking = true;
                            michelle.Dialogue.Add("Ph--phase... World Wake-Up Day!... Must... escape");
                        }

                        if (talkingState == 2)
                        {
                            chelsea.Dialogue.Add("My god, how much have you had to drink?");
                            chelsea.Talking = true;
                        }

                        if (talkingState == 3)
                        {
                            michelle.Dialogue.Add("Why am I...? Oh the library, of course! Study Hall! I have an exam at one... one-- phase one...");
                            michelle.Talking = true;
                        }

                        if (talkingState == 4)
                        {
                            // Exchange 4 queues two lines for chelsea; the first carries {italics}
                            // and {normal} markers inside its text.
                            chelsea.Dialogue.Add("达 里 尔 ？ 你 在 外 面 做 什 么 ？ 该 死 ， 你 们 {italics}不 该 出 来 的 ！ {normal}");
                            chelsea.Dialogue.Add("This is why I hate being the host.");
                            chelsea.Talking = true;
                        }

                        if (talkingState == 5)
                        {
                            michelle.Dialogue.Add("主 机 ！ {italics}主 机 ！ {normal}备 用 主 机 促 进 了 首 要 主 机 的 创 造 能 力 — — 创 造 … … 排 队 时 间 … … {italics}世 界 觉 醒 日 派 对 时 间 {normal}… … ");
                            michelle.Talking = true;
                        }

                        if (talkingState == 6)
                        {
                            chelsea.Dialogue.Add("Alright Michelle, we're gonna get you home. That's enough for you.");
                            chelsea.Dialogue.Add("You too, Daryl. The first time out here and you wander out into the fields? I'm not dealing with this right now.");
                            chelsea.Dialogue.Add("Come on, let's go.");
                            chelsea.Talking = true;
                            chelsea.FacingRight = true;
                        }

                        // Exchange 7 queues nothing and moves to state 1; the return skips the
                        // rest of this frame.
                        if (talkingState == 7)
                        {
                            state++;
                            timer = 0;
                            return;
                        }
                    }
                    break;

                case 1:

                    if (firstFrameOfTheState)
                    {
                        michelle.ClearDialogue();
                        michelle.Dialogue.Add("NOW THE TIME IS THE TIME IS NOW FOR PHASE MACHINE ZEROONEZEROONE JP START PHASE TWO NOW TELL MY GUARDIANS OR SUFFER THE WRATH WRATHWRTWATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH WRATH");
                        michelle.Talking = true;
                    }

                    // Shake strength grows with timer: 0 at timer 0, 7.5 at 60 and 15 at 120, when
                    // the state ends.
                    game.Camera.ShakeCamera(2, timer / 8f, false);

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // This is an equality test, so the state moves on only when timer is exactly
                    // 120.
                    if (timer == 120)
                    {
                        state++;
                        timer = 0;
                        return;
                    }
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                        // Silences everything and then plays the event loaded in LoadContent; from
                        // this state on, Draw covers the screen in black.
                        Sound.StopAllMusic(); Sound.StopAllAmbience(); Sound.StopAllSoundEffects();
                        Sound.PlayGlobalSoundEvent("popup_prologue_end");
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Once timer passes 500, the scene ends with the same chapter switch as
                    // SkipCutscene, plus resetting state to 0.
                    if (timer > 500)
                    {
                        state = 0;
                        timer = 0;

                        UnloadContent();
                        chelsea.ClearDialogue();
                        michelle.ClearDialogue();
                        game.ChapterThree.ChapterBooleans["FinishedParty"] = true;
                        game.CurrentChapter.CurrentMap.UnloadContent();
                        game.chapterState = Game1.ChapterState.chapterThree;
                        game.CurrentChapter = game.ChapterThree;
                        game.CurrentChapter.state = Chapter.GameState.Cutscene;
                        game.CurrentChapter.currentScene = null;
                        game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.ChapterThreeOpening;

                        player.playerState = Player.PlayerState.standing;

                        // Go to Janitor's cutscene
                        game.CurrentChapter.StartingPortal = JanitorCloset.ToArtHall;
                        game.CurrentChapter.CurrentMap = Game1.mapManager.maps["Janitor's Closet"];
                        Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
                        Chapter.lastMap = "East Hall";
                        Sound.StopAllAmbience(); Sound.StopAllMusic(); Sound.StopAllSoundEffects();
                        game.CurrentChapter.CurrentMap.LoadContent();

                        game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0f);
                        game.Camera.center = game.Camera.centerTarget;
                        player.ResetStatus();
                        Chapter.effectsManager.fButtonRecs.Clear();
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    }

                    break;
            }
        }

        /// <summary>
        /// Draws in four passes: background and parallax; the world under camera.Transform (map,
        /// NPCs, player, poofs); parallax and foreground; then a screen-space pass under
        /// StaticTransform for dialogue and the black cover of state 2.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(blendState: BlendState.AlphaBlend, transformMatrix: camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(blendState: BlendState.AlphaBlend, effect: Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);

            // Draws current speaking NPC's dialogue
            if (michelle != null && michelle.Talking)
                michelle.DrawDialogue(s, false);
            if (chelsea != null && chelsea.Talking)
                chelsea.DrawDialogue(s, false);
            // The 1280 by 720 backgroundBlack fill is drawn after the dialogue, so in state 2 it
            // covers the dialogue as well as the world.
            if (state == 2)
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            s.End();
        }
    }
}
