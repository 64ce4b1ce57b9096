/*
 * Runs one fortress level. The constructor places the quest sign, camera zones, hidden platforms,
 * barrels and a locked chest. LoadEnemyData loads enemy content and then fills the map with
 * enemies, and Update drives two one-shot chapter flags. trollHoleMade, set when the player climbs
 * high on the right, closes the exit and brings in three more Sky Patroll trolls.
 * trollHoleCleared, set when the quest task passes, reopens the exit, adds platforms, starts a
 * white flash and swaps the middle art. UpdateMapAnimations steps a timer shared by every
 * two-frame layer and eases zoom and camera offset toward targets chosen from the player's
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// Level map built on MapClass; most overrides call the base version first and then add this
    /// level's own work.
    /// </summary>
    class ShatteredStoneFort : MapClass
    {
        /// <summary>
        /// Static so SetDestinationPortals can pair it with HistorysFloor.toFlagRoom; each
        /// SetPortals call replaces it, and Update switches its IsUseable from the chapter flags.
        /// </summary>
        public static Portal toHistorysFloor;
        /// <summary>
        /// Textures come in pairs ending in 1 and 2 (back1x and back2x likewise); the draw methods
        /// use the first set while backgroundTimer is below 5 and the second otherwise, giving a
        /// two-frame animation.
        /// </summary>
        Texture2D back11, back12, back13, back14;
        Texture2D back21, back22, back23, back24;
        Texture2D goblin, goblin2;
        Texture2D foreLeft1, foreLeft2;
        Texture2D foreMid1, foreMid2;
        Texture2D foreRight1, foreRight2;
        Texture2D midReg1, midReg2;
        Texture2D top1, top2;
        Texture2D topFore1, topFore2;
        Texture2D trollHole1, trollHole2;
        Texture2D wasteland1, wasteland2;

        /// <summary>
        /// Trigger zones tested against player.VitalRec in UpdateMapAnimations: cameraRaiseRec and
        /// cameraLowerRec2 matter only in the high area above Y -1700, cameraLowerRec1 and
        /// cameraLowerRec3 only outside it.
        /// </summary>
        Rectangle cameraRaiseRec;
        Rectangle cameraLowerRec1;
        Rectangle cameraLowerRec2;
        Rectangle cameraLowerRec3;
        Rectangle patchRec, batteryRec, batteryFRec, nextMapRec;
        /// <summary>
        /// Cycles from 0 to 10 in UpdateMapAnimations and is read by both draw methods to choose
        /// the animation frame.
        /// </summary>
        int backgroundTimer = 0;

        /// <summary>
        /// Frames left before the three extra Sky Patroll trolls appear; set to 120 when the hole
        /// opens and counted down in Update.
        /// </summary>
        int trollSpawnTimer = 0;
        /// <summary>
        /// Frames left of the white flash after the patrols are cleared; set to 180, decremented in
        /// Update and read as opacity in DrawMapOverlay.
        /// </summary>
        int explodeTimer = 0;

        /// <summary>
        /// Three dirt platforms built in the constructor with absolute Y values. Update adds them
        /// to platforms only after trollHoleCleared is set, giving a way up once the quest is done.
        /// </summary>
        Platform p1, p2, p3;
        public TimeKnightFlag flag;
        RogueHamMelt hammelt;
        LockerCombo jessesCombo;
        TreasureChest chest;

        /// <summary>
        /// Last platform index used for a random ground spawn; -1 cannot be a valid list index, so
        /// the first pass of the spawn loop always counts as a new platform.
        /// </summary>
        int lastPlat = -1;

        public ShatteredStoneFort(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // mapRec's top is -mapHeight + 1080 = -5252, and its height of 6032 puts its bottom at
            // 780. Every object below is placed as mapRec.Y plus an offset, so a change to
            // mapHeight moves them all together.
            mapHeight = 6332;
            mapWidth = 15091;
            mapName = "Shattered Stone Fortress";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 6032);
            enemyAmount = 7;
            zoomLevel = .75f;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();


            enemyNamesAndNumberInMap.Add("Sexy Saguaro", 0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);

            currentBackgroundMusic = Sound.MusicNames.egyptianbattle;

            mapWithMapQuest = true;

            //Map Quest Signs
            MapQuestSign quest1 = new MapQuestSign(9905, mapRec.Y + 1494, "Clear the skies", new List<MapQuestTask>()
            {
                new MapQuestTask("Sky Patroll", 8)
            }, player, new List<object>(), false);
            // The task names Sky Patroll with a count of 8, which equals the five trolls of that
            // name added in SpawnEnemiesOnEnter plus the three added by the trollSpawnTimer
            // countdown in Update. SpawnEnemiesOnEnter finds this sign by the key "1" to reset its
            // count.
            mapQuestSigns.Add("1", quest1);
            
            // These zones set cameraOffset.Y targets in UpdateMapAnimations: 50 for zones 1 and 3,
            // 0 for zone 2 and -350 for the raise zone.
            cameraLowerRec1 = new Rectangle(11945, mapRec.Y + 4340, 650, 970);
            cameraLowerRec2 = new Rectangle(7840, mapRec.Y + 395, 300, 400);
            cameraLowerRec3 = new Rectangle(11380, mapRec.Y + 5084, 760, 440);

            cameraRaiseRec = new Rectangle(6595, mapRec.Y + 2189, 1567, 373);


            // These Y values are absolute, not mapRec.Y-relative: -3780 is mapRec.Y + 1472. The
            // platforms are not added to platforms here; Update adds all three once
            // trollHoleCleared is true.
            p1 = new Platform(Game1.whiteFilter, new Rectangle(7908, -3780, 250, 50), true, false, false, Platform.PlatformType.Dirt, false);
            p2 = new Platform(Game1.whiteFilter, new Rectangle(7638, -4162, 250, 50), true, false, false, Platform.PlatformType.Dirt, false);
            p3 = new Platform(Game1.whiteFilter, new Rectangle(7947, -4476, 250, 50), true, false, false, Platform.PlatformType.Dirt, false);

            // Every barrel shares the same texture, frame counts and scale, and only position and
            // facing vary: entries 1 to 12 face right and entries 13 to 28 face left.
            interactiveObjects.Add("1", new FloatingTV(game, 11479, mapRec.Y + 208, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("2", new FloatingTV(game, 2290, mapRec.Y + 4955, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 1264, mapRec.Y + 5039, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 5831, mapRec.Y + 4908, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("5", new FloatingTV(game, 4901, mapRec.Y + 2269, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("6", new FloatingTV(game, 5574, mapRec.Y + 2264, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("7", new FloatingTV(game, 9385, mapRec.Y + 3310, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("8", new FloatingTV(game, 11330, mapRec.Y + 3224, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("9", new FloatingTV(game, 14010, mapRec.Y + 3470, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("10", new FloatingTV(game, 13962, mapRec.Y + 3879, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("11", new FloatingTV(game, 14260, mapRec.Y + 4534, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("12", new FloatingTV(game, 11779, mapRec.Y + 420, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("13", new FloatingTV(game, 10807, mapRec.Y + 102, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("14", new FloatingTV(game, 10484, mapRec.Y + 314, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("15", new FloatingTV(game, 7841, mapRec.Y + 314, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("16", new FloatingTV(game, -33, mapRec.Y + 4333, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("17", new FloatingTV(game, 2908, mapRec.Y + 4908, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("18", new FloatingTV(game, 4312, mapRec.Y + 5091, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("19", new FloatingTV(game, 7437, mapRec.Y + 685, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("20", new FloatingTV(game, 7027, mapRec.Y + 4925, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("21", new FloatingTV(game, 3675, mapRec.Y + 3127, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("22", new FloatingTV(game, 1647, mapRec.Y + 2535, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("23", new FloatingTV(game, 1992, mapRec.Y + 2542, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("24", new FloatingTV(game, 10084, mapRec.Y + 4318, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("25", new FloatingTV(game, 13059, mapRec.Y + 4081, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("26", new FloatingTV(game, 12705, mapRec.Y + 3416, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("27", new FloatingTV(game, 10918, mapRec.Y + 3258, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("28", new FloatingTV(game, 9087, mapRec.Y + 340, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });

            // Entries 29 to 38 differ from the barrels above only by passing true as the last
            // constructor argument.
            interactiveObjects.Add("29", new FloatingTV(game, 9454, mapRec.Y + 1559, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("30", new FloatingTV(game, 9848, mapRec.Y + 1508, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("31", new FloatingTV(game, 6436, mapRec.Y + 4984, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("32", new FloatingTV(game, 8741, mapRec.Y + 4958, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("33", new FloatingTV(game, 11583, mapRec.Y + 5000, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("34", new FloatingTV(game, 11850, mapRec.Y + 3470, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("35", new FloatingTV(game, 6632, mapRec.Y + 3127, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("36", new FloatingTV(game, 3149, mapRec.Y + 3088, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("37", new FloatingTV(game, 6436, mapRec.Y + 2183, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("38", new FloatingTV(game, -69, mapRec.Y + 5371, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });

            // The same hammelt object is stored as interactive object 39 and then passed by ref to
            // both the combo locker's Imprison and the chest's ImprisonChest, so both work on one
            // shared instance.
            hammelt = new RogueHamMelt(10917, mapRec.Y + 5229, player, false, new List<string>(), 7, Skill.SkillTag.Stun, Skill.SkillTier.Great, true, true);
            interactiveObjects.Add("39", hammelt);

            jessesCombo = new LockerCombo(10874, mapRec.Y + 5348, "Jesse", game, true);
            jessesCombo.Imprison(ref hammelt);
            collectibles.Add("1", jessesCombo);

            flag = new TimeKnightFlag(11388, mapRec.Y + 44, player, false, true);
            interactiveObjects.Add("40", flag);

            // The chest's Y is written as two offsets, mapRec.Y + 5569, which is 317 in world
            // space.
            chest = new TreasureChest(10623, mapRec.Y + 5379 + 190, player, 0, new NapoleonsHat(), this, false);
            chest.ImprisonChest(ref hammelt);
            treasureChests.Add("1", chest);

            interactiveObjects.Add("41", new LivingLocker(game, new Rectangle(367, mapRec.Y + 4850, 670, 250)));

            currentBackgroundMusic = Sound.MusicNames.egyptianbattle; 
        }

        /// <summary>
        /// Loads the base content first. It then loads both frames of every animated layer, the
        /// history zone sound bank, the two cutscene sound events that Update plays, and the
        /// Hologram NPC that UnloadNPCContent later releases.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back11");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back21");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back22");
            back13 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back13");
            back23 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back23");
            back14 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back14");
            back24 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\back24");
            goblin = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\goblin");
            goblin2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\goblin2");
            foreLeft1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreLeft1");
            foreLeft2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreLeft2");
            foreMid1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreMid1");
            foreMid2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreMid2");
            foreRight1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreRight1");
            foreRight2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\foreRight2");
            midReg1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\midReg1");
            midReg2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\midReg2");
            top1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\top1");
            top2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\top2");
            topFore1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\topFore1");
            topFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\topFore2");
            trollHole1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\trollHole1");
            trollHole2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\trollHole2");
            wasteland1 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\wasteland1");
            wasteland2 = content.Load<Texture2D>("Maps\\History\\Glitches\\StoneFort\\wasteland2");

            // The bank is loaded before the two events; UnloadNPCContent releases the events first
            // and the bank last.
            Sound.LoadZoneBank("history.bnk");
            Sound.LoadSoundEvents(new string[] { 
                "cutscene_troll_burst_through_wall",
                "cutscene_tsar_bomb_explosion"}, 2);   

            LoadNPC("Hologram", null, "student_male", false);
        }

        /// <summary>
        /// Rebuilds the whole enemy population. It drops all current enemies, resets the quest kill
        /// count, fills random ground spawns up to fifteen, then adds a fixed set of patrols,
        /// cannons and guards. It is called from LoadEnemyData after the enemy loaders have run.
        /// </summary>
        public void SpawnEnemiesOnEnter()
        {
            // Sounds are stopped and their objects freed before the list is cleared, because the
            // enemies can no longer be reached once they are removed.
            foreach (Enemy enemy in enemiesInMap)
            {
                if (enemy.soundObject != null)
                {
                    enemy.StopSound();
                    enemy.soundObject.FreeObject();
                }
            }
            enemiesInMap.Clear(); //Remove existing enemies
            // Resetting here keeps the Sky Patroll count in step with the five fresh trolls added
            // below, so kills from an earlier visit no longer count.
            mapQuestSigns["1"].mapQuestTasks[0].enemiesKilledForQuest = 0;

            // The loop ends only once enemiesInMap holds 15 or more. A pass adds an enemy only
            // when platformNum differs from lastPlat, and the goblin soldier case adds one only
            // one time in three, so several passes can add nothing.
            while (enemiesInMap.Count < (15))
            {
                // After this call the loop reads platformNum, pos and monsterX, which pick the
                // spawn platform and position.
                RespawnGroundEnemies();

                // Skipping a repeated platformNum keeps two random ground enemies from being
                // placed on the same platform back to back.
                if (lastPlat != platformNum)
                {
                    lastPlat = platformNum;
                    // Next(3) returns 0, 1 or 2 with equal chance, one value for each enemy kind
                    // below.
                    int num = Game1.randomNumberGen.Next(3); //When this was set to 1, it was pretty bad. We'll make goblins less common, and all troops more intimidating in general.

                    if (num == 0)
                        //Goblin Patrol!
                    {
                        // Next(3) > 1 holds only for 2, so a goblin soldier appears on one roll in
                        // three and the platform otherwise stays empty, even though lastPlat has
                        // already been updated.
                        if (Game1.randomNumberGen.Next(3) > 1)
                        {
                            Goblin gobTemp = new Goblin(pos, "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.ch4Tier2);
                            // Puts the enemy's bottom one pixel above the platform top: for a top
                            // at -2000 and a height of 150, monsterY is -2151. The enemy must be
                            // constructed first because its Rec height is needed.
                            monsterY = platforms[platformNum].Rec.Y - gobTemp.Rec.Height - 1;
                            gobTemp.Position = new Vector2(monsterX, monsterY);
                            AddEnemyToEnemyList(gobTemp);
                        }
                    }
                    else if (num == 1)
                    //Bomblin Goblin
                    {
                        Bomblin gobTemp = new Bomblin(pos, "Bomblin", game, ref player, this,
                            Enemy.EnemyLevel.ch4Tier2);
                        monsterY = platforms[platformNum].Rec.Y - gobTemp.Rec.Height - 1;
                        gobTemp.Position = new Vector2(monsterX, monsterY);
                        AddEnemyToEnemyList(gobTemp);
                    }
                    else if (num == 2)
                    //Anubis Goblin
                    {
                        AnubisWarrior gobTemp = new AnubisWarrior(pos, "Anubis Warrior", game, ref player, this,
                            Enemy.EnemyLevel.ch4Tier2);
                        // Set only on these randomly placed warriors; the four fixed anubis
                        // warriors added at the end keep their default.
                        gobTemp.Hostile = true;
                        monsterY = platforms[platformNum].Rec.Y - gobTemp.Rec.Height - 1;
                        gobTemp.Position = new Vector2(monsterX, monsterY);
                        AddEnemyToEnemyList(gobTemp);
                    }
                }
            }
            //Space patroll
            AddEnemyToEnemyList(new JetpackTroll(new Vector2(3824, mapRec.Y + 4924), "Sky Patroll", game, ref player, this, new Rectangle(3067, mapRec.Y + 4766, 2227, 607), Enemy.EnemyLevel.ch4Tier1)
            {
                onPatrol = true,
                SpawnWithPoof = false
            });

            // Each Sky Patroll troll gets a start point and a patrol rectangle with onPatrol on,
            // and none plays a spawn poof. These five are the trolls counted by the quest on
            // entry.
            AddEnemyToEnemyList(new JetpackTroll(new Vector2(9074, mapRec.Y + 2897), "Sky Patroll", game, ref player, this, new Rectangle(9277, mapRec.Y + 4040, 2713, 543), Enemy.EnemyLevel.ch4Tier1)
            {
                onPatrol = true,
                SpawnWithPoof = false
            });

            AddEnemyToEnemyList(new JetpackTroll(new Vector2(5723, mapRec.Y + 2791), "Sky Patroll", game, ref player, this, new Rectangle(7021, mapRec.Y + 2792, 2713, 636), Enemy.EnemyLevel.ch4Tier1)
            {
                onPatrol = true,
                SpawnWithPoof = false
            });

            AddEnemyToEnemyList(new JetpackTroll(new Vector2(2439, mapRec.Y + 2161), "Sky Patroll", game, ref player, this, new Rectangle(4798, mapRec.Y + 2746, 1561, 636), Enemy.EnemyLevel.ch4Tier1)
            {
                onPatrol = true,
                SpawnWithPoof = false
            });

            AddEnemyToEnemyList(new JetpackTroll(new Vector2(9277, mapRec.Y + 4203), "Sky Patroll", game, ref player, this, new Rectangle(1349, mapRec.Y + 2095, 1561, 636), Enemy.EnemyLevel.ch4Tier1)
            {
                onPatrol = true,
                SpawnWithPoof = false
            });

            // The first ceiling cannon uses the flash shot type and the other three use the
            // exploding one.
            AddEnemyToEnemyList(new CeilingCannon(new Vector2(10128, mapRec.Y + 3713), "Ceiling Defense System", game, ref player, this, 1000, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.flash, 0) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CeilingCannon(new Vector2(10763, mapRec.Y + 3713), "Ceiling Defense System", game, ref player, this, 1000, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.exploding, 0) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CeilingCannon(new Vector2(12778, mapRec.Y + 3951), "Ceiling Defense System", game, ref player, this, 1000, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.exploding, 0) { SpawnWithPoof = false });

            AddEnemyToEnemyList(new CeilingCannon(new Vector2(7648, mapRec.Y + 3654), "Ceiling Defense System", game, ref player, this, 1000, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.exploding, 0) { SpawnWithPoof = false });


            // Corrupted flyers come in groups that share a patrol rectangle, and patrolMode
            // alternates on and off within each group. Two of the groups use the same rectangles
            // as the second and third Sky Patroll trolls.
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(7519, mapRec.Y + 4800), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(5763, mapRec.Y + 4705, 3415, 500))) { SpawnWithPoof = false, patrolMode = true });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(6176, mapRec.Y + 4658), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(5763, mapRec.Y + 4705, 3415, 500))) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(6736, mapRec.Y + 4931), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(5763, mapRec.Y + 4705, 3415, 500))) { SpawnWithPoof = false, patrolMode = true });

            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(11769, mapRec.Y + 4158), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(9277, mapRec.Y + 4040, 2713, 543))) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(10375, mapRec.Y + 4031), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(9277, mapRec.Y + 4040, 2713, 543))) { SpawnWithPoof = false, patrolMode = true });

            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(7405, mapRec.Y + 2904), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(7021, mapRec.Y + 2792, 2713, 636))) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(8607, mapRec.Y + 3116), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(7021, mapRec.Y + 2792, 2713, 636))) { SpawnWithPoof = false, patrolMode = true });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(9007, mapRec.Y + 2812), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(7021, mapRec.Y + 2792, 2713, 636))) { SpawnWithPoof = false });

            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(3757, mapRec.Y + 2185), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(3204, mapRec.Y + 1961, 2535, 636))) { SpawnWithPoof = false, patrolMode = true });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(4731, mapRec.Y + 2161), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(3204, mapRec.Y + 1961, 2535, 636))) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CorruptedHAMMELT(new Vector2(4276, mapRec.Y + 1969), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, new Rectangle?(new Rectangle(3204, mapRec.Y + 1961, 2535, 636))) { SpawnWithPoof = false, patrolMode = true });

            
            AddEnemyToEnemyList(new CommanderGoblin(new Vector2(11243, mapRec.Y + 3400), "Commander Goblin", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new CommanderGoblin(new Vector2(10000, mapRec.Y + 3400), "Commander Goblin", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });


            //Platformer
            AddEnemyToEnemyList(new Goblin(new Vector2(10000,mapRec.Y + 3400), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            // The three goblin soldiers all start at the same point, 10000 by mapRec.Y + 3400,
            // which is also where the second commander goblin starts.
            AddEnemyToEnemyList(new Goblin(new Vector2(10000,mapRec.Y + 3400), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new Goblin(new Vector2(10000,mapRec.Y + 3400), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new AnubisWarrior(new Vector2(13150, mapRec.Y + 3400), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) {SpawnWithPoof = false });
            AddEnemyToEnemyList(new AnubisWarrior(new Vector2(15150, mapRec.Y + 3400), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new AnubisWarrior(new Vector2(11000, mapRec.Y + 3400), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });
            AddEnemyToEnemyList(new AnubisWarrior(new Vector2(12000, mapRec.Y + 3400), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) { SpawnWithPoof = false });

        }

        /// <summary>
        /// Loads each enemy kind's content after the base data and only then calls
        /// SpawnEnemiesOnEnter, so every enemy is built after these loaders have run.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            //Enemies
            EnemyContentLoader.SkyPatrollEnemy(content);
            EnemyContentLoader.BomblinEnemy(content);
            EnemyContentLoader.CommanderGoblinEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
            EnemyContentLoader.SharedAnubisSounds(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.LocustEnemy(content);
            EnemyContentLoader.AnubisWarriorEnemy(content);
            EnemyContentLoader.SoldierGoblinEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);

            SpawnEnemiesOnEnter();
        }

        /// <summary>
        /// Mirrors the sound and NPC loading in LoadContent, releasing the two events before the
        /// zone bank.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();   

            Sound.UnloadSoundEvents(new string[] { 
                "cutscene_troll_burst_through_wall",
                "cutscene_tsar_bomb_explosion" }, 2);
            UnloadNPC("Hologram", null, "student_male", false);
            Sound.UnloadZoneBank("history.bnk");
        }


        /// <summary>
        /// Called every frame from Update. Once trollHoleCleared is set, the music parameter
        /// Shattered_Fort_Post_Bomb is fed the player's Y on every call, before the track call.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            if (game.ChapterFour.ChapterBooleans["trollHoleCleared"])
            {
                Sound.SetRTPC("Shattered_Fort_Post_Bomb", player.PositionY);
            }
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_fort_battle");
        }

        /// <summary>
        /// Each frame, after the base work, this keeps audio going, checks the quest, reacts to the
        /// two chapter flags and runs the flash and spawn countdowns. Nothing in this file clears
        /// either flag, so each one-shot block runs only once.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Only one sign is added, so ElementAt(0) is the sign stored under "1". CompletedQuest
            // is set again on every frame the check passes.
            if (CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[0]))
            {
                mapQuestSigns.ElementAt(0).Value.CompletedQuest = true;

                // The flag guard makes the shake, flash and explosion sound one-shot: the first
                // passing frame sets the flag and later frames skip this block.
                if (!game.ChapterFour.ChapterBooleans["trollHoleCleared"])
                {
                    game.ChapterFour.ChapterBooleans["trollHoleCleared"] = true;
                    game.Camera.ShakeCamera(210, 15f, false);
                    // 180 frames of flash. DrawMapOverlay divides by 90, so the factor starts at
                    // 2, stays at or above 1 for the first 90 frames, and then falls to 0.
                    explodeTimer = 180;

                    Sound.PlayGlobalSoundEvent("cutscene_tsar_bomb_explosion");
                }
            }

            // Runs every frame once the quest is cleared. It reopens the portal closed when the
            // hole opened and adds p1 to p3, and the Contains check stops them from being added
            // again each frame.
            if (game.ChapterFour.ChapterBooleans["trollHoleCleared"])
            {
                toHistorysFloor.IsUseable = true;
                if (!platforms.Contains(p1))
                {
                    platforms.Add(p1);
                    platforms.Add(p2);
                    platforms.Add(p3);
                }
            }

            if (explodeTimer > 0)
            {
                explodeTimer--;
            }

            // Opens the troll hole once, when world Y is below -3000 (mapRec.Y + 2252) and X is
            // past 7350.
            if (player.RecY < -3000
                && player.RecX > 7350 &&
                !game.ChapterFour.ChapterBooleans["trollHoleMade"])
            {
                game.ChapterFour.ChapterBooleans["trollHoleMade"] = true;
                game.Camera.ShakeCamera(30, 15f, false);

                // Three smoke puffs around the spot where DrawBackgroundAndParallax draws the hole
                // art, at 7927, mapRec.Y + 1405.
                Chapter.effectsManager.AddSmokePoof(new Rectangle(7969, mapRec.Y + 1522, 250, 250), 2, null);
                Chapter.effectsManager.AddSmokePoof(new Rectangle(8119, mapRec.Y + 1602, 250, 250), 2, null);
                Chapter.effectsManager.AddSmokePoof(new Rectangle(7819, mapRec.Y + 1562, 300, 220), 2, null);

                // The Bomblin joins already attacking and throwing, with moveTimer 240, so it does
                // not start idle.
                AddEnemyToEnemyList(new Bomblin(new Vector2(8153, mapRec.Y + 1525), "Bomblin", game, ref player, this, Enemy.EnemyLevel.ch4Tier2) 
                    { enemyState = Enemy.EnemyState.attacking,
                    moveTimer = 240, Hostile = true, throwing = true});

                Sound.PlayGlobalSoundEvent("cutscene_troll_burst_through_wall");
                // Closing the portal keeps the player in the fortress until the trollHoleCleared
                // block above reopens it on a later frame.
                toHistorysFloor.IsUseable = false;
                trollSpawnTimer = 120;
            }

            if (trollSpawnTimer > 0)
            {
                trollSpawnTimer--;
                // The same frame's decrement leaves 119, so the trolls spawn 117 frames later,
                // when the counter reaches 2. Their TimeBeforeSpawn values of 0, 15 and 30 then
                // stagger the three poofs, and they are the other three trolls the quest counts.
                if (trollSpawnTimer == 2)
                {
                    AddEnemyToEnemyList(new JetpackTroll(new Vector2(8044, mapRec.Y + 1257), "Sky Patroll", game, ref player, this, new Rectangle(7166, mapRec.Y + 1240, 2828, 560), Enemy.EnemyLevel.ch4Tier1)
                    {
                        onPatrol = true,
                        SpawnWithPoof = true,
                        TimeBeforeSpawn = 0
                    });
                    AddEnemyToEnemyList(new JetpackTroll(new Vector2(7588, mapRec.Y + 1153), "Sky Patroll", game, ref player, this, new Rectangle(7166, mapRec.Y + 1240, 2828, 560), Enemy.EnemyLevel.ch4Tier1)
                    {
                        onPatrol = true,
                        SpawnWithPoof = true,
                        TimeBeforeSpawn = 15
                    });
                    AddEnemyToEnemyList(new JetpackTroll(new Vector2(7266, mapRec.Y + 1435), "Sky Patroll", game, ref player, this, new Rectangle(7166, mapRec.Y + 1240, 2828, 560), Enemy.EnemyLevel.ch4Tier1)
                    {
                        onPatrol = true,
                        SpawnWithPoof = true,
                        TimeBeforeSpawn = 30
                    });
                }
            }
        }

        /// <summary>
        /// Advances the shared animation timer, then eases zoom and camera offset. In the high area
        /// it returns early, so the lower rules apply everywhere else, including the corner where X
        /// is past 8350 and Y is smaller than -4800.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Counts up and wraps to 0 on passing 10, so after each update it holds one of 11
            // values, 0 to 10. Values 0 to 4 draw the first texture set and 5 to 10 the second, a
            // split of 5 and 6 frames.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }

            //zoomLevel defines what the default camera zoom is for gameplay. That's the 0.75.
            float zoomLevelNow = 0.75f;
            float camOffNow = 0;

            //Spaaaaace
            if (player.Rec.Y < -1700)
            {
                // High area: Y smaller than -1700, except where X is past 8350 and Y is smaller
                // than -4800 at the same time.
                if (player.Rec.X <= 8350 || player.Rec.Y >= -4800)
                {
                    // Zoom steps down by 0.0015 per frame and is clamped at 0.68; from the default
                    // of 0.75 this takes about 47 frames.
                    if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.68f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel -= 0.0015f;
                        game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                    }
                    if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.68f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = 0.68f;
                        game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                    }

                    // Where zones overlap, cameraLowerRec2 wins over cameraRaiseRec, and anywhere
                    // else in the high area the target is -125.
                    if (player.VitalRec.Intersects(cameraLowerRec2))
                    {
                        camOffNow = 0;
                    }
                    else if (player.VitalRec.Intersects(cameraRaiseRec))
                    {
                        camOffNow = -350;
                    }
                    else
                    {
                        camOffNow = -125;
                    }

                    // The offset moves 3 per frame toward the target and snaps once it is closer
                    // than 3, so it never overshoots back and forth. From -120 to -125 it steps to
                    // -123, and the remaining gap of 2 snaps it to -125.
                    if (cameraOffset.Y > camOffNow)
                    {
                        cameraOffset.Y -= 3;
                    }
                    if (cameraOffset.Y < camOffNow)
                    {
                        cameraOffset.Y += 3;
                    }
                    if (Math.Abs(cameraOffset.Y - camOffNow) < 3)
                    {
                        cameraOffset.Y = camOffNow;
                    }

                    // Returning here skips the lower zoom and offset rules for this frame.
                    return;
                }
                
            }

            //Save zoom level
            if (player.Rec.Y >= -1700)
            {
                zoomLevelNow = 0.75f;
            }
            else
            {
                //Really low zoom level (zoomed in a lot)
                zoomLevelNow = 0.85f;
            }


            // Zoom rises toward the target by 0.0015 per frame but drops to a lower target at
            // once. Going from 0.68 to 0.85 takes about 114 frames, while a lower target takes
            // effect on the very next line.
            if (game.CurrentChapter.CurrentMap.ZoomLevel < zoomLevelNow)
            {
                game.CurrentChapter.CurrentMap.ZoomLevel += 0.0015f;
                game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
            }

            if (game.CurrentChapter.CurrentMap.ZoomLevel > zoomLevelNow)
            {
                game.CurrentChapter.CurrentMap.ZoomLevel = zoomLevelNow;
                game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
            }

            // In either lower zone the offset target is 50, otherwise -120. Here it moves 2 per
            // frame, slower than the 3 used in the high area, so going from -120 to 50 takes 85
            // frames.
            if (player.VitalRec.Intersects(cameraLowerRec1) ||
                player.VitalRec.Intersects(cameraLowerRec3))
            {
                camOffNow = 50;
            }
            else
            {
                camOffNow = -120;
            }


            if (cameraOffset.Y > camOffNow)
            {
                cameraOffset.Y -= 2;
            }
            if (cameraOffset.Y < camOffNow)
            {
                cameraOffset.Y += 2;
            }

            // The snap stops the offset from hovering one step away from a target that is an odd
            // distance off, such as -125 left over from the high area: -125 steps to -123, then to
            // -121, which snaps to -120.
            if (Math.Abs(cameraOffset.Y - camOffNow) < 3)
            {
                cameraOffset.Y = camOffNow;
            }

        }

        /// <summary>
        /// Must run after AddPlatforms because the portal is tied to platforms[0], which is the
        /// order the constructor keeps. Each call makes a new static Portal.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            toHistorysFloor = new Portal(66, platforms[0], "Shattered Stone Fortress", Portal.DoorType.none);
        }

        /// <summary>
        /// Lays white over the whole map with opacity explodeTimer / 90: at 45 it is half white,
        /// and it vanishes once the timer reaches 0.
        /// </summary>
        public override void DrawMapOverlay(SpriteBatch s)
        {
            base.DrawMapOverlay(s);
            s.Draw(Game1.whiteFilter, mapRec, Color.White * (explodeTimer / 90f));
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        /// <summary>
        /// Pairs this map's static exit with HistorysFloor.toFlagRoom, so SetPortals must already
        /// have set toHistorysFloor.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toHistorysFloor, HistorysFloor.toFlagRoom);
        }

        /// <summary>
        /// Draws after the base output in its own batch with camera.Transform, so these foreground
        /// pieces and DrawForegroundObjects land in front of it.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                    null, camera.Transform);

            // All four foreground pieces swap frames together off backgroundTimer and are drawn at
            // scale 3 from their top-left corner.
            if (backgroundTimer < 5)
            {
                s.Draw(foreLeft1, new Vector2(116, mapRec.Y + 2631), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(foreRight1, new Vector2(10297, mapRec.Y + 4319), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(foreMid1, new Vector2(4572, mapRec.Y + 3435), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(topFore1, new Vector2(8650, mapRec.Y + 352), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }
            else
            {
                s.Draw(foreLeft2, new Vector2(116, mapRec.Y + 2631), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(foreRight2, new Vector2(10297, mapRec.Y + 4319), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(foreMid2, new Vector2(4572, mapRec.Y + 3435), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                s.Draw(topFore2, new Vector2(8650, mapRec.Y + 352), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }
            DrawForegroundObjects(s);

            s.End();
        }

        /// <summary>
        /// Draws back to front in three batches: a white fill over the whole map, then the animated
        /// goblin with a transform factor of .9, then the fortress tiles, the middle section and
        /// the top with a factor of 1.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                    null, camera.GetTransform(1f, this, game));
            // The fill starts 100 left of the map and runs 500 past its width and height, so it
            // lies behind every tile.
            s.Draw(Game1.whiteFilter, new Rectangle(-100, mapRec.Y, MapWidth + 500, MapHeight + 500), Color.White);
            s.End();


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                    null, camera.GetTransform(.9f, this, game));

            // The goblin is placed through a transform factor of .9, unlike the 1.0 batches around
            // it, so it does not share the tiles' camera transform.
            if (backgroundTimer < 5)
            {
                s.Draw(goblin, new Vector2(9000, mapRec.Y + 2631), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }
            else
            {
                s.Draw(goblin2, new Vector2(9000, mapRec.Y + 2631), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                    null, camera.GetTransform(1.0f, this, game));

            if (backgroundTimer < 5)
            {
                // Four tiles are laid edge to edge, each starting where the last ends: -160 + 4096
                // = 3936, 3936 + 4096 = 8032, 8032 + 4096 = 12128, and the last, 2514 wide, ends
                // at 14642. These rectangles set the size directly instead of using a scale.
                s.Draw(back11, new Rectangle(-160, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back12, new Rectangle(3936, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back13, new Rectangle(8032, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back14, new Rectangle(12128, mapRec.Y + 1961, 2514, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);

                // The middle section shows one of three states: wasteland after trollHoleCleared,
                // otherwise the regular art with the hole laid over it once trollHoleMade is set.
                // The second-frame branch below repeats the same choice.
                if (game.ChapterFour.ChapterBooleans["trollHoleCleared"])
                {
                    s.Draw(wasteland1, new Vector2(7565, mapRec.Y + 1051), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(midReg1, new Vector2(7566, mapRec.Y + 1175), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                    if (game.ChapterFour.ChapterBooleans["trollHoleMade"])
                    {
                        s.Draw(trollHole1, new Vector2(7927, mapRec.Y + 1405), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                    }
                }
                

                // The top piece is drawn last in this batch, so it sits over the middle section.
                s.Draw(top1, new Vector2(7891, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }
            else
            {
                // Second frame of the same layout; its positions must match the first frame's or
                // the art will jump each time the frames swap.
                s.Draw(back21, new Rectangle(-160, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back22, new Rectangle(3936, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back23, new Rectangle(8032, mapRec.Y + 1961, 4096, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);
                s.Draw(back24, new Rectangle(12128, mapRec.Y + 1961, 2514, 4071), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0f);

                if (game.ChapterFour.ChapterBooleans["trollHoleCleared"])
                {
                    s.Draw(wasteland2, new Vector2(7565, mapRec.Y + 1051), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(midReg2, new Vector2(7566, mapRec.Y + 1175), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                    if (game.ChapterFour.ChapterBooleans["trollHoleMade"])
                    {
                        s.Draw(trollHole2, new Vector2(7927, mapRec.Y + 1405), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
                    }
                }
                
                s.Draw(top2, new Vector2(7891, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3f, SpriteEffects.None, 0f);
            }

            s.End();

        }
    }
}
