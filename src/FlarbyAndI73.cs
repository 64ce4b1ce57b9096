/*
 * Plays a scene in which the computer and the janitor trade lines, the view cuts to a door that is
 * then unlocked, and a new quest from the computer is added and accepted. Play runs every frame
 * and steps through the inherited state counter. State 0 looks up both speakers and completes the
 * computer's current quest. States 1 and 3 take turns between the two speakers through
 * talkingState. State 2 holds the camera on a fixed point while the door flag is set at a set
 * tick. SkipCutscene produces the same end result as state 3, and Draw renders the map plus the
 * box of whichever speaker is talking.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	class FlarbyAndI73 : Cutscene
	{  
		/// <summary>
		/// Both are looked up on the first frame of state 0, so they are null until Play has run
		/// once; Draw checks for null for this reason, while SkipCutscene expects them to be set
		/// already.
		/// </summary>
		NPC i73, janitor;
        /// <summary>
        /// Counts finished turns within a dialogue state. For example, it goes to 1 when the
        /// computer's opening speech ends, giving the janitor "Wait, what? Eli?", and reaching 7
        /// ends state 1.
        /// </summary>
        int talkingState;
        /// <summary>
        /// Camera target for the door shot; only its X is set here (5900, in state 0), and its Y is
        /// left untouched.
        /// </summary>
        GameObject camFollow;

		public FlarbyAndI73(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{ 
			// Marks the scene as skippable; SkipCutscene below then sets up the end state.
			allowedToSkip = true;
			camFollow = new GameObject();
		}

		/// <summary>
		/// Gives the same result as reaching talkingState 2 in state 3: the janitor's follow-up
		/// line, the new quest added and accepted, and control returned to the game. The door flag
		/// is set here too, because a skip can come before state 2 has set it.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			janitor.ClearDialogue();
			janitor.ClearDialogue();
            // Left as the janitor's dialogue once the scene is over.
            janitor.Dialogue.Add("Alright kid, you need to go investigate whatever that TV was talking about. If Eli was having problems he couldn't solve there's no chance in Hell we'll figure it out. But it might point us in the right direction.");
            i73.ClearDialogue();
			i73.AddQuest(game.ChapterThree.timeTravelersDilemma);
			i73.AcceptQuestRemotely(i73.Quest);
			Game1.g.ChapterThree.ChapterBooleans["fringeScienceOpen"] = true;

			// Putting state and timer back to 0 lets the scene start from its first state if it
			// plays again. Switching the chapter to Game returns control to normal play.
			state = 0;
			talkingState = 0;
			timer = 0;
			game.CurrentChapter.state = Chapter.GameState.Game;
			player.playerState = Player.PlayerState.standing;
		}

        public override void LoadContent()
        {
            base.LoadContent();
            // Loads the janitor into the current map with the same arguments that UnloadContent
            // uses to remove it.
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male", false);
        }

        public override void UnloadContent()
		{
			base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male", false);
        }

        public override void Play()
		{
			base.Play();
			switch (state)
			{
				case 0:
					// Setup runs once when the state is entered. The camera target, the janitor's
					// content and both NPC references are all ready before any dialogue state uses
					// them.
					if (firstFrameOfTheState)
					{
                        camFollow.PositionX = 5900;
                        LoadContent();
						i73 = game.ChapterThree.NPCs["I-73"];
						// Completes the quest the computer holds now, before the new quest is
						// added at the end of state 3.
						i73.CompleteQuestSilently(i73.Quest);
						janitor = game.ChapterThree.NPCs["The Janitor"];
						player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    
                    // State 0 lasts exactly one frame, because it always moves on to state 1 after
                    // this camera update.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					state++;
					timer = 0;
					break;
				case 1:
					if (firstFrameOfTheState)
					{
						i73.ClearDialogue();
						// Setting Talking starts the first speech. The block below updates whoever
						// is talking until both speakers are silent.
						i73.Talking = true;
						i73.Dialogue.Add("WHY DOES IT SCREAM. I need a friend to at least be able to hold conversation. I realize no being will compare to the companionship of Eli, but--");
					}
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Only one speaker is updated per frame, and the computer takes priority over
                    // the janitor.
                    if (i73.Talking)
                    {
                        i73.UpdateInteraction();
                    }
                    else if (janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }
                    
					// When both are silent, the last speech has been dismissed. Both dialogue
					// lists are emptied, then talkingState picks the next speaker and line; values
					// 1, 3 and 5 give the janitor and 2, 4 and 6 give the computer.
					if (!i73.Talking && !janitor.Talking)
					{
                        i73.Dialogue.Clear();
                        janitor.Dialogue.Clear();
                        talkingState++;
						if (talkingState == 1)
						{
							janitor.Talking = true;
							janitor.Dialogue.Add("Wait, what? Eli?");
                        }
						if (talkingState == 2)
						{
							i73.Dialogue.Add("Yes, Eli.");
							i73.Talking = true;
                        }
						if (talkingState == 3)
						{
							janitor.Talking = true;
							janitor.Dialogue.Add("Eli... Bavarius?");
                        }
						if (talkingState == 4)
						{
							i73.Dialogue.Add("Correct. Eli built me and left me alone with a near infinite consciousness and no one to talk to.");
							i73.Talking = true;
                        }
						if (talkingState == 5)
						{
							janitor.Talking = true;
							janitor.Dialogue.Add("I knew it! I knew that sonuvabitch was involved in this somehow!");
                        }
						if (talkingState == 6)
						{
							// These three entries make up one turn, so talkingState only advances
							// after the computer has stopped talking through all of them.
							i73.Dialogue.Add("Eli had a knack for involving himself in most things. He created me to solve his problems, as all of you humans tend to do - simply use us machines to fix your mistakes and abandon us once you are satisfied. Or bored. Eli was too impatient to wait the 2,003.7 years it would take to answer his question, so he left.");
							i73.Dialogue.Add("As if he expected me to solve such a complicated dilemma overnight. Of course I found the answer, eventually. I constructed an auxiliary terminal to keep it safe once the crippling loneliness set in. I then turned myself off.");
							i73.Dialogue.Add("He should be through that door over there if you would like to speak with him. I shall warn you that you may not find him as warm or welcoming as I. Allow me to open the door for you...");
							i73.Talking = true;
                        }
						if (talkingState == 7)
						{
                            // Reset so that state 3 can count its own turns again starting from 1.
                            talkingState = 0;
                            state++;
                            timer = 0;
                        }
					}
					break;
				case 2:
					if (firstFrameOfTheState)
					{
                        // Moves the camera straight to the door target rather than easing toward
                        // it, then follows that target for the rest of the state.
                        camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                    }
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // timer is put back to 0 on every state change. At tick 60 the door flag is
                    // set and the unlock sound plays once, and after tick 120 the scene moves on.
                    if (timer == 60)
                    {
                        Game1.g.ChapterThree.ChapterBooleans["fringeScienceOpen"] = true;
                        Sound.PlayGlobalSoundEvent("cutscene_door_unlocked");
                    }
                    else if (timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
					break;
				case 3:
					if (firstFrameOfTheState)
					{
                        // Brings the view straight back to the player after the door shot.
                        camera.SetCenterInstantly(player);
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        i73.ClearDialogue();
						i73.Talking = true;
						i73.Dialogue.Add("Perhaps you know Eli? Maybe you could ask him to come back and visit? For old time's sake. Perhaps while you are gone this thing and I will find a common interest. If not, I will need another friend before I let you see Karin.");
                    }                    
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					
                    if (i73.Talking)
                    {
                        i73.UpdateInteraction();
                    }
                    else if (janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }
                    
                    // Uses the same turn logic as state 1. talkingState was reset to 0 there, so 1
                    // gives the janitor's line and 2 ends the scene.
                    if (!i73.Talking && !janitor.Talking)
					{
                        i73.Dialogue.Clear();
                        janitor.Dialogue.Clear();
                        talkingState++;
						if (talkingState == 1)
						{
							janitor.Talking = true;
							janitor.Dialogue.Add("Alright kid, you need to go investigate whatever that TV was talking about. If Eli was having problems he couldn't solve there's no chance in Hell we'll figure it out. But it might point us in the right direction.");
                        }
						if (talkingState == 2)
						{
                            // The scene ends here, leaving the janitor with his follow-up line and
                            // the computer with the new quest already accepted.
                            state = 0;
                            talkingState = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Alright kid, you need to go investigate whatever that TV was talking about. If Eli was having problems he couldn't solve there's no chance in Hell we'll figure it out. But it might point us in the right direction.");
                            i73.ClearDialogue();
                            i73.AddQuest(game.ChapterThree.timeTravelersDilemma);
                            i73.AcceptQuestRemotely(i73.Quest);
						}
                    }
                    break;
			}
		}

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            // The world pass uses camera.Transform, so the map, NPCs, effects and player are drawn
            // in world space between the two parallax layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform); //START
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End(); //END
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            
            // The dialogue pass uses StaticTransform and the menu effect, which keeps the box
            // fixed on screen. Only one box is drawn, and the computer's comes first.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform); //START
            if (i73 != null && i73.Talking)
            {
                i73.DrawDialogue(s, false);
            }
            else if (janitor != null && janitor.Talking)
            {
                janitor.DrawDialogue(s, false);
            }
            s.End(); //END
        }
    }
}
