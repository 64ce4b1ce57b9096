/*
 * Stages the robot boss's entrance: the boss falls in, a speaker set up at runtime shouts one line
 * while the camera shakes and boss music starts, then the boss health bar fills before the fight
 * is handed to the player. Play steps through states 0 to 3, while Draw renders the map, boss and
 * player, the dialogue box, and the boss HUD from state 3. A camera target created in state 0
 * drifts right each frame toward 500 ahead of the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
namespace CynoNix {
	class RobattoSpawned : Cutscene {

		RobattoBoss boss;
		/// <summary>
		/// SideQuestManager's randomNPC, renamed so the dialogue box shows the boss's names and
		/// face; it is not the boss object itself.
		/// </summary>
		NPC robatto;
		GameObject camfollow;
		int introState;
		int introTimer;
		float nameAlpha = 1;
		public RobattoSpawned(Game1 g, Camera cam, Player player) : base(g, cam, player) { }
		public override void LoadContent() {
			base.LoadContent();
		}
		public override void UnloadContent() {
			base.UnloadContent();
		}
		public override void Play() {
			base.Play();
			Chapter.effectsManager.Update();
			switch(state) {
				case 0:
				if(firstFrameOfTheState) {
					// The as-cast relies on CurrentBoss being a RobattoBoss, since the boss is
					// used right after.
					boss = game.CurrentChapter.CurrentBoss as RobattoBoss;
					robatto = game.SideQuestManager.randomNPC;
					robatto.displayName = "Robatto-Tron";
					robatto.Name = "Mr. Robatto";
					robatto.CurrentDialogueFace = "Microwave";

					boss.FacePlayer();
					LoadContent();
					// Set after FacePlayer so the player faces opposite to the boss and the two
					// look at each other.
					player.FacingRight = !boss.facingRight;
					camfollow = new GameObject();
					camfollow.PositionX = player.VitalRec.Center.X;
					camfollow.PositionY = player.VitalRec.Center.Y;
					camfollow.YScroll = true;
					boss.bossHudEnabled = true;
					// Each projectile's sound object is cleared before the list is emptied so no
					// leftover shot or its sound carries into the cutscene.
					foreach(Projectile p in game.CurrentChapter.CurrentMap.Projectiles) {
						p.ClearSoundObject();
					}
					game.CurrentChapter.CurrentMap.Projectiles.Clear();
					Sound.PlaySoundEventForPlayer("robatto_appear");
				}
				camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				// Only the boss is updated while it is in its cutsceneFall movestate; once it
				// leaves that state the shout begins.
				if(boss.movementState != RobattoBoss.Movestate.cutsceneFall) { state++; timer = 0; } else { boss.Update(game.CurrentChapter.CurrentMap.MapWidth); }
				break;
				case 1:
				if(firstFrameOfTheState) {
					robatto.ClearDialogue();
					robatto.Dialogue.Add("{bold}特 别 是 在 没 有 大 厅 通 行 证 的 情 况 下 ， 不 ！ ！ ");
					robatto.Talking = true;
					game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.robattofight;
					game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
				}
				game.Camera.ShakeCamera(2, 5);
				robatto.UpdateInteraction();
				// The line ends when the speaker stops talking or after more than 240 ticks,
				// whichever comes first, with the camera shaking every frame until then.
				if(!robatto.Talking || timer > 240) {
					robatto.ClearDialogue();
					state++;
					timer = 0;
				}
				camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				break;
				case 2:
				introTimer++;
				camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);


				// State 2 passes straight to state 3 after a single frame.
				state++;
				timer = 0;

				break;
				case 3:
				if(firstFrameOfTheState) {
					Sound.PlayGlobalSoundEvent("robatto_health_bar_fill");
				}
				// HealthBarGrow is called every frame of this state; after more than 250 ticks the
				// game state returns to Game and the boss becomes hurtable.
				game.CurrentChapter.CurrentBoss.HealthBarGrow();
				camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				if(timer > 250) {
					game.CurrentChapter.state = Chapter.GameState.Game;
					player.playerState = Player.PlayerState.standing; UnloadContent();
					boss.CanBeHurt = true;
				}


				break;

			}
			// Runs every frame after the switch: the target moves right by 10 while it is left of
			// the player's x plus 500. Example: target and player both at 1000, so after 50 frames
			// it reaches 1500 and stops.
			if(camfollow.PositionX < player.PositionX + 500) { camfollow.PositionX += 10; }

		}
		public override void Draw(SpriteBatch s) {
			base.Draw(s);
			game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
			game.CurrentChapter.CurrentMap.Draw(s);
			game.CurrentChapter.DrawNPC(s);
			Chapter.effectsManager.DrawPoofs(s);
			if(game.CurrentChapter.CurrentBoss != null) { game.CurrentChapter.CurrentBoss.Draw(s); }
			player.Draw(s);


			s.End();
			game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

			s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
			if(robatto != null && robatto.Talking) {
				robatto.DrawDialogue(s, false);
			}
			// The HUD is drawn only from state 3 while BossFight is set, so it appears with the
			// health bar fill.
			if(state >= 3 && game.CurrentChapter.BossFight) {
				game.CurrentChapter.CurrentBoss.DrawHud(s);
			}
			s.End();
		}
	}
}
