/*
 * Turns the side-quest manager's randomNPC into "Paul" for one conversation and gives the player a
 * marker when it ends. The first frame of state 0 renames the NPC, fills its dialogue and starts
 * it talking. Each frame then advances the talk until Talking goes false. The wrap-up returns
 * control, sets an accepted-quest line on the NPC stored under "Paul" and grants the item with a
 * popup and a sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class DivorcePaul1 : Cutscene
	{
		NPC paul;
		public DivorcePaul1(Game1 g, Camera cam, Player p) : base(g, cam, p)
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
						paul = game.SideQuestManager.randomNPC;
						// Both Name and displayName are overwritten, so the shared randomNPC keeps
						// these names after the scene.
						paul.Name = "Paul";
						paul.displayName = "Paul";

						paul.ClearDialogue();
						paul.Dialogue.Add("He called me fat, didn't he? I bet he wants you to kill me, too.");
						paul.Dialogue.Add("他 怎 么 能 想 到 这 么 浅 显 的 事 情 。 告 诉 你 ， 我 会 为 你 提 供 他 付 给 你 的 东 西 的 {italics}双 倍 {normal}。 一 本 教 科 书 怎 么 样 ？ ");
						paul.Dialogue.Add("Take this marker and stab him right in his goofy donkey face. Make sure you dump the body afterward.");
						paul.Talking = true;
						player.playerState = Player.PlayerState.relaxedStanding;
					}
					// Updated before the end check so the wrap-up happens on the frame the talk
					// closes.
					if (paul.Talking)
					{
					paul.UpdateInteraction();
					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					if (!paul.Talking)
					{
						state = 0;
						timer = 0;
						player.playerState = Player.PlayerState.standing;

						game.CurrentChapter.state = Chapter.GameState.Game;
						game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
						paul.ClearDialogue();

						// This line goes to the NPC looked up under "Paul" in nPCs, which is
						// reached separately from the randomNPC reference cleared just above.
						game.SideQuestManager.nPCs["Paul"].ChangeQuestDialogueForAcceptedQuest("Is Alan dead and buried yet?");

						// Adds the item to equipment, then shows a found-item notice with the
						// "Dried Out Marker" texture and plays a pickup sound.
						Game1.g.Player.AddEquipment(new Marker(), true, true, 1, -1);
						Chapter.effectsManager.AddFoundItem("Dried Out Marker", Game1.equipmentTextures["Dried Out Marker"], "", 180);
						Sound.PlayGlobalSoundEvent("object_pickup_misc");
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
				// The null check covers a Draw before Play has assigned paul.
				if (paul != null && paul.Talking)
					{
						paul.DrawDialogue(s, false);
					}
				
				s.End();
				break;
			}
		}
	}
}
