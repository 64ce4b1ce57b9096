/*
 * Runs the principal's office scene as a chain of states, driven by the shared timer and the
 * principal's dialogue: a dark hold, a fade in, the charge, a silent pause, the sentence, a fade
 * out and a forced move to the detention room. The charge is queued on the first frame but only
 * shown once state 2 sets him talking. Skipping jumps straight to the outcome of the last state.
 * Both exit paths therefore have to keep the map change, the detention flag and the cleared
 * MapName in step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
	internal class GettingDetention2 : Cutscene
	{
		private NPC hangerman;

		private NPC announcement;

		public GettingDetention2(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
			allowedToSkip = true;
		}

		/// <summary>
		/// Mirrors state 6, so a skipped scene leaves the player standing in detention with the
		/// same flag set and the principal's MapName cleared.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			player.playerState = Player.PlayerState.standing;
			hangerman.ClearDialogue();
			game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "Main Office", Portal.DoorType.none), Detention.fromOffice);
			game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
			game.CurrentChapter.CurrentMap.enteringMap = false;
			// Both the skip and state 6 set this flag, so the chapter sees the same outcome either
			// way.
			game.ChapterFive.ChapterBooleans["movedToDetention"] = true;
			hangerman.MapName = null;
			UnloadContent();
		}

		public override void Play()
		{
			base.Play();
			Chapter.effectsManager.Update();
			// Pins the camera's vertical centre at 470 on every frame, so camera updates only
			// change the horizontal view.
			game.Camera.LockCameraCenterY(470f);
			switch (state)
			{
			case 0:
				if (firstFrameOfTheState)
				{
					// The player is placed at x = 1243 while the screen is still covered by the
					// dark-grey fill that Draw uses in state 0.
					player.PositionX = 1243f;
					player.UpdatePosition();
					player.playerState = Player.PlayerState.relaxedStanding;
					LoadContent();
					hangerman = game.CurrentChapter.NPCs["Principal Hangerman"];
					announcement = game.ChapterFive.NPCs["Announcement"];
					// Any quest the announcement still holds, such as the one handed out after the
					// summons, is closed silently so it does not linger.
					if (announcement != null && announcement.Quest != null)
					{
						announcement.CompleteQuestSilently(announcement.Quest);
					}
					// Clearing first keeps lines from an earlier conversation out of this queue.
					hangerman.ClearDialogue();
					hangerman.Dialogue.Add("Hello, Mr. Whitelaw. It's a pleasure to see you again. I wish it was under better cirumstances.");
					hangerman.Dialogue.Add("Daryl, it appears that our last conversation did not leave a lasting impression on you. I've been informed of your constant rule-breaking. As per our agreement I can turn a blind eye to most things.");
					hangerman.Dialogue.Add("Unfortunately, something has come to my attention that I cannot ignore.");
					hangerman.Dialogue.Add("This footage here is from the day you arrived at our institution. Does it look familiar? It appears to be footage of you frolicking through The Far Side, which is strictly off-limits to students.");
					hangerman.Dialogue.Add("To make matters worse, it appears you removed various fauna from the premises and brought it into the school. No Daryl, this is unacceptable.");
					hangerman.Dialogue.Add("Do you have anything to say in your defense?");
				}
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				// The dark screen holds until the timer passes 120; state 1 then fades the office
				// in.
				if (timer > 120)
				{
					state++;
					timer = 0;
				}
				break;
			case 1:
				FadeIn(120f);
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				break;
			case 2:
				if (firstFrameOfTheState)
				{
					// The queued charge only appears now, and this state waits until every line is
					// dismissed and Talking goes false.
					hangerman.Talking = true;
				}
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				hangerman.UpdateInteraction();
				if (!hangerman.Talking)
				{
					state++;
					timer = 0;
				}
				break;
			case 3:
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				// After more than 180 timer ticks with no reply from the player, the scene moves
				// on to the sentence.
				if (timer > 180)
				{
					state++;
					timer = 0;
				}
				break;
			case 4:
				if (firstFrameOfTheState)
				{
					hangerman.ClearDialogue();
					// Switches the portrait to the smiling face for the closing lines.
					hangerman.CurrentDialogueFace = "Smiling";
					hangerman.Talking = true;
					hangerman.Dialogue.Add("Heh heh heh. I thought not.");
					hangerman.Dialogue.Add("在 本 周 {normal}的 {italics}剩 余 时 间 里 你 将 被 拘 留 。 立 即 生 效 ！ ");
				}
				hangerman.UpdateInteraction();
				if (!hangerman.Talking)
				{
					state++;
					timer = 0;
				}
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				break;
			case 5:
				// This fade to black leads into state 6, which swaps the map behind the dark fill.
				FadeOut(150f);
				break;
			case 6:
				player.playerState = Player.PlayerState.standing;
				// Same forced move as SkipCutscene: a portal built on the spot and named Main
				// Office, entered through Detention.fromOffice, with the leave timer pushed past
				// the maximum fade so that no extra transition plays.
				game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "Main Office", Portal.DoorType.none), Detention.fromOffice);
				game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
				game.CurrentChapter.CurrentMap.enteringMap = false;
				UnloadContent();
				game.ChapterFive.ChapterBooleans["movedToDetention"] = true;
				hangerman.MapName = null;
				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
			game.CurrentChapter.CurrentMap.Draw(s);
			game.CurrentChapter.DrawNPC(s);
			player.Draw(s);
			s.End();
			game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
			Chapter.effectsManager.DrawDialogue(s);
			// The null check covers frames drawn before the first Play frame has looked up the
			// principal.
			if (hangerman != null && hangerman.Talking)
			{
				hangerman.DrawDialogue(s, false);
			}
			if (state == 1)
			{
				DrawFade(s, 1f);
			}
			if (state == 5)
			{
				DrawFade(s, 0f);
			}
			// States 0 and 6 cover the whole map rectangle with dark grey: in state 0 it hides the
			// office before the fade in, and in state 6 it hides the map change.
			if (state == 6 || state == 0)
			{
				s.Draw(Game1.whiteFilter, game.CurrentChapter.CurrentMap.mapRec, new Color(25, 25, 25));
			}
			s.End();
		}
	}
}
