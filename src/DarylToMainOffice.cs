/*
 * Plays the loudspeaker summons as a single-state cutscene. On its first frame it loads content,
 * quietly completes the journal quest, queues the announcement line and sets the announcement
 * talking. Each frame then advances that dialogue, the camera and the player. When the
 * announcement stops talking, the scene clears the F-button markers, returns the chapter to normal
 * play and hands over the next quest. Draw renders the world through the camera transform and the
 * dialogue box through the static screen transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
	internal class DarylToMainOffice : Cutscene
	{
		/// <summary>
		/// Fetched on the first frame so that Play and Draw share one NPC; Draw checks it for null
		/// because it stays unset until then.
		/// </summary>
		private NPC announcement;

		public DarylToMainOffice(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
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
					announcement = game.ChapterFive.NPCs["Announcement"];
					game.ChapterFive.NPCs["Journal Enthusiast Quest Giver"].CompleteQuestSilently(game.ChapterFive.makingTheRounds);
					announcement.Dialogue.Add("注 意 ： 达 里 尔 · 怀 特 洛 ， 请 向 总 部 报 告 。 {italics}立 即 {normal}。 ");
					announcement.Talking = true;
				}
				announcement.UpdateInteraction();
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				if (!announcement.Talking)
				{
					Chapter.effectsManager.foregroundFButtonRecs.Clear();
					Chapter.effectsManager.fButtonRecs.Clear();
					state = 0;
					timer = 0;
					player.playerState = Player.PlayerState.standing;
					game.CurrentChapter.state = Chapter.GameState.Game;
					UnloadContent();
					// The quest is added and accepted only after play has resumed and content is
					// unloaded, so the player receives it on regaining control.
					announcement.AddQuest(game.ChapterFive.uhOh);
					announcement.AcceptQuestRemotely(game.ChapterFive.uhOh);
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
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);
				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				if (announcement != null && announcement.Talking)
				{
					announcement.DrawDialogue(s, false);
				}
				s.End();
				break;
			}
		}
	}
}
