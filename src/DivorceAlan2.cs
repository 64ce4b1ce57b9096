/*
 * Plays a second conversation with the NPC stored as "Alan". When it ends, the player is given the
 * storage locker combination from the North Hall map. The first frame of state 0 loads content and
 * sets up the dialogue, and each later frame advances it while Alan is talking. The end of the
 * talk returns control and leaves him one follow-up line. Draw shows the world, the poofs and the
 * dialogue box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class DivorceAlan2 : Cutscene
	{
		NPC alan;
		public DivorceAlan2(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play ()
		{
			base.Play ();
			Chapter.effectsManager.Update();
			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						LoadContent();
						alan = game.SideQuestManager.nPCs["Alan"];

						// Replaces his earlier lines with this scene's three.
						alan.ClearDialogue();
						alan.Dialogue.Add("Oh, so the tables have turned, huh? I see you were sent to kill me. Paul always uses a marker; I'd see that coming from a mile away.");
						alan.Dialogue.Add("It's time for us to get biological, Dylan. Go get some vials of a super disease. Dealer's choice. Then we can finally put Paul out of our misery.");
						alan.Dialogue.Add("我 也 有 一 个 飞 镖 枪 在 一 个 储 物 柜 里 。 这 是 组 合 ； 这 是 在 {map}南 厅 {normal}。 一 旦 你 完 成 了 所 有 的 工 作 ， 赶 快 开 车 ， 将 毒 药 投 入 保 罗 的 肉 肉 的 脖 子 里 。 ");

						alan.Talking = true;
						player.playerState = Player.PlayerState.relaxedStanding;
					}
					// Advanced before the end check so the wrap-up runs on the frame the
					// conversation closes.
					if (alan.Talking)
					{
					alan.UpdateInteraction();
					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					// Besides returning control, the wrap-up looks up the "North Hall" map, casts
					// it to NorthHall and calls PickUpCollectible(false) on its
					// storageLockerCombo. That map must therefore be registered under that key as
					// a NorthHall.
					if (!alan.Talking)
					{
						state = 0;
						timer = 0;
						player.playerState = Player.PlayerState.standing;

						game.CurrentChapter.state = Chapter.GameState.Game;
						game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;

						alan.ClearDialogue();
						alan.Dialogue.Add("Super disease is our only option now, Drew.");

						(Game1.mapManager.maps["North Hall"] as NorthHall).storageLockerCombo.PickUpCollectible(false);
					}

				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			switch(state)
			{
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
				// The null check covers a Draw that runs before Play's first frame has set alan.
				if (alan != null && alan.Talking)
					{
						alan.DrawDialogue(s, false);
					}
				
				s.End();
				break;
			}
		}
	}
}
