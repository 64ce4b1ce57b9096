/*
 * Plays the repairman's failed attempt to recall a password when the player returns with hard
 * drives, then moves his quest to its next stage. State 0 voices a long monologue through the
 * borrowed side-quest NPC. State 1 pauses, and state 2 delivers two more lines. When those end,
 * the rememberingThePassword quest is advanced and its dialogue is copied to the repairman's
 * registered NPC, so later talks continue from there. The camera follows the player in every
 * state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ReturnToMustacheWithDrives : Cutscene
    {
        /// <summary>
        /// Alias for SideQuestManager.randomNPC, renamed to the repairman. Lasting changes go to
        /// the nPCs entry under his full name instead.
        /// </summary>
        NPC mustache;

        int specialTimer = 0;

        //only called when returning to the mustache in chapter 4 after at least one hard drive
        public ReturnToMustacheWithDrives(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            // Runs before the switch so the camera tracks the player in all three states.
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            switch (state)
            {
                case 0: //Speaking with mustache
                    if (firstFrameOfTheState)
                    {

                        mustache = game.SideQuestManager.randomNPC;
                        mustache.Name = "Mustachioed Portal Repair Specialist";
                        mustache.displayName = "Portal Repair Specialist";

                        mustache.ClearDialogue();

                        mustache.Dialogue.Add("Ah you're back! Let's have a look at what ya got.");
                        mustache.Dialogue.Add("...Uh-uh. Nope. Nada. Not this one.");
                        mustache.Dialogue.Add("Oh! Here's-- Nope, wait, that's my \"private browsing\" password heheheh. That won't help.");
                        mustache.Dialogue.Add("Welp, looks like you didn't find it. Good thing I remembered it as soon as you walked away. Ain't that a funny thing.");
                        mustache.Dialogue.Add("Reminds me of a story, actually.");
                        mustache.Dialogue.Add("Couple years back I agreed to watch my neighbors dog when they went away for vacation. Big dog, it was, practically a bear - coulda been a linebacker.");
                        mustache.Dialogue.Add("I think it was a mix between a Mexican Shepard and a Hawk Spaniel-- I've never been all too good with dog breeds. My aunt on the other hand, she breeds dogs for a livin'.");
                        mustache.Dialogue.Add("You oughta see some of the wacky combinations she comes up with hahahaha. I never knew a dog could have mouths in its eyes! She had to destroy that one once it started learnin' how to read.");
                        mustache.Dialogue.Add("My aunt hates when dogs can do things she can't do. Always been more of a cat person. Me, all's I need is my fish.");
                        mustache.Dialogue.Add("Anyway, what'd you need again? Right, the password to that know-it-all terminal. No problem, it's--");
                        mustache.Dialogue.Add("...");
                        mustache.Talking = true;
                        // Held until the end of state 2, which sets standing.
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    if (mustache.Talking)
                    {
                        mustache.UpdateInteraction();
                    }
                    // Talking turns false only after the last of the eleven lines, which ends
                    // state 0.
                    if (!mustache.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    // A pause of just over 120 ticks with no dialogue box, following the trailing
                    // ellipsis.
                    if(timer> 120)
                    {
                        state++;
                        timer = 0;
                        specialTimer = 0;
                    }
                    break;
                case 2:
                    if(firstFrameOfTheState)
                    {
                        mustache.Dialogue.Clear();
                        mustache.Dialogue.Add("Well damn, looks like I forgot it again.");
                        mustache.Dialogue.Add("Don't worry, I know I taped it to one of these hard drives. Just go get a few more and we'll be square.");
                        mustache.Talking = true;
                    }
                    if (mustache.Talking)
                    {
                        mustache.UpdateInteraction();
                    }
                    if (!mustache.Talking)
                    {
                        Game1.g.SideQuestManager.rememberingThePassword.KillFive(); //sets quest dialogue to next quest stage
                        

                        // Copying QuestDialogue after KillFive gives the registered NPC the lines
                        // of the new stage.
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].QuestDialogue = Game1.g.SideQuestManager.rememberingThePassword.QuestDialogue;

                        //uses normal dialogue system with quest dialogue
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].DialogueState = game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].QuestDialogue.Count - 1;
                        // Sets the accepted-quest line to the reminder about more hard drives.
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].ChangeQuestDialogueForAcceptedQuest("Just a few more hard drives and you'll find it.");

                        // The borrowed NPC is emptied and state is reset to 0, so a later return
                        // starts the scene from the beginning.
                        mustache.ClearDialogue();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;

                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                case 1:
                case 2:
                default:
                    
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (mustache != null && mustache.Talking)
                    {
                        mustache.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
            }
        }
    }
}
