/*
 * Holds two scenes for the rememberingThePassword quest, both voiced through the borrowed
 * side-quest NPC renamed to the repairman. The first calls the player back. The repairman speaks,
 * then the camera hands over to a one-pixel follow target placed at x 8700. After a second line,
 * the registered repairman gets the quest dialogue and ReturnAndTalk advances the quest. The
 * second scene has a single state that speaks two lines and calls ReturnAndTalk. Both end by
 * moving state past their last case, so later Play calls only run the base and player updates
 * while Draw keeps rendering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class MustacheRememberedPassword1 : Cutscene
    {
        /// <summary>
        /// A 1 by 1 object used only as a camera target, so the view can leave the player.
        /// </summary>
        GameObject camFollow;
        NPC mustache;

        /// <summary>
        /// Counts ticks once camFollow has reached its x target in state 1.
        /// </summary>
        int specialTimer = 0;

        //only called when remembered the password to the pc
        public MustacheRememberedPassword1(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            camFollow = new GameObject();
            camFollow.Rec = new Rectangle(0, 0, 1, 1);
        }

        public override void Play()
        {
            base.Play();
            // Uses player.CutsceneUpdate each frame, unlike scenes that call player.Update.
            player.CutsceneUpdate();
            switch (state)
            {
                case 0: //Speaking with mustache
                    if (firstFrameOfTheState)
                    {

                        mustache = game.SideQuestManager.randomNPC;
                        mustache.Name = "Mustachioed Portal Repair Specialist";
                        mustache.displayName = "Portal Repair Specialist";

                        mustache.ClearDialogue();
                        // Turns the registered repairman to face left. The borrowed NPC only
                        // supplies the voice.
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].FacingRight = false;
                        mustache.Dialogue.Add("Oh wait!");
                        mustache.Talking = true;
                        // The target starts at x 8700, at the height of the centre of the player's
                        // vital rectangle, with YScroll enabled.
                        camFollow.PositionX = 8700;
                        camFollow.PositionY = player.VitalRec.Center.Y;
                        camFollow.YScroll = true;

                    }
                    if (mustache.Talking)
                    {
                        mustache.UpdateInteraction();
                    }

                    // The camera still follows the player while the first line plays.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!mustache.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    // From here on the camera follows camFollow instead of the player.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    if (timer > 5)
                    {
                        // Moves the target 15 to the right per tick while it is left of 8700. From
                        // 8670 that takes two ticks, after which specialTimer counts.
                        if (camFollow.PositionX < 8700)
                        {
                            camFollow.PositionX += 15;
                        }
                        else
                        {
                            specialTimer++;
                        }
                        if (specialTimer >= 0)
                        {
                            state++;
                            timer = 0;
                            specialTimer = 0;
                        }
                    }
                    break;
                case 2:
                    if(firstFrameOfTheState)
                    {
                        mustache.Dialogue.Clear();
                        mustache.Dialogue.Add("I remembered it. Come on back!");
                        mustache.Talking = true;
                    }
                    // The camera stays on the target, so the view holds away from the player while
                    // the repairman calls back.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    if (mustache.Talking)
                    {
                        mustache.UpdateInteraction();
                    }
                    if (!mustache.Talking)
                    {
                        // Gives the registered repairman the quest's lines, points DialogueState
                        // at the last one and swaps the accepted-quest line, all before
                        // ReturnAndTalk advances the quest.
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].QuestDialogue = Game1.g.SideQuestManager.rememberingThePassword.QuestDialogue;

                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].DialogueState = game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].QuestDialogue.Count - 1;
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].ChangeQuestDialogueForAcceptedQuest("Ah crap. Just lost it. Sorry about that. Five more hard drives it is!");

                        Game1.g.SideQuestManager.rememberingThePassword.ReturnAndTalk();

                        mustache.ClearDialogue();
                        // state becomes 3, which has no case, so the scene stops advancing while
                        // the player and chapter return to normal play.
                        state++;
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
    class MustacheRememberedPassword2 : Cutscene
    {
        /// <summary>
        /// The same alias of SideQuestManager.randomNPC as in the first scene.
        /// </summary>
        NPC mustache;

        //only called when revisiting the mustache with the password
        public MustacheRememberedPassword2(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();
            player.CutsceneUpdate();
            switch (state)
            {
                case 0: //Speaking with mustache
                    if (firstFrameOfTheState)
                    {

                        mustache = game.SideQuestManager.randomNPC;
                        mustache.Name = "Mustachioed Portal Repair Specialist";
                        mustache.displayName = "Portal Repair Specialist";

                        mustache.ClearDialogue();
                        // Turns the registered repairman left while the borrowed NPC speaks.
                        game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].FacingRight = false;
                        mustache.Dialogue.Add("Wait, nevermind!");
                        mustache.Dialogue.Add("I got it this time!");
                        mustache.Talking = true;

                    }
                    if (mustache.Talking)
                    {
                        mustache.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!mustache.Talking)
                    {
                        // Advances the quest directly. Unlike the first scene, it leaves the
                        // registered NPC's quest dialogue unchanged.
                        Game1.g.SideQuestManager.rememberingThePassword.ReturnAndTalk();


                        mustache.ClearDialogue();
                        // state 1 has no case in Play, so afterwards only base.Play and
                        // player.CutsceneUpdate run.
                        state++;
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
