/*
 * Plays the waiting-room scene as a chain of dialogue states. Speakers alternate: receptionist,
 * then Deaf Beethoven after a distant fall sound and camera shake, then receptionist, Beethoven
 * and receptionist again. Play and Draw share the inherited state and timer. Each state runs its
 * setup once under firstFrameOfTheState. It advances when its speaker's Talking flag goes false,
 * and the timer is reset to 0 on every change. The last state and SkipCutscene both leave the two
 * NPCs holding the same follow-up dialogue and hand control back to normal gameplay.
 */
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class BeethovenFallsIntoWaitingRoom : Cutscene
    {
        /// <summary>
        /// Both NPCs are fetched in state 0's setup, and SkipCutscene and Draw dereference them, so
        /// that setup must have run before either touches them.
        /// </summary>
        NPC beethoven; NPC receptionist;
        int talkingState; int specialTimer;

        public BeethovenFallsIntoWaitingRoom(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Puts the world into the same end state that state 4 reaches normally: sound unloaded,
        /// Beethoven in the waiting room with the horn face and his bathroom request, the
        /// receptionist on her repeat line, and the player back in play.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            UnloadContent();

            beethoven.Talking = false;
            beethoven.CurrentDialogueFace = "Horn";
            beethoven.MapName = "Vienna Waiting Room";
            beethoven.Position = new Vector2(1832, 298);
            beethoven.UpdateRecAndPosition();
            beethoven.FacingRight = true;
            beethoven.ClearDialogue();
            beethoven.Dialogue.Add("Servant boy! I have to go to the bathroom! However I seem to have become quite lost, so I need you to lead me back to the nearest water closet, post haste!");
            beethoven.Dialogue.Add("I will be right be--");

            receptionist.ClearDialogue();
            receptionist.Dialogue.Add("The 666 Musical Trials are that way, hun. Or you can take a number and wait. I'm sure Johnny won't actually keep you waiting 300 years. He's just busy is all.");

            receptionist.Talking = false;
            beethoven.Talking = false;
            beethoven.CurrentDialogueFace = "Horn";

            state = 0; timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
        }

        /// <summary>
        /// The sound event loaded here is the one played when state 0 hands over to state 1;
        /// UnloadContent must release the same name from the same bank.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadSoundEvents(new string[] { "cutscene_beethoven_falls_distantly" }, Chapter.MusicAndSoundEffectBanks.Basic);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new string[] { "cutscene_beethoven_falls_distantly" }, Chapter.MusicAndSoundEffectBanks.Basic);
        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    // The receptionist comes from the side-quest manager's NPC table, not the
                    // chapter's, while Beethoven comes from the chapter; both are taken by key and
                    // moved or rescripted in place.
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        beethoven = game.CurrentChapter.NPCs["Deaf Beethoven"];
                        beethoven.CurrentDialogueFace = "Crazy";
                        // Beethoven is positioned in the waiting room now, before he speaks, so he
                        // is already on the map when the fall sound and shake of state 1 play.
                        beethoven.MapName = "Vienna Waiting Room";
                        beethoven.Position = new Vector2(1832, 298);
                        beethoven.UpdateRecAndPosition();
                        beethoven.FacingRight = true;
                        receptionist = game.SideQuestManager.nPCs["Vienna Receptionist"];

                        receptionist.ClearDialogue();
                        receptionist.Dialogue.Add("Ohhh... tried to see him without an appointment, huh? Well don't worry hun, you aren't the first and you won't be the last. You oughta feel lucky you survived the fall!");
                        receptionist.Talking = true;
                       
                        // The relaxed stance holds the player still while the dialogue box is up;
                        // every exit path sets it back to standing.
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    // Interaction must be updated every tick, or the player could never page
                    // through the lines and Talking would never turn false.
                    receptionist.UpdateInteraction();
                    
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Playing the fall sound on the exit tick, not in state 1's setup, means it
                    // starts on the same tick the state changes and the shake begins on the next.
                    if (receptionist.Talking == false)
                    {
                         state++; timer = 0;
                         Sound.PlayGlobalSoundEvent("cutscene_beethoven_falls_distantly");
                    }

                  break;
                case 1:
                    if (firstFrameOfTheState) 
                    { 
                        game.Camera.ShakeCamera(10, 10f, false);
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Beethoven only speaks once the timer reaches 100, so the shake and fall
                    // sound play out with no dialogue on screen first.
                    if (timer == 100)
                    {
                        beethoven.ClearDialogue();
                        beethoven.Dialogue.Add("Christ in Heaven! I barely survived that fall!");
                        beethoven.Talking = true;
                    }

                    if (timer > 100) { beethoven.UpdateInteraction(); }

                    // The timer > 101 guard matters because Talking is false for the whole wait
                    // before his line is queued at 100; without it the state would advance at
                    // timer 0. At timer 50, Talking is false but the guard holds, so the scene
                    // waits.
                    if (timer > 101 && beethoven.Talking == false) { state++; timer = 0; }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        // ClearDialogue is needed before each new script, since the receptionist
                        // still holds the lines from state 0.
                        receptionist.ClearDialogue();
                        receptionist.Dialogue.Add("Heehee, yes, my little grandson Johnny has been so busy with this big theater of his! I'm so proud of him. So many people come through trying to see him! Did you know he wrote that music that's always playing upstairs? He's so talented!");
                        receptionist.Dialogue.Add("Well, sweetie, you have two options. You can wait around for when he's next available, which, let's see here...is in about 300 years. Or you can attempt to earn a walk-in appointment today by passing through the 666 Musical Trials of Hell.");
                        receptionist.Dialogue.Add("Heehee, oh, it's just like Johnny to be dramatic. He's so clever!");
                        receptionist.Talking = true;

                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    receptionist.UpdateInteraction();

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (receptionist.Talking == false)
                    {
                        state++; timer = 0;
                    }
                    break;
                case 3:
                    // Beethoven's face is still the one set in state 0, so this line also shows
                    // the crazy face.
                    if (firstFrameOfTheState)
                    {
                        beethoven.ClearDialogue();
                        beethoven.Dialogue.Add("What is this? This isn't the bathroom!");
                        beethoven.Talking = true;
                    }

                    beethoven.UpdateInteraction();

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (beethoven.Talking == false) { state++; timer = 0; }
                    break;
                case 4:
                    if (firstFrameOfTheState)
                    {
                        receptionist.ClearDialogue();
                        receptionist.Dialogue.Add("Okay hun, you can take a seat right over there if you'd like to wait, or you can take that door over there on the left side of the screen if you want to try the 666 Musical Trials. Have a good day!");
                        receptionist.Talking = true;

                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    receptionist.UpdateInteraction();

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Teardown mirrors SkipCutscene line for line; a change to one should be made
                    // to the other. Resetting state and timer to 0 lets the cutscene start fresh
                    // if played again.
                    if (receptionist.Talking == false)
                    {
                        UnloadContent();

                        beethoven.Talking = false;
                        beethoven.ClearDialogue();
                        beethoven.CurrentDialogueFace = "Horn";
                        beethoven.Dialogue.Add("Servant boy! I have to go to the bathroom! However I seem to have become quite lost, so I need you to lead me back to the nearest water closet, post haste!");
                        // This line ends mid-word on purpose; ClearedTrialOneScene opens
                        // Beethoven's dialogue with its other half.
                        beethoven.Dialogue.Add("I will be right be--");

                        receptionist.ClearDialogue();
                        receptionist.Dialogue.Add("The 666 Musical Trials are that way, hun. Or you can take a number and wait. I'm sure Johnny won't actually keep you waiting 300 years. He's just busy is all.");

                        state = 0; timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                    }

                    break;
            }
        }


        /// <summary>
        /// Each case draws the world in camera space, then opens a second screen-space batch for
        /// the dialogue box. The cases must match Play's speakers: the receptionist talks in 0, 2
        /// and 4, Beethoven in 1 and 3.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                case 2:
                case 4:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    game.CurrentChapter.CurrentMap.DrawInFrontOfNPC(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // The timer > 1 check holds back the receptionist's box for the first ticks of
                    // each state, while her new lines are being set up.
                    if (timer > 1 && receptionist.Talking)
                    {
                        receptionist.DrawDialogue(s);
                    }
                    s.End();

                    break;
                case 1:
                case 3:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    game.CurrentChapter.CurrentMap.DrawInFrontOfNPC(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // Unlike the receptionist's branch there is no timer check here, so in state 1
                    // the box appears on the tick Talking is set at timer 100.
                    if (beethoven.Talking )
                    {
                        beethoven.DrawDialogue(s);
                    }
                    s.End();

                    break;
            }
        }

    }
}
