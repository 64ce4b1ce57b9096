/*
 * Plays after Daryl knocks the Janitor out in the boxing ring. The beaten Janitor stays stunned
 * while he admits defeat, then the fight is over: the boss is cleared, Daryl takes the Book Spray
 * the match was fought for and chapter two begins in the Janitor's Closet.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class JanitorCutscene : Cutscene
    {
        /// <summary>
        /// This NPC exists only to speak. It is made at (-1000, -1000) with no size, so it never
        /// shows in the room; only its dialogue box is drawn.
        /// </summary>
        NPC janitorNPC;

        public JanitorCutscene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            // A skip goes straight to EndFight, which gives the same outcome as watching: the boss
            // is cleared, the Book Spray is given and chapter two is loaded.
            base.SkipCutscene();
            EndFight();
        }

        void EndFight()
        {
            // State and timer go back to zero so this Cutscene object starts fresh if it is played
            // again.
            state = 0;
            timer = 0;
            // Clearing CurrentBoss also stops this scene: Play and Draw both return early once the
            // boss is null.
            game.CurrentChapter.BossFight = false;
            game.CurrentChapter.CurrentBoss = null;
            player.AddStoryItem("Book Spray", "a can of Book Spray", 1);
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;

            // His defeat ends chapter one: chapter two starts in his closet, as the later chapters do.
            game.ChapterTwo.CurrentMap = game.CurrentChapter.CurrentMap;
            game.chapterState = Game1.ChapterState.chapterTwo;
            game.CurrentChapter = game.ChapterTwo;
            // This runs on the same map object the fight used. It sends the player from the Boxing
            // Ring's toPrincess door to the closet's ToArtHall door, the one at x 150.
            game.CurrentChapter.CurrentMap.ForceToNewMap(BoxingRing.toPrincess, JanitorCloset.ToArtHall);
        }

        public override void Play()
        {
            base.Play();
            // A skip ends the fight inside base.Play, which clears the boss.
            JanitorBoss janitor = game.CurrentChapter.CurrentBoss as JanitorBoss;
            if (janitor == null)
                return;
            // On every frame of the scene, the beaten boss is held stunned and the camera keeps
            // following the player.
            janitor.CutsceneStunned();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        player.playerState = Player.PlayerState.relaxedStanding;
                        janitorNPC = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "", "The Janitor", false);
                        janitorNPC.Dialogue.Add("Ughhh... alright, alright. Ya got me, kid.");
                        janitorNPC.Dialogue.Add("Ain't nobody laid me out like that since my Golden Gloves days. Maybe you're the real deal after all.");
                        janitorNPC.Dialogue.Add("Fine. The Book Spray's yours. A deal's a deal.");
                    }
                    // The player relaxes at once, and the Janitor's three lines open after 60
                    // ticks.
                    if (timer == 60)
                    {
                        janitorNPC.Talking = true;
                    }
                    if (janitorNPC.Talking)
                    {
                        janitorNPC.UpdateInteraction();
                    }
                    // The state needs a timer past 60, so the NPC's not-talking phase in the first
                    // 60 ticks cannot end it early. It moves on once the player has read through
                    // all three lines.
                    if (timer > 60 && !janitorNPC.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 1:
                    // FadeOut moves the scene on to state 2 when it finishes, since this case has
                    // no step of its own.
                    FadeOut(60f);
                    break;

                case 2:
                    EndFight();
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Once EndFight has cleared the boss, this scene draws nothing more.
            if (game.CurrentChapter.CurrentBoss == null)
                return;
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            // The world pass uses camera.Transform. Dialogue and the fade are drawn afterwards in
            // a screen-space pass with StaticTransform.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            game.CurrentChapter.CurrentBoss.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (janitorNPC != null && janitorNPC.Talking)
                janitorNPC.DrawDialogue(s, false);
            // From state 1 on, the fade covers the scene, so the screen stays dark until EndFight.
            if (state >= 1)
                DrawFade(s, 0f);
            s.End();
        }
    }
}
