/*
 * Plays Dr. Watson's reaction to the messenger's letter, hands the screen to a letter reader, then
 * resumes for his plan and gives the player the combination collectible. The scene leaves the
 * cutscene loop partway through. At the end of state 0 it configures
 * Game1.darylHoldingSomethingScreen and switches the chapter to the darylHoldingSomething state.
 * The reader's exit action, ReturnToCutscene, is what brings control back into state 1. Watson is
 * the renamed side-quest randomNPC, and Draw overlays his dialogue on the map.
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
    class DeliveringWarlordsMessage : Cutscene
    {
        /// <summary>
        /// Assigned in state 0 and kept while the letter reader is open, so state 1 reuses the same
        /// NPC.
        /// </summary>
        private NPC watson;
        public DeliveringWarlordsMessage(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

        /// <summary>
        /// Only base content is loaded; this scene puts no NPC on the map itself.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Exit action for the letter reader. It sets the chapter back to Cutscene and re-selects
        /// this scene in the side-quest manager. It then forces state 1 with a fresh timer, so Play
        /// resumes at Watson's plan instead of repeating the letter handoff.
        /// </summary>
        public void ReturnToCutscene()
        {
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.deliveringWarlordsMessage;
            state = 1;
            timer = 0;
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
                        watson = game.SideQuestManager.randomNPC;
                        watson.Name = "Dr. Watson";
                        watson.displayName = "Dr. Watson";
                        // Relaxed pose while Watson talks; the end of state 1 sets it back to
                        // standing.
                        player.playerState = Player.PlayerState.relaxedStanding;

                        watson.ClearDialogue();
                        watson.Dialogue.Add("Ah, you've returned! I suppose that dirty French spy had nothing of value to offer you? That's not surprising to me in the slightest!");
                        watson.Dialogue.Add("I see you managed to talk the messenger out of his letter. Quickly, hand it here, I'm sure it's full of clues!");
						// The two ellipsis entries are separate lines of dialogue that play
						// between his request and his reaction.
						watson.Dialogue.Add("...");
						watson.Dialogue.Add("...");
                        watson.Dialogue.Add("Sweet heavens. Daryl, you should read these clues!");
                        watson.Talking = true;
                    }

                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // The state is advanced before the reader opens, which matches the state = 1
                    // that ReturnToCutscene sets later.
                    if (!watson.Talking)
                    {
                        state++;
                        timer = 0;
                        // The reader is set up in order: owning player, paper note type, content
                        // load, exit callback, then the letter text.
                        Game1.darylHoldingSomethingScreen.currentPlayer = player;
                        Game1.darylHoldingSomethingScreen.SetNoteType(DarylHoldingSomethingMenu.HoldingThing.Paper);
                        Game1.darylHoldingSomethingScreen.LoadContent();
                        Game1.darylHoldingSomethingScreen.SetMenuExitAction(ReturnToCutscene);
                        // The \n\n sequences split the letter into paragraphs.
                        Game1.darylHoldingSomethingScreen.SetMenuText("Attention slave, \n\n You will be reporting to the Pyramid of Bavarius posthaste to witness the great event that is going to be happening there in the Altar located at the pyramid's center. My army of Anubis will be marching on Egypt within the hour and ransacking her, though gold and sand is not what we're after. No, my prize shall be the lovely Pharaoh herself, for only she can open what I seek at the center of the pyramid.\n\n As my scribe it is your job to record this life-changing event as it shall seal my fate as the ruler of this sprawling classroom and the greatest strategist that History as ever seen! I have prepared a small hidden room for you located at the end of the Altar. You will lock yourself away behind the door and transcribe every syllable uttered, every finger twitch made as soon as it begins.\n\n I haven't the time to retrieve the key from my storage, so you will stop by the school and withdraw it before returning to me. As I do not trust you to remember the combination, I have included it stapled to this message. \n\nP.S: If there is anything missing from my locker when I return to it, you shall suffer a slow and painful demise at my hand personally. Do not cross me.\n\n - TK", 60, .025f, false);
                        // Moves the chapter into the letter-reading state; ReturnToCutscene is the
                        // path that sets it back to Cutscene.
                        game.CurrentChapter.state = Chapter.GameState.darylHoldingSomething;
                    }

                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        // Clears the earlier conversation so only the plan is spoken in this
                        // state.
                        watson.ClearDialogue();
                        watson.Dialogue.Add("This must have been written by the blue woman! She's up to no good at the Pyramid of Bavarius, whatever that is. My cluing sense tells me it's on the other side of this vast desert, but I'm afraid that it's much too dangerous for a humble man like myself to cross.");
                        watson.Dialogue.Add("Daryl, I have a plan. We'll split up: you go retrieve the key that is meant for the receipient of this message. That way we can ambush the blue devil where she least expects it. Then, on your way back from getting the key, you will clear the desert of any dangerous creatures, allowing me to meet you at the pyramid.");
                        watson.Dialogue.Add("Yes, this is a foolproof plan. I shall continue searching for clues in this area, of course. There is still much to be found.");
                        watson.Talking = true;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }
                    else
                    {
                        // Teardown: release content, rewind to state 0, stand the player up,
                        // return to Game mode and clear the scene selector. Last, the
                        // donsLockerCombo collectible of aStudyInBluePart2 is picked up with
                        // PickUpCollectible(false).
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                        game.SideQuestManager.aStudyInBluePart2.donsLockerCombo.PickUpCollectible(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Between Watson's two conversations his Talking flag is false, so no dialogue box is
        /// drawn then.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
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

            if (watson != null && watson.Talking)
            {
                watson.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
