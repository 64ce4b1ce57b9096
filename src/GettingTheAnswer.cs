/*
 * Plays a single conversation with the small robot, after which the answer is marked as available
 * and the robot is given idle lines. There is only one state. On the first frame it fills the
 * dialogue and starts the talk. Each frame after that advances the talk and keeps the camera on
 * the player. When the talk ends, it sets the flag, returns control to the game and unloads
 * content. Draw shows the map and the robot's dialogue box.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	class GettingTheAnswer : Cutscene
	{  
        /// <summary>
        /// Looked up from the side quest manager's NPC table on the first frame. It is null before
        /// that, which is why Draw checks it.
        /// </summary>
        NPC i73Jr;

		public GettingTheAnswer(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{ 
		}

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Play()
		{
			base.Play();
            switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
                        // This only runs the base loading, since the override adds nothing of its
                        // own.
                        LoadContent();
						i73Jr = game.SideQuestManager.nPCs["I-73 JR"];
                        player.playerState = Player.PlayerState.relaxedStanding;
                        i73Jr.ClearDialogue();
                        i73Jr.Dialogue.Add("BEEP BLOOP");
                        i73Jr.Dialogue.Add("HELLO HUMAN! I'M SO HAPPY TO SEE YOU! :D");
                        i73Jr.Dialogue.Add("YOU MUST BE HERE FOR \"THE ANSWER\". BOY, THAT WAS A DOOZY TO SOLVE I BET! :D");
                        i73Jr.Dialogue.Add("I KEPT IT SAFE THOUGH! I CAN ONLY HOPE I DID A GOOD JOB. I TRY MY BEST AND THAT'S THE BEST I CAN DO, I ALWAYS SAY. :DDD");
                        i73Jr.Dialogue.Add("AFTER YOU READ IT DO YOU WANT TO PLAY SOME GAMES? I'VE BEEN PRACTICING FIVE-DIMENSIONAL CHECKERS AND I'M SURE YOU WOULD LOOOOOVE IT!");
                        i73Jr.Dialogue.Add(":D :D :D");
                    }
					// Talking is switched on only on the first frame. After that, the check below
					// keeps the dialogue going until the player has read all six lines.
					if (firstFrameOfTheState)
						i73Jr.Talking = true;
					if (i73Jr.Talking)
					{
						i73Jr.UpdateInteraction();
					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					
					// Runs on the frame the talk ends. It sets the flag, and the two new lines
					// become what the robot says afterwards.
					if (!i73Jr.Talking)
					{
                        game.ChapterThree.ChapterBooleans["answerAvailable"] = true;
						i73Jr.ClearDialogue();
						i73Jr.Dialogue.Add("I LOVE TO BEEP AND BLOOP HA HA :D");
						i73Jr.Dialogue.Add("BEEP BLOOP NEW WORLD ORDER BLOOP BLOOP");
						// State and timer go back to 0 so the scene can play again from the start.
						state = 0;
						timer = 0;
						game.CurrentChapter.state = Chapter.GameState.Game;
						player.playerState = Player.PlayerState.standing;
                        UnloadContent();
                    }
					break;
			}
		}

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                // Cases 0 and 1 draw the same way; Play only ever uses state 0.
                case 0:
                case 1:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform); //START
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End(); //END
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform); //START
                    if (i73Jr != null && i73Jr.Talking)
                    {
                        i73Jr.DrawDialogue(s, false);
                    }
                    s.End(); //END
                    break;
            }
        }
    }
}
