/*
 * Plays a two-phase dialogue scene in which two demon NPCs trade lines and then give the player a
 * quest. Play runs once per tick. State 0 looks up the NPCs by name and alternates their lines.
 * State 1 adds the quest, plays a few closing lines and returns the chapter to gameplay.
 * talkingState counts which line comes next and is reset whenever the state changes. Draw renders
 * the map, NPCs and player under the camera transform, then any open dialogue boxes in screen
 * space.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// state picks the phase and talkingState picks the line within it; both, along with timer and
    /// specialTimer, are set back to 0 when the scene ends.
    /// </summary>
    class GettingDemonTimQuest : Cutscene
    {

        NPC alan;
        NPC paul;

        /// <summary>
        /// Index of the next scripted line in the current state; it is bumped each time neither NPC
        /// is talking, so a value of n means the nth branch has just been handed out.
        /// </summary>
        int talkingState;

        int specialTimer;

        public GettingDemonTimQuest(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Each state checks whether anyone is still talking and only then moves the script on, so
        /// the pace follows the player closing each line.
        /// </summary>
        public override void Play()
        {
            base.Play();
            // Advances shared effects every tick so the poofs drawn in Draw keep animating during
            // the scene.
            Chapter.effectsManager.Update();
            switch (state)
            {
                case 0:

                    // Set-up for state 0: the player is held in a relaxed pose, both NPCs are
                    // fetched from the chapter's name table and alan opens with the first line.
                    // alan and paul stay null until this runs.
                    if (firstFrameOfTheState)
                    {
                        LoadContent();

                        player.playerState = Player.PlayerState.relaxedStanding;
                        alan = game.CurrentChapter.NPCs["Demon Alan"];
                        paul = game.CurrentChapter.NPCs["Demon Paul"];
                        alan.ClearDialogue();

                        alan.Dialogue.Add("*hisss* ...What is this thing?");
                        alan.Talking = true;

                    }

                    // Only state 0 drives the camera, keeping it on the player.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);


                    // Only an NPC that is talking is updated, so a closed line stays closed until
                    // the script below opens the next one.
                    if (alan.Talking) alan.UpdateInteraction();
                    if (paul.Talking) paul.UpdateInteraction();

                    // Runs once both lines are closed. Faces and dialogue lists are wiped first,
                    // so each branch below starts from an empty list and a Normal face. For
                    // example, when alan's opening line closes, talkingState goes from 0 to 1 and
                    // paul gets two lines; when those close it becomes 2 and alan speaks.
                    if (!paul.Talking && !alan.Talking && specialTimer <= 0)
                    {
                        alan.ClearDialogue();
                        paul.ClearDialogue();
                        alan.CurrentDialogueFace = "Normal";
                        paul.CurrentDialogueFace = "Normal";

                        talkingState += 1;

                        if (talkingState == 1)
                        {
                            paul.Talking = true;
                            paul.Dialogue.Add("...");
                            paul.Dialogue.Add("It stands upright... *snort* yet its face hangs limp like a corpse.");
                        }

                        if (talkingState == 2)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("嗯 ， 这 可 怜 的 家 伙 被 某 种 可 怕 的 东 西 感 染 了 。 我 还 从 未 见 过 如 此 {italics}可 悲 之 物 {normal}。 这 到 底 " +
                                "是 怎 么 回 事 ？ ");
                        }

                        if (talkingState == 3)
                        {
                            // Facing is set only here; the pair keep these directions until state
                            // 1 turns both to the player.
                            paul.FacingRight = false;
                            alan.FacingRight = true;
                            paul.Talking = true;
                            paul.Dialogue.Add("*snort* The same blight that plagues every other hoof dragger in this hellscape-- Now quit deflecting, Alanvuzahr! You" +
                                              " lost the precious code, now think! Where did you have it last!");
                        }

                        if (talkingState == 4)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("The far side of Fraud, perhaps?");
                        }

                        if (talkingState == 5)
                        {
                            paul.Talking = true;
                            paul.Dialogue.Add("Aye! The far side of Fraud, indeed! It was safe within our clutches then, until it slipped from your filthy claws, methinks!");
                        }

                        if (talkingState == 6)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("*hissssssss!* If that be so, then strike me through with my very own horns! I'll have you know my claws have never relinquished a thing!");
                        }
                        if (talkingState == 7)
                        {
                            paul.Talking = true;
                            paul.Dialogue.Add("Bah! Silence! So the code is in the far side! It matters not who put it there, it matters that it is returned!" +
                                              " We are banished from there, Alanvuzahr! We cannot return even to collect what is ours! What's to be done?");
                        }

                        if (talkingState == 8)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("If I had the answer, Paulaixoch, the code would be already back in our possession! As it is, we need a scheme to get it back, and" +
                                              " Lucifer knows concocting such a scheme is impossible with that cretin in our midst.");

                        }


                        // After the eighth exchange the counter and timer are zeroed and Play
                        // returns at once, so state 1 begins from talkingState 0.
                        if (talkingState == 9)
                        {
                            talkingState = 0;
                            state++;
                            timer = 0;
                            return;
                        }
                    }

                    break;
                case 1:

                    // Adds the flower quest to paul, opens his dialogue and turns both NPCs to the
                    // player. talkingState is reset again so alan's closing lines count from 1.
                    if (firstFrameOfTheState)
                    {
                        paul.AddQuest(game.ChapterFour.demonTimsFlowers);
                        paul.Talking = true;
                        paul.FacePlayer();
                        alan.FacePlayer();
                        talkingState = 0;
                    }

                    if (alan.Talking) alan.UpdateInteraction();
                    if (paul.Talking) paul.UpdateInteraction();

                    // Unlike state 0 there is no specialTimer check, and only alan's list and face
                    // are reset between lines.
                    if (!paul.Talking && !alan.Talking)
                    {
                        alan.ClearDialogue();
                        alan.CurrentDialogueFace = "Normal";

                        talkingState += 1;

                        if (talkingState == 1)
                        {
                            alan.CurrentDialogueFace = "Arrogant";
                            alan.Talking = true;
                            alan.Dialogue.Add("Yep! We'll be your best friends. And we could use some flowers too, so while you're there don't forget to pick some for us-- friends love flowers.");
                        }
                        if (talkingState == 2)
                        {
                            alan.CurrentDialogueFace = "Arrogant";
                            alan.Talking = true;
                            alan.Dialogue.Add("So... our piece of paper and some flowers in return for our friendship. Chop chop, kid. Off you go.");
                        }

                        // The third step ends the scene: the chapter goes back to its Game state,
                        // every counter is zeroed and the player's normal pose is restored. The
                        // line added to alan afterwards stays in his dialogue list once the scene
                        // is over.
                        if (talkingState == 3)
                        {
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            talkingState = 0;
                            state = 0;
                            timer = 0;
                            specialTimer = 0;
                            player.playerState = Player.PlayerState.standing;
                            alan.CurrentDialogueFace = "Normal";
                            paul.CurrentDialogueFace = "Normal";
                            alan.Dialogue.Add("{map}欺 诈 区 {normal}的 左 侧 就 在 左 手 边 。 ");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Every state uses one layout: background and parallax, then a batch under
        /// camera.Transform for map, NPCs, poofs and player, then foreground, then a batch under
        /// the static transform with the menu effect, so dialogue boxes stay fixed on screen while
        /// the world scrolls.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.DrawNPC(s);

                        Chapter.effectsManager.DrawPoofs(s);
                        player.Draw(s);

                    }
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        // The null checks cover a Draw that runs before state 0 has fetched the
                        // NPCs.
                        if (alan != null && alan.Talking) alan.DrawDialogue(s, false);
                        if (paul != null && paul.Talking) paul.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
            }

        }
    }
}
