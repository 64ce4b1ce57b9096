/*
 * Runs a bonus boss arena as one map. The constructor and LoadContent build the arena.
 * UpdateMapAnimations starts the fight once the player passes x 2250, and Update counts down a
 * rock-fall summon before it creates the Asp boss. When the boss finishes dying, Update grants a
 * reward key and then calls RevealSimulationRoom every frame, which fades backgroundAlpha from 1
 * to 0, enables the exit portal and strips the arena walls. The draw methods put the simulation
 * room, tubes and icons under arena art and a black overlay that use backgroundAlpha, so the fade
 * uncovers them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class AxisLairOfTheAsp : MapClass
    {
        Platform wall;
        /// <summary>
        /// Camera lift in pixels; the lock Y is 520 - target. It starts at 213 (lock 307), climbs
        /// one per frame to 280 (lock 240) in the fight zone, and only drops while the zoom is
        /// below 1.
        /// </summary>
        int target = 213;
        /// <summary>
        /// aspSummonState counts summon steps from 0 to 3 (two rock falls, then the boss);
        /// aspSummonTimer counts down the frames to the next step.
        /// </summary>
        int aspSummonState, aspSummonTimer;
        #region Declarations

        /// <summary>
        /// Both rock sets cover the same area and are activated together on every summon step.
        /// </summary>
        public FallingRocks fallingRocks;
        public FallingRocks foregroundRocks;

        /// <summary>
        /// Prefix of every betaBossManager key and of the reward key's story item name, so it must
        /// match those keys exactly.
        /// </summary>
        string bossName = "Asp";

        Texture2D foreground;
        Texture2D foreground2;
        Texture2D midPlat;
        Texture2D background1;
        Texture2D background2;

        ProximityGate finalGate;

        /// <summary>
        /// Opacity of the arena art, the arena foreground and the black overlay: 1 during the
        /// fight, then lowered by 0.01 per frame after the win until the simulation room shows.
        /// </summary>
        float backgroundAlpha = 1;

        AspBoss asp;

        /// <summary>
        /// Static, so the latest SetPortals call replaces the Portal objects that every user of
        /// these fields sees.
        /// </summary>
        public static Portal exitPortal;
        public static Portal enterFromOtherMap;

        Texture2D normalBackground;
        Texture2D tube;
        Texture2D simulationRoom;
        Texture2D weaponIcon;
        Texture2D hatIcon;
        Texture2D outfitIcon;
        Texture2D accessoryIcon;
        Dictionary<string, Texture2D> portal;

        /// <summary>
        /// destroyedAsp makes the victory handling run once, backgroundRevealed is set when the
        /// fade ends, and spawnedAsp is set when the fight trigger fires.
        /// </summary>
        bool destroyedAsp = false;
        bool backgroundRevealed = false;
        bool spawnedAsp = false;

        TreasureChest weaponChest;
        TreasureChest hatChest;
        TreasureChest outfitChest;
        TreasureChest accessoryChest;

        Rectangle weaponLockRec;
        Rectangle hatLockRec;
        Rectangle outfitLockRec;
        Rectangle accessoryLockRec;
        Platform wall1;
        Platform wall2;


        /// <summary>
        /// Vertical offset of each tube drawn over its chest. It starts at 0 and rises 5 per frame
        /// once that reward is unlocked, stopping at -720 after 144 frames.
        /// </summary>
        int weaponTubeY;
        int hatTubeY;
        int shirtTubeY;
        int accessoryTubeY;

        /// <summary>
        /// Animation frame of the portal, drawn as texture key "Gate" + (portalFrame + 1);
        /// portalDelay paces it.
        /// </summary>
        int portalFrame;
        int portalDelay;

        SoundEmitter betaGate;

        #endregion

        public AxisLairOfTheAsp(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1480;
            mapWidth = 4448;
            mapName = "Axis Lair of the Asp";
            displayName = "lAir OF ThE aSp bEta";
            // With mapHeight 1480 this Y is -400, so a position written as mapRec.Y + 597 lands at
            // 197, 597 pixels below the map's top edge.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1123);

            enemyAmount = 0;
            yScroll = true;

            // AddPlatforms must run before SetPortals, because both portals are anchored to
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The chests start closed. canOpen stays false until a reward is unlocked, and
            // UpdateMapAnimations forces it false until the room is revealed.
            weaponChest = new TreasureChest(1530, 620, player, 0, new SnakeArms(), this, false);
            hatChest = new TreasureChest(1811, 620, player, 0, new AspHeadgear(), this, false);
            outfitChest = new TreasureChest(2092, 620, player, 0, new StoneSkin(), this, false);
            accessoryChest = new TreasureChest(2373, 620, player, 0, new HeartOfStone(), this, false);

            weaponChest.canOpen = false;
            outfitChest.canOpen = false;
            hatChest.canOpen = false;
            accessoryChest.canOpen = false;

            // The keys follow weapon, outfit, hat, accessory; this file uses the order only to
            // loop over all chests.
            treasureChests.Add("1", weaponChest);
            treasureChests.Add("2", outfitChest);
            treasureChests.Add("3", hatChest);
            treasureChests.Add("4", accessoryChest);

            // Each lock is a 74x72 box, 75 pixels right of its chest's RecX at Y 443.
            // UpdateRewardBoxes and Draw measure the player's distance to its center.
            weaponLockRec = new Rectangle(weaponChest.RecX + 75, 443, 74, 72);
            outfitLockRec = new Rectangle(outfitChest.RecX + 75, 443, 74, 72);
            hatLockRec = new Rectangle(hatChest.RecX + 75, 443, 74, 72);
            accessoryLockRec = new Rectangle(accessoryChest.RecX + 75, 443, 74, 72);

        }

        /// <summary>
        /// Rebuilds the arena. It keeps platforms[0], the floor the portals stand on, and rebuilds
        /// the bounds. It clears the interactive objects before adding them again, so a second call
        /// never hits duplicate dictionary keys.
        /// </summary>
        public void AddBossPlatsAndObjects()
        {
            if (platforms.Count > 1)
                platforms.RemoveRange(1, platforms.Count - 1);
            AddBounds();
            currentBackgroundMusic = Sound.MusicNames.none;
            interactiveObjects.Clear();

            // The exploding flowers appear only while the boss has fewer than two recorded
            // defeats. After that, keys "0" and "1" are absent and the objects start at "2".
            if (game.betaBossManager.betaBossDefeats["Asp"] < 2)
            {
                interactiveObjects.Add("0", new ExplodingFlower(game, 2563, mapRec.Y + 659, false, 2400));
                interactiveObjects.Add("1", new ExplodingFlower(game, 4126, mapRec.Y + 711, false, 2400));
            }

            


            // Resets the summon sequence so a rebuilt arena starts from its first step.
            aspSummonState = 0;
            aspSummonTimer = 0;

            wall = new Platform(Game1.whiteFilter, new Rectangle(2281, mapRec.Y + 497, 122, 550), false, false, false, Platform.PlatformType.Room, false);

            // The rocks fall over x 2592 to 4320, the arena to the right of the final gate.
            fallingRocks = new FallingRocks(new Rectangle(2592, mapRec.Y + 155, 1728, 800), game);
            foregroundRocks = new FallingRocks(new Rectangle(2592, mapRec.Y + 155, 1728, 800), game, true);

            interactiveObjects.Add("2", fallingRocks);
            interactiveObjects.Add("3", foregroundRocks);


            // finalGate is kept in a field so UpdateMapAnimations can close and disable it when
            // the fight starts, shutting the player in.
            finalGate = new ProximityGate(game, 2281, mapRec.Y + 597, this, false, 300, 10);

            // The approach gates stand every 265 pixels from x 434 up to the final gate at 2281.
            interactiveObjects.Add("4", new ProximityGate(game, 434, mapRec.Y + 597, this, false, 300, 10));
            interactiveObjects.Add("5", new ProximityGate(game, 699, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("6", new ProximityGate(game, 964, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("7", new ProximityGate(game, 1229, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("8", new ProximityGate(game, 1494, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("9", new ProximityGate(game, 1759, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("10", new ProximityGate(game, 2024, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("11", finalGate);

            interactiveObjects.Add("12", new PyramidTorch(2664, mapRec.Y + 527, PyramidTorch.FireColor.red, false));
            interactiveObjects.Add("13", new PyramidTorch(3092, mapRec.Y + 527, PyramidTorch.FireColor.red, false));
            interactiveObjects.Add("14", new PyramidTorch(3653, mapRec.Y + 527, PyramidTorch.FireColor.red, false));
            interactiveObjects.Add("15", new PyramidTorch(4061, mapRec.Y + 527, PyramidTorch.FireColor.red, false));

            // These walls and ceilings use absolute coordinates. RevealSimulationRoom removes them
            // again by trimming platforms back to platforms[0].
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(4661, -271, 50, 950), false, false, false, Platform.PlatformType.Room, false));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(2544, -271, 50, 600), false, false, false, Platform.PlatformType.Room, false));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(-33, 250, 2600, 50), false, false, false, Platform.PlatformType.Room, false));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(4327, -473, 50, 1150), false, false, false, Platform.PlatformType.Room, false));
            platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(2314, -309, 2300, 50), false, false, false, Platform.PlatformType.Room, false));

        }

        public override void LoadContent()
        {
            // The layout is rebuilt on every load, so each visit gets a full set of gates, rocks,
            // torches and flowers.
            AddBossPlatsAndObjects();
            base.LoadContent();
            Sound.LoadZoneBank("pyramid.bnk");
            background1 = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/background");
            background2 = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/background2");
            foreground = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/foreground");
            foreground2 = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/foreground2");
            midPlat = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/plat");

            portal = ContentLoader.LoadContent(MapClass.content, @"Maps\Beta Boss\Beta Boss Portal");
            tube = content.Load<Texture2D>(@"Maps\Beta Boss\tube");
            simulationRoom = content.Load<Texture2D>(@"Maps\Beta Boss\background");

            accessoryIcon = game.Content.Load<Texture2D>(@"Maps\Beta Boss\accessories");
            hatIcon = game.Content.Load<Texture2D>(@"Maps\Beta Boss\hats");
            weaponIcon = game.Content.Load<Texture2D>(@"Maps\Beta Boss\weapons");
            outfitIcon = game.Content.Load<Texture2D>(@"Maps\Beta Boss\shirts");

            Sound.LoadSoundBank("beta_boss");
            SetSoundEmittersOnEnter();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.AspBossContent(content, false);
        }

        /// <summary>
        /// Clearing these flags makes each entry restart the encounter: the trigger can fire again
        /// and the arena art is opaque. The tube offsets and the betaBossManager flags are not
        /// reset here.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            destroyedAsp = false;
            backgroundRevealed = false;
            backgroundAlpha = 1;
            spawnedAsp = false;
            asp = null;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundBank("beta_boss");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, @"_play");
            // Runs every frame from Update and keeps the fight track stopped until spawnedAsp is
            // set.
            if (!spawnedAsp) //Stops Asp Dance
            {
                Sound.StopTrack("asp_fight", false);
            }
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience(@"ambience_pyramid_general");
        }

        public override void LeaveMap()
        {
            base.LeaveMap();

            // Leaving restores the player to full health and disables the exit portal until the
            // next victory.
            player.Health = player.totalMaxHealth;

            exitPortal.IsUseable = false;
            for (int i = 0; i < treasureChests.Count; i++)
            {
                treasureChests.ElementAt(i).Value.isHidden = true;
            }
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Clearing first makes betaGate soundEmitters[0], the index Update uses for the portal
            // start sound.
            soundEmitters.Clear();

            SetUpSoundEmitter(ref betaGate, 3195, 192, false);
        }

        /// <summary>
        /// Called every frame after the boss dies. Starting from 1, the fade takes about 100 frames
        /// while the reverb crossfade moves from 0 to 1. The else branch fires only once, because
        /// it sets exitPortal.IsUseable, which its own condition tests.
        /// </summary>
        public void RevealSimulationRoom()
        {

            // Shows the chests again each frame, undoing the hiding that Update does before the
            // win.
            for (int i = 0; i < treasureChests.Count; i++)
            {
                 treasureChests.ElementAt(i).Value.isHidden = false;
            }
            if (backgroundAlpha > 0)
            {
                backgroundAlpha -= .01f;
                Sound.SetReverbCrossfade(1f - backgroundAlpha);
            }
            else if (!exitPortal.IsUseable)
            {
                backgroundRevealed = true;
                exitPortal.IsUseable = true;

                // Strips the arena walls and ceilings so the player can walk freely around the
                // simulation room.
                if (platforms.Count > 1)
                    platforms.RemoveRange(1, platforms.Count - 1);
                AddBounds();
            }
            // Key spending runs every frame after the win, from the start of the fade.
            UpdateRewardBoxes();
        }

        public void UpdateRewardBoxes()
        {
            // The key is checked once for all four locks. The chests are built 281 pixels apart,
            // so the player can be within 100 of at most one lock, and the lock's flag turns true
            // right away, so holding interact spends only one key per lock.
            if (CheckKey())
            {
                if (Vector2.Distance(weaponLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Weapon"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.ready)
                {
                    Sound.PlaySoundEventForPlayer(@"beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Weapon"] = true;
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Im_A_Snake);
                }
                if (Vector2.Distance(outfitLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Outfit"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.ready)
                {
                    Sound.PlaySoundEventForPlayer(@"beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Outfit"] = true;
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Im_A_Snake);
                }
                if (Vector2.Distance(hatLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Hat"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.ready)
                {
                    Sound.PlaySoundEventForPlayer(@"beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Hat"] = true;
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Im_A_Snake);
                }

                if (Vector2.Distance(accessoryLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Accessory"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.ready)
                {
                    Sound.PlaySoundEventForPlayer(@"beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Accessory"] = true;
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Im_A_Snake);

                }
            }

            // An unlocked reward lifts its tube 5 pixels per frame until it is above -720, which
            // uncovers the chest under it.
            if (game.betaBossManager.betaBossBooleans[bossName + "Weapon"] && weaponTubeY > -720)
            {
                weaponTubeY -= 5;
            }
            if (game.betaBossManager.betaBossBooleans[bossName + "Outfit"] && shirtTubeY > -720)
            {
                shirtTubeY -= 5;
            }
            if (game.betaBossManager.betaBossBooleans[bossName + "Hat"] && hatTubeY > -720)
            {
                hatTubeY -= 5;
            }
            if (game.betaBossManager.betaBossBooleans[bossName + "Accessory"] && accessoryTubeY > -720)
            {
                accessoryTubeY -= 5;
            }
        }

        public bool CheckKey()
        {
            // ContainsKey is checked first, so a player who never held the key gets false instead
            // of a missing-key lookup.
            if (player.StoryItems.ContainsKey(bossName + " Reward Key") && player.StoryItems[bossName + " Reward Key"] > 0)
            {
                return true;
            }
            return false;
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Runs once, on the first frame after the spawned boss finishes dying: it grants the
            // key, silences the fight and records the win. The defeat count it raises also decides
            // whether the flowers appear on later visits.
            if (asp != null && asp.finishedDying && !destroyedAsp && spawnedAsp)
            {
                player.AddStoryItem(bossName + " Reward Key", "a Reward Key", 1);
                destroyedAsp = true;
                Sound.StopTrack(currentBackgroundMusic.ToString(), true);
                currentBackgroundMusic = Sound.MusicNames.none;
                Sound.StopAmbience(@"ambience_pyramid_general");
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, @"beta_boss_portal_start");
                Sound.PlayGlobalSoundEvent("beta_boss_map_transition");
                asp.StopSound();
                game.betaBossManager.betaBossBooleans[bossName + "Destroyed"] = true;
                game.betaBossManager.betaBossDefeats[bossName]++;
            }

            // Until the win, this keeps the exit portal unusable and the chests hidden whenever
            // something turns the portal on.
            if (destroyedAsp)
                RevealSimulationRoom();
            else if (exitPortal.IsUseable)
            {
                exitPortal.IsUseable = false;
                for (int i = 0; i < treasureChests.Count; i++)
                {
                    treasureChests.ElementAt(i).Value.isHidden = true;
                }
            }

            // Example: the trigger sets the timer to 120. At 0 the state becomes 1 (rocks, timer
            // 180), then 2 (rocks, timer 180), then 3 (the boss spawns). That is 480 frames from
            // trigger to boss.
            if (spawnedAsp && !destroyedAsp && aspSummonState < 3)
            {
                aspSummonTimer--;
                if (aspSummonTimer <= 0)
                {
                    aspSummonState++;
                    if (aspSummonState == 3)
                    {
                        // The boss is created at Y mapRec.Y - 54, which is -454, and registered as
                        // the chapter's current boss so the boss-fight flag and DrawMapLines
                        // apply.
                        asp = new AspBoss(new Vector2(2178, game.CurrentChapter.CurrentMap.mapRec.Y - 54), bossName, game, ref player, game.CurrentChapter.CurrentMap, true);
                        asp.health = asp.MaxHealth;
                        asp.SetHealthBarAtMax();
                        asp.SetShieldAtMax();
                        asp.StartAsp();
                        game.CurrentChapter.CurrentBoss = asp;
                        game.CurrentChapter.BossFight = true;
                    }
                    else
                    {
                        fallingRocks.Activate(2, 10, 1);
                        foregroundRocks.Activate(2, 10, 1);
                        Sound.PlayGlobalSoundEvent(@"asp_rocks_fall");
                        Sound.PlayGlobalSoundEvent(@"asp_rumble_small");
                        game.Camera.ShakeCamera(60, 1f, false);
                        aspSummonTimer = 180;

                    }

                }
            }



        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            HelperMethods.UpdateAnimation(ref portalDelay, 2, ref portalFrame, 53);
            // The fight zone starts just left of the final gate at 2281. It stays active until the
            // boss enters its dying state, and then the camera eases back.
            if (player.PositionX > 2250 && (asp == null || (asp != null && asp.movementState != AspBoss.MovementState.dying)))
            {
                // The zoom drops 0.003 per frame from 1 and is clamped at 0.8, reaching it in
                // about 67 frames.
                if (game.CurrentChapter.CurrentMap.ZoomLevel > .8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= .003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (target < 280)
                    target += 1;
                if (game.CurrentChapter.CurrentMap.ZoomLevel < .8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = .8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                // Fires once per visit: it starts the fight music, shuts the final gate behind the
                // player and starts the 120-frame countdown that Update consumes.
                if (!(spawnedAsp || destroyedAsp))
                {
                    currentBackgroundMusic = Sound.MusicNames.asp_fight;
                    spawnedAsp = true;
                    finalGate.CloseGate();
                    finalGate.disabled = true;
                    game.Camera.ShakeCamera(5, 15, false);
                    aspSummonTimer = 120;
                }
            }
            else if (zoomLevel < 1)
            {
                // Outside the zone, the zoom climbs back by 0.003 per frame and is clamped at 1.
                // target falls only while the zoom is below 1, so a fresh entry keeps it at 213.
                game.CurrentChapter.CurrentMap.ZoomLevel += .003f;
                if (target > 0)
                    target -= 1;
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 1)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 1;
                }
                game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
            }
            // During the fight the camera follows the lift in target; after the win it only limits
            // the top edge, at 498.
            if (!destroyedAsp)
                SetCameraLockY(520 - target);
            else
            {
                SetCameraTopLockY(498);
            }
            // Overrides the canOpen = true that Draw sets for unlocked rewards, so no chest opens
            // before the fade finishes.
            if (!backgroundRevealed)
            {
                for (int i = 0; i < treasureChests.Count; i++)
                {
                    treasureChests.ElementAt(i).Value.canOpen = false;
                }
            }

        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The exit portal stands at x 3367 on the floor, the same spot where the portal art
            // and the betaGate emitter sit.
            exitPortal = new Portal(3367, platforms[0], mapName, Portal.DoorType.Portal);
            exitPortal.FButtonYOffset = -30;

            // The entry point can only be arrived at, never used from this side.
            enterFromOtherMap = new Portal(90, platforms[0], mapName, Portal.DoorType.none);
            enterFromOtherMap.IsUseable = false;

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            
            // The prompt is a 43x65 box centered over the lock and 70 pixels above it. Example:
            // lock X + 37 - 21 = lock X + 16, and Y 443 - 70 = 373.
            Rectangle weapon = new Rectangle(weaponLockRec.X + weaponLockRec.Width / 2 - 43 / 2, weaponLockRec.Y - 70, 43, 65);
            Rectangle hat = new Rectangle(hatLockRec.X + hatLockRec.Width / 2 - 43 / 2, hatLockRec.Y - 70, 43, 65);
            Rectangle outfit = new Rectangle(outfitLockRec.X + outfitLockRec.Width / 2 - 43 / 2, outfitLockRec.Y - 70, 43, 65);
            Rectangle accessory = new Rectangle(accessoryLockRec.X + accessoryLockRec.Width / 2 - 43 / 2, accessoryLockRec.Y - 70, 43, 65);

            // The tube is drawn before the arena art, so it only shows once backgroundAlpha fades.
            s.Draw(tube, new Vector2(weaponChest.RecX, weaponTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans[bossName + "Weapon"])
            {
                weaponChest.canOpen = true;

                // Rectangle is a value type with value equality, so Contains and Remove match the
                // rebuilt rectangle each frame.
                if (Chapter.effectsManager.fButtonRecs.Contains(weapon))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(weapon);
                }
            }
            else
            {
                // The prompt appears only after the reveal, with a key in hand and the player
                // within 100 pixels; otherwise it is removed so it does not linger.
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), weaponLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(weapon))
                    {
                        Chapter.effectsManager.AddFButton(new Rectangle(weapon.X, weapon.Y, 43, 65));
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(weapon))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(weapon);
                    }
                }
            }


            s.Draw(tube, new Vector2(outfitChest.RecX, shirtTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans[bossName + "Outfit"])
            {
                outfitChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(outfit))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(outfit);
                }
            }
            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), outfitLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(outfit))
                    {
                        Chapter.effectsManager.AddFButton(new Rectangle(outfit.X, outfit.Y, 43, 65));
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(outfit))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(outfit);
                    }
                }
            }

            s.Draw(tube, new Vector2(hatChest.RecX, hatTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans[bossName + "Hat"])
            {
                hatChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(hat))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(hat);
                }
            }
            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), hatLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(hat))
                    {
                        Chapter.effectsManager.AddFButton(new Rectangle(hat.X, hat.Y, 43, 65));
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(hat))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(hat);
                    }
                }
            }

            s.Draw(tube, new Vector2(accessoryChest.RecX, accessoryTubeY), Color.White);
            if (game.betaBossManager.betaBossBooleans[bossName + "Accessory"])
            {
                accessoryChest.canOpen = true;

                if (Chapter.effectsManager.fButtonRecs.Contains(accessory))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(accessory);
                }
            }
            else
            {
                if (CheckKey() && backgroundRevealed && Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), accessoryLockRec.Center.ToVector2()) < 100)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(accessory))
                    {
                        Chapter.effectsManager.AddFButton(new Rectangle(accessory.X, accessory.Y, 43, 65));
                    }
                }
                else
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(accessory))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(accessory);
                    }
                }
            }

            // The arena art covers the tubes drawn above it until backgroundAlpha fades it out.
            s.Draw(background1, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
            s.Draw(background2, new Vector2(background1.Width, mapRec.Y), Color.White * backgroundAlpha);
            // The gates, torches, rocks and flowers are drawn only while alpha is above 0.75.
            // After about 25 frames of fading they are marked hidden instead.
            if (backgroundAlpha > 0.75f)
            {
                foreach (var obj in interactiveObjects)
                {
                    obj.Value.Draw(s);
                }
            }
            else
            {
                foreach (var obj in interactiveObjects)
                {
                    obj.Value.IsHidden = true;
                }
            }
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Sends the exit portal to RealmofTheBetaBoss.toAsp. It starts unusable and is enabled
            // only by RevealSimulationRoom.
            portals.Add(exitPortal, RealmofTheBetaBoss.toAsp);
            exitPortal.IsUseable = false;

        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // The arena foreground is drawn with the same alpha so it fades together with the
            // background.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White * backgroundAlpha);
            s.Draw(foreground2, new Vector2(foreground.Width, mapRec.Y), Color.White * backgroundAlpha);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // The simulation room, reward icons and portal are always drawn, and the black overlay
            // below hides them.
            s.Draw(simulationRoom, new Vector2(0, 0), Color.White);

            s.Draw(hatIcon, new Vector2(hatChest.RecX - 49, 0), Color.White);
            s.Draw(outfitIcon, new Vector2(outfitChest.RecX - 49, 0), Color.White);
            s.Draw(weaponIcon, new Vector2(weaponChest.RecX - 49, 0), Color.White);
            s.Draw(accessoryIcon, new Vector2(accessoryChest.RecX - 49, 0), Color.White);

            // portalFrame is zero-based while the texture keys start at "Gate1", hence the + 1.
            s.Draw(portal["Gate" + (portalFrame + 1)], new Vector2(3195, 192), Color.White);

            // This full-map black overlay fades with backgroundAlpha; at 0 it vanishes and reveals
            // the room behind it.
            s.Draw(Game1.whiteFilter, mapRec, Game1.backgroundBlack * backgroundAlpha);
            // The boss's map lines are drawn only while an Asp fight is active, and they use the
            // same alpha so they fade with the arena.
            if (game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss is AspBoss)
            {
                (game.CurrentChapter.CurrentBoss as AspBoss).DrawMapLines(s, backgroundAlpha);
            }
            s.End();
        }
    }
}
