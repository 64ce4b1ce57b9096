/*
 * Runs one boss arena: the player walks left to start a fight with a single boss, and the boss's
 * death grants a reward key and fades the arena art away to show a wider treasure room holding
 * four chests and an exit portal. Update drives it each frame: it spawns the boss, runs a one-time
 * defeat block, then calls RevealSimulationRoom, which fades the overlay, widens the map once and
 * hands off to UpdateRewardBoxes for key spending. The flags spawnedAntivirus, destroyedAntivirus
 * and backgroundRevealed, shared by Update, the animation step and Draw, select music, ambience,
 * camera zoom, which arena art is drawn and whether chests can open. Unlocks persist in
 * game.betaBossManager under keys built from bossName, which Draw reads back to enable each chest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	class AdvancedComputerScienceBeta : MapClass
	{
		Texture2D backgroundOff;
		Texture2D backgroundBoss;
		Texture2D fan;
        Texture2D fanBoss;
		Texture2D farBackOff;
		Texture2D farBackBoss;
        Texture2D blade;
        Texture2D wall;
        Texture2D doorOff;
        /// <summary>
        /// Fan angle in degrees, advanced only while the fight is on and turned to radians when
        /// drawn.
        /// </summary>
        float fanRotation;
        SoundEmitter fanLeft;
        bool spawnedAntivirus;
        /// <summary>
        /// Target counts for the respawn loops; both stay 0 until SetMikeNum or SetDeathDriveNum is
        /// called, so by default no ground enemies spawn.
        /// </summary>
        int mikeNum;
        int deathDriveNum;
        MamaBoard mamaBoard;
        /// <summary>
        /// Static so other maps can refer to this map's portals.
        /// </summary>
        public static Portal exitPortal, enterFromOtherMap;
        Texture2D normalBackground;
        Texture2D tube, simulationRoom;
        Texture2D weaponIcon;
        Texture2D hatIcon;
        Texture2D outfitIcon;
        Texture2D accessoryIcon;
        Dictionary<string, Texture2D> portal;
        bool destroyedAntivirus;
        TreasureChest weaponChest, hatChest, outfitChest, accessoryChest;
        bool backgroundRevealed;
        Rectangle weaponLockRec, hatLockRec, outfitLockRec, accessoryLockRec;
        Platform wall1, wall2;
        /// <summary>
        /// Vertical camera lock offset, passed negated to SetCameraLockY; it moves one unit per
        /// frame between 150 and 0.
        /// </summary>
        float target = 150f;
        /// <summary>
        /// Prefix for every story item and betaBossManager key used here, e.g. "Antivirus Reward
        /// Key", "AntivirusDestroyed", "AntivirusWeapon".
        /// </summary>
        string bossName = "Antivirus";
        /// <summary>
        /// Y positions of the tubes drawn over each chest; each rises 5 per frame after its unlock.
        /// </summary>
        int weaponTubeY, hatTubeY, shirtTubeY, accessoryTubeY;
        int portalFrame, portalDelay;
        /// <summary>
        /// Opacity of the arena art drawn over the treasure room; 1 hides the room, 0 shows it
        /// fully.
        /// </summary>
        float backgroundAlpha = 1;
        SoundEmitter betaGate;

		public AdvancedComputerScienceBeta(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
		{
			mapHeight = 1250;
            mapWidth = 2048;
			mapName = "adVancEd cOmpuTeR SciEnCE bEta";
			displayName = "adVancEd cOmpuTeR SciEnCE bEta";
			// With mapHeight 1250 the top edge is -1250 + 1080 = -170; the arena art in Draw is
			// placed relative to this Y.
			mapRec = new Rectangle (0, -mapHeight + 1080, mapWidth, 900);
			enemyAmount = 1;
			yScroll = false;
            zoomLevel = .74f;

			AddPlatforms ();
			AddBounds ();
			AddNPCs ();
            SetPortals();
            // The chests sit at x 1530 to 2373, 281 apart, mostly past the starting width of 2048,
            // so they are out of bounds until the map is widened after the fight.
            weaponChest = new TreasureChest(1530, 620, player, 0, new OutletHands(), this, false);
            hatChest = new TreasureChest(1811, 620, player, 0, new TVHead(), this, false);
            outfitChest = new TreasureChest(2092, 620, player, 0, new AVCart(), this, false);
            accessoryChest = new TreasureChest(2373, 620, player, 0, new VCR(), this, false);

            // All chests start locked; Draw sets canOpen true only once the matching reward flag
            // is set and the room is revealed.
            weaponChest.canOpen = false;
            outfitChest.canOpen = false;
            hatChest.canOpen = false;
            accessoryChest.canOpen = false;

            // Dictionary order is weapon, outfit, hat, accessory, which differs from their
            // left-to-right order; the loops that hide or lock chests do not depend on it.
            treasureChests.Add("1", weaponChest);
            treasureChests.Add("2", outfitChest);
            treasureChests.Add("3", hatChest);
            treasureChests.Add("4", accessoryChest);

            // Lock areas are offset 75 from each chest's left edge at a fixed y of 443;
            // UpdateRewardBoxes and Draw measure the player's distance to their centers.
            weaponLockRec = new Rectangle(weaponChest.RecX + 75, 443, 74, 72);
            outfitLockRec = new Rectangle(outfitChest.RecX + 75, 443, 74, 72);
            hatLockRec = new Rectangle(hatChest.RecX + 75, 443, 74, 72);
            accessoryLockRec = new Rectangle(accessoryChest.RecX + 75, 443, 74, 72);

            // Side walls at x -50 and x 2048 hold the player inside the original 2048-wide arena;
            // RevealSimulationRoom removes them when the room opens.
            wall1 = new Platform(Game1.whiteFilter, new Rectangle(-50, -500, 50, 1220), false, false, true, Platform.PlatformType.Room);
            wall2 = new Platform(Game1.whiteFilter, new Rectangle(2048, -500, 50, 1220), false, false, true, Platform.PlatformType.Room);

            // Live counters for the respawn loops; they must exist before RespawnGroundEnemies
            // indexes them.
            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
		}

		public override void ResetMapAssetsOnEnter()
		{
			base.ResetMapAssetsOnEnter ();
			// Puts the fight back at its start on each entry: no enemies, boss not spawned, no
			// music, art fully opaque and the narrow width.
			enemiesInMap.Clear ();
            destroyedAntivirus = false;
            backgroundRevealed = false;
            backgroundAlpha = 1;
            spawnedAntivirus = false;
            currentBackgroundMusic = Sound.MusicNames.none;
            mapWidth = 2048;

            // Keeps only platforms[0], the floor that portals and spawns measure from, and drops
            // anything added later, such as bounds from a widened visit, before the walls go back
            // in.
            if (platforms.Count > 1)
            {
                platforms.RemoveRange(1, platforms.Count - 1);
            }

            platforms.Add(wall1);
            platforms.Add(wall2);
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.MamaBoard(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
        }

		/// <summary>
		/// Called every frame from Update. Before the boss spawns it stops the boss track and plays
		/// currentBackgroundMusic, which is none then; after spawning it plays the boss track;
		/// after the defeat it plays nothing here.
		/// </summary>
		public override void PlayBackgroundMusic()
		{
            if (!spawnedAntivirus)
            {
                Sound.StopTrack("antivirus", false);

            }

            if (!destroyedAntivirus)
            {
                Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
            }
		}

        public override void PlayAmbience()
        {
            // Before the defeat it only stops an ambience; the treasure room ambience starts once
            // the boss is destroyed.
            if (!destroyedAntivirus)
            {
                Sound.StopAmbience("ambience_comp_sci_on_001");
            }

            else
            {
                Sound.PlayAmbience("ambience_beta_boss_treasure");
            }
        }

		public override void LoadContent()
		{
			base.LoadContent ();
			backgroundOff = content.Load<Texture2D> ("Maps/Science/CH3/MiniBossMap/backgroundOff");
			fan = content.Load<Texture2D> ("Maps/Science/CH3/ProbabilitySimulationLab/fan");
			fanBoss = content.Load<Texture2D> ("Maps/Science/CH3/MiniBossMap/fanBoss");
			farBackOff = content.Load<Texture2D> ("Maps/Science/CH3/MiniBossMap/farBackOff");
			farBackBoss = content.Load<Texture2D> ("Maps/Science/CH3/MiniBossMap/farBackBoss");
            blade = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/blade");
            backgroundBoss = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/backgroundBoss");
            wall = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/wall");
            doorOff = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/doorOff");
            // Registers the saw blade texture as a shared hazard image; UnloadContent puts the
            // white filter back.
            game.mapHazards["Saw Blade"] = blade;
            portal = ContentLoader.LoadContent(content, @"Maps\Beta Boss\Beta Boss Portal");
            tube = content.Load<Texture2D>("Maps/Beta Boss/tube");
            simulationRoom = content.Load<Texture2D>("Maps/Beta Boss/background");
            accessoryIcon = game.Content.Load<Texture2D>("Maps/Beta Boss/accessories");
            hatIcon = game.Content.Load<Texture2D>("Maps/Beta Boss/hats");
            weaponIcon = game.Content.Load<Texture2D>("Maps/Beta Boss/weapons");
            outfitIcon = game.Content.Load<Texture2D>("Maps/Beta Boss/shirts");
            Sound.LoadSoundBank("beta_boss");

            // Must follow the fan texture load, since the fan emitter position is computed from
            // the fan's size.
            SetSoundEmittersOnEnter();

        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            soundEmitters.Clear();
            // Places the emitter at the fan's center, the same point Draw rotates the fan around,
            // and the gate emitter at the point where the portal is drawn.
            SetUpSoundEmitter(ref fanLeft, 1433 + fan.Width / 2, mapRec.Y + 520 + fan.Height / 2);
            SetUpSoundEmitter(ref betaGate, 3195, 550 - 358);
        }

		/// <summary>
		/// Adds enemies until each live count reaches its target, so a call with counts already met
		/// spawns nothing.
		/// </summary>
		public override void RespawnGroundEnemies()
		{
			base.RespawnGroundEnemies ();
            while (enemyNamesAndNumberInMap["Mike Chip"] < mikeNum )
            {
                MikeChip mc = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.medium);
                monsterY = platforms[0].Rec.Y - mc.Rec.Height - 1;
                AddEnemyToEnemyList(mc);
                enemyNamesAndNumberInMap["Mike Chip"]++;
            }
            while (enemyNamesAndNumberInMap["Death Drive"] < deathDriveNum)
            {
                DeathDrive se1 = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.medium);
                se1.Hostile = true;
                monsterY = platforms[0].Rec.Y - se1.Rec.Height - 1;
                // Death Drives use two spawn columns, x 50 and x 1700; monsterX is reset for each
                // spawn.
                monsterX = 50;
                AddEnemyToEnemyList(se1);
                enemyNamesAndNumberInMap["Death Drive"]++;
                // With a target of 2 both come out in one pass: from a count of 0 the first makes
                // it 1, the inner check sees 1 < 2 and spawns the second, making 2, and the loop
                // ends.
                if (deathDriveNum == 2)
                {
                    if (enemyNamesAndNumberInMap["Death Drive"] < deathDriveNum)
                    {
                        DeathDrive se2 = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.medium);
                        se2.Hostile = true;
                        monsterY = platforms[0].Rec.Y - se2.Rec.Height - 1;
                        monsterX = 1700;
                        AddEnemyToEnemyList(se2);
                        enemyNamesAndNumberInMap["Death Drive"]++;
                    }
                }
            }
		}

		public override void UnloadContent()
		{
			base.UnloadContent ();
            game.mapHazards["Saw Blade"] = Game1.whiteFilter;
            Sound.UnloadSoundBank("beta_boss");
		}

		public override void LeaveMap()
		{
			base.LeaveMap();
            // The portal stays shut for the next visit until the room is revealed again, and the
            // player leaves at full health.
            exitPortal.IsUseable = false;
            player.Health = player.totalMaxHealth;
            for (int i = 0; i < treasureChests.Count; i++)
            {
                treasureChests.ElementAt(i).Value.isHidden = true;
            }
		}

        /// <summary>
        /// Called every frame after the defeat. Chests are shown at once while the overlay fades,
        /// and reward handling runs on every call.
        /// </summary>
        public void RevealSimulationRoom()
        {
            for (int i = 0; i < treasureChests.Count; i++)
            {
                treasureChests.ElementAt(i).Value.isHidden = false;
            }

            if (backgroundAlpha > 0)
            {
                // Fades by 0.01 per frame, about 100 frames from 1 to 0, while the reverb
                // crossfade rises from 0 to 1.
                backgroundAlpha -= .01f;
                Sound.SetReverbCrossfade(1 - backgroundAlpha);
            }

            else
            {
                // The portal's usable flag makes the widening a one-time step; LeaveMap and
                // SetDestinationPortals turn it off again.
                if (!exitPortal.IsUseable)
                {
                    backgroundRevealed = true;
                    exitPortal.IsUseable = true;
                    // Doubling the width to 4096 reaches the chests and the exit portal at x 3367;
                    // platforms are cut back to the floor, which also drops both walls, and bounds
                    // are rebuilt for the new width.
                    mapWidth = 4096;
                    if (platforms.Count > 1)
                    {
                        platforms.RemoveRange(1, platforms.Count - 1);
                    }

                    AddBounds();
                }
            }

            UpdateRewardBoxes();
        }

		public override void Update()
		{
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

    		// Crossing left of x 1300 starts the fight once; the flag stops the boss from being
    		// added again on later frames.
    		if (player.VitalRecX < 1300)
		    {
                if (!spawnedAntivirus)
                {
                    spawnedAntivirus = true;
                    mamaBoard = new MamaBoard(Vector2.Zero, "Antivirus Ultimate", game, ref player, this, Enemy.EnemyLevel.basic, true);
                    mamaBoard.SpawnWithPoof = false;
                    AddEnemyToEnemyList(mamaBoard);
                    currentBackgroundMusic = Sound.MusicNames.antivirus;
                }
            }

            // Runs once per defeat, guarded by destroyedAntivirus: it gives one key, stops the
            // fan, music, ambience and boss sound, starts the portal and transition sounds, and
            // records the win in betaBossManager.
            if (mamaBoard != null && mamaBoard.dead && !destroyedAntivirus && spawnedAntivirus)
            {
                Sound.PlaySoundEvent(fanLeft.soundObject, "object_vent_fan_stop");
                player.AddStoryItem(bossName + " Reward Key", "a Reward Key", 1);
                destroyedAntivirus = true;
                Sound.StopTrack(currentBackgroundMusic.ToString(), true);
                currentBackgroundMusic = Sound.MusicNames.none;
                Sound.StopAmbience("ambience_ethereal");
                Sound.PlaySoundEvent(betaGate.soundObject, "beta_boss_portal_start");
                Sound.PlayGlobalSoundEvent("beta_boss_map_transition");
                mamaBoard.StopSound();
                game.betaBossManager.betaBossBooleans[bossName + "Destroyed"] = true;
                game.betaBossManager.betaBossDefeats[bossName]++;
            }

            // Must follow the defeat block so the reveal starts on the frame the boss dies.
            if (destroyedAntivirus)
            {
                RevealSimulationRoom();
            }

            if (!destroyedAntivirus)
            { 
                // Before the defeat a usable portal is turned off and the chests are hidden again.
                if (exitPortal.IsUseable)
                {
                    exitPortal.IsUseable = false;

                    for (int i = 0; i < treasureChests.Count; i++)
                    {
                        treasureChests.ElementAt(i).Value.isHidden = true;
                    }
                }
            }
		}

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // The frame index feeds the "Gate" key built in Draw, which adds 1 to it.
            HelperMethods.UpdateAnimation(ref portalDelay, 2, ref portalFrame, 53);
            if (destroyedAntivirus)
            {
                // After the defeat the zoom grows 0.002 per frame from 0.74 to 1, 130 frames,
                // while target falls from 150 to 0 over 150 frames.
                zoomLevel += .002f;
                if (zoomLevel > 1)
                {
                    zoomLevel = 1;
                }

                if (target > 0)
                {
                    target--;
                }
            }

            else
            {
                zoomLevel -= .002f;
                if (zoomLevel < .74f)
                {
                    zoomLevel = .74f;
                }

                if (target < 150)
                {
                    target++;
                }
            }
            SetCameraLockY(-target);
            if (spawnedAntivirus && !destroyedAntivirus)
            {
                // 12 degrees per frame gives one full turn every 30 frames.
                fanRotation += 12;
                if (fanRotation >= 360)
                {
                    fanRotation = 0;
                }
            }
        }

        public void SetMikeNum(int num)
        {
            mikeNum = num;
        }

        public void SetDeathDriveNum(int num)
        {
            deathDriveNum = num;
        }

        /// <summary>
        /// Spending a key needs the player within 100 of a lock center, the part not yet unlocked,
        /// interact held and the normal player state. Lock centers are 281 apart, so at most one
        /// lock is in range and a key is spent once per unlock.
        /// </summary>
        public void UpdateRewardBoxes()
        {
            if (CheckKey())
            {
                if (Vector2.Distance(weaponLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Weapon"])
                    {
                        if (HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.normal)
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                            // Each unlock takes one key and sets a persistent flag; the flag check
                            // above stops a held button from spending more keys on the same chest.
                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Weapon"] = true;
                            game.CheckAchievementUnlock(AchievementManager.Achievement.Computer_Man);
                        }
                    }
                }

                if (Vector2.Distance(outfitLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Outfit"])
                    {
                        if (HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.normal)
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Outfit"] = true;
                            game.CheckAchievementUnlock(AchievementManager.Achievement.Computer_Man);
                        }
                    }
                }

                if (Vector2.Distance(hatLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Hat"])
                    {
                        if (HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.normal)
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Hat"] = true;
                            game.CheckAchievementUnlock(AchievementManager.Achievement.Computer_Man);
                        }
                    }
                }

                if (Vector2.Distance(accessoryLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100)
                {
                    if (!game.betaBossManager.betaBossBooleans[bossName + "Accessory"])
                    {
                        if (HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.normal)
                        {
                            Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                            player.RemoveStoryItem(bossName + " Reward Key", 1);
                            game.betaBossManager.betaBossBooleans[bossName + "Accessory"] = true;
                            game.CheckAchievementUnlock(AchievementManager.Achievement.Computer_Man);
                        }
                    }
                }
            }

            // Tubes rise regardless of key or distance once their flag is set, 5 per frame from 0
            // to -720, 144 frames; a part unlocked earlier still rises on each reveal.
            if (game.betaBossManager.betaBossBooleans[bossName + "Weapon"])
            {
                if (weaponTubeY > -720)
                {
                    weaponTubeY -= 5;
                }
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Outfit"])
            {
                if (shirtTubeY > -720)
                {
                    shirtTubeY -= 5;
                }
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Hat"])
            {
                if (hatTubeY > -720)
                {
                    hatTubeY -= 5;
                }
            }

            if (game.betaBossManager.betaBossBooleans[bossName + "Accessory"])
            {
                if (accessoryTubeY > -720)
                {
                    accessoryTubeY -= 5;
                }
            }
        }

        /// <summary>
        /// The ContainsKey check comes first so a player who never got the key is not looked up by
        /// a missing key; a count of 0 also returns false.
        /// </summary>
        public bool CheckKey()
        {
            if (player.StoryItems.ContainsKey(bossName + " Reward Key"))
            {
                if (player.StoryItems[bossName + " Reward Key"] > 0)
                {
                    return true;
                }
            }

            return false;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The exit sits at x 3367, only inside the widened map.
            exitPortal = new Portal(167 + 3200, platforms[0], "adVancEd cOmpuTeR SciEnCE bEta", Portal.DoorType.Portal);
            exitPortal.FButtonYOffset = -30;
            // Marks where the player arrives from elsewhere; it is never usable from here.
            enterFromOtherMap = new Portal(1860, platforms[0], "adVancEd cOmpuTeR SciEnCE bEta", Portal.DoorType.none);
            enterFromOtherMap.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The exit leads to RealmofTheBetaBoss.toAntivirus and starts shut until the room is
            // revealed.
            portals.Add(exitPortal, RealmofTheBetaBoss.toAntivirus);
            exitPortal.IsUseable = false;
        }

		public override void Draw(SpriteBatch s)
		{
            base.Draw(s); 
            // Drawn at the same point as the gate sound emitter.
            s.Draw(portal["Gate" + (portalFrame + 1)], new Vector2(3195, 550 - 358), Color.White);
            // Prompt boxes are 43 by 65, centered over each lock and 70 above it; for the weapon
            // lock at x 1605 this gives x 1605 + 37 - 21 = 1621, y 373. They are rebuilt each
            // frame with equal values, so Contains and Remove find the ones added earlier.
            Rectangle weaponRec = new Rectangle(weaponLockRec.X + weaponLockRec.Width / 2 - 21, weaponLockRec.Y - 70, 43, 65);
            Rectangle hatRec = new Rectangle(hatLockRec.X + hatLockRec.Width / 2 - 21, hatLockRec.Y - 70, 43, 65);
            Rectangle outfitRec = new Rectangle(outfitLockRec.X + outfitLockRec.Width / 2 - 21, outfitLockRec.Y - 70, 43, 65);
            Rectangle accessoryRec = new Rectangle(accessoryLockRec.X + accessoryLockRec.Width / 2 - 21, accessoryLockRec.Y - 70, 43, 65);
            s.Draw(tube, new Vector2(weaponChest.RecX, weaponTubeY), Color.White);
            // "AntivirusWeapon" is the same key as bossName + "Weapon". An unlocked part enables
            // its chest and clears its prompt; otherwise the prompt shows only with a key, a
            // revealed room and the player within 100 of the lock.
            if (game.betaBossManager.betaBossBooleans["AntivirusWeapon"])
            {
                weaponChest.canOpen = true;
                if (Chapter.effectsManager.fButtonRecs.Contains(weaponRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(weaponRec);
                }
            }

            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), weaponLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(weaponRec))
                    {
                        Chapter.effectsManager.AddFButton(weaponRec);
                    }
                }

                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(weaponRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(weaponRec);
                    }
                }
            }

            s.Draw(tube, new Vector2(outfitChest.RecX, shirtTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans["AntivirusOutfit"])
            {
                outfitChest.canOpen = true;
                if (Chapter.effectsManager.fButtonRecs.Contains(outfitRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(outfitRec);
                }
            }

            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), outfitLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(outfitRec))
                    {
                        Chapter.effectsManager.AddFButton(outfitRec);
                    }
                }

                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(outfitRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(outfitRec);
                    }
                }
            }


            s.Draw(tube, new Vector2(hatChest.RecX, hatTubeY), Color.White);

            if (game.betaBossManager.betaBossBooleans["AntivirusHat"])
            {
                hatChest.canOpen = true;
                if (Chapter.effectsManager.fButtonRecs.Contains(hatRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(hatRec);
                }
            }
            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), hatLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(hatRec))
                    {
                        Chapter.effectsManager.AddFButton(hatRec);
                    }
                }

                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(hatRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(hatRec);
                    }
                }
            }

            s.Draw(tube, new Vector2(accessoryChest.RecX, accessoryTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans["AntivirusAccessory"])
            {
                accessoryChest.canOpen = true;
                if (Chapter.effectsManager.fButtonRecs.Contains(accessoryRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(accessoryRec);
                }
            }
            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), accessoryLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(accessoryRec))
                    {
                        Chapter.effectsManager.AddFButton(accessoryRec);
                    }
                }

                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(accessoryRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(accessoryRec);
                    }
                }
            }

            // Runs after the per-chest checks, so no chest opens before the room is revealed, even
            // one unlocked in an earlier visit.
            if (!backgroundRevealed)
            {
                for (int i = 0; i < treasureChests.Count; i++)
                {
                    treasureChests.ElementAt(i).Value.canOpen = false;
                }
            }

            //fake background for off
            if (!spawnedAntivirus)
            {
                s.Draw(farBackOff, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
                s.Draw(doorOff, new Vector2(1872, mapRec.Y + 549), Color.White * backgroundAlpha);
                s.Draw(backgroundOff, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
                // Offsetting by half the fan size while using its center as origin keeps the
                // top-left at (1433, mapRec.Y + 520) and spins the fan in place.
                s.Draw(fan, new Vector2(1433 + fan.Width/2, mapRec.Y + 520 + fan.Height/2), null, Color.White * backgroundAlpha, fanRotation * (float)Math.PI/180f, new Vector2((fan.Width/2), (fan.Height/2)), 1, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(farBackBoss, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
                s.Draw(backgroundBoss, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
                // The boss fan uses a fixed origin of (79, 67), and the 67 added to its y matches
                // that origin.
                s.Draw(fanBoss, new Vector2(1508, mapRec.Y + 529 + 67), null, Color.White * backgroundAlpha, fanRotation * (float)Math.PI / 180f, new Vector2(79, 67), 1, SpriteEffects.None, 0);
            }
		}

        /// <summary>
        /// Draws the treasure room and the four part icons behind everything, 49 left of each
        /// chest, in its own batch with the camera transform.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(simulationRoom, new Vector2(0, 0), Color.White);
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
            DrawForegroundObjects(s);
            s.End();
        }
    }
}
