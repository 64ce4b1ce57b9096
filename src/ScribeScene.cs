/*
 * Plays the scribe's confession, gives the player the Honors Gloves, then has Dr. Watson radio in
 * before the quest is completed and control returns. Play runs three states in order: the scribe's
 * monologue, a timed item-reward pause while Draw shows the action text, and Watson's call. The
 * last state rewrites both NPCs' dialogue for later encounters and silently completes the quest
 * held by the Dr. Watson NPC. The Dr. Watson map NPC is loaded and released around the scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class ScribeScene : Cutscene
    {
        private NPC watson;
        /// <summary>
        /// Looked up by name in the side-quest NPC table on the scene's first frame.
        /// </summary>
        private NPC scribe;
        public ScribeScene(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("Dr. Watson", null, "student_male", false);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("Dr. Watson", null, "student_male", false);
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
                        scribe = game.SideQuestManager.nPCs["Time Knight's Scribe"];
                        watson = game.SideQuestManager.randomNPC;
                        watson.Name = "Dr. Watson";
                        watson.displayName = "Dr. Watson";

						// Watson is cleared here, two states early, so the lines added in state 2
						// make up his whole call.
						watson.ClearDialogue();
                        scribe.ClearDialogue();
                        scribe.Dialogue.Add("AHHHHH!");
                        scribe.Dialogue.Add("... You-you're not Don! Who are you? Wait! You must be a fan, right?");
                        scribe.Dialogue.Add("Don said that once he conquered all of History he would be the most famous person alive, but I didn't know it would start so fast! Wow!");
                        scribe.Dialogue.Add("Pssst... don't tell anyone, but I'm writing his autobiography! He's my big brother so he lets me do it.");
                        scribe.Dialogue.Add("Don would be really mad at me if I gave away any spoilers, but you're his first fan... so I guess I could give you a sneak peek.");
                        scribe.Dialogue.Add("Don't tell anyone I told you though, pinky swear? ...");
                        scribe.Dialogue.Add("好 的 ！ 唐 就 是 所 谓 的 \"荣 誉 学 生 \"。 就 像 成 为 一 个 超 级 英 雄 一 样 ， 但 也 许 ， 要 好 一 点 ！ 他 被 聘 为 历 史 中 轴 的 守 护 者 ， 这 听 起 来 {italics}太 酷 了 ！ {normal}");
                        scribe.Dialogue.Add("His job is to protect the Axis so the New World can be made. Of course, before all of that happened Don was already a master strategist. He's the best I know for sure. Best Real Time Strategy player in the world, probably.That's why he was chosen for such an important job.");
                        scribe.Dialogue.Add("So now with the extra powers he has PLUS his genius strategist brains, nothing can stop him! He's going to conquer all of History and it's SO NEAT! He's the coolest big brother ever.");
                        scribe.Dialogue.Add("Don says that these feeble History leaders aren't strong enough to stop him. I'm so lucky that he lets me follow along and write his story down for him.");
                        scribe.Dialogue.Add("I want to be an Honor Student when I grow up some day! Then I can be just like Don! But don't tell anyone I told you!");
                        scribe.Dialogue.Add("Oh and since you're his Number One Fan, I'll give you a special surprise to remember this moment by. They're Don's official Honor Student gloves. He doesn't wear them on account of the armor and all. Enjoy!");
                        // Relaxed pose through the monologue and reward, reset to standing at the
                        // end.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        scribe.Talking = true;
                    }
                    if (scribe.Talking)
                    {
                        scribe.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Advances once the scribe's last line closes and zeroes the timer for the
                    // reward pause.
                    if (!scribe.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        player.AddEquipment(new HonorsGloves(), true, true, 1, -1);
						// The popup shows this name with the texture stored under the same key.
						Chapter.effectsManager.AddFoundItem("WFHS Honors Gloves", Game1.equipmentTextures["WFHS Honors Gloves"], "You obtained", 180);
						Sound.PlaySoundEventForPlayer("object_pickup_outfit");
                    }

                    // Waits until timer exceeds 8 * 20 = 160 before Watson's call starts.
                    if (timer > (8 * 20))
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                        // Appended to the list cleared in state 0, so these three lines are all he
                        // says.
                        watson.Dialogue.Add("-aryl? Hello? Is this thing on?");
                        watson.Dialogue.Add("I heard everything. It's a shame this Don person is neither a woman or a devil. Just a really great strategist, I suppose.");
                        watson.Dialogue.Add("Oh well. You did a fine job anyway. Onward to the next clue!");
                        watson.Talking = true;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }
                    else
                    {
                        // After the call, the scribe is left with a single line, so talking to him
                        // again repeats his wish.
                        scribe.ClearDialogue();
                        scribe.Dialogue.Add("I want to be an Honor Student when I grow up!");

                        // Completes the quest of the NPC stored under "Dr. Watson" in the
                        // side-quest table, which is a separate lookup from the randomNPC that
                        // spoke.
                        game.SideQuestManager.nPCs["Dr. Watson"].CompleteQuestSilently(game.SideQuestManager.nPCs["Dr. Watson"].Quest);

                        // Watson's list is replaced with one line for any later talk.
                        watson.ClearDialogue();
                        watson.Dialogue.Add("Where are you, Sherlock?");

                        // Teardown: release the NPC, rewind state and timer, restore the standing
                        // pose, return to Game mode, clear the scene selector and clear
                        // enteringMap.
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
						game.CurrentChapter.CurrentMap.enteringMap = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Dialogue boxes for both NPCs share the screen-space batch, and each is drawn only while
        /// its NPC is talking.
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

            if (scribe != null && scribe.Talking)
            {
                scribe.DrawDialogue(s, false);
            }

            // The effects manager's action text is drawn only during the reward pause.
            if (state == 1)
            {
                Chapter.effectsManager.DrawActionText(s);
            }

            s.End();
        }
    }
}
