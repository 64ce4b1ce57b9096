/*
 * Plays the second ending video, writes the opening story text for the next chapter, and then
 * moves the whole game into chapter five. On its first frame, Play's state 0 clears pending
 * notifications, appends the text, silences sound, creates the video player and starts it. Draw
 * moves to state 1 once the video reports it has finished and the timer has passed 600. In one
 * tick, state 1 releases the video and unloads the current map, then switches the current chapter
 * and records CH5Opening2 as the next cutscene. It then places the player by the SouthHall map's
 * lobby portal and loads that map. SkipCutscene performs the same switch directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
	class CH4EndPart3 : Cutscene
	{
		VideoPlayer_Daryl videoPlayer;
		public CH4EndPart3(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{
			allowedToSkip = true;
		}

		/// <summary>
		/// Same chapter switch as state 1 of Play, with the video stopped first. The one difference
		/// in order is that AddNPCs runs here before the new chapter's state is set, not after.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			if (videoPlayer != null)
			{
				videoPlayer.Stop();
			}
			timer = 0;
			UnloadContent();

			// Has to come before CurrentChapter is reassigned. After that assignment the same
			// expression reaches chapter five's map instead of the one being left.
			game.CurrentChapter.CurrentMap.UnloadContent();
			game.chapterState = Game1.ChapterState.chapterFive;
			game.CurrentChapter = game.ChapterFive;
			game.CurrentChapter.AddNPCs();
			game.CurrentChapter.state = Chapter.GameState.Cutscene;
			game.CurrentChapter.currentScene = null;
			game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.CH5Opening2;
			player.playerState = Player.PlayerState.standing;
			// The portal sets where the player enters. The map object itself is fetched from the
			// map manager by its name.
			game.CurrentChapter.StartingPortal = SouthHall.ToMainLobby;
			game.CurrentChapter.CurrentMap = Game1.mapManager.maps[SouthHall.mapName];
			
			// Read only after CurrentMap has been set, so the player takes the vertical scroll
			// setting of the new map.
			Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
			Chapter.lastMap = MainLobby.mapName;
			Sound.StopAllAmbience();
			Sound.StopAllMusic();
			Sound.StopAllSoundEffects();
			// Loading follows all the assignments above, so it acts on the SouthHall map, and the
			// song check then runs against that loaded map.
			game.CurrentChapter.CurrentMap.LoadContent();

			game.CurrentChapter.CurrentMap.CheckSongChangeOnEnter();
			timer = 0;
			player.ResetStatus();
			// Empties both lists of F-button rectangles held by the chapter's effects manager, so
			// none from the old map carry over.
			Chapter.effectsManager.fButtonRecs.Clear();
			Chapter.effectsManager.foregroundFButtonRecs.Clear();

		}

		public override void LoadContent()
		{
			base.LoadContent();
			videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\Ch4EndTwo");
		}

		/// <summary>
		/// Expects LoadContent to have created the video player before this runs.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();
			videoPlayer.Dispose();
		}

		public override void Play()
		{
			base.Play();
			// The camera follows the player on every tick, including the tick that switches
			// chapters.
			camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						// Empties the queue so that no pending notification remains once the video
						// starts and the chapter changes.
						Chapter.effectsManager.EmptyNotificationQueue();

						// The text goes into chapter five's synopsis, not chapter four's. The
						// first-frame guard keeps the += from running on every tick.
						game.ChapterFive.Synopsis += "Things were going well for the diabolical man in the unknown depths " +
							"of the quite evil and unknown place. According to his trusty subordinate " +
							"JP, the staff of the evil compound had finally got their acts together, " +
							"and a certain hotshot with orange pants that looked like you and was you was" +
							" no longer causing anymore trouble within the classrooms. After many restless " +
							"nights and immeasurable anxiety, it looked as though things were finally going " +
							"the diabolical man's way and he would be able to take over the world after all." +
							"\n\nHowever, like most people struggling through their teenage years, things were not " +
							"going so well for you. The Water Falls dance was coming up in a week and you still had" +
							" not found a date. Your crush, Melissa D'Angelo, had decided to accept the invite of that " +
							"total jock mongoloid Brad Matthews after all, depite your noteworthy attempt to win " +
							"her heart by riding your bike to her house past curfew and playing her favorite song outside" +
							" her window on sitar. " +
							"\n\nHer rejection weighed heavy on your shoulders, and even the company of your " +
							"best friends Max, Ben, and Freddy Fingers could not ease your burden. Over a few rounds of Cheetah" +
							" Pro-Racers Mach 5, the three told you you were crazy to be so upset over Melissa, who was" +
							" way out of your league, and that dances were mostly stupid anyway. That was easy of them to say," +
							" you thought, as Max and Freddy Fingers were lovers, and Ben was a vigilante plant-human hybrid from" +
							" planet Xy and only needed sun, water, and justice to live. They just didn't understand. " +
							"\n\nThe only thing you could find that felt remotely like comfort was the pool of self pity you wallowed in " +
							"on your walk home from Freddy Finger's stepdad's apartment. To make the most of it, you took what you thought " +
							"was the long way home, but you were too engrossed in your own misery to realize you had wandered deep into " +
							"Saw Blade Woods instead. You were already thoroughly lost by the time a distant howl snapped you out of your" +
							" sorrow, and a wave of fear chilled you to the bone as your mistake became clear. " +
							"\n\nBehind you, a twig snapped. You leapt into the air to face the noise, but instead of Hacksaw McGraw," +
							" the demon salesman of Saw Blade Woods who tends to murder people like you, you encountered Courtney Woobly," +
							" your neighbor and childhood friend with a great personality. You expressed your relief at running into her instead " +
							"of The Armless Strangler - the other murderer who frequented these woods - and asked her what she was doing out in the" +
							" woods at that irresponsible time of night. " +
							"\n\n\"I ought to ask you the same question!\" she laughed. You turned red as you explained how you had become" +
							" lost on your way home. Courtney shook her head in faux disappointment, the dim light shimmering in the braces of her smile." +
							" At last she offered to walk you home, if you would do her a favor and take her to the dance. \n\nThe offer paralyzed you with" +
							" fear, and your mixed feelings wrestled with one another in the pit of your stomach. " +
							"\n\n\"Oh come on,\" she sniggered, \"It's just a dumb dance. I heard Melissa is going with Brad. Just go with me! We'll have" +
							" fun and she'll see what a cool date she missed out on.\"" +
							"\n\nAt once you realized what a fool you had been and accepted her offer. She grabbed your hand, and the two of you stared longingly into each" +
							" others eyes as the mounting tension began to draw your faces together, when a full moon suddenly peaked out from behind the clouds." +
							" \n\n\"A full moon! Dang it!\" Courtney shrieked as she pushed you away. Her body began to pulsate and make gross crunchy wet celery sounds as it" +
							" slowly took the shape of none other than The Killer Cowboy - the rootinest, tootinest, most manly muderous werecowboy this side of Saw Blade Woods." +
							"\n\n\"Giddyup, pard'ner!\" was the last thing you heard as you quickly slipped into defensive unconsciousness. " +
							"\n\nBefore you knew it, two weeks had passed, and you still had not found a way to get to the remaining machine." +
							" Morale was low between you and the Janitor, and it was seeming more and more likely that the evil school administration" +
							" was going to finally take over the world, and there was nothing you could do about it. " +
							"\n\nYou decided that keeping a journal was a pain in the ass, and decided to toss your pen into a nearby trashcan.";

						Sound.StopAllAmbience();
						Sound.StopAllSoundEffects();
						LoadContent();
						// Unlike the first ending video, playback starts on the first frame with
						// no lead-in. State and timer are passed by reference, so the video player
						// can change both.
						videoPlayer.StartVideo(ref state, ref timer, true);
					}
					break;
				case 1:
					// Reached only after Draw has moved state to 1, and it does the whole chapter
					// switch in a single tick.
					timer = 0;
					UnloadContent();

					game.CurrentChapter.CurrentMap.UnloadContent();
					game.chapterState = Game1.ChapterState.chapterFive;
					// From here on, every game.CurrentChapter access reaches chapter five.
					game.CurrentChapter = game.ChapterFive;

					game.CurrentChapter.state = Chapter.GameState.Cutscene;
					// Clears the active scene while the chapter stays in the Cutscene state, and
					// chapterFiveScenes names CH5Opening2 as the scene to follow.
					game.CurrentChapter.currentScene = null;
					game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.CH5Opening2;
					game.CurrentChapter.AddNPCs();
					player.playerState = Player.PlayerState.standing;
					game.CurrentChapter.StartingPortal = SouthHall.ToMainLobby;
					game.CurrentChapter.CurrentMap = Game1.mapManager.maps[SouthHall.mapName];

					Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
					Chapter.lastMap = MainLobby.mapName;
					Sound.StopAllAmbience();
					Sound.StopAllMusic();
					Sound.StopAllSoundEffects();
					game.CurrentChapter.CurrentMap.LoadContent();

					game.CurrentChapter.CurrentMap.CheckSongChangeOnEnter();
					timer = 0;
					player.ResetStatus();
					Chapter.effectsManager.fButtonRecs.Clear();
					Chapter.effectsManager.foregroundFButtonRecs.Clear();
					break;

			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			switch (state)
			{

				case 0:
					// Draw, not Play, advances state here, and only after the video has finished
					// and the timer is above 600.
					if (videoPlayer != null)
					{
						//Note: Return is set to true when the video is finished.
						if (videoPlayer.DrawVideo(s, camera) && timer > 600)
						{
							state++;
							timer = 0;
						}
					}
					break;
				// A plain black cover for state 2.
				case 2:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, (int)Game1.virtualResolution.Y), Color.Black);
					s.End();
					break;
			}
		}
	}
}
