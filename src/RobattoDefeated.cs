/*
 * Runs after the robot boss is beaten: ends the boss fight, records the defeat in chapter five,
 * unlocks a pickup, stops the music and fades out of white before returning control. State 0 holds
 * a white screen for more than 60 timer ticks, state 1 calls FadeIn(180) and draws the white fade,
 * and state 2 restores gameplay, awards an achievement and gives the janitor new lines.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CynoNix {
	class RobattoDefeated : Cutscene {

		public RobattoDefeated(Game1 g, Camera cam, Player player) : base(g, cam, player) { }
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
					LoadContent();
					// With CurrentBoss cleared, Draw's null check stops drawing the boss.
					game.CurrentChapter.CurrentBoss = null;
					game.CurrentChapter.BossFight = false;
					game.ChapterFive.ChapterBooleans["robattoDefeated"] = true;
				}
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				if(timer > 60) {
					state++;
					timer = 0;
					// The collectible keyed "1" becomes pickable; if it already overlaps the
					// player's VitalRec it is moved to x 1488, off the player.
					game.CurrentChapter.CurrentMap.Collectibles["1"].AbleToPickUp = true;
					if(player.VitalRec.Intersects(game.CurrentChapter.CurrentMap.Collectibles["1"].rec)) { game.CurrentChapter.CurrentMap.Collectibles["1"].RecX = 1488; }					Sound.StopTrack(game.CurrentChapter.CurrentMap.currentBackgroundMusic.ToString(), false);
					// Setting the music to none after stopping it keeps the map from treating the
					// old track as current.
					game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
				}
				break;
				case 1:
				FadeIn(180);
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();

				break;
				// Final state: returns to gameplay, awards the achievement and gives the janitor
				// one line plus a random-dialogue entry.
				case 2: state = 0; timer = 0; game.CurrentChapter.state = Chapter.GameState.Game; player.playerState = Player.PlayerState.standing; UnloadContent();
				game.CheckAchievementUnlock(AchievementManager.Achievement.He_Was_A_Robot);
				game.ChapterFive.NPCs["The Janitor"].ClearDialogue();
				game.ChapterFive.NPCs["The Janitor"].Dialogue.Add("He must have run through here. You ready to put and end to this, Daryl?");
				game.ChapterFive.NPCs["The Janitor"].randomDialogue.Add(new List<string>() { "I'm right behind you." });
				break;


			}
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
			// State 0 covers everything in white; state 1 draws the white fade over the scene;
			// later states show the scene alone.
			switch(state) {
				case 0:
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
				break;
				case 1:
				DrawFadeWhite(s, 1);

				break;
			}
			s.End();



		}
	}
}
