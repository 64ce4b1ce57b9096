/*
 * Runs the bonus boss arena from entry to reward. On the first Update after entering, it spawns
 * the chariot phase and hands control to a cutscene; SpawnSecondBoss then starts the second phase
 * with a TimeKnight. When that knight finishes dying, destroyedAsp flips. From then on, each frame
 * RevealSimulationRoom fades a white flash, strips the arena platforms and opens the exit portal,
 * while UpdateRewardBoxes spends Reward Keys to raise tubes. Draw and DrawBackgroundAndParallax
 * switch between the desert scene and the reward room on the same destroyedAsp flag, and
 * glitchTimer/glitchNum choose glitched texture variants. Unlocked tubes are kept in
 * game.betaBossManager.betaBossBooleans, so they persist outside this map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// A boss map whose fight state is rebuilt by ResetMapAssetsOnEnter on every entry, while the
    /// chests, lock rectangles and portals are built once and reused.
    /// </summary>
    class EndlessDesertBeta:MapClass
    {
        public int bossPosX;
        Texture2D leftSky;
        Texture2D sky11;
        Texture2D sky22;
        Texture2D sky21;
        Texture2D moon;
        Texture2D back1;
        Texture2D back2;
        Texture2D parallax1;
        Texture2D parallax2;
        Texture2D parallax3;
        TimeKnightPhaseOne chariot;
        ShootingStar star;
        Texture2D shootingStar;
        Texture2D backGlitch11;
        Texture2D backGlitch12;
        Texture2D backGlitch21;
        Texture2D backGlitch22;
        Texture2D parallax1Glitch1;
        Texture2D parallax1Glitch2;
        Texture2D parallax2Glitch1;
        Texture2D parallax2Glitch2;
        Texture2D parallax3Glitch1;
        Texture2D parallax3Glitch2;
        Texture2D skyGlitch1;
        Texture2D skyGlitch2;

        /// <summary>
        /// Frames left in the current glitch burst; Update counts it down by one per frame, and
        /// while it is above zero every layer draws its glitched texture instead of the normal one.
        /// </summary>
        int glitchTimer= 0;
        /// <summary>
        /// Selects which of the two glitched texture sets is drawn: 0 uses the "1" variants, 1 uses
        /// the "2" variants.
        /// </summary>
        int glitchNum= 0;

        int borderFrame;
        int borderDelay;
        Platform bossWall;

        TimeKnight timeKnight;

        /// <summary>
        /// Set once the knight's Die() reports true. It switches drawing to the reward room and
        /// drives RevealSimulationRoom every frame.
        /// </summary>
        bool destroyedAsp = false;
        /// <summary>
        /// Becomes true only after the white flash has fully faded; until then UpdateMapAnimations
        /// forces every chest shut and Draw shows no F prompts.
        /// </summary>
        bool backgroundRevealed = false;
        float backgroundAlpha = 1;
        /// <summary>
        /// Guards the one-time spawn of the chariot in Update; ResetMapAssetsOnEnter clears it so
        /// every entry restarts the fight.
        /// </summary>
        bool spawnedAsp = false;

        //EndlessDesertBeta represents the portal in the real boss room that sends you back to ASP.
        //enterFromOtherMap is for powers.
        public static Portal exitPortal;
        public static Portal enterFromOtherMap;

        /// <summary>
        /// Reward-room art: the tube drawn over each chest, the room background and one icon per
        /// reward slot.
        /// </summary>
        Texture2D normalBackground;
        Texture2D tube;
        Texture2D simulationRoom;
        Texture2D weaponIcon;
        Texture2D hatIcon;
        Texture2D outfitIcon;
        Texture2D accessoryIcon;
        Dictionary<string, Texture2D> portal;

        TreasureChest weaponChest;
        TreasureChest hatChest;
        TreasureChest outfitChest;
        TreasureChest accessoryChest;

        /// <summary>
        /// Lock areas above each chest. Their centers are what the player must stand within 100
        /// pixels of to unlock a tube, and they also anchor the F button prompts.
        /// </summary>
        Rectangle weaponLockRec;
        Rectangle hatLockRec;
        Rectangle outfitLockRec;
        Rectangle accessoryLockRec;

        Platform wall1;
        Platform wall2;

        /// <summary>
        /// Vertical draw position of each tube. Each starts at 0 and rises 5 pixels a frame once
        /// its slot is unlocked, stopping at -720 after 144 frames. ResetMapAssetsOnEnter does not
        /// touch these.
        /// </summary>
        int weaponTubeY;
        int hatTubeY;
        int shirtTubeY;
        int accessoryTubeY;

        /// <summary>
        /// Frame counter and delay for the portal gate animation drawn in the reward room as "Gate"
        /// + (portalFrame + 1).
        /// </summary>
        int portalFrame;
        int portalDelay;

        SoundEmitter betaGate;
        /// <summary>
        /// Opacity of the full-map white overlay. It is 0 during the fight, set to 1.5 on the
        /// boss's death, and lowered by 0.01 a frame in RevealSimulationRoom.
        /// </summary>
        float flashAlpha;

        /// <summary>
        /// Prefix for every key used with the beta boss manager and the player's story items, e.g.
        /// "Time Knight" + "Weapon" gives "Time KnightWeapon", the literal that Draw checks.
        /// </summary>
        string bossName = "Time Knight";

        public EndlessDesertBeta(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1500;
            mapWidth = 4600;
            mapName = "Endless Desert Beta";
            displayName = "enDLesS DEseRt bEta";
            // The map rectangle sits so that its bottom is at y 1080 less the unused height: Y =
            // -1500 + 1080 = -420, spanning y -420 to 780.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1200);

            // Starting value only; SpawnEnemyWave overwrites it with a random 3 to 5 before
            // spawning.
            enemyAmount = 5;

            yScroll = true;
            zoomLevel = .78f;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            // SetPortals reads platforms[0], so it must run after AddPlatforms.
            SetPortals();

            // The four entries give the dictionary a Count of 4, which SpawnEnemyWave uses as the
            // range for its random pick, matching its cases 0 through 3. Adding or removing an
            // entry changes which cases can be chosen.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Goblin", 0);
            enemyNamesAndNumberInMap.Add("Corrupted H.A.M. M.E.L.T", 0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);

            currentBackgroundMusic = Sound.MusicNames.none;

            // The shooting star is updated in Update and drawn in the sky layer only while the
            // fight scene is shown.
            star = new ShootingStar(100, 1600, -200);

            // A tall block at the right map edge (x 4600), starting 400 pixels above the map top
            // and extending MapHeight + 1000 pixels down.
            bossWall = new Platform(Game1.whiteFilter, new Rectangle(4600, mapRec.Y-400, 500, MapHeight + 1000), false, false, false, Platform.PlatformType.Room, false);

            // The four chests stand 281 pixels apart at x 1530, 1811, 2092 and 2373, each holding
            // one reward item. All start locked and are hidden on entry until the boss is beaten.
            weaponChest= new TreasureChest(1530,620,player, 0,new TimeKnightSpearv2(), this, false);
            hatChest = new TreasureChest(1811, 620, player, 0, new TimeKnightHelmv2(), this, false);
            outfitChest = new TreasureChest(2092, 620, player, 0, new TimeKnightArmorv2(), this, false);
            accessoryChest = new TreasureChest(2373, 620, player, 0, new TimeKnightsHourglassv2(), this, false);

            weaponChest.canOpen = false;
            outfitChest.canOpen = false;
            hatChest.canOpen = false;
            accessoryChest.canOpen = false;
            // RevealSimulationRoom, Update and UpdateMapAnimations walk this dictionary by index,
            // so all four chests must be registered here to be hidden, shown and locked together.
            treasureChests.Add("1", weaponChest);
            treasureChests.Add("2", outfitChest);
            treasureChests.Add("3", hatChest);
            treasureChests.Add("4", accessoryChest);

            //used for icon above the chests, and the f button
            weaponLockRec= new Rectangle(weaponChest.RecX+75,443,74,72);
            // Each lock area is 75 pixels right of its chest. For the weapon chest it spans x 1605
            // to 1679 and y 443 to 515, centered at (1642, 479); the four centers are 281 apart,
            // so the player can never be within 100 pixels of two at once.
            outfitLockRec = new Rectangle(outfitChest.RecX + 75, 443, 74, 72);
            hatLockRec = new Rectangle(hatChest.RecX + 75, 443, 74, 72);
            accessoryLockRec = new Rectangle(accessoryChest.RecX + 75, 443, 74, 72);
        }
        #region Routine Methods
        /// <summary>
        /// Loads both the normal and glitched versions of every desert layer, because the glitch
        /// can swap them on any frame. It also loads the reward room art and the sound bank, then
        /// sets up the portal sound emitter.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            leftSky = content.Load<Texture2D>("Maps\\History\\Boss Desert\\leftSky");
            sky11 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky11");
            sky22 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky22");
            sky21 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky21");
            moon = content.Load<Texture2D>("Maps\\History\\Boss Desert\\moon");
            back1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back1");
            back2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back2");
            parallax1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1");
            parallax2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2");
            parallax3 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3");
            shootingStar = content.Load<Texture2D>("Maps\\History\\Boss Desert\\ShootingStar");
            backGlitch11 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch11");
            backGlitch12= content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch12");
            backGlitch21 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch21");
            backGlitch22 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch22");
            parallax1Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1Glitch1");
            parallax1Glitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1Glitch2");
            parallax2Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2Glitch1");
            parallax2Glitch2= content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2Glitch2");
            parallax3Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3Glitch1");
            parallax3Glitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3Glitch2");
            skyGlitch1= content.Load<Texture2D>("Maps\\History\\Boss Desert\\skyGlitch1");
            skyGlitch2= content.Load<Texture2D>("Maps\\History\\Boss Desert\\skyGlitch2");

            LoadNPC("Rogue H.A.M. M.E.L.T");
            LoadNPC("Time Knight");

            // The two object_axis events are loaded here and released with the same arguments in
            // UnloadContent; the two lists must stay in step.
            Sound.LoadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
            portal = ContentLoader.LoadContent(content, "Maps\\Beta Boss\\Beta Boss Portal");
            tube = content.Load<Texture2D>("Maps\\Beta Boss\\tube");
            simulationRoom = content.Load<Texture2D>("Maps\\Beta Boss\\background");

            accessoryIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\accessories");
            hatIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\hats");
            weaponIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\weapons");
            outfitIcon = game.Content.Load<Texture2D>("Maps\\Beta Boss\\shirts");

            Sound.LoadSoundBank("beta_boss");
            SetSoundEmittersOnEnter();
            
        }

        /// <summary>
        /// Loads content for every enemy type SpawnEnemyWave can create, plus the Time Knight boss
        /// and the two-bar boss HUD used by both phases.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
            EnemyContentLoader.BurnieBuzzardEnemy(content);
            EnemyContentLoader.TimeKnightBoss(content);
            EnemyContentLoader.DualBossHUD(content);
        }
        /// <summary>
        /// Returns the map to its pre-fight state on every entry, so the chariot spawn in Update,
        /// the hidden chests and the 0.78 zoom all start over.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // Each enemy's sound object is freed before the list is cleared, since clearing drops
            // the only references this map holds to them.
            foreach (Enemy headlessHorseman in enemiesInMap)
            {
                if (headlessHorseman.soundObject != null)
                {
                    headlessHorseman.soundObject.FreeObject();
                }
            }
            currentBackgroundMusic = Sound.MusicNames.none;
            enemiesInMap.Clear();
            destroyedAsp = false;
            backgroundRevealed = false;
            backgroundAlpha = 1;
            spawnedAsp = false;
            // Clearing timeKnight keeps Update's death check from firing on a knight left over
            // from a previous visit.
            timeKnight = null;

            // Chests stay hidden until RevealSimulationRoom shows them after the boss dies.
            weaponChest.isHidden = true;
            outfitChest.isHidden = true;
            hatChest.isHidden = true;
            accessoryChest.isHidden = true;
           
            // The boss's death sets the zoom to 1, so it is restored here and applied instantly
            // rather than eased.
            zoomLevel = .78f;
            game.Camera.SetZoomInstantly(zoomLevel);
        }
        public override void UnloadContent()
        {
            base.UnloadContent();

            Sound.UnloadSoundBank("beta_boss");
            UnloadNPC("Rogue H.A.M. M.E.L.T");
            UnloadNPC("Time Knight");
            Sound.UnloadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
        }

        /// <summary>
        /// Runs every frame from Update. While the fight hasn't been spawned yet, it stops the
        /// march track so that track doesn't carry over into a fresh entry.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
            if (!spawnedAsp)
            {
                Sound.StopTrack("time_knight_march", false);
            }
        }
        public override void PlayAmbience()//dynamic, the view will determine whether the player can hear the ambient sound.
        {
            Sound.PlayAmbience("ambience_desert");
        }
        #endregion
        //just in case I want to have a new wave of enemies everytime the boss fight resets.
        public void SpawnEnemyWave()
        {
            // Next(3, 6) excludes 6, so the target is 3, 4 or 5.
            enemyAmount = Game1.randomNumberGen.Next(3, 6);

            while (enemiesInMap.Count < enemyAmount)
            {
                Enemy enemy;

                // With four names registered this is Next(4), giving 0 to 3.
                int unit = Game1.randomNumberGen.Next(enemyNamesAndNumberInMap.Count);
                //random number from 0 through 3
                switch (unit)
                {
                  
                    case 0://Burnie Buzzard
                        
                        // Buzzards fly. Their x is taken from 100 pixels left of the boss to 400
                        // pixels past its right edge, and their y from 100 to 300 below the map
                        // top (y -320 to -120). They roam inside a rectangle inset 300 pixels from
                        // each side of the map.
                        enemy = new BurnieBuzzard(new Vector2((float)Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX - 100, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 400), (float)Game1.randomNumberGen.Next(mapRec.Y + 100, mapRec.Y + 300)),
                                                    "Burnie Buzzard", game, ref player, this, new Rectangle(300, mapRec.Y+300, mapWidth-600, 500), Enemy.EnemyLevel.ch4Tier3);
                        enemy.Hostile = true;
                        // Staggers each enemy's appearance by a random 0 to 159 frames so a wave
                        // doesn't spawn all at once.
                        enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        enemy.UpdateRectangles();
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                        break;
                    case 1://Goblin
                        enemy = new Goblin(new Vector2(0, 0),
                                                  "Goblin", game, ref player, this, Enemy.EnemyLevel.ch4Tier3);
                        // Ground enemies appear 200 to 800 pixels right of the boss's right edge.
                        // For a boss at x 3000 that is 600 wide, x is picked from 3800 to 4399 and
                        // then clamped below.
                        monsterX = Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width+200, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width+800);
                        
                        // Keeps the enemy between x 300 and 4100 (mapWidth - 500); in the example
                        // above, 4300 becomes 4100.
                        monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500);
                        // Stands the enemy 10 pixels above the top of platforms[platformNum] so it
                        // drops onto that platform.
                        monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                        enemy.Position=(new Vector2(monsterX, monsterY));
                            
                        enemy.Hostile = true;
                        enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        enemy.UpdateRectangles();
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Goblin"]++;
                        break;
                    case 2://Castle Creep
                        enemy = new CastleCreep(new Vector2(0, 0),
                                                  "Castle Creep", game, ref player, this,  Enemy.EnemyLevel.ch4Tier3);
                        monsterX = Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 200, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 800);

                        monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500);
                        monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                        enemy.Position = (new Vector2(monsterX, monsterY));

                        enemy.Hostile = true;
                        enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        enemy.UpdateRectangles();
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Castle Creep"]++;
                        break;
                    case 3://Corrupted H.A.M. M.E.L.T
                        enemy = new CorruptedHAMMELT(new Vector2(0, 0),
                                                  "Corrupted H.A.M. M.E.L.T", game, ref player, this,200, Enemy.EnemyLevel.ch4Tier3, CorruptedHAMMELT.RandomMoveType.stayOnPlat);
                        monsterX = Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 200, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 800);

                        monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500);
                        monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                        enemy.Position = (new Vector2(monsterX, monsterY));

                        enemy.Hostile = true;
                        enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        enemy.UpdateRectangles();
                        AddEnemyToEnemyList(enemy);
                        enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"]++;
                        break;
               
                }
            }
        }
        /// <summary>
        /// Starts the second phase. The chariot is refilled and moved to x 0, the player keeps the
        /// same horizontal offset from it, and a new TimeKnight becomes the chapter's second boss.
        /// Update's death check watches that knight.
        /// </summary>
        public void SpawnSecondBoss()
        {
            // The offset is measured before the chariot moves. For example, player at 1200 and
            // chariot at 800 gives 400, so the player is placed at x 400 once the chariot is at 0.
            int playerDistanceX = player.RecX - chariot.RecX;
            // Both the single and dual health bars are filled, since the two-bar boss HUD shows
            // the chariot and the knight together.
            chariot.SetHealthBarAtMax();
            chariot.SetHealthBarAtMax_Dual();
            chariot.StopShakeHealthBar();
            chariot.trollFree = true;
            chariot.RecX = 0;
            chariot.PositionX = 0;

            player.PositionX = chariot.RecX+playerDistanceX;
            // Recomputes the player's rectangle from the new PositionX so collision and drawing
            // match this frame.
            player.UpdatePosition();
            player.FacingRight = true;

            //not really the position, it is getting driven by the horse. So it will to be updated
            timeKnight = new TimeKnight(new Vector2(500, -451), "Time Knight", game, ref player, this, true);
            // Both health bars of the new knight are filled for the same dual HUD.
            timeKnight.UpdatePosition();
            timeKnight.SetHealthBarAtMax();
            timeKnight.SetHealthBarAtMax_Dual();

            timeKnight.facingRight = false;
            //phase 2 of asp, go!
            timeKnight.MakeSecondBoss();

            // Drawing and the death sequence find the knight through SecondBoss as well as through
            // timeKnight.
            game.CurrentChapter.SecondBoss = timeKnight;

            // The camera snaps to the player because the player was just moved instantly.
            game.Camera.SetCenterInstantly(player);
        }
        /// <summary>
        /// Leaving heals the player to full and locks the exit portal again, so the next visit
        /// starts with it closed.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();

            player.Health = player.totalMaxHealth;

            exitPortal.IsUseable = false;
        }
        /// <summary>
        /// The sound emitters are rebuilt from nothing each time, leaving betaGate as the only
        /// emitter set up here; Update plays the portal start sound through soundEmitters[0].
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();

            // The emitter sits at (3195, 192), the same spot where the reward room draws the
            // portal gate.
            SetUpSoundEmitter(ref betaGate, 3195, 192);
        }
        /// <summary>
        /// Called every frame once the boss is dead. It shows the chests, then fades the white
        /// flash; on the first frame after the fade it converts the arena to the reward room. It
        /// ends by running the key and tube logic.
        /// </summary>
        public void RevealSimulationRoom()
        {
            //uncover the chests. The chests and the icons above them will dissappear at the same time.
            for (int i = 0; i < treasureChests.Count; i++)
            {
                treasureChests.ElementAt(i).Value.isHidden = false;
            }
            // From 1.5, the flash takes about 150 frames to reach 0. Because color channels can't
            // exceed full, it stays fully white for roughly the first 50 of them.
            if (flashAlpha > 0)
            {
                flashAlpha -= .01f;
                Sound.SetReverbCrossfade(1-Math.Min(flashAlpha, 1));
            }
            else if (!exitPortal.IsUseable)
            {
                backgroundRevealed = true;
                exitPortal.IsUseable = true;

                //moves from top platform to bottom simulation room.
                if (platforms.Count > 1)
                {
                    // Keeps only platforms[0], the floor both portals stand on, and drops every
                    // platform above it.
                    platforms.RemoveRange(1, platforms.Count - 1);
                }
                // Bounds are added again after the platform list is cut down.
                AddBounds();
            }
            // Runs on every frame after death, including during the flash. UpdateRewardBoxes
            // doesn't check backgroundRevealed itself, but the chests are kept shut until then.
            UpdateRewardBoxes();

        }
        /// <summary>
        /// Spends one Reward Key per tube. Each slot unlocks when the player has a key, is within
        /// 100 pixels of that slot's lock center, is holding interact and is active, and the slot
        /// isn't already unlocked. Every unlocked slot then raises its tube 5 pixels a frame until
        /// it reaches -720.
        /// </summary>
        public void UpdateRewardBoxes()
        {
            if (CheckKey())
            {
                // Setting the slot's flag in the same frame keeps a held interact button from
                // spending a second key on this tube in later frames.
                if (Vector2.Distance(weaponLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName+"Weapon"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.Active)
                {
                    Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                    // CheckKey is read only once at the top, but the lock centers are 281 pixels
                    // apart, so at most one slot can pass its distance test in a frame and only
                    // one key is taken.
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Weapon"] = true;
                    //if this is the first tube we open, the achievement will be unlocked
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Conqueror_Of_Time);
                }
                if (Vector2.Distance(outfitLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Outfit"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.Active)
                {  
                    Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Outfit"] = true;
                    //if this is the first tube we open, the achievement will be unlocked
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Conqueror_Of_Time);
                }
                if (Vector2.Distance(hatLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Hat"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.Active)
                {
                    Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Hat"] = true;
                    //if this is the first tube we open, the achievement will be unlocked
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Conqueror_Of_Time);
                }
                if (Vector2.Distance(accessoryLockRec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 100 && !game.betaBossManager.betaBossBooleans[bossName + "Accessory"] && HelperMethods.InteractHeld() && player.playerState == Player.PlayerState.Active)
                {
                    Sound.PlaySoundEventForPlayer("beta_boss_reward_unlock");
                    player.RemoveStoryItem(bossName + " Reward Key", 1);
                    game.betaBossManager.betaBossBooleans[bossName + "Accessory"] = true;
                    //if this is the first tube we open, the achievement will be unlocked
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Conqueror_Of_Time);
                }
            }
            // The tubes are driven by the saved flags rather than by this visit's input, so a slot
            // unlocked earlier raises its tube again after re-entry.
            if (game.betaBossManager.betaBossBooleans[bossName + "Weapon"] && weaponTubeY>-720)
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
        /// <summary>
        /// This fella checks to see if we have the key
        /// </summary>
        public bool CheckKey()
        {
            // ContainsKey is tested first so that a player who never had the key gets false
            // instead of an exception from the indexer.
            if (player.StoryItems.ContainsKey(bossName + " Reward Key") && player.StoryItems[bossName + " Reward Key"] > 0)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Per-frame order: sounds and the star, the glitch countdown, the death check, then either
        /// the reward room or keeping the portal locked, and finally the one-time chariot spawn on
        /// the first frame after entry.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // PlayBackgroundMusic runs before the spawn block, so on the first frame spawnedAsp is
            // still false and the march track is stopped.
            PlayBackgroundMusic();
            PlayAmbience();

            star.Update();

            // Counts down the burst started by GlitchMap; at 0 the normal textures return.
            if (glitchTimer > 0)
            {
                glitchTimer--;
            }
            // spawnedAsp and the null check limit this to a knight created by SpawnSecondBoss
            // during this visit. destroyedAsp makes the reward run only once.
            if (timeKnight != null && timeKnight.health <= 0 && !destroyedAsp && spawnedAsp)
            {
                // The rewards are given only on the frame Die() returns true, not on the frame
                // health first reaches 0.
                if (timeKnight.Die())
                {
                    timeKnight.GrantExperience();
                    // The key added here is what CheckKey looks for and what each tube unlock
                    // removes.
                    player.AddStoryItem(bossName + " Reward Key", "a Reward Key", 1);
                    destroyedAsp = true;
                    Sound.StopTrack(currentBackgroundMusic.ToString(), true);
                    currentBackgroundMusic = Sound.MusicNames.none;
                    Sound.StopAmbience("ambience_desert");
                    //sucking/start
                    Sound.PlaySoundEvent(soundEmitters[0].soundObject, "beta_boss_portal_start");
                    Sound.PlayGlobalSoundEvent("beta_boss_map_transition");
                    //beta mode stop, so we can grab the reward keys
                    game.betaBossManager.betaBossBooleans[bossName + "Destroyed"] = true;
                    game.betaBossManager.betaBossDefeats[bossName]++;
                    // Both bosses' sounds are stopped before the chapter's references to them are
                    // dropped.
                    game.CurrentChapter.CurrentBoss.StopSound();
                    game.CurrentChapter.SecondBoss.StopSound();
                    game.CurrentChapter.BossFight = false;
                    game.CurrentChapter.CurrentBoss = null;
                    game.CurrentChapter.SecondBoss = null;
                    // Starting above 1 gives the flash its fully white hold before the fade that
                    // RevealSimulationRoom performs.
                    flashAlpha = 1.5f;
                    // Zooms in for the reward room; ResetMapAssetsOnEnter returns it to 0.78.
                    zoomLevel = 1;
                }

              
            }
            if (destroyedAsp)
            {
                RevealSimulationRoom();
            }
            else if (exitPortal.IsUseable)
            {
                // Until the boss is dead, the portal is kept closed and the chests hidden, even if
                // something opened or showed them.
                exitPortal.IsUseable = false;
                for (int i = 0; i < treasureChests.Count; i++)
                {
                    treasureChests.ElementAt(i).Value.isHidden = true;
                }
            }
            // Runs on the first Update after entry. The chariot spawns off the right side at x
            // 6000, y mapRec.Y + 287 = -133, and the chapter switches to a cutscene scene that
            // continues the fight.
            if (!spawnedAsp)
            {
                spawnedAsp = true;
                chariot = new TimeKnightPhaseOne(new Vector2(6000, (mapRec.Y+287)), "Time Knight's Chariot", game, ref player, this);
                chariot.SetHealthBarAtMax();
                chariot.facingRight = false;

                game.CurrentChapter.BossFight = true;
                game.CurrentChapter.CurrentBoss = chariot;
                // Both F button lists are emptied so no prompt from before the fight stays on
                // screen during it.
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();


                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.BetaTImeKnightPhaseTwoStarts;
            }

        }

        /// <summary>
        /// Also keeps the camera's vertical lock during the fight and forces every chest shut until
        /// the reward room is revealed, overriding the canOpen that Draw grants.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Steps the portal gate animation; its frame picks the "Gate" texture drawn in the
            // reward room.
            HelperMethods.UpdateAnimation(ref portalDelay, 2, ref portalFrame, 53);

            if (!destroyedAsp)
            {
                // The lock is applied only while the boss lives, so after death the camera is free
                // to follow the player in the reward room.
                SetCameraLockY(290);
            }
            if (!backgroundRevealed)
            {
                for (int i = 0; i < treasureChests.Count; i++)
                {
                    // Runs after Draw set canOpen on previous frames, so during the flash a chest
                    // stays shut even if its tube is already unlocked.
                    treasureChests.ElementAt(i).Value.canOpen = false;
                }
            }
        }

        //the portal used for going back to Aspidochelone
        public override void SetPortals()
        {
            base.SetPortals();
            // Both portals stand on platforms[0], the only platform RevealSimulationRoom keeps.
            // The exit is at x 3367, near the gate art drawn at x 3195.
            exitPortal = new Portal(3367, platforms[0], mapName, Portal.DoorType.Portal);
            exitPortal.FButtonYOffset = -30;

            // These portals are static, so they are shared by every instance of this map; the
            // entry point at x 90 is never usable as a door.
            enterFromOtherMap = new Portal(90, platforms[0], mapName, Portal.DoorType.none);
            enterFromOtherMap.IsUseable = false;
        }
        #region Drawing Routine
        /// <summary>
        /// After the boss is dead, draws the tubes, grants canOpen for unlocked slots and adds or
        /// removes each slot's F prompt. Before that, draws the desert backdrop (glitched or
        /// normal) and the chariot during phase one.
        /// </summary>
        public override void Draw(SpriteBatch s)//foreground
        {
            base.Draw(s);
            if (destroyedAsp)
            {
                // Each prompt is 43 by 65 and centered over its lock area, 70 pixels above it. For
                // the weapon slot: x = 1605 + 37 - 21 = 1621, y = 443 - 70 = 373.
                Rectangle weaponFButtonRec = new Rectangle(weaponLockRec.X + weaponLockRec.Width / 2 - 21, weaponLockRec.Y-70, 43, 65);
                Rectangle hatFButtonRec = new Rectangle(hatLockRec.X + hatLockRec.Width / 2 - 21, hatLockRec.Y - 70, 43, 65);
                Rectangle outfitFButtonRec = new Rectangle(outfitLockRec.X + outfitLockRec.Width / 2 - 21, outfitLockRec.Y - 70, 43, 65);
                Rectangle accessoryFButtonRec = new Rectangle(accessoryLockRec.X + accessoryLockRec.Width / 2 - 21, accessoryLockRec.Y - 70, 43, 65);
                
                // Tubes are drawn at their chest's x; the tube's y rises from 0 toward -720 as
                // UpdateRewardBoxes raises it.
                s.Draw(tube, new Vector2(weaponChest.RecX, weaponTubeY), Color.White);

                // Once the slot is unlocked the chest may be opened and its prompt is withdrawn;
                // UpdateMapAnimations still keeps it shut until backgroundRevealed.
                if (game.betaBossManager.betaBossBooleans["Time KnightWeapon"])
                {
                    weaponChest.canOpen = true;


                    if (Chapter.effectsManager.fButtonRecs.Contains(weaponFButtonRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(weaponFButtonRec);
                    }
                }
                else
                {
                    // The prompt shows only with a key in hand, after the flash, and within the
                    // same 100 pixel range that UpdateRewardBoxes uses to unlock.
                    if (CheckKey() && backgroundRevealed)
                    {

                        if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), weaponLockRec.Center.ToVector2()) < 100)
                        {
                            // Rectangle compares by value, so the Contains test stops the same
                            // prompt from being added every frame.
                            if (!Chapter.effectsManager.fButtonRecs.Contains(weaponFButtonRec))
                            {
                                Chapter.effectsManager.AddFButton(weaponFButtonRec);
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.fButtonRecs.Contains(weaponFButtonRec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(weaponFButtonRec);
                            }
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(weaponFButtonRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(weaponFButtonRec);
                        }
                    }
                }


                s.Draw(tube, new Vector2(outfitChest.RecX, shirtTubeY), Color.White);
                if (game.betaBossManager.betaBossBooleans["Time KnightOutfit"])
                {
                    outfitChest.canOpen = true;

                    if (Chapter.effectsManager.fButtonRecs.Contains(outfitFButtonRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(outfitFButtonRec);
                    }
                }
                else
                {
                    if (CheckKey()&&backgroundRevealed)
                    {

                        if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), outfitLockRec.Center.ToVector2()) < 100)
                        {
                            if (!Chapter.effectsManager.fButtonRecs.Contains(outfitFButtonRec))
                            {
                                Chapter.effectsManager.AddFButton(outfitFButtonRec);
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.fButtonRecs.Contains(outfitFButtonRec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(outfitFButtonRec);
                            }
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(outfitFButtonRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(outfitFButtonRec);
                        }
                    }
                }

                s.Draw(tube, new Vector2(hatChest.RecX, hatTubeY), Color.White);


                if (game.betaBossManager.betaBossBooleans["Time KnightHat"])
                {
                    hatChest.canOpen = true;
                    if (Chapter.effectsManager.fButtonRecs.Contains(hatFButtonRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(hatFButtonRec);
                    }
                }
                else
                {
                    if (CheckKey()&& backgroundRevealed)
                    {

                        if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), hatLockRec.Center.ToVector2()) < 100)
                        {
                            if (!Chapter.effectsManager.fButtonRecs.Contains(hatFButtonRec))
                            {
                                Chapter.effectsManager.AddFButton(hatFButtonRec);
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.fButtonRecs.Contains(hatFButtonRec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(hatFButtonRec);
                            }
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(hatFButtonRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(hatFButtonRec);
                        }
                    }
                }

                s.Draw(tube, new Vector2(accessoryChest.RecX, accessoryTubeY), Color.White);
                if (game.betaBossManager.betaBossBooleans["Time KnightAccessory"])
                {
                    accessoryChest.canOpen = true;
                    if (Chapter.effectsManager.fButtonRecs.Contains(accessoryFButtonRec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(accessoryFButtonRec);
                    }
                }
                else
                {
                    if (CheckKey() && backgroundRevealed)
                    {

                        if (Vector2.Distance(Game1.g.Player.VitalRec.Center.ToVector2(), accessoryLockRec.Center.ToVector2()) < 100)
                        {
                            if (!Chapter.effectsManager.fButtonRecs.Contains(accessoryFButtonRec))
                            {
                                Chapter.effectsManager.AddFButton(accessoryFButtonRec);
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.fButtonRecs.Contains(accessoryFButtonRec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(accessoryFButtonRec);
                            }
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(accessoryFButtonRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(accessoryFButtonRec);
                        }
                    }
                }
            }
            else
            {
                if (glitchTimer > 0)//drawing the glitched background
                {
                    if (glitchNum == 0)
                    {
                        
                        // The backdrop is two 4000-wide halves side by side, from x 0 to 8000,
                        // glitched here and normal below.
                        s.Draw(backGlitch11, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                        s.Draw(backGlitch12, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
                    }
                    else
                    {

                        s.Draw(backGlitch21, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                        s.Draw(backGlitch22, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
                    }
                }
                else
                {
                    s.Draw(back1, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                    s.Draw(back2, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
                }
                
                //chariot should be behind the foreground.

                if (game.CurrentChapter.BossFight)
                {
                    //must go in the foreground.
                    if (game.CurrentChapter.CurrentBoss != null && game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne)
                    {
                        (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).DrawChariot(s);
                    }
                    //in case the voltage happens in phase1
                    else if (game.CurrentChapter.SecondBoss != null && game.CurrentChapter.SecondBoss is TimeKnightPhaseOne)
                    {
                        (game.CurrentChapter.SecondBoss as TimeKnightPhaseOne).DrawChariot(s);
                    }
                }
             
            }
        }
        /// <summary>
        /// Links the exit portal to its destination and leaves it closed; RevealSimulationRoom
        /// opens it after the boss is dead.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(exitPortal, RealmofTheBetaBoss.toAsp);
            exitPortal.IsUseable = false;
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            //see map class for order. better to draw visual effects overlay above the parallax and foreground
           
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0,this,game));
           // The white rectangle covers the whole map and more (x -100 to 4900, 100 pixels above
           // the map top). It is drawn after the parallax and foreground so the flash covers
           // everything, and it is invisible while flashAlpha is 0.
           s.Draw(Game1.whiteFilter, new Rectangle(-100, mapRec.Y - 100, 5000, 2000), Color.White * flashAlpha);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)//below sprites
        {
            // During the fight, draws the sky, moon, knight hover and three scenery layers, each
            // in its own batch with its own parallax factor (0.1 to 0.35, the moon and mountain
            // batches also using 0.98 vertically). After the boss is dead, draws only the reward
            // room at full camera speed.
            base.DrawBackgroundAndParallax(s, camera);

            if (!destroyedAsp)
            {

                #region Sky
                // At a factor of 0.1, the sky barely moves with the camera.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.1f, this, game));
                if (glitchTimer > 0)
                {
                    if (glitchNum == 0)
                    {
                        // Glitched layers are drawn scaled by 3.030303, while their normal
                        // versions below are drawn at scale 1.
                        s.Draw(skyGlitch1, new Vector2(-1800, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        s.Draw(skyGlitch2, new Vector2(-1800, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    s.Draw(leftSky, new Vector2(-1800, mapRec.Y), Color.White);
                }

                star.Draw(s, shootingStar);
                s.End();
                #endregion
                #region Moon
                // The moon and the mountain layer below use vertical parallax as well, so they
                // also move slightly less than the camera vertically.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(.11f, .98f, this, game));
                s.Draw(moon, new Vector2(750, mapRec.Y), Color.White);
                s.End();
                #endregion
                #region Back mountains
                // The knight's hover is drawn in this layer's batch, not in the batch of sprites.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(.18f, .98f, this, game));
                if (game.CurrentChapter.BossFight)
                {
                    //must go in the foreground. bad naming, I know.
                    if (game.CurrentChapter.SecondBoss != null && game.CurrentChapter.SecondBoss is TimeKnight)
                    {
                        (game.CurrentChapter.SecondBoss as TimeKnight).DrawHover(s);
                    }
                }
                s.End();
                #endregion
                #region foreground trees
                // The three scenery layers step up from 0.29 to 0.32 to 0.35, so nearer layers
                // scroll faster; all are drawn mirrored.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.29f, this, game));
                if (glitchTimer > 0)
                {
                    if (glitchNum == 0)
                    {
                        s.Draw(parallax3Glitch1, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        s.Draw(parallax3Glitch2, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                }
                else
                {
                    s.Draw(parallax3, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
                s.End();
                #endregion cactii
                #region foreground trees
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.32f, this, game));
                if (glitchTimer > 0)
                {
                    if (glitchNum == 0)
                    {
                        s.Draw(parallax2Glitch1, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        s.Draw(parallax2Glitch2, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                }
                else
                {
                    s.Draw(parallax2, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
                s.End();
                #endregion
                #region foreground trees
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.35f, this, game));
                if (glitchTimer > 0)
                {
                    if (glitchNum == 0)
                    {
                        s.Draw(parallax1Glitch1, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        s.Draw(parallax1Glitch2, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                    }
                }
                else
                {
                    s.Draw(parallax1, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
                s.End();
                #endregion
            }
            else
            {
                #region Simulation Room
                // A factor of 1 moves the reward room exactly with the world, keeping the icons
                // lined up with the chests and tubes.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));


                s.Draw(simulationRoom, new Vector2(0, 0), Color.White);
                // Each icon is drawn 49 pixels left of its chest's x, at the top of the room.
                s.Draw(hatIcon, new Vector2(hatChest.RecX - 49, 0), Color.White);
                s.Draw(outfitIcon, new Vector2(outfitChest.RecX  - 49, 0), Color.White);
                s.Draw(weaponIcon, new Vector2(weaponChest.RecX - 49, 0), Color.White);
                s.Draw(accessoryIcon, new Vector2(accessoryChest.RecX - 49, 0), Color.White);
                // portalFrame starts at 0, so the frame keys begin at "Gate1".
                s.Draw(portal["Gate" + (portalFrame + 1)], new Vector2(3195, 192), Color.White);

                s.End();
                #endregion
            }
        }

        #endregion
        /// <summary>
        /// Starts or extends a burst of glitched textures lasting 8 frames.
        /// </summary>
        public void GlitchMap()
        {
            // A new variant is chosen only when the running burst has fewer than 6 frames left;
            // calls within 2 frames of each other keep the same look instead of flickering between
            // sets.
            if (glitchTimer< 6)
            {
                glitchNum = Game1.randomNumberGen.Next(2);
            }
            // The timer is reset to 8 even when the variant is kept, so repeated calls keep the
            // glitch on.
            glitchTimer = 8;
        }
    }
}
