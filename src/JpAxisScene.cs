/*
 * Runs the villain's appearance on the AxisOfLiterature2 map. He teleports in, trades lines in
 * turn with the princess, teleports out, and the janitor closes with a remark before play resumes.
 * In states 0 to 2 the camera follows a free-standing GameObject placed between the player and x =
 * 1638, not the player. Every frame ends with the map's JPFloat call, and Draw shows whichever of
 * the three speakers is talking.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
	internal class JpAxisScene : Cutscene
	{
		private NPC princess;

		private NPC jp;

		private NPC janitor;

		/// <summary>
		/// Counts finished exchanges in state 1. Each time both speakers fall silent it rises by
		/// one and picks the next speaker; reaching 4 ends the talk.
		/// </summary>
		private int talkingState;

		private AxisOfLiterature2 currentMap;

		/// <summary>
		/// Camera target kept apart from the player, so the view can sit between the player and the
		/// spot the villain appears at.
		/// </summary>
		private GameObject camFollow;

		public JpAxisScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
			allowedToSkip = true;
			camFollow = new GameObject();
			camFollow.YScroll = true;
		}

		/// <summary>
		/// Does not call base.SkipCutscene. Instead it undoes the scene itself: it clears all three
		/// dialogue queues, stops the theme, resets state and timer, returns to normal play and
		/// clears the map's jpTeleporting flag.
		/// </summary>
		public override void SkipCutscene()
		{
			princess.ClearDialogue();
			jp.ClearDialogue();
			janitor.ClearDialogue();
			Sound.StopTrack("jp_theme", false);
			state = 0;
			timer = 0;
			game.CurrentChapter.state = Chapter.GameState.Game;
			UnloadContent();
			player.playerState = Player.PlayerState.standing;
			princess.MapName = string.Empty;
			currentMap.jpTeleporting = false;
		}

		public override void Play()
		{
			base.Play();
			Chapter.effectsManager.Update();
			switch (state)
			{
			case 0:
				if (firstFrameOfTheState)
				{
					// The villain is the side-quest manager's randomNPC, renamed to JP for this
					// scene.
					jp = game.SideQuestManager.randomNPC;
					jp.displayName = "JP";
					jp.Name = "JP";
					jp.CurrentDialogueFace = "Normal";
					janitor = game.ChapterFive.NPCs["The Janitor"];
					princess = game.ChapterFive.NPCs["The Princess"];
					princess.CurrentDialogueFace = "Hair";
					LoadContent();
					talkingState = 0;
					// The scene calls this map's JP methods on every frame, including JPFloat
					// after the switch.
					currentMap = game.CurrentChapter.CurrentMap as AxisOfLiterature2;
					player.FacingRight = true;
					// Halfway between the player's centre and x = 1638. With the player centred at
					// 1000, integer division gives 1000 + 638 / 2 = 1319.
					camFollow.PositionX = player.VitalRec.Center.X + (1638 - player.VitalRec.Center.X) / 2;
					camFollow.PositionY = 638f;
					Sound.PlayGlobalSoundEvent("jp_teleport_in");
				}
				player.CutsceneUpdate();
				camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
				// Once JPEnter returns true, the theme starts and the dialogue state begins.
				if (currentMap.JPEnter())
				{
					Sound.PlayTrack("jp_theme", false, "_play");
					state++;
					timer = 0;
				}
				break;
			case 1:
				if (firstFrameOfTheState)
				{
					jp.ClearDialogue();
					jp.Dialogue.Add("Great work! You got to the Literature Axis after all. Go ahead, Daryl, the machine is all yours. Tear it up! It doesn't matter to me.");
					jp.Dialogue.Add("There's not a thing you can do to stop what's coming next!");
					jp.Talking = true;
				}
				player.CutsceneUpdate();
				camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
				// Only one speaker advances per frame, JP first; the break below waits until
				// neither of them is talking.
				if (jp.Talking)
				{
					jp.UpdateInteraction();
				}
				else if (princess.Talking)
				{
					princess.UpdateInteraction();
				}
				if (princess.Talking || jp.Talking)
				{
					break;
				}
				// Both queues are emptied before the next speaker is loaded. talkingState 1 is the
				// princess, 2 is JP, 3 is the princess again, and 4 moves the scene on.
				princess.ClearDialogue();
				jp.ClearDialogue();
				talkingState++;
				if (talkingState == 1)
				{
					princess.Talking = true;
					princess.Dialogue.Add("DARYYYLLL!");
					princess.Dialogue.Add("Look at my hair! It's what they wear on the sun! Isn't it great?!");
				}
				if (talkingState == 2)
				{
					jp.Dialogue.Add("I hope you got a good look at the outside world before coming here, because you're sure as hell never gonna see it again.");
					jp.Talking = true;
				}
				if (talkingState == 3)
				{
					princess.Talking = true;
					princess.Dialogue.Add("Bye bye, Daryl!");
				}
				if (talkingState == 4)
				{
					state++;
					timer = 0;
					jp.ClearDialogue();
					princess.ClearDialogue();
					player.playerState = Player.PlayerState.relaxedStanding;
				}
				break;
			case 2:
				if (firstFrameOfTheState)
				{
					Sound.PlayGlobalSoundEvent("jp_teleport_out");
				}
				camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
				// More than 30 timer ticks must pass after the teleport-out sound before JPExit
				// can end the state and stop the theme.
				if (timer > 30 && currentMap.JPExit())
				{
					Sound.StopTrack("jp_theme", false);
					state++;
					timer = 0;
				}
				break;
			case 3:
				if (firstFrameOfTheState)
				{
					janitor.ClearDialogue();
					janitor.Dialogue.Add("...");
					janitor.Dialogue.Add("Well, if you think about it, it's not all that much different from where you were trapped before. At least you got more room now.");
				}
				// The janitor starts talking at exactly tick 120. The else branch ends the scene
				// only on a later frame after he finishes, since the timer must then exceed 120.
				if (timer == 120)
				{
					janitor.Talking = true;
				}
				if (janitor.Talking)
				{
					janitor.UpdateInteraction();
				}
				else if (timer > 120)
				{
					state = 0;
					timer = 0;
					game.CurrentChapter.state = Chapter.GameState.Game;
					UnloadContent();
					player.playerState = Player.PlayerState.standing;
					princess.MapName = string.Empty;
				}
				// From here the camera follows the player again instead of camFollow.
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				break;
			}
			// Runs in every state, after the switch.
			currentMap.JPFloat();
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
			game.CurrentChapter.CurrentMap.Draw(s);
			game.CurrentChapter.DrawNPC(s);
			player.Draw(s);
			Chapter.effectsManager.DrawPoofs(s);
			s.End();
			game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
			// The null checks cover draws made before state 0's first frame has fetched the NPCs.
			if (janitor != null && janitor.Talking)
			{
				janitor.DrawDialogue(s, false);
			}
			if (princess != null && princess.Talking)
			{
				princess.DrawDialogue(s, false);
			}
			if (jp != null && jp.Talking)
			{
				jp.DrawDialogue(s, false);
			}
			s.End();
		}
	}
}
