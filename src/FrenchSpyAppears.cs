/*
 * Runs a two-part conversation: the French Spy shouts for an audience, then Dr. Watson radios the
 * player, and then control goes back to normal play. Play is an integer state machine stepped once
 * per frame. Each state does its setup once when firstFrameOfTheState is set, then feeds updates
 * to whichever NPC is talking, and moves on when that NPC's Talking flag drops. Watson is the
 * side-quest manager's randomNPC renamed for the scene. LoadContent and UnloadContent bracket the
 * scene by loading and releasing the Dr. Watson NPC on the current map. Draw renders the map with
 * its NPCs and overlays whichever dialogue box is open.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class FrenchSpyAppears : Cutscene
    {
        /// <summary>
        /// Assigned in state 0 from SideQuestManager.randomNPC and null until then.
        /// </summary>
        NPC watson;
        /// <summary>
        /// The French Spy entry from the side-quest manager's NPC table, fetched in state 0.
        /// </summary>
        NPC frenchSpy;

        public FrenchSpyAppears(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

        /// <summary>
        /// Loads the Dr. Watson NPC onto the current map. UnloadContent releases it with the same
        /// arguments, so the two calls must stay in step.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("Dr. Watson", null, "student_male", false);
        }

        /// <summary>
        /// Called when the scene ends in state 1. Its arguments mirror LoadContent so the same NPC
        /// is released.
        /// </summary>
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
                        // Content is loaded on the scene's first frame rather than at
                        // construction.
                        LoadContent();
                        frenchSpy = game.SideQuestManager.nPCs["French Spy"];
                        // The rename is made on the shared randomNPC object itself, and nothing in
                        // this scene sets the old name back.
                        watson = game.SideQuestManager.randomNPC;
                        watson.Name = "Dr. Watson";
                        watson.displayName = "Dr. Watson";
                        // Clearing first makes the opening shout the spy's only line in this
                        // state, whatever he held before.
                        frenchSpy.ClearDialogue();
                        frenchSpy.Dialogue.Add("Zomeone! Anyone! Come and lizen to ze things I, ze Master Spy of ze N.F.L., have zeen on my quest to ze enemy's fortress! Oh hoh-hoh!");
                        frenchSpy.Talking = true;
                    }

                    player.CutsceneUpdate();
                    if (frenchSpy.Talking)
                    {
                        frenchSpy.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // This is checked after UpdateInteraction, so the frame that closes the last
                    // line also advances to state 1. The timer is zeroed so the next state counts
                    // from 0.
                    if (!frenchSpy.Talking)
                    {
                        state++;
                        timer = 0;
                    }

                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        watson.ClearDialogue();
                        watson.Dialogue.Add("-aryl? Hello? Is this thing on?");
                        watson.Dialogue.Add("Ah yes, there we go. Glad to see that this new state-of-the-art British technology is working as intended! Now, on to more important matters.");
                        watson.Dialogue.Add("我 似 乎 听 到 一 个 人 说 他 是 间 谍 … … {italics}操 着 法 国 口 音 的 间 谍 ？ {normal}一 定 {normal}是 那 个 无 赖 {italics}！ 看 看 你 能 发 现 什 么 !");
                        watson.Talking = true;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    player.CutsceneUpdate();
                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }
                    else
                    {
                        // Runs once Watson has finished. The spy's list is replaced with his full
                        // tale so that talking to him after the scene plays it. The tale ends on
                        // the same line that becomes his only random remark.
                        frenchSpy.ClearDialogue();
                        frenchSpy.Dialogue.Add("You! You are ze one I shall grace with ze tale of my infiltration!");
                        frenchSpy.Dialogue.Add("So there I was, deep undercover, wearing zis perfect disguise so that no disgusting monster creature could distinguish me from one of their own.");
                        frenchSpy.Dialogue.Add("I came upon ze Warlord's massive fortress and hid behind a pile of stones outside of it. I was contemplating my next move when a tall gray man appeared and strode straight up to ze gate.");
                        frenchSpy.Dialogue.Add("I knew that zis was not ze Warlord, for he was a normal, if not somewhat creepy, human man! Ze drawbridge lowered for him and he went inside, leaving me outside. But! I followed close behind, you see! For ze Master Spy of ze N.F.L. was not going to let zis unexpected occurrence stop him from gathering ze intel that we so desperately need!");
                        frenchSpy.Dialogue.Add("Crouched low, I sneaked through ze awful habitat of countless apalling grotesqueries until I stumbled upon a big, scary white room with a very strange contraption in ze center, Oohoho.");
                        frenchSpy.Dialogue.Add("就 在 我 进 一 步 开 展 调 查 之 前 ， 那 个 高 大 的 苍 白 的 男 人 走 到 了 我 身 后 ！ 在 他 注 意 到 我 的 存 在 前 ， 我 几 乎 没 有 时 间 躲 藏 。 小 心 地 ， 我 观 察 … … 等 待 着 … … 直 到 {normal}我 眼 前 的 稀 薄 空 气 中 出 现 了 战 神 的 身 影 !");
                        frenchSpy.Dialogue.Add("It was then that I realized ze rumors are true: our nemesis is indeed made of blue, shimmering light. ");
                        frenchSpy.Dialogue.Add("At zis point I did not ztay long. No, for even ze Master Spy himself knows when he is in over his head. I could not hear what they were saying anyway - although ze gray man was scolding ze Warlord - zis is for certain!");
                        frenchSpy.Dialogue.Add("Now you see why I could stay no longer! Ze Warlord is not at ze top of zis foodchain, no! Zis strange, gray man is our next lead. ");
                        frenchSpy.Dialogue.Add("Napoleon must know!");
                        frenchSpy.randomDialogue.Add(new List<string>() { "Napoleon must know!" });

                        // Teardown order: release the NPC, then rewind state and timer to 0 so the
                        // scene can start over. Next, stand the player up, put the chapter back in
                        // Game mode, clear the side-quest scene selector and clear the map's
                        // enteringMap flag.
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
        /// Draws in layers. Background and parallax come first, then a camera-space batch: map,
        /// enemies and hazards, NPCs, effect poofs, and the player on top. Foreground parallax
        /// follows, then a screen-space batch for dialogue.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The map's background and foreground calls sit outside this method's Begin/End pairs.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);

            game.CurrentChapter.DrawNPC(s);
			Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            // StaticTransform keeps dialogue boxes fixed on screen while the camera moves.
            // Game1.currentMenuEffect is applied to this batch only.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // The null checks cover frames where Play has not yet assigned the NPC.
            if (watson != null && watson.Talking)
            {
                watson.DrawDialogue(s, false);
            }

            if (frenchSpy != null && frenchSpy.Talking)
            {
                frenchSpy.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
