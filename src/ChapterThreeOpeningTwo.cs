/*
 * Plays a scripted dialogue scene with the janitor, then gives the hero a walkie-talkie and
 * returns control to the game. Play is a two-state machine. State 0 does one frame of setup: it
 * finds the janitor, loads his lines and places the player. State 1 runs the conversation until
 * the janitor stops talking, then applies the closing effects. SkipCutscene applies those same
 * closing effects directly. Draw renders the map, the NPCs and the player in world space, then the
 * active dialogue box in a second screen-space pass.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    internal class ChapterThreeOpeningTwo : Cutscene
    {
        /// <summary>
        /// Assigned from the chapter's NPC table during state 0's setup and null before that. This
        /// is why Draw checks it before drawing dialogue.
        /// </summary>
        private NPC janitor;

        public ChapterThreeOpeningTwo(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Leaves the game in the same condition as the end of state 1, so a skipped scene and a
        /// watched one give the same item, dialogue and door state. It dereferences janitor, so
        /// state 0's setup must already have run when a skip happens.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            // Resetting state and timer to 0 means a later run of this cutscene starts again from
            // the setup state.
            state = 0;
            timer = 0;
            // Pushes leavingMapTimer one step past maxMapFadeTime, so that timer begins above its
            // fade maximum.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.state = Chapter.GameState.Game;

            // Count 1 of the "Walkie-Talkie" story item. The first string is the item's name and
            // the second is its "a ..." phrase.
            player.AddStoryItem("Walkie-Talkie", "a Walkie-Talkie", 1);
            // The full speech is replaced by a single line, so talking to the janitor afterwards
            // shows only this line.
            janitor.ClearDialogue();
            janitor.Dialogue.Add("Come on, kid. Get to it. Go do whatever it is you do inside those old classrooms.");
            player.playerState = Player.PlayerState.standing;
            // Turns off the ToPrincess connection in JanitorCloset once the talk is over.
            JanitorCloset.ToPrincess.IsUseable = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Each call runs the base update first and then only the branch for the current state. A
        /// state change takes effect on the next call.
        /// </summary>
        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // The janitor is the shared NPC object from ChapterThree, so the dialogue
                        // changes below persist after the cutscene.
                        janitor = game.ChapterThree.NPCs["The Janitor"];
                        LoadContent();
                        // Clearing first keeps these lines from being appended after whatever the
                        // janitor was set to say before.
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("The hell you think you are, comin' in hear all quiet without knockin' or nothin'? You got some nerve kid, I coulda been indecent.");
                        janitor.Dialogue.Add("Ain't no matter now, I guess. At least you came. Let's get to it...");
                        janitor.Dialogue.Add("I've been watching you, kid. You're somethin' real strange, you know that? Came outta nowhere to Water Falls of all places, and now you're slinkin' around like ya run the place. That kinda stuff gets people like me disappeared nowadays.");
                        janitor.Dialogue.Add("And after that stunt you pulled in here a couple days ago, I got to thinkin' real hard. I ain't no sore loser, but c'mon. There's no reason I shouldn't still be scraping you off the floor right now...");
                        janitor.Dialogue.Add("The fact is ya beat me, and I think it's 'cuz you got that goddamn self-help book that screwed up the world big time decades ago.");
                        janitor.Dialogue.Add("Now, I don't know how you got it. All the copies shoulda been destroyed, but the fact is you can do some real inhuman crap that I haven't seen since back then. However, I'm pretty damn sure you ain't workin' for them or I'd be toast already. So that means, as of right now, you're workin' for me.");
                        janitor.Dialogue.Add("And me, I'm pretty goddamn sick of being locked in this closet like some jailbird. Ever since the school got all insane, they only let me out to clean up toilets and puke.");
                        janitor.Dialogue.Add("Luckily I ain't no slouch, I use my time wisely. Plus, I overhear a lotta stuff - no one ever suspects the janitor. Whatever it is you did Friday got this place on high alert.");
                        janitor.Dialogue.Add("Look kid, I don't exactly got much to lose here, but I can't trust you. Your pants are too big at the bottom and you talk too much.");
                        janitor.Dialogue.Add("Hear me out, though. You've seen the messed up stuff inside those classrooms. I need you to get to the bottom of it. Here, I haggled this sleek lil communication device from one of them hoodlums hangin' around the halls. I oughta be able to see n' hear everything you're seein' with it.");
                        janitor.Dialogue.Add("I don't got free reign of the school, but clearly you do on account of the goddamn keys you stole from me. I ain't mad about that now, but I need you to keep sneakin' around in those classrooms so I can get a better idea of what's going on around here.");
                        janitor.Dialogue.Add("And, hey, if it turns out you are workin' for them, you ain't gonna be as lucky as you were Friday, got it?");
                        janitor.Dialogue.Add("Now get goin'. I'm goin' bonkers in here.");
                        // Sets the position through Game1.g.Player, not the player field, and then
                        // calls UpdatePosition after both coordinates are set.
                        Game1.g.Player.PositionX = 420;
                        Game1.g.Player.PositionY = 298;
                        Game1.g.Player.UpdatePosition();
                        janitor.FacingRight = false;
                        player.FacingRight = true;
                        player.playerState = Player.PlayerState.relaxedStanding;
                        game.CurrentChapter.CurrentMap.PlayAmbience();
                    }
                    // Reached on every pass through state 0, so the setup state lasts exactly one
                    // call.
                    state += 1;
                    timer = 0;
                    break;
                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Starting the talk on entry is what drives the rest of state 1.
                            // UpdateInteraction advances the conversation until Talking turns
                            // false.
                            janitor.Talking = true;
                        }
                        if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }
                        // The camera keeps following the player on every frame of the
                        // conversation.
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        // Talking going false is the only exit from state 1. The wrap-up runs on
                        // that same frame.
                        if (!janitor.Talking)
                        {
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                            game.CurrentChapter.state = Chapter.GameState.Game;

                            player.AddStoryItem("Walkie-Talkie", "a Walkie-Talkie", 1);
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Come on, kid. Get to it. Go do whatever it is you do inside those old classrooms.");
                            player.playerState = Player.PlayerState.standing;
                            JanitorCloset.ToPrincess.IsUseable = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Both states draw the same way. First comes a world pass under camera.Transform for the
        /// map, the NPCs, the poof effects and the player, with the player drawn last so it appears
        /// on top. Then comes a second pass under camera.StaticTransform with
        /// Game1.currentMenuEffect for the dialogue box.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                    // The background and foreground calls sit outside any Begin/End pair here,
                    // between the two batches.
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // The null check covers any Draw that runs before Play has assigned janitor.
                    // The box appears only while he is talking.
                    if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);

                    s.End();
                    break;
                case 1:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);
                    s.End();
                    break;
            }
        }
    }
}
