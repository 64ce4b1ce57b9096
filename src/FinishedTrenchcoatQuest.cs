/*
 * Plays the debrief after the trenchcoat infiltration, with one borrowed NPC voicing both Alan and
 * Paul by being renamed on each state's first frame. States 0 and 1 start talking at once, while
 * states 2 and 3 wait 180 timer ticks before the line box opens. Each state moves on once the NPC
 * stops talking. The last state, or a skip, returns control to the game and completes the
 * infiltration quest on Alan without a notice. Draw renders the map under the camera and the
 * dialogue on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishedTrenchcoatQuest : Cutscene
    {

        /// <summary>
        /// The shared SideQuestManager.randomNPC, renamed per speaker. SkipCutscene and Draw use it
        /// after Play has set it.
        /// </summary>
        NPC randomNPC;

        public FinishedTrenchcoatQuest(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            // Lets the player skip the scene, which runs SkipCutscene below.
            allowedToSkip = true;
        }
        /// <summary>
        /// Ends the scene the same way state 3 does. It clears the dialogue, resets state and
        /// timer, frees the player, returns to game mode, clears the side quest scene and completes
        /// the quest silently on Alan.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            randomNPC.ClearDialogue();
            state = 0;
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
            game.SideQuestManager.nPCs["Alan"].CompleteQuestSilently(game.SideQuestManager.infiltrationTrenchcoatKid);
        }

        /// <summary>
        /// Adds the trenchcoat enemy content to MapClass.content on top of the base content. Play
        /// calls this on the first frame of state 0.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            EnemyContentLoader.Trenchcoat(MapClass.content);
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0: //Speaking with the kid and paul
                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.displayName = "Alan";
                        randomNPC.Name = "Alan";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Good! You're back. What'd you get?");
                        randomNPC.Talking = true;
                        // relaxedStanding holds while the scene runs. The wrap-up in state 3 or
                        // SkipCutscene sets standing again.
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    if(randomNPC.Talking)
                    {
                        // The state can only leave once Talking is false, and in this state
                        // nothing but UpdateInteraction can make it so.
                        randomNPC.UpdateInteraction();
                    }
                    if(!randomNPC.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // The same NPC object, now named Paul, so swapping speakers needs no
                        // second NPC.
                        randomNPC.displayName = "Paul";
                        randomNPC.Name = "Paul";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("...");
                        randomNPC.Dialogue.Add("你 这 个 {italics}傻 瓜 {normal}！ 这 是 几 个 月 前 我 们 卖 给 风 衣 小 孩 试 图 破 坏 他 们 的 假 计 划 ！ ");
                        randomNPC.Dialogue.Add("There's nothing good in here at all! You didn't get anything else?");
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (!randomNPC.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        randomNPC.displayName = "Alan";
                        randomNPC.Name = "Alan";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("...");
                        randomNPC.Dialogue.Add("I can't believe it. All that trouble for nothing. You didn't hear any secrets at all? What were they doing in there? It must have been really important!");
                    }
                    // The line box opens 180 ticks into the state, which gives a pause after
                    // Paul's lines.
                    if (timer == 180)
                    {
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // The timer > 180 test matters: before tick 180 Talking is still false, and
                    // without it the state would end on its first frame.
                    if (!randomNPC.Talking && timer > 180)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        randomNPC.displayName = "Paul";
                        randomNPC.Name = "Paul";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("This is cause for a demotion, Junior Baby Intern.");
                        randomNPC.Dialogue.Add("As punishment we'll be posting these \"Business Plans\" over the task list to remind you of your failures.");
                    }
                    // The same 180-tick pause before Paul's last lines, guarded the same way
                    // below.
                    if (timer == 180)
                    {
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (!randomNPC.Talking && timer > 180)
                    {
                        // Same wrap-up as SkipCutscene, with state reset to 0 so the scene starts
                        // from the beginning if run again.
                        randomNPC.ClearDialogue();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                        // Finishes Alan's infiltrationTrenchcoatKid quest through the same silent
                        // completion used when skipping.
                        game.SideQuestManager.nPCs["Alan"].CompleteQuestSilently(game.SideQuestManager.infiltrationTrenchcoatKid);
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
                case 3:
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
                    if (randomNPC != null && randomNPC.Talking)
                    {
                        randomNPC.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
            }
        }
    }
}
