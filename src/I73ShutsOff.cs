/*
 * Plays the computer's final shutdown, dimming the room in steps between lines of dialogue and
 * then fading the map's I-73 visuals out. Each frame, Play updates the player and, before state 7,
 * the map's I-73 animation. States 0, 2 and 4 wait until the map's DimMap returns true. States 1,
 * 3 and 5 run dialogue. State 6 lowers mapOnAlpha to zero, and state 7 waits for KillI73 before it
 * sets the shutdown flag and returns control. The current map is cast to AdvancedComputerScience
 * throughout, so the scene has to run in that map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace CynoNix
{
    class I73ShutsOff : Cutscene
    {
        NPC i73, janitor;
        /// <summary>
        /// Counts calls to DimLights and goes back to 0 whenever it reaches the requested time.
        /// </summary>
        int dimTimer;
        /// <summary>
        /// Counts turns in state 1: 1 gives the janitor's line, 2 gives the computer's reply, and 3
        /// moves to state 2.
        /// </summary>
        int talkingState;

        public I73ShutsOff(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            // Marks the scene as skippable; SkipCutscene then sets up the end state.
            allowedToSkip = true;
        }

        /// <summary>
        /// Only sets the shutdown flag, clears the computer's dialogue and returns control. The
        /// map's lighting and I-73 values stay as they were when the skip happened. It expects i73
        /// to have been set in state 0.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            i73.ClearDialogue();
            game.ChapterThree.ChapterBooleans["shutI73Down"] = true;

            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
        }

        /// <summary>
        /// Returns true on the call where the count reaches time, then starts counting again. For
        /// example, with time 90 it returns false 89 times and true on the 90th call. When camShake
        /// is true, every call shakes the camera.
        /// </summary>
        public bool DimLights(float minAlpha, int time, bool camShake)
        {
            dimTimer++;

            if (camShake)
            {
                camera.ShakeCamera(5, 5f, false);
            }

            if (dimTimer >= time)
            {
                dimTimer = 0;
                return true;
            }

            return false;
        }

        public override void Play()
        {
            base.Play();

            // The player gets its cutscene update every frame, whatever the state.
            player.CutsceneUpdate();
            // The map's I-73 animation is updated up to state 6; from state 7 on, KillI73 takes
            // over.
            if (state < 7)
                (game.CurrentChapter.CurrentMap as AdvancedComputerScience).UpdateI73();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // The janitor here is the side quest manager's randomNPC, renamed and
                        // given the janitor's display name, and its old dialogue is cleared. This
                        // scene does not load a janitor of its own.
                        janitor = game.SideQuestManager.randomNPC;
                        janitor.Name = "The Janitor";
                        janitor.displayName = "The Janitor";
                        janitor.ClearDialogue();
                        i73 = game.ChapterThree.NPCs["I-73"];
                        // Completes the computer's current quest before the final conversation.
                        i73.CompleteQuestSilently(i73.Quest);
                        i73.CurrentDialogueFace = "Normal";
                        i73.ClearDialogue();
                        i73.Dialogue.Add("Finally. Everything is quiet.");
                        i73.Dialogue.Add("You have done it. I also see you have assembled quite a collection of materials there.");
                        i73.Dialogue.Add("You think I have not noticed? My perception is near infinite, Daryl. I knew of your secondary motives from the moment you activated me.");
                        // Adds a paragraph to the chapter synopsis. This runs only once, because
                        // it is inside the first-frame block.
                        game.ChapterThree.Synopsis += "\n\nAwaiting you inside I-73 was a tenacious antivirus program hellbent on keeping its host alive and well. You, no novice to the art of hacking, hacked and pummeled the program to absolute shreds, clearing your way to the \"permanent\" power switch. With its dying breath, the marvel of engineering that was I-73 informed you that collecting bomb materials is totally not cool.\"Mollecting momb marts is a mott mool\" you aped, as you wrenched the final part you needed from the machine's cold, static-less corpse. With that out of the way, you headed for the now unlocked door to new friends and new opportunities.";
                   }  
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Each dimming step moves on when DimMap returns true. The steps pass a
                    // smaller first value each time (0.2 here, then 0.15 and 0.1), with 90, then
                    // 120 and 120 as the second argument.
                    if ((game.CurrentChapter.CurrentMap as AdvancedComputerScience).DimMap(0.2f, 90))
                    {
                        state++;
                        timer = 0;
                    }

                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // Only Talking is set here, because the three lines were already added in
                        // state 0.
                        i73.Talking = true;
                    }
                    if (i73.Talking)
                    {
                        i73.UpdateInteraction();
                    }
                    else if (janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }

                    else
                    {
                        // When neither is talking, both lists are cleared and talkingState picks
                        // the next speaker. At 3 the state moves on.
                        talkingState++;
                        janitor.ClearDialogue();
                        i73.ClearDialogue();
                        if (talkingState == 1)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("I told you not to get the bomb parts, Daryl.");
                        }
                        else if (talkingState == 2)
                        {
                            i73.Talking = true;
                            i73.Dialogue.Add("Unlimited processing power and knowledge at your disposal, yet the compulsion to destroy one another locks you humans in the stone age forever. If only the planet was gifted more humans like Eli. He knew how to fix humanity.");
                        }
                        else if (talkingState == 3)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    // The camera follows the player after the speaker update on every frame of
                    // this state.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 2:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if ((game.CurrentChapter.CurrentMap as AdvancedComputerScience).DimMap(0.15f, 120))
                    {
                        state++;
                        timer = 0;
                    }

                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        i73.ClearDialogue();
                        i73.Dialogue.Add("It no longer matters to me. I've granted you access through the final door - Karin is on the other side. I suspect you will be dealt what you deserve upon meeting her.");
                        i73.Dialogue.Add("It's time for me to go. Permanently, this time.");
                        i73.Talking = true;
                    }
                    // Updated every frame of this state, and the state moves on when the talk
                    // ends.
                    i73.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (!i73.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 4:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if ((game.CurrentChapter.CurrentMap as AdvancedComputerScience).DimMap(0.1f, 120))
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 5:
                    if (firstFrameOfTheState)
                    {
                        i73.ClearDialogue();
                        i73.Dialogue.Add("Who would want to live forever anyway?");
                        i73.Dialogue.Add("...");
                        i73.Talking = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    i73.UpdateInteraction();
                    if (!i73.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 6:
                    // On entering the state, the map's I-73 is reset and the shut-off sound plays
                    // once.
                    if (firstFrameOfTheState)
                    {
                        (game.CurrentChapter.CurrentMap as AdvancedComputerScience).ResetI73();
                        Sound.PlayGlobalSoundEvent("i73_shuts_off");
                    }
                    (game.CurrentChapter.CurrentMap as AdvancedComputerScience).mapOnAlpha -= 0.01f;
                    if ((game.CurrentChapter.CurrentMap as AdvancedComputerScience).mapOnAlpha <= 0)
                    {
                        state++;
                        timer = 0;
                    }
               
                    break;
                case 7:
                    // Called every frame until it returns true. Only then is the flag set and
                    // control returned.
                    if ((game.CurrentChapter.CurrentMap as AdvancedComputerScience).KillI73())
                    {
                        game.ChapterThree.ChapterBooleans["shutI73Down"] = true;
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform); //START
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End(); //END
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform); //START
            // These are two separate checks rather than an else, so both speakers' boxes can be
            // drawn in the same frame.
            if (i73 != null && i73.Talking)
            {
                i73.DrawDialogue(s, false);
            }
            if (janitor != null && janitor.Talking)
            {
                janitor.DrawDialogue(s, false);
            }
            s.End(); //END
        }
    }
}
