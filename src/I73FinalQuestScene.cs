/*
 * Plays the scene in which the screaming computer is calmed down. State 0 completes the computer's
 * current quest and shows one line with the screaming face until the player dismisses it. State 1
 * switches back to the normal face, adds the shutdown quest and sets the flag that records the
 * screaming has stopped. Once both speakers are silent, it plays the unlock sound, gives the
 * janitor his line and returns control. SkipCutscene gives the same end state, but it also accepts
 * the quest remotely.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	class I73FinalQuestScene : Cutscene
	{  
		/// <summary>
		/// Set on the first frame of state 0; Draw checks them for null because they are empty
		/// before that.
		/// </summary>
		NPC i73, janitor;
        /// <summary>
        /// Counts the frames in state 1 on which both speakers are silent. The first such frame,
        /// when the count reaches 1, ends the scene.
        /// </summary>
        int talkingState;

		public I73FinalQuestScene(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{ 
			// Marks the scene as skippable; SkipCutscene then sets up the end state.
			allowedToSkip = true;
		}

		/// <summary>
		/// Produces the scene's outcome without playing it: the janitor's line, the shutdown quest
		/// added and accepted, and the stopped-screaming flag set. It relies on state 0 having
		/// already looked up both NPCs.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			janitor.ClearDialogue();
			janitor.Dialogue.Add("Things got pretty dark back there.");
			i73.AddQuest(game.ChapterThree.shuttingDown);
			i73.AcceptQuestRemotely(i73.Quest);
			state = 0;
			timer = 0;
			game.CurrentChapter.state = Chapter.GameState.Game;
			player.playerState = Player.PlayerState.standing;
				
			Game1.g.ChapterThree.ChapterBooleans["i73StoppedScreaming"] = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Loads the janitor into the map with the same arguments that UnloadContent uses to
            // remove him.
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
					if (firstFrameOfTheState)
					{
                        LoadContent();
						i73 = game.ChapterThree.NPCs["I-73"];
						// Completes the computer's current quest before the shutdown quest is
						// added in state 1.
						i73.CompleteQuestSilently(i73.Quest);
						janitor = game.ChapterThree.NPCs["The Janitor"];
                        player.playerState = Player.PlayerState.relaxedStanding;
						
						i73.ClearDialogue();
						i73.Talking = true;
						i73.Dialogue.Add("AHHHHHHHHHHHHHHHHHIIIIIII I CAN'T TAKE IT ANYMORE!");
						// Only this line uses the screaming face; state 1 sets it back to Normal.
						i73.CurrentDialogueFace = "Screaming";
                    }
					// Updated every frame of state 0, and the state moves on once the player has
					// dismissed the line.
					i73.UpdateInteraction();
					
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					if (!i73.Talking)
					{
						state++;
						timer = 0;
                    }
                    break;
				case 1:
					if (firstFrameOfTheState)
					{
						i73.ClearDialogue();
						i73.Talking = true;
						// The quest, the flag and the normal face are all set together on entering
						// state 1.
						i73.AddQuest(game.ChapterThree.shuttingDown);
						Game1.g.ChapterThree.ChapterBooleans["i73StoppedScreaming"] = true;
						i73.CurrentDialogueFace = "Normal";
					}
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // The computer takes priority, and only one speaker is updated per frame.
                    if (i73.Talking)
                    {
                        i73.UpdateInteraction();
                    }
                    else if (janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }
					// On the first frame that both are silent, the unlock sound plays and the
					// janitor gets the line he keeps after the scene. talkingState then goes from
					// 0 to 1, which ends the scene on that same frame.
					if (!i73.Talking && !janitor.Talking)
					{
						Sound.PlayGlobalSoundEvent("cutscene_door_unlocked");
                        janitor.ClearDialogue();
						janitor.Dialogue.Add("Things got pretty dark back there.");
                        talkingState++;
						if (talkingState == 1)
						{
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                        }
                    }
					break;
			}
		}

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            // The world is drawn with camera.Transform, and the dialogue below uses
            // StaticTransform so the box stays fixed on screen.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform); //START
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End(); //END
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            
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
