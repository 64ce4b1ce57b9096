/*
 * Runs a boss arena that starts 2000 pixels wide, walled at both ends, with one hostile
 * LordXylophone on the floor. Update watches the boss's health. On the first frame it reaches
 * zero, the player gets a reward key, the music stops and the defeat is recorded in
 * game.betaBossManager. From then on RevealSimulationRoom runs every frame: it fades out the level
 * art, then widens the map to 4096 and enables the toAxis portal. UpdateRewardBoxes and Draw share
 * the betaBossBooleans entries built from bossName: spending a key at a lock sets an entry, which
 * raises that chest's tube and lets Draw mark the chest openable.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
	class AxisOfMusicalRealityBeta : MapClass
	{
		/// <summary>
		/// Exit portal at x 3367, past the starting 2000-pixel width, so it is reachable only after
		/// the reveal widens the map. Its IsUseable state also tells RevealSimulationRoom whether
		/// the one-time widening has already run.
		/// </summary>
		public static Portal toAxis;

		/// <summary>
		/// Built at x 909 with DoorType.none and never made usable in this class.
		/// </summary>
		public static Portal enterFromAxis;

        Texture2D normalBackground, tube, simulationRoom, weaponIcon, hatIcon, outfitIcon, accessoryIcon, bookshelf, balconyGap;

        /// <summary>
        /// Created by RespawnGroundEnemies; Update treats its health reaching zero as the defeat.
        /// </summary>
        LordXylophone betaLord;

		Dictionary<string, Texture2D> portal;

		Texture2D foreground;

		Texture2D sky;
		Texture2D fog;
		Texture2D lantern;

        /// <summary>
        /// Set on the defeat frame so the key, sounds and defeat count happen once; cleared only by
        /// ResetMapAssetsOnEnter.
        /// </summary>
        bool destroyedGlockenspiel = false;
        /// <summary>
        /// Becomes true once the fade has finished; Draw requires it before showing key prompts or
        /// letting any chest open.
        /// </summary>
        bool backgroundRevealed = false;

		/// <summary>
		/// Opacity of the normal level art, lowered from 1 to 0 in steps of 0.01.
		/// </summary>
		float backgroundAlpha = 1;

        /// <summary>
        /// Prefix for every betaBossManager key and for the key item name, e.g. bossName + "Weapon"
        /// gives "GlockenspielWeapon".
        /// </summary>
        string bossName = "Glockenspiel";

        TreasureChest weaponChest, hatChest, outfitChest, accessoryChest;

        Rectangle weaponLockRec, hatLockRec, outfitLockRec, accessoryLockRec;

        /// <summary>
        /// The side walls are kept as fields so they can be re-added on entry and dropped together
        /// with everything after platforms[0] when the map widens.
        /// </summary>
        Platform wall1, wall2;

        /// <summary>
        /// Velocities and vertical offsets of the two bobbing lanterns, advanced in
        /// UpdateMapAnimations.
        /// </summary>
        float v1, v2, y1, y2;
        bool up1, up2;

        /// <summary>
        /// Frame counter and its delay for the gate animation drawn at 3195, 192.
        /// </summary>
        int portalFrame, portalDelay;

        /// <summary>
        /// Sound source at the gate's drawing position; Update plays the portal start event on it.
        /// </summary>
        SoundEmitter betaGate;

		public AxisOfMusicalRealityBeta(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
		{
			mapHeight = 720;

			mapWidth = 2000;

			mapName = "Ytivitaerc fo Sxia";
			displayName = "axIs of crEatIViTy beTa";

			mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

			enemyAmount = 1;

			yScroll = false;

			AddPlatforms();
			AddBounds();
			AddNPCs();

            // SetPortals places both portals on platforms[0], so it must run after AddPlatforms.
            SetPortals();

            // Chests are 281 pixels apart from x 1530, so the outfit and accessory chests (2092,
            // 2373) lie past wall2 at x 2000 until the reveal.
            weaponChest = new TreasureChest(1530, 620, player, 0, new GlockenspielMallets(), this, false);
            hatChest = new TreasureChest(1811, 620, player, 0, new GlockenspielCap(), this, false);
            outfitChest = new TreasureChest(2092, 620, player, 0, new GlockenspielVest(), this, false);
            accessoryChest = new TreasureChest(2373, 620, player, 0, new GlockenspielTuningFork(), this, false);

            // Every chest begins locked; Draw sets canOpen once its reward entry is true, and
            // keeps all of them closed until the reveal.
            weaponChest.canOpen = false;
            outfitChest.canOpen = false;
            hatChest.canOpen = false;
            accessoryChest.canOpen = false;

            // Only the values are used; RevealSimulationRoom and Update walk them by position with
            // ElementAt.
            treasureChests.Add("1", weaponChest);
            treasureChests.Add("2", outfitChest);
            treasureChests.Add("3", hatChest);
            treasureChests.Add("4", accessoryChest);

            // Each lock sits 75 pixels into its chest at y 443, so its centre is at RecX + 112,
            // 479. For the weapon chest that is 1642, 479.
            weaponLockRec = new Rectangle(weaponChest.RecX + 75, 443, 74, 72);
            outfitLockRec = new Rectangle(outfitChest.RecX + 75, 443, 74, 72);
            hatLockRec = new Rectangle(hatChest.RecX + 75, 443, 74, 72);
            accessoryLockRec = new Rectangle(accessoryChest.RecX + 75, 443, 74, 72);

            // Strips 50 pixels wide, just outside x 0 and x 2000, running from y -500 to the map
            // bottom. They are added to platforms in ResetMapAssetsOnEnter, which keeps the player
            // inside the starting arena.
            wall1 = new Platform(Game1.whiteFilter, new Rectangle(-50, -500, 50, mapHeight + 500), false, false, true, Platform.PlatformType.Room, false);
            wall2 = new Platform(Game1.whiteFilter, new Rectangle(2000, -500, 50, mapHeight + 500), false, false, true, Platform.PlatformType.Room, false);

            currentBackgroundMusic = Sound.MusicNames.noir_showdown_music;
        }

        /// <summary>
        /// Puts the map back in its pre-fight state each time it is entered.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // Removes any boss left from an earlier visit; RespawnGroundEnemies creates the new
            // one.
            enemiesInMap.Clear();

            destroyedGlockenspiel = false;
            backgroundRevealed = false;

            backgroundAlpha = 1;

            mapWidth = 2000;

            // Keeps only platforms[0], the floor that enemy placement and the portals use. This
            // drops bounds from an earlier reveal before the two walls go back in.
            if (platforms.Count > 1)
                platforms.RemoveRange(1, platforms.Count - 1);

            platforms.Add(wall1);
            platforms.Add(wall2);
        }

        public override void RespawnGroundEnemies()
        {
            betaLord = new LordXylophone(pos, "Lord Glockenspiel", game, ref player, this, true, Enemy.EnemyLevel.basic);

            // Places the boss 10 pixels above the top of platforms[0], at x 1400.
            monsterY = (platforms[0].Rec.Y - betaLord.Rec.Height) - 10;

            betaLord.Position = new Vector2(1400, monsterY);

            betaLord.Hostile = true;
            // Refreshes the boss's rectangles so they match the position just set.
            betaLord.UpdateRectangles();

            AddEnemyToEnemyList(betaLord);
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Xylophone enemy content is loaded before RespawnGroundEnemies builds the boss.
            EnemyContentLoader.XylophoneEnemy(content);

            RespawnGroundEnemies();
        }

        public override void PlayBackgroundMusic()
		{
            // Called every frame from Update. After the defeat the track has been stopped, and
            // this check keeps it from restarting.
            if(!destroyedGlockenspiel)
            {
                Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
            }
		}

		public override void PlayAmbience()
		{
            // Switches to the treasure ambience once the boss is destroyed; Update stops the
            // ethereal one on that frame.
            if (!destroyedGlockenspiel)
            {
                Sound.PlayAmbience("ambience_ethereal");
            }
            else
            {
                Sound.PlayAmbience("ambience_beta_boss_treasure");
            }
		}

		public override void LoadContent()
		{
			base.LoadContent();

            // Portal frames are keyed by name; Draw looks them up as "Gate" followed by the frame
            // number plus one.
            portal = ContentLoader.LoadContent(content, "Maps\\Beta Boss\\Beta Boss Portal");

			lantern = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\lantern");
			sky = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\background");
			fog = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\fog");
			lantern = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\lantern");
			foreground = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\foreground");
            balconyGap = content.Load<Texture2D>("Maps\\Beta Boss\\balconyFiller");

            background.Add(Game1.whiteFilter);
            background.Add(Game1.whiteFilter);

            normalBackground = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\backgroundMidWithShelf");

            tube = content.Load<Texture2D>("Maps\\Beta Boss\\tube");
            simulationRoom = content.Load<Texture2D>("Maps\\Beta Boss\\background");

            accessoryIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\accessories");
            hatIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\hats");
            weaponIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\weapons");
            outfitIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\shirts");

            // The beta_boss bank is loaded before the emitter is set up and the portal and reward
            // events play; UnloadContent releases it.
            Sound.LoadSoundBank("beta_boss");
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // The list is emptied first, so betaGate ends up at index 0, which Update uses for the
            // portal start sound.
            soundEmitters.Clear();

            if (!soundEmitters.Contains(betaGate))
            {
                betaGate = new SoundEmitter(3195, 192, false);
                soundEmitters.Add(betaGate);
            }

            soundEmitters[0].Update();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            Sound.UnloadSoundBank("beta_boss");
        }

        public override void LeaveMap()
        {
            base.LeaveMap();

            // Leaving restores full health and disables the exit portal, so it is closed on the
            // next visit until the boss falls again.
            player.Health = player.totalMaxHealth;

            toAxis.IsUseable = false;

            for (int k = 0; k < treasureChests.Count; k++)
            {
                treasureChests.ElementAt(k).Value.isHidden = true;
            }
        }

		/// <summary>
		/// Called every frame after the defeat. It unhides the chests, steps the fade, widens the
		/// map once the fade ends, and then runs the lock logic.
		/// </summary>
		public void RevealSimulationRoom()
		{
            for (int k = 0; k < treasureChests.Count; k++)
            {
                treasureChests.ElementAt(k).Value.isHidden = false;
            }

			// Alpha drops 0.01 per call, so from 1 the fade takes about 100 frames. Over the same
			// frames the reverb crossfade rises from 0 toward 1.
			if (backgroundAlpha > 0)
			{
				backgroundAlpha -= 0.01f;
                Sound.SetReverbCrossfade(1 - backgroundAlpha);
			}
			else if(!toAxis.IsUseable == true)
			{
                backgroundRevealed = true;

                toAxis.IsUseable = true;

                // At 4096 pixels wide, the later chests, the gate and the exit portal all lie
                // inside the map.
                mapWidth = 4096;

                // Removing everything after the floor drops wall1 and wall2, and AddBounds then
                // builds edges for the new width.
                if (platforms.Count > 1)
                    platforms.RemoveRange(1, platforms.Count - 1);

                AddBounds();
			}

            // Runs on every call, even during the fade, but Draw shows no prompt until
            // backgroundRevealed is set.
            UpdateRewardBoxes();
		}

		public override void Update()
		{
			base.Update();

            PlayBackgroundMusic();

            PlayAmbience();

            if (betaLord != null)
            {
                // Requiring both zero health and an unset flag makes this block run exactly once
                // per defeat.
                if (betaLord.Health <= 0 && !destroyedGlockenspiel)
                {
                    // Grants one key, enough to unlock one of the four chests.
                    player.AddStoryItem(bossName + " Reward Key", "a Reward Key", 1);

                    destroyedGlockenspiel = true;


                    Sound.StopTrack(currentBackgroundMusic.ToString(), true);
                    Sound.StopAmbience("ambience_ethereal");

                    // soundEmitters[0] is betaGate, set up in SetSoundEmittersOnEnter.
                    Sound.PlaySoundEvent(soundEmitters[0].soundObject, "beta_boss_portal_start");
                    Sound.PlayGlobalSoundEvent("beta_boss_map_transition");

                    betaLord.InterruptSound();


                    // Records the defeat in the shared manager, both as a flag and as an added
                    // count.
                    game.betaBossManager.betaBossBooleans[bossName + "Destroyed"] = true;
                    game.betaBossManager.betaBossDefeats[bossName]++;
                }
            }

            if (destroyedGlockenspiel)
			{
                RevealSimulationRoom();
            }
            else
            {
                // Before the defeat, a usable portal means state left from an earlier clear, so
                // the portal is switched off and the chests are hidden again.
                if (toAxis.IsUseable == true)
                {
                    toAxis.IsUseable = false;

                    for (int k = 0; k < treasureChests.Count; k++)
                    {
                        treasureChests.ElementAt(k).Value.isHidden = true;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical draw positions of the four tubes; each rises from 0 to -720 once its reward is
        /// unlocked.
        /// </summary>
        int weaponTubeY = 0, hatTubeY = 0, shirtTubeY = 0, accessoryTubeY = 0;

        /// <summary>
        /// Spends a key at whichever lock the player is using, then moves the tubes; all four locks
        /// go through the same three checks.
        /// </summary>
        public void UpdateRewardBoxes()
        {
            if (CheckKey())
            {
                // The player's centre must be within 100 pixels of the lock centre. Locks are 281
                // pixels apart, so only one lock can qualify at a time.
                if (Vector2.Distance(weaponLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    // The flag is set on the same frame the key is removed, so holding interact
                    // never spends a second key on the same reward.
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Weapon"])
                    {
                        // The press counts only while the player is in the free state.
                        if ((HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.free))
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");

                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Weapon"] = true;

                            game.CheckAchievementUnlock(AchievementManager.Achievement.GlockenDaryl);
                        }
                    }
                }

                if (Vector2.Distance(outfitLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Outfit"])
                    {
                        if ((HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.free))
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");

                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Outfit"] = true;

                            game.CheckAchievementUnlock(AchievementManager.Achievement.GlockenDaryl);
                        }
                    }
                }

                if (Vector2.Distance(hatLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Hat"])
                    {
                        if ((HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.free))
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");

                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Hat"] = true;

                            game.CheckAchievementUnlock(AchievementManager.Achievement.GlockenDaryl);
                        }
                    }
                }

                if (Vector2.Distance(accessoryLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Accessory"])
                    {
                        if ((HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.free))
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");

                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Accessory"] = true;

                            game.CheckAchievementUnlock(AchievementManager.Achievement.GlockenDaryl);
                        }
                    }
                }
            }

            // Tubes rise 5 pixels per frame. They reach -720 after 144 frames and stop exactly
            // there, because 720 is a multiple of 5.
            if (game.betaBossManager.betaBossBooleans[bossName + "Weapon"])
            {
                if (weaponTubeY > -720)
                    weaponTubeY -= 5;
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Outfit"])
            {
                if (shirtTubeY > -720)
                    shirtTubeY -= 5;
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Hat"])
            {
                if (hatTubeY > -720)
                    hatTubeY -= 5;
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Accessory"])
            {
                if (accessoryTubeY > -720)
                    accessoryTubeY -= 5;
            }
        }

        /// <summary>
        /// Returns true only when the key entry exists with a count above zero; a missing entry and
        /// a count of zero both return false.
        /// </summary>
        public bool CheckKey()
        {
            bool hasKey = false;

            if (player.StoryItems.ContainsKey(bossName + " Reward Key"))
            {
                if (player.StoryItems[bossName + " Reward Key"] > 0)
                    hasKey = true;
                else
                    hasKey = false;
            }
            else
                hasKey = false;

            return hasKey;
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Both portals are placed on platforms[0]; toAxis at x 3367 and enterFromAxis at x
            // 909.
            toAxis = new Portal(3367, platforms[0], "Ytivitaerc fo Sxia", Portal.DoorType.Portal);
            toAxis.FButtonYOffset = -30;
            enterFromAxis = new Portal(909, platforms[0], "Ytivitaerc fo Sxia", Portal.DoorType.none);
            enterFromAxis.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Links toAxis to RealmofTheBetaBoss.toGlockenspiel and keeps it disabled until
            // RevealSimulationRoom enables it.
            portals.Add(toAxis, RealmofTheBetaBoss.toGlockenspiel);
            toAxis.IsUseable = false;
        }

        /// <summary>
        /// Besides drawing, this sets each chest's canOpen and adds or removes the interact prompts
        /// every frame, so chest state depends on it running.
        /// </summary>
        public override void Draw(SpriteBatch s)
		{
            base.Draw(s);

            // The frame from UpdateMapAnimations plus one picks the gate texture.
            s.Draw(portal["Gate"+(portalFrame+1)], new Vector2(3195, 192), Color.White);

            // Prompt boxes are 43 by 65, centred on each lock and 70 pixels above it. For the
            // weapon lock x is 1605 + 37 - 21 = 1621 and y is 373. They are rebuilt from fixed
            // values every frame, so the same rectangle is found again when it must be removed.
            Rectangle rect = new Rectangle((weaponLockRec.X + (weaponLockRec.Width / 2)) - 21, weaponLockRec.Y - 70, 43, 65);
            Rectangle fRec1 = new Rectangle((hatLockRec.X + (hatLockRec.Width / 2)) - 21, hatLockRec.Y - 70, 43, 65);
            Rectangle fRec2 = new Rectangle((outfitLockRec.X + (outfitLockRec.Width / 2)) - 21, outfitLockRec.Y - 70, 43, 65);
            Rectangle fRec3 = new Rectangle((accessoryLockRec.X + (accessoryLockRec.Width / 2)) - 21, accessoryLockRec.Y - 70, 43, 65);

            s.Draw(tube, new Vector2(weaponChest.RecX, weaponTubeY), Color.White);
            // Once the reward is unlocked, the chest may open and its prompt is removed. Otherwise
            // the prompt shows only with a key, after the reveal, and within 100 pixels of the
            // lock.
            if (game.betaBossManager.betaBossBooleans["GlockenspielWeapon"])
            {
                weaponChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(rect))
                    Chapter.effectsManager.fButtonRecs.Remove(rect);
            }
            else
            {
                if (CheckKey() && backgroundRevealed == true)
                {
                    if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), weaponLockRec.Center.ToVector2()) < 100)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(rect))
                        {
                            Chapter.effectsManager.AddFButton(rect);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(rect))
                            Chapter.effectsManager.fButtonRecs.Remove(rect);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(rect))
                        Chapter.effectsManager.fButtonRecs.Remove(rect);
                }

            }

            s.Draw(tube, new Vector2(outfitChest.RecX, shirtTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans["GlockenspielOutfit"])
            {
                outfitChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(fRec2))
                    Chapter.effectsManager.fButtonRecs.Remove(fRec2);
            }
            else
            {
                if (CheckKey() && backgroundRevealed == true)
                {
                    if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), outfitLockRec.Center.ToVector2()) < 100)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(fRec2))
                        {
                            Chapter.effectsManager.AddFButton(fRec2);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(fRec2))
                            Chapter.effectsManager.fButtonRecs.Remove(fRec2);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(fRec2))
                        Chapter.effectsManager.fButtonRecs.Remove(fRec2);
                }
            }

            s.Draw(tube, new Vector2(hatChest.RecX, hatTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans["GlockenspielHat"])
            {
                hatChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(fRec1))
                    Chapter.effectsManager.fButtonRecs.Remove(fRec1);
            }
            else
            {
                if (CheckKey() && backgroundRevealed == true)
                {
                    if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), hatLockRec.Center.ToVector2()) < 100)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(fRec1))
                        {
                            Chapter.effectsManager.AddFButton(fRec1);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(fRec1))
                            Chapter.effectsManager.fButtonRecs.Remove(fRec1);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(fRec1))
                        Chapter.effectsManager.fButtonRecs.Remove(fRec1);
                }
            }

            s.Draw(tube, new Vector2(accessoryChest.RecX, accessoryTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans["GlockenspielAccessory"])
            {
                accessoryChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(fRec3))
                    Chapter.effectsManager.fButtonRecs.Remove(fRec3);
            }
            else
            {
                if (CheckKey() && backgroundRevealed == true)
                {
                    if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), accessoryLockRec.Center.ToVector2()) < 100)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(fRec3))
                        {
                            Chapter.effectsManager.AddFButton(fRec3);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(fRec3))
                            Chapter.effectsManager.fButtonRecs.Remove(fRec3);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(fRec3))
                        Chapter.effectsManager.fButtonRecs.Remove(fRec3);
                }
            }

            // Runs after the per-chest checks, so a reward unlocked on an earlier visit still
            // cannot be opened until the fade finishes.
            if (backgroundRevealed == false)
            {
                for (int k = 0; k < treasureChests.Count; k++)
                {
                    treasureChests.ElementAt(k).Value.canOpen = false;
                }
            }

			// All normal level art is tinted by backgroundAlpha, so it fades out together.
			s.Draw(sky, new Vector2(0, 0), Color.White * backgroundAlpha);

			s.Draw(normalBackground, new Vector2(0, 0), Color.White * backgroundAlpha);

            s.Draw(balconyGap, new Vector2(1135, 0), Color.White * backgroundAlpha);

			s.Draw(lantern, new Vector2(402, 284 + y1), Color.White * backgroundAlpha);
			s.Draw(lantern, new Vector2(1505, 338 + y2), Color.White * backgroundAlpha);

			s.Draw(fog, new Vector2(0, 493), Color.White * backgroundAlpha);

		}

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // Opens its own batch with the camera transform, so these layers move with the map.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Drawn at full opacity, unlike the faded level art in Draw, so it is what remains
            // visible after the fade.
            s.Draw(simulationRoom, new Vector2(0, 0), Color.White);

            // Each icon sits 49 pixels left of its chest at the top of the map, over the tube
            // drawn at that chest's x.
            s.Draw(hatIcon, new Vector2(hatChest.RecX - 49, 0), Color.White);

            s.Draw(outfitIcon, new Vector2(outfitChest.RecX - 49, 0), Color.White);

            s.Draw(weaponIcon, new Vector2(weaponChest.RecX - 49, 0), Color.White);

            s.Draw(accessoryIcon, new Vector2(accessoryChest.RecX - 49, 0), Color.White);

            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // The foreground fades with the rest of the normal art.
            s.Draw(foreground, new Vector2(0, 0), Color.White * backgroundAlpha);
            // Only interactive objects flagged as foreground are drawn in this pass.
            foreach (KeyValuePair<string, InteractiveObject> k in interactiveObjects)
            {
                if (k.Value.Foreground)
                {
                    k.Value.Draw(s);
                }
            }

            s.End();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Advances the portal frame, with portalDelay counting the frames between steps.
            HelperMethods.UpdateAnimation(ref portalDelay, 2, ref portalFrame, 53);

            // Lantern two bobs: its velocity grows by 0.006 per frame until it reaches 0.5 (about
            // 84 frames), then falls to -0.5, and so on. This makes y2 swing between about 0 and
            // 42 pixels.
            if (up2 == false)
            {
                v2 += 0.006f;
                y2 += v2;
                if (v2 >= 0.5)
                {
                    up2 = true;
                }
            }
            else
            {
                v2 -= 0.006f;
                y2 += v2;
                if (v2 <= -0.5)
                {
                    up2 = false;
                }
            }

            // Lantern one works the same way with 0.008 steps and a 0.45 limit, reached in about
            // 57 frames, so y1 swings between about 0 and 26 pixels.
            if (up1 == false)
            {
                v1 += 0.008f;
                y1 += v1;
                if (v1 >= 0.45)
                {
                    up1 = true;
                }
            }
            else
            {
                v1 -= 0.008f;
                y1 += v1;
                if (v1 <= -0.45)
                {
                    up1 = false;
                }
            }
        }
    }
}
