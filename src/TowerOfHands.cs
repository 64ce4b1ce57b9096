/*
 * Builds and runs one large, vertically scrolling level. The constructor places locks, hand-wall
 * platforms, torches, chests, collectibles and floating TVs at offsets from the map's top edge.
 * The content methods load textures, enemy data, NPCs and a zone sound bank, and set up positional
 * ambience. Each frame, Update tops up capped enemy populations, removes walls whose locks are
 * finished, and runs a chest-triggered arena of four phases behind a gate. UpdateMapAnimations
 * advances a shared 11-step timer that Draw and the two layer methods use to swap between two art
 * sets, and eases zoom and camera offset by player region. Trap and rift progress is kept in
 * game.ChapterFour.ChapterBooleans rather than in fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Level map built on MapClass. Most behaviour hooks into the base class's overridable steps:
    /// content loading, enemy respawns, per-frame Update, animation and the three draw passes.
    /// </summary>
    class TowerOfHands : MapClass
    {
        /// <summary>
        /// Number of Draw calls left before the rip animation first advances. Draw counts it down
        /// from 5, then resets it to 1, so after the first advance the rip moves on every Draw
        /// call.
        /// </summary>
        int ripDelay = 5;
        /// <summary>
        /// Static so other maps can pair their own portals with these in SetDestinationPortals.
        /// SetPortals assigns new instances each time a TowerOfHands is constructed.
        /// </summary>
        public static Portal toDistantDesert;
        public static Portal toCrashLanding;
        public static Portal toRift;
        Texture2D bottomLevel, bottomLevel2, bottomLevel12, bottomLevel22;
        Texture2D desertFore, midFore, parallaxBot, parallaxTop, sun, stageFore;
        Texture2D back11, back12, back21, back22, back31, back32;
        Texture2D desertFore2, midFore2, parallaxBot2, parallaxTop2, stageFore2;
        /// <summary>
        /// Trigger and spawn areas, all offset from mapRec.Y so they sit relative to the map's top
        /// edge. The three camera rectangles steer zoom and offset in UpdateMapAnimations. The
        /// others bound where bots, the commander, patrol fliers and the stage waves appear.
        /// </summary>
        Microsoft.Xna.Framework.Rectangle cameraRaiseRec, normalZoomRec, cameraLowerRec, hammeltSpawnRec, flagSpawnRec, patrollRec, stageFlyRec, stageSpawnRec;
        /// <summary>
        /// handWall and lowerHandWall stay solid until their locks finish. stageGate is built but
        /// kept out of platforms until the stage trap starts, and is removed again when the trap
        /// ends.
        /// </summary>
        Platform handWall, lowerHandWall, stageGate;
        IndependentDoorLock handLock, lowerHandLock;
        /// <summary>
        /// Shared two-frame clock running from 0 to 10. Values 0 to 4 select the first art set and
        /// 5 to 10 the second, for torches, foreground and background alike.
        /// </summary>
        int backgroundTimer;
        Texture2D torch, torch2, lasers;
        /// <summary>
        /// Top-left corners where Draw paints the torch sprite, alternating between torch and
        /// torch2. The constructor replaces this list with six fixed points.
        /// </summary>
        List<Vector2> torchPositions = new List<Vector2>();
        TreasureChest chest, hammeltChest;
        /// <summary>
        /// Enemies of the stage trap that are still being tracked. UpdateStageTrap prunes the dead
        /// ones and uses the remaining count to decide when the next phase begins.
        /// </summary>
        List<Enemy> stageEnemies = new List<Enemy>();
        /// <summary>
        /// Phase counter: 0 before the first wave, 1 to 3 while waves run, and 4 once the trap is
        /// finished. Unlike the start and finish flags, this value is held only in this object.
        /// </summary>
        int stageTrapPhase;
        public TimeKnightFlag flag;
        /// <summary>
        /// Per-type counts for the wave that UpdateStageTrap is about to spawn, set by its phase
        /// switch.
        /// </summary>
        int creepNum, patrollNum, driveNum, buzzardNum;
        RogueHamMelt towerHam, ventHam;
        LockerCombo gabesCombo;
        /// <summary>
        /// Order matters here. mapRec must be set before any position built from mapRec.Y, and
        /// AddPlatforms must run before SetPortals, which attaches every portal to platforms[0].
        /// </summary>
        public TowerOfHands(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 5349;
            mapWidth = 11826;
            mapName = "Tower of Hands";
            // With mapHeight at 5349, the top edge is Y = -5349 + 1080 = -4269. Every 'mapRec.Y +
            // n' below is therefore n pixels down from the top of the map.
            mapRec = new Microsoft.Xna.Framework.Rectangle(0, -mapHeight + 1080, mapWidth, 4949);
            enemyAmount = 17;
            zoomLevel = 1f;
            yScroll = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // Live counts per enemy name. The respawn methods compare them against their caps and
            // increment them on each spawn; the stage-trap waves never touch these counters.
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);
            enemyNamesAndNumberInMap.Add("Commander Anubis", 0);
            enemyNamesAndNumberInMap.Add("Corrupted H.A.M. M.E.L.T", 0);
            cameraRaiseRec = new Microsoft.Xna.Framework.Rectangle(6096, mapRec.Y + 2891, 3684, 650);
            normalZoomRec = new Microsoft.Xna.Framework.Rectangle(0, mapRec.Y, 4100, 660);
            cameraLowerRec = new Microsoft.Xna.Framework.Rectangle(891, mapRec.Y + 2374, 945, 697);

            hammeltSpawnRec = new Microsoft.Xna.Framework.Rectangle(9667, mapRec.Y + 300, 2080, 2700);
            flagSpawnRec = new Microsoft.Xna.Framework.Rectangle(1000, mapRec.Y + 4469, 200, 500);
            patrollRec = new Microsoft.Xna.Framework.Rectangle(687, mapRec.Y + 2758, 3391, 1560);
            stageFlyRec = new Microsoft.Xna.Framework.Rectangle(6090, mapRec.Y + 2678, 1975, 330);
            stageSpawnRec = new Microsoft.Xna.Framework.Rectangle(6987, mapRec.Y + 3300, 100, 500);
            
            // Update opens handWall when this lock's finished flag is set, and lowerHandWall when
            // the second lock's is. Both locks ask for a "Tower Key", the item held by the stage
            // chest below.
            handLock = new IndependentDoorLock(3825, mapRec.Y + 423, game, "Tower Key", true);
            interactiveObjects.Add("7", handLock);
            lowerHandLock = new IndependentDoorLock(4016, mapRec.Y + 1893, game, "Tower Key", false);
            interactiveObjects.Add("8", lowerHandLock);
            
            // Stone blocker next to handLock. Update removes it from platforms once
            // handLock.finished is true.
            handWall = new Platform(Game1.whiteFilter, new Microsoft.Xna.Framework.Rectangle(3920, mapRec.Y + 327, 100, 550), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(handWall);
            lowerHandWall = new Platform(Game1.whiteFilter, new Microsoft.Xna.Framework.Rectangle(3931, mapRec.Y + 1790, 100, 350), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(lowerHandWall);
            // Tall gate across the stage area. It is not added to platforms here; Update adds it
            // when the stage chest is opened.
            stageGate = new Platform(Game1.whiteFilter, new Microsoft.Xna.Framework.Rectangle(9045, mapRec.Y + 1610, 50, 1850), false, false, false, Platform.PlatformType.Stone);

            // The keys are plain labels, but they must be unique within interactiveObjects.
            interactiveObjects.Add("1", new PyramidTorch(4465, mapRec.Y + 282, PyramidTorch.FireColor.blue, true));
            interactiveObjects.Add("2", new PyramidTorch(4985, mapRec.Y + 284, PyramidTorch.FireColor.blue, true));
            interactiveObjects.Add("3", new PyramidTorch(4363, mapRec.Y + 1026, PyramidTorch.FireColor.blue, true));
            interactiveObjects.Add("4", new PyramidTorch(5065, mapRec.Y + 1335, PyramidTorch.FireColor.blue, true));
            interactiveObjects.Add("5", new PyramidTorch(4380, mapRec.Y + 1679, PyramidTorch.FireColor.blue, true));
            interactiveObjects.Add("6", new PyramidTorch(5065, mapRec.Y + 2026, PyramidTorch.FireColor.blue, true));

            // Stored under key "9". UpdateMapAnimations looks it up by that key to raise the
            // camera while the player overlaps it, so the key and the object must stay paired.
            flag = new TimeKnightFlag(2316, mapRec.Y + 3054, player, false, true);
            interactiveObjects.Add("9", flag);

            // Update watches chest.Opened to start the stage trap. The chest holds the TowerKey
            // that both door locks ask for.
            chest = new TreasureChest(7513, mapRec.Y + 3218 + 190, player, 0, new TowerKey(), this, false);
            treasureChests.Add("1", chest);

            collectibles.Add("1", new PrincessPhoto(6407, mapRec.Y + 2247));
            
            torchPositions = new List<Vector2>()
            {
                new Vector2(5097, mapRec.Y + 2152),
                new Vector2(5097, mapRec.Y + 1463),
                new Vector2(4396, mapRec.Y + 1153),
                new Vector2(5017, mapRec.Y + 414),
                new Vector2(4498, mapRec.Y + 414),
                new Vector2(4412, mapRec.Y + 1806)
            };
            
            // towerHam is bound to hammeltChest through ImprisonChest, and ventHam to gabesCombo
            // through Imprison. Both are also registered as interactive objects so they are
            // updated with the map.
            towerHam = new RogueHamMelt(5129, mapRec.Y + 2098, player, false, new List<string>(), 7, Skill.SkillTag.Strategic, Skill.SkillTier.Great, false, true);
            ventHam = new RogueHamMelt(11412, mapRec.Y + 3559, player, false, new List<string>(), 1, Skill.SkillTag.Range, Skill.SkillTier.Excellent, false, true);
            interactiveObjects.Add("10", towerHam);
            interactiveObjects.Add("11", ventHam);
            hammeltChest = new TreasureChest(5321, mapRec.Y + 2247 + 190, player, 264.65f, new Textbook(true), this, false);
            hammeltChest.ImprisonChest(ref towerHam);
            treasureChests.Add("5", hammeltChest);
            gabesCombo = new LockerCombo(11657, mapRec.Y + 3784, "Gabe", game, true);
            gabesCombo.Imprison(ref ventHam);
            collectibles.Add("2", gabesCombo);
            // The same chest instance is registered under a second key. Chest state is read
            // through the chest field, so both entries refer to one object.
            treasureChests.Add("2", chest);

            treasureChests.Add("3", new TreasureChest(5210, mapRec.Y + 4540 + 190, player, 0, new SilverKey(), this, false));
            // Chest with a null item. It is flagged as a mimic through fields after construction,
            // with dropCasserole set and facing right.
            mimic = new TreasureChest(200, mapRec.Y + 4540 + 210, player, 0, null, this);
            mimic.isMimic = true;
            mimic.dropCasserole = true;
            mimic.facingRight = true;
            treasureChests.Add("4", mimic);
            
            // Thirty-five floating TVs share the barrel graphic and the same settings. Keys 12 to
            // 22 use the constructor's shorter form and face right. Keys 23 to 34 pass a final
            // false and face left, and keys 35 to 46 pass a final true and also face left.
            interactiveObjects.Add("12", new FloatingTV(game, 1076, mapRec.Y + 134, Game1.interactiveObjects["Barrel"],  true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("13", new FloatingTV(game, 4775, mapRec.Y + 192, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("14", new FloatingTV(game, 2978, mapRec.Y + 3309, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("15", new FloatingTV(game, 1374, mapRec.Y + 2619, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("16", new FloatingTV(game, 11450, mapRec.Y + 1115, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("17", new FloatingTV(game, 9915, mapRec.Y + 576, Game1.interactiveObjects["Barrel"],true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("18", new FloatingTV(game, 8691, mapRec.Y + 2831, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("19", new FloatingTV(game, 8343, mapRec.Y + 2619, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("20", new FloatingTV(game, 5367, mapRec.Y + 4232, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("21", new FloatingTV(game, 4000, mapRec.Y + 4077, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("22", new FloatingTV(game, 2751, mapRec.Y + 3016, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });

            interactiveObjects.Add("23", new FloatingTV(game, 1978, mapRec.Y + 134, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("24", new FloatingTV(game, 2681, mapRec.Y + 1642, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("25", new FloatingTV(game, 3407, mapRec.Y + 1671, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("26", new FloatingTV(game, 1759, mapRec.Y + 3309, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("27", new FloatingTV(game, 1851, mapRec.Y + 1806, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("28", new FloatingTV(game, 6436, mapRec.Y + 2910, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("29", new FloatingTV(game, 9682, mapRec.Y + 2831, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("30", new FloatingTV(game, 663, mapRec.Y + 3671, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("31", new FloatingTV(game, 1908, mapRec.Y + 3016, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("32", new FloatingTV(game, 5037, mapRec.Y + 758, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("33", new FloatingTV(game, 7492, mapRec.Y + 2114, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("34", new FloatingTV(game, 5675, mapRec.Y + 224, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("35", new FloatingTV(game, 2830, mapRec.Y + 291, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("36", new FloatingTV(game, 297, mapRec.Y + 4235, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("37", new FloatingTV(game, 6829, mapRec.Y + 3159, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("38", new FloatingTV(game, 6254, mapRec.Y + 3104, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("39", new FloatingTV(game, 4164, mapRec.Y + 1224, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("40", new FloatingTV(game, 4501, mapRec.Y + 1854, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("41", new FloatingTV(game, 9915, mapRec.Y + 2352, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("42", new FloatingTV(game, 10875, mapRec.Y + 1403, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("43", new FloatingTV(game, 1335, mapRec.Y + 4235, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("44", new FloatingTV(game, 3136, mapRec.Y + 3717, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("45", new FloatingTV(game, 4826, mapRec.Y + 4437, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("46", new FloatingTV(game, 4091, mapRec.Y + 310, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
        }
        /// <summary>
        /// base.LoadContent runs first. Then both variants of every layered art piece are loaded;
        /// each layer's '1' and '2' texture are alternated by backgroundTimer.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background11");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background21");
            back31 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background31");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\background32");

            bottomLevel = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\bottomLevel11");
            bottomLevel2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\bottomLevel21");
            torch = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\torch1");
            torch2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\orch2");

            bottomLevel12 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\bottomLevel12");
            bottomLevel22 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\bottomLevel22");

            desertFore = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\desertFore1");
            midFore = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\midFore1");
            parallaxBot = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\parallaxBot1");
            parallaxTop = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\parallaxTop1");
            stageFore = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\stageFore1");

            desertFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\desertFore2");
            midFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\midFore2");
            parallaxBot2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\parallaxBot2");
            parallaxTop2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\parallaxTop2");
            stageFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TowerOfHands\\stageFore2");

            // The laser overlay comes from another level's folder, and the rip animation is loaded
            // as a whole dictionary of frames rather than a single texture.
            lasers = content.Load<Texture2D>("Maps\\History\\Glitches\\CityOfGhosts\\lasers");
            rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");
            sun = content.Load<Texture2D>("Maps\\History\\DryDesert\\sun");
            // -170 is the upper end of the range UpdateMapAnimations eases between, roughly -170
            // to 176. The camera therefore starts at its highest offset and eases from there.
            cameraOffset.Y = -170f;
            // Starts the positional sounds now that content is loaded. The rift emitter reads
            // toRift's rectangle, which the constructor's SetPortals has already created.
            SetSoundEmittersOnEnter();

            // Each LoadNPC here is matched by an UnloadNPC with the same arguments in
            // UnloadNPCContent, and the history.bnk load is matched by an unload there too.
            LoadNPC("Portal Repair Specialist", null, "student_male");
            LoadNPC("Hologram", null, "student_male");
            Sound.LoadZoneBank("history.bnk");
        }
        /// <summary>
        /// Rebuilds every emitter from scratch. The list is cleared after the base call, so only
        /// this map's tear and ambience emitters remain.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tear, toRift.PortalRecX, toRift.PortalRecY, false);
            // The tear hum plays only while the final rift is unfinished. The code takes index 0
            // to be the tear emitter, because it is the first one set up after the clear.
            if (!game.ChapterFour.ChapterBooleans["finalRiftCompleted"])
            {
                soundEmitters[0].Update();
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
            }
            // Each ambience emitter is created at the same anchor point and updated once.
            // SetMultiplePositions then spreads it over the listed points, so one looping event
            // sounds from all of them.
            SetUpSoundEmitter(ref amb1, 1096, mapRec.Y + 1244, true);
            amb1.Update();
            // Thirty-nine points for the desert ambience. One row runs near the top edge (Y +364
            // to +384) and three rows run along the lower floors (Y +3453 to +4579), covering X 77
            // to 5195.
            List<WwiseSharp.WwiseSharpTransform> positions1 = new List<WwiseSharp.WwiseSharpTransform>()
        {
                new WwiseSharp.WwiseSharpTransform(1351, mapRec.Y + 364, 0),
                new WwiseSharp.WwiseSharpTransform(241, mapRec.Y + 364, 0),
                new WwiseSharp.WwiseSharpTransform(772, mapRec.Y + 364, 0),
                new WwiseSharp.WwiseSharpTransform(3046, mapRec.Y + 369, 0),
                new WwiseSharp.WwiseSharpTransform(1936, mapRec.Y + 369, 0),
                new WwiseSharp.WwiseSharpTransform(2467, mapRec.Y + 369, 0),
                new WwiseSharp.WwiseSharpTransform(3638, mapRec.Y + 384, 0),
                new WwiseSharp.WwiseSharpTransform(1331, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(221, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(752, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(1421, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(311, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(842, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(1187, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(77, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(608, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(2996, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(1886, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(2417, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(3086, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(1976, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(2507, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(2852, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(1742, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(2273, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(4724, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(3614, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(4145, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(4814, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(3704, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(4235, mapRec.Y + 4258, 0),
                new WwiseSharp.WwiseSharpTransform(4580, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(3470, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(4001, mapRec.Y + 3863, 0),
                new WwiseSharp.WwiseSharpTransform(5195, mapRec.Y + 4579, 0),
                new WwiseSharp.WwiseSharpTransform(5186, mapRec.Y + 4076, 0),
                new WwiseSharp.WwiseSharpTransform(2149, mapRec.Y + 3463, 0),
                new WwiseSharp.WwiseSharpTransform(2637, mapRec.Y + 3463, 0),
                new WwiseSharp.WwiseSharpTransform(3173, mapRec.Y + 3453, 0),
        };
            // The count is cast to ushort, so a list must stay below 65,536 points for the cast to
            // keep its value.
            Sound.SetMultiplePositions(amb1.soundObject, positions1.ToArray(), (ushort)positions1.Count);
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_desert_play");
            SetUpSoundEmitter(ref amb2, 1096, mapRec.Y + 1244, true);
            amb2.Update();
            // Eighteen points in a column spanning X 4052 to 5459 and Y +442 to +2368. That is the
            // tower stretch holding the torches and both hand locks.
            List<WwiseSharp.WwiseSharpTransform> positions2 = new List<WwiseSharp.WwiseSharpTransform>()
        {
                new WwiseSharp.WwiseSharpTransform(5306, mapRec.Y + 2368, 0),
                new WwiseSharp.WwiseSharpTransform(4196, mapRec.Y + 2368, 0),
                new WwiseSharp.WwiseSharpTransform(4727, mapRec.Y + 2368, 0),
                new WwiseSharp.WwiseSharpTransform(5396, mapRec.Y + 2047, 0),
                new WwiseSharp.WwiseSharpTransform(4286, mapRec.Y + 2047, 0),
                new WwiseSharp.WwiseSharpTransform(4817, mapRec.Y + 2047, 0),
                new WwiseSharp.WwiseSharpTransform(5162, mapRec.Y + 1652, 0),
                new WwiseSharp.WwiseSharpTransform(4052, mapRec.Y + 1652, 0),
                new WwiseSharp.WwiseSharpTransform(4583, mapRec.Y + 1652, 0),
                new WwiseSharp.WwiseSharpTransform(5330, mapRec.Y + 1262, 0),
                new WwiseSharp.WwiseSharpTransform(4220, mapRec.Y + 1262, 0),
                new WwiseSharp.WwiseSharpTransform(4751, mapRec.Y + 1262, 0),
                new WwiseSharp.WwiseSharpTransform(5459, mapRec.Y + 855, 0),
                new WwiseSharp.WwiseSharpTransform(4349, mapRec.Y + 855, 0),
                new WwiseSharp.WwiseSharpTransform(4880, mapRec.Y + 855, 0),
                new WwiseSharp.WwiseSharpTransform(5229, mapRec.Y + 442, 0),
                new WwiseSharp.WwiseSharpTransform(4119, mapRec.Y + 442, 0),
                new WwiseSharp.WwiseSharpTransform(4650, mapRec.Y + 442, 0),
        };
            Sound.SetMultiplePositions(amb2.soundObject, positions2.ToArray(), (ushort)positions2.Count);
            Sound.PlaySoundEvent(amb2.soundObject, "frankenstein_tear_play");
            SetUpSoundEmitter(ref amb3, 1096, mapRec.Y + 1244, true);
            amb3.Update();
            // Eighteen points spanning X 6255 to 9264 and Y +2511 to +3227. This covers the stage
            // floor around the chest that starts the trap.
            List<WwiseSharp.WwiseSharpTransform> positions3 = new List<WwiseSharp.WwiseSharpTransform>()
        {
                new WwiseSharp.WwiseSharpTransform(7509, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(6399, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(6930, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(7599, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(6489, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(7020, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(7365, mapRec.Y + 2511, 0),
                new WwiseSharp.WwiseSharpTransform(6255, mapRec.Y + 2511, 0),
                new WwiseSharp.WwiseSharpTransform(6786, mapRec.Y + 2511, 0),
                new WwiseSharp.WwiseSharpTransform(9174, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(8064, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(8595, mapRec.Y + 3227, 0),
                new WwiseSharp.WwiseSharpTransform(9264, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(8154, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(8685, mapRec.Y + 2906, 0),
                new WwiseSharp.WwiseSharpTransform(9030, mapRec.Y + 2511, 0),
                new WwiseSharp.WwiseSharpTransform(7920, mapRec.Y + 2511, 0),
                new WwiseSharp.WwiseSharpTransform(8451, mapRec.Y + 2511, 0),
        };
            Sound.SetMultiplePositions(amb3.soundObject, positions3.ToArray(), (ushort)positions3.Count);
            Sound.PlaySoundEvent(amb3.soundObject, "tear_ambience_music_room_play");
            SetUpSoundEmitter(ref amb4, 1096, mapRec.Y + 1244, true);
            amb4.Update();
            // Thirty-seven points across the right side, X 7700 to 11757. They reach down to Y
            // +3723 near the spot where ventHam and gabesCombo are placed.
            List<WwiseSharp.WwiseSharpTransform> positions4 = new List<WwiseSharp.WwiseSharpTransform>()
        {
                new WwiseSharp.WwiseSharpTransform(8810, mapRec.Y + 657, 0),
                new WwiseSharp.WwiseSharpTransform(7700, mapRec.Y + 657, 0),
                new WwiseSharp.WwiseSharpTransform(8231, mapRec.Y + 657, 0),
                new WwiseSharp.WwiseSharpTransform(10505, mapRec.Y + 662, 0),
                new WwiseSharp.WwiseSharpTransform(9395, mapRec.Y + 662, 0),
                new WwiseSharp.WwiseSharpTransform(9926, mapRec.Y + 662, 0),
                new WwiseSharp.WwiseSharpTransform(11097, mapRec.Y + 677, 0),
                new WwiseSharp.WwiseSharpTransform(10893, mapRec.Y + 1041, 0),
                new WwiseSharp.WwiseSharpTransform(9783, mapRec.Y + 1041, 0),
                new WwiseSharp.WwiseSharpTransform(10314, mapRec.Y + 1041, 0),
                new WwiseSharp.WwiseSharpTransform(11485, mapRec.Y + 1056, 0),
                new WwiseSharp.WwiseSharpTransform(10625, mapRec.Y + 1456, 0),
                new WwiseSharp.WwiseSharpTransform(9515, mapRec.Y + 1456, 0),
                new WwiseSharp.WwiseSharpTransform(10046, mapRec.Y + 1456, 0),
                new WwiseSharp.WwiseSharpTransform(11217, mapRec.Y + 1471, 0),
                new WwiseSharp.WwiseSharpTransform(11016, mapRec.Y + 1885, 0),
                new WwiseSharp.WwiseSharpTransform(9906, mapRec.Y + 1885, 0),
                new WwiseSharp.WwiseSharpTransform(10437, mapRec.Y + 1885, 0),
                new WwiseSharp.WwiseSharpTransform(11608, mapRec.Y + 1900, 0),
                new WwiseSharp.WwiseSharpTransform(10823, mapRec.Y + 2316, 0),
                new WwiseSharp.WwiseSharpTransform(9237, mapRec.Y + 1026, 0),
                new WwiseSharp.WwiseSharpTransform(11757, mapRec.Y + 1454, 0),
                new WwiseSharp.WwiseSharpTransform(10003, mapRec.Y + 2763, 0),
                new WwiseSharp.WwiseSharpTransform(10568, mapRec.Y + 2756, 0),
                new WwiseSharp.WwiseSharpTransform(11129, mapRec.Y + 2756, 0),
                new WwiseSharp.WwiseSharpTransform(10304, mapRec.Y + 3221, 0),
                new WwiseSharp.WwiseSharpTransform(10896, mapRec.Y + 3197, 0),
                new WwiseSharp.WwiseSharpTransform(11608, mapRec.Y + 3723, 0),
                new WwiseSharp.WwiseSharpTransform(11217, mapRec.Y + 3723, 0),
                new WwiseSharp.WwiseSharpTransform(10687, mapRec.Y + 3600, 0),
                new WwiseSharp.WwiseSharpTransform(10213, mapRec.Y + 3587, 0),
                new WwiseSharp.WwiseSharpTransform(9783, mapRec.Y + 3311, 0),
                new WwiseSharp.WwiseSharpTransform(9659, mapRec.Y + 2814, 0),
                new WwiseSharp.WwiseSharpTransform(11337, mapRec.Y + 3190, 0),
                new WwiseSharp.WwiseSharpTransform(9713, mapRec.Y + 2316, 0),
                new WwiseSharp.WwiseSharpTransform(10244, mapRec.Y + 2316, 0),
                new WwiseSharp.WwiseSharpTransform(11415, mapRec.Y + 2331, 0),
        };
            Sound.SetMultiplePositions(amb4.soundObject, positions4.ToArray(), (ushort)positions4.Count);
            Sound.PlaySoundEvent(amb4.soundObject, "tear_ambience_vents_play");
        }
        /// <summary>
        /// Loads enemy assets for this level on top of the base set. The types spawned below
        /// (Anubis commander, H.A.M. M.E.L.T, Death Drive, Sky Patroll, Burnie Buzzard, mimic) draw
        /// on this group.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.AnubisCommanderEnemy(content);
            EnemyContentLoader.LocustEnemy(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.SharedAnubisSounds(content);
            EnemyContentLoader.SkyPatrollEnemy(content);
            EnemyContentLoader.BurnieBuzzardEnemy(content);  
            EnemyContentLoader.MimicEnemy(content);         
        }
        /// <summary>
        /// Undoes the NPC and sound-bank loads made in LoadContent, in reverse order of the NPCs.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Hologram", null, "student_male");
            UnloadNPC("Portal Repair Specialist", null, "student_male");
            Sound.UnloadZoneBank("history.bnk");
        }
        /// <summary>
        /// Runs the area respawn on a narrow strip at the top-left first. Then, while fewer than
        /// two Commander Anubis exist, it adds one per call.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies_ByArea(new Microsoft.Xna.Framework.Rectangle(500, mapRec.Y, 100, 700));

            if (enemyNamesAndNumberInMap["Commander Anubis"] < 2)
            {
                // pos, platformNum and monsterY are shared fields. The lines after each
                // RespawnGroundEnemies_ByArea call read the spot chosen within flagSpawnRec.
                RespawnGroundEnemies_ByArea(flagSpawnRec);
                // The commander is handed its own 5100 x 745 roaming rectangle along the lower
                // floors, independent of flagSpawnRec.
                AnubisCommander commander = new AnubisCommander(pos, "Commander Anubis", game, ref player, this, new Microsoft.Xna.Framework.Rectangle(96, mapRec.Y + 3935, 5100, 745), Enemy.EnemyLevel.ch4Tier3);
                // Stands the commander on the chosen platform at the platform top, minus the
                // enemy's height, minus 10. For example, a platform top at Y -600 and a 200-tall
                // rectangle give monsterY = -810. Only X is overridden to 2500.
                monsterY = platforms[platformNum].Rec.Y - commander.Rec.Height - 10;
                commander.Position = new Vector2(2500, monsterY);
                commander.Hostile = true;
                // A TimeBeforeSpawn of zero and no poof make the commander appear at once.
                commander.TimeBeforeSpawn = 0;
                commander.SpawnWithPoof = false;
                commander.UpdateRectangles();
                enemyNamesAndNumberInMap["Commander Anubis"]++;
                AddEnemyToEnemyList(commander);
            }
        }
        /// <summary>
        /// Adds at most one Burnie Buzzard (cap 6) and one Sky Patroll (cap 3) per call. The
        /// parameter shadows the map's own mapRec, so inside this method mapRec means the buzzard
        /// spawn area Update passes in; patrols always use patrollRec.
        /// </summary>
        public override void RespawnFlyingEnemies(Microsoft.Xna.Framework.Rectangle mapRec)
        {
            if (enemyNamesAndNumberInMap["Burnie Buzzard"] < 6)
            {
                base.RespawnFlyingEnemies(mapRec);
                BurnieBuzzard bb = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player, this, mapRec, Enemy.EnemyLevel.ch4Tier3);
                enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                AddEnemyToEnemyList(bb);
            }
            if (enemyNamesAndNumberInMap["Sky Patroll"] < 3)
            {
                base.RespawnFlyingEnemies(patrollRec);
                JetpackTroll je = new JetpackTroll(pos, "Sky Patroll", game, ref player, this, patrollRec, Enemy.EnemyLevel.ch4Tier3);
                AddEnemyToEnemyList(je);
                enemyNamesAndNumberInMap["Sky Patroll"]++;
            }
        }
        /// <summary>
        /// Called on every Update, not only while spawnEnemies is set, so Corrupted H.A.M. M.E.L.T
        /// units keep topping up to four. base.RespawnFlyingEnemies runs even when the cap is
        /// reached, choosing pos inside the passed area.
        /// </summary>
        public void RespawnBots(Microsoft.Xna.Framework.Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);
            if (enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"] < 4)
            {
                CorruptedHAMMELT ch = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier3, CorruptedHAMMELT.RandomMoveType.fly, mapRec);
                // patrolMode keeps each unit tied to the mapRec it was given, here hammeltSpawnRec
                // on the right side.
                ch.patrolMode = true;
                enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"]++;                                                                     
                AddEnemyToEnemyList(ch);
          }
        }
        /// <summary>
        /// Runs once per frame while the trap has started but not finished. Each call prunes the
        /// dead enemies and, when the threshold is met, advances one phase and spawns its wave.
        /// </summary>
        public void UpdateStageTrap()
        {
            // Removes dead enemies in place. The i-- re-checks the slot the next enemy slid into
            // after RemoveAt.
            for (int i = 0; i < stageEnemies.Count; i++)
            {
                if (stageEnemies[i].dead)
                {
                    stageEnemies.RemoveAt(i);
                    i--;
                }
            }
            // Advances when fewer than two enemies remain, except in phase 3, which needs every
            // enemy dead first. Phase 0 with an empty list starts phase 1 on the first call.
            // Survivors of a wave stay in the list and count toward the next check.
            if ((stageEnemies.Count < 2 && stageTrapPhase != 3) || stageEnemies.Count == 0)
            {
                stageTrapPhase++;
                // Phase 1: two creeps and three buzzards. Phase 2: two creeps, two Death Drives
                // and two buzzards. Phase 3: three creeps and two patrols. Phase 4 spawns nothing
                // and ends the trap.
                switch (stageTrapPhase)
                {
                    case 1:
                        creepNum = 2;
                        patrollNum = 0;
                        driveNum = 0;
                        buzzardNum = 3;
                        break;
                    case 2:
                        creepNum = 2;
                        patrollNum = 0;
                        driveNum = 2;
                        buzzardNum = 2;
                        break;
                    case 3:
                        creepNum = 3;
                        patrollNum = 2;
                        driveNum = 0;
                        buzzardNum = 0;
                        break;
                    case 4:
                        creepNum = 0;
                        patrollNum = 0;
                        driveNum = 0;
                        buzzardNum = 0;
                        // Setting stageTrapFinished stops Update from calling this method again
                        // and hides the lasers. The music is cut, and removing stageGate reopens
                        // the stage.
                        game.ChapterFour.ChapterBooleans["stageTrapFinished"] = true;
                        Sound.PlayGlobalSoundEvent("door_bars_open");
                        currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.StopTrack(Sound.MusicNames.beethoven_nonsense.ToString(), true);
                        game.Camera.ShakeCamera(5, 15);
                        platforms.Remove(stageGate);
                        break;
                    default: break;
                }
                // A TimeBeforeSpawn of 30 * i staggers each type within a wave; three creeps
                // appear after 0, 30 and 60 ticks. Patrols instead all share a delay of 120.
                for (int i = 0; i < creepNum; i++)
                {
                    base.RespawnGroundEnemies_ByArea(stageSpawnRec);
                    CastleCreep ccS = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.ch4Tier3);
                    // Uses the monsterX and platformNum picked by the ByArea call just above,
                    // placing the creep 10 pixels above the platform top.
                    ccS.Position = new Vector2(monsterX, platforms[platformNum].Rec.Y - ccS.Rec.Height - 10);
                    ccS.Hostile = true;
                    ccS.UpdateRectangles();
                    ccS.TimeBeforeSpawn = 30 * i;
                    AddEnemyToEnemyList(ccS);
                    stageEnemies.Add(ccS);
                }
                // Death Drives follow the same placement as the creeps, on a platform inside
                // stageSpawnRec.
                for (int i = 0; i < driveNum; i++)
                {
                    base.RespawnGroundEnemies_ByArea(stageSpawnRec);
                    DeathDrive ddS = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.ch4Tier3);
                    ddS.Position = new Vector2(monsterX, platforms[platformNum].Rec.Y - ddS.Rec.Height - 10);
                    ddS.Hostile = true;
                    ddS.UpdateRectangles();
                    ddS.TimeBeforeSpawn = 30 * i;
                    AddEnemyToEnemyList(ddS);
                    stageEnemies.Add(ddS);
                }
                for (int i = 0; i < buzzardNum; i++)
                {
                    // Fliers take their pos from the flying respawn inside stageFlyRec and are
                    // bounded by that same rectangle. They are added straight to stageEnemies
                    // without touching the per-name counters.
                    base.RespawnFlyingEnemies(stageFlyRec);
                    BurnieBuzzard bbS = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player, this, stageFlyRec, Enemy.EnemyLevel.ch4Tier3);
                    bbS.Hostile = true;
                    bbS.UpdateRectangles();
                    bbS.TimeBeforeSpawn = 30 * i;
                    AddEnemyToEnemyList(bbS);
                    stageEnemies.Add(bbS);
                }
                for (int i = 0; i < patrollNum; i++)
                {
                    base.RespawnFlyingEnemies(stageFlyRec);
                    JetpackTroll jtS = new JetpackTroll(pos, "Sky Patroll", game, ref player, this, stageFlyRec, Enemy.EnemyLevel.ch4Tier3);
                    jtS.Hostile = true;
                    jtS.UpdateRectangles();
                    jtS.TimeBeforeSpawn = 120;
                    AddEnemyToEnemyList(jtS);
                    stageEnemies.Add(jtS);
                }
            }
        }
        /// <summary>
        /// Called by Update on every frame with the current track name plus "_play". Changing
        /// currentBackgroundMusic is how the stage trap switches music.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }
        /// <summary>
        /// Each frame: base update, music and ambience, enemy top-ups, lock walls, the stage trap,
        /// then the rift portal's availability.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Fills the map up to enemyAmount (17) only while spawnEnemies is set, adding at most
            // one enemy of each eligible type per frame. Once the map holds 17, spawnEnemies is
            // cleared below and this block stops.
            if ((enemiesInMap.Count < enemyAmount) && spawnEnemies)
            {
                RespawnFlyingEnemies(new Microsoft.Xna.Framework.Rectangle(50, mapRec.Y + 100, 3700, 385));
                RespawnGroundEnemies();
            }
           
                // Runs outside the spawnEnemies check, so bots refill up to their cap of four even
                // after general spawning has stopped.
                RespawnBots(hammeltSpawnRec);
            
            
            if ((enemiesInMap.Count >= enemyAmount) && spawnEnemies)
            {
                spawnEnemies = false;
            }
            // The Contains guard makes each removal happen once. Nothing here puts either wall
            // back.
            if (lowerHandLock.finished)
            {
                if (platforms.Contains(lowerHandWall))
                    platforms.Remove(lowerHandWall);
            }
            if (handLock.finished)
            {
                if (platforms.Contains(handWall))
                    platforms.Remove(handWall);
            }
            // The trap starts on the frame chest.Opened first reads true. Because of the else, the
            // next frame calls UpdateStageTrap to spawn phase 1. Both flags live in
            // ChapterBooleans, so a finished trap is never restarted.
            if (!game.ChapterFour.ChapterBooleans["stageTrapStarted"])
            {
                if (chest.Opened)
                {
                    game.ChapterFour.ChapterBooleans["stageTrapStarted"] = true;
                    currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
                    Sound.PlayGlobalSoundEvent("door_bars_close");
                    game.Camera.ShakeCamera(5, 15);
                    platforms.Add(stageGate);
                }
            }
            else if (!game.ChapterFour.ChapterBooleans["stageTrapFinished"])
            {
                UpdateStageTrap();
            }
            // The rift portal is usable only while the finalRift side quest is among the current
            // quests and the rift is not yet completed. This is recomputed every frame.
            if (game.CurrentQuests.Contains(game.SideQuestManager.finalRift) && !game.ChapterFour.ChapterBooleans["finalRiftCompleted"])
            {
                toRift.IsUseable = true;
            }
            else
            {
                toRift.IsUseable = false;
            }
        }
        /// <summary>
        /// Advances the art clock, then eases zoom and vertical camera offset according to the
        /// region the player is in.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            
            // Counts 0 to 10, then wraps, giving an 11-tick cycle. Set one shows for ticks 0 to 4
            // (five ticks) and set two for ticks 5 to 10 (six ticks).
            backgroundTimer++;
            if (backgroundTimer > 10)
                backgroundTimer = 0;
            // The regions are checked in priority order: normalZoomRec, then cameraRaiseRec or the
            // flag, then cameraLowerRec, otherwise the default. Here zoom climbs 0.003 per tick
            // toward 1; from 0.8 that takes about 67 ticks.
            if (player.VitalRec.Intersects(normalZoomRec))
            {
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 1f) 
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                // Clamps the float overshoot from the last 0.003 step back to exactly 1.
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 1f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (cameraOffset.Y > -170f)
                {
                    cameraOffset.Y -= 2f;
                }
            }
            else if (player.VitalRec.Intersects(cameraRaiseRec) || player.Rec.Intersects(interactiveObjects["9"].Rec))
            {
                if (cameraOffset.Y > -170f)
                {
                    cameraOffset.Y -= 2f;
                }
            }
            else if (player.VitalRec.Intersects(cameraLowerRec))
            {
                // Lowers the view by raising the offset 2 per tick while it is under 175. Starting
                // from -170, the even steps end at 176.
                if (cameraOffset.Y < 175f)
                {
                    cameraOffset.Y += 2f;
                }
            }
            else
            {
                // The default offset drifts toward 50, climbing 2 per tick from below and falling
                // 1 per tick from above. From -170 it lands exactly on 50 after 110 ticks; from
                // 176 it takes 126.
                if (cameraOffset.Y < 50f)
                {
                    cameraOffset.Y += 2f;
                }
                else if (cameraOffset.Y > 50f)
                {
                    cameraOffset.Y -= 1f;
                }
                // Zoom eases out toward 0.8 at 0.003 per tick, with the clamp below catching the
                // overshoot.
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f) 
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }
            // Applied every tick after zoom and offset have been settled.
            SetCameraLockY(215);
        }
        /// <summary>
        /// All three portals hang off platforms[0] at different X positions. Only toRift uses the
        /// Tear door type, matching the tear sound emitter placed at its rectangle.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            toCrashLanding = new Portal(150, platforms[0], "Tower of Hands", Portal.DoorType.none);
            toDistantDesert = new Portal(3140, platforms[0], "Tower of Hands", Portal.DoorType.none);
            toRift = new Portal(6368, platforms[0], "Tower of Hands", Portal.DoorType.Tear);
        }
        /// <summary>
        /// Rip frames keyed by name. Draw picks frames by position through ElementAt and also looks
        /// up the "dimensional rip healed" entry by key.
        /// </summary>
        Dictionary<string, Texture2D> rip;
        int ripFrame;
        SoundEmitter tear;
        TreasureChest mimic;
        /// <summary>
        /// Ambience emitters. amb1 to amb4 are each spread over a point list in
        /// SetSoundEmittersOnEnter.
        /// </summary>
        SoundEmitter amb1, amb2, amb3, amb4, amb5, amb6;
        /// <summary>
        /// Draws after the base map. The torches swap sprites with backgroundTimer, and the rip
        /// animation advances here, so its speed follows Draw calls rather than updates.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            foreach (Vector2 v in torchPositions)
            {
                if (backgroundTimer < 5)
                {
                    s.Draw(torch, v, Color.White);
                }
                else
                {
                    s.Draw(torch2, v, Color.White);
                }
            }
            // ripFrame cycles from 0 to 31, 32 frames in all. After the initial wait of 5 calls,
            // ripDelay is reset to 1 so each later call advances one frame.
            ripDelay--;
            if (ripDelay <= 0)
            {
                ripFrame++;
                ripDelay = 1;
                if (ripFrame > 31)
                {
                    ripFrame = 0;
                }
            }
            // Shows the animated rip until the final rift is completed, then the single healed
            // image at the same spot.
            if (!game.ChapterFour.ChapterBooleans["finalRiftCompleted"])
            {
                s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(6046, mapRec.Y + 137), Color.White);
            }
            else
            {
                s.Draw(rip["dimensional rip healed"], new Vector2(6046, mapRec.Y + 137), Color.White);
            }
        }
        /// <summary>
        /// Pairs each portal here with the static toTowerOfHands portal of the map it leads to.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCrashLanding, CrashSite.toTowerOfHands);
            portals.Add(toDistantDesert, DistantDesert.toTowerOfHands);
            portals.Add(toRift, MainLobbyGlitch.toTowerOfHands);
        }
        /// <summary>
        /// Foreground layers drawn in their own batch, after the base call, using the camera's full
        /// transform. The art set follows backgroundTimer, and DrawForegroundObjects draws into the
        /// same batch before it ends.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            if (backgroundTimer < 5)
            {
                // All layered art here and in the background is drawn at the same 3.030303 scale
                // from fixed world points, so the pieces line up with each other.
                s.Draw(desertFore, new Vector2(1192, mapRec.Y + 27), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(midFore, new Vector2(3611, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(stageFore, new Vector2(5808, mapRec.Y + 1709), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
            }
            else
            {
                s.Draw(desertFore2, new Vector2(1192, mapRec.Y + 27), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(midFore2, new Vector2(3611, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(stageFore2, new Vector2(5808, mapRec.Y + 1709), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);

            }
            DrawForegroundObjects(s);
            s.End();
        }
        /// <summary>
        /// Drawn back to front, each pass in its own batch with camera.GetTransform at a different
        /// factor. The order is a flat white 4000 x 720 band at the top, an empty 0.1 pass, the two
        /// parallax layers, then the full-speed tiles, lasers and bottom floor.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(Game1.whiteFilter, new Microsoft.Xna.Framework.Rectangle(0, mapRec.Y, 4000, 720), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.1f, this, game));

            s.End();
            // Parallax is drawn only while the player's X is under 4540. The top layer uses factor
            // 0.3 and the lower one 0.5.
            if (player.Rec.X < 4540)
            {
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.3f, this, game));
                if (backgroundTimer < 5)
                {
                    s.Draw(parallaxTop, new Vector2(0, mapRec.Y + 100), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(parallaxTop2, new Vector2(0, mapRec.Y + 100), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                s.End();
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.5f, this, game));
                if (backgroundTimer < 5)
                {
                    s.Draw(parallaxBot, new Vector2(0, mapRec.Y + 365), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(parallaxBot2, new Vector2(0, mapRec.Y + 365), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                s.End();
            }
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            if (backgroundTimer < 5)
            {
                // Three background tiles sit side by side at X 0, 4096 and 8192, swapped as a
                // group by backgroundTimer.
                s.Draw(back11, new Vector2(0, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(back21, new Vector2(4096, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(back31, new Vector2(8192, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(back22, new Vector2(4096, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(back32, new Vector2(8192, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
            }
            // The lasers show only while the trap has started and not finished, at X 9050, right
            // beside stageGate's X of 9045.
            if (!game.ChapterFour.ChapterBooleans["stageTrapFinished"] && game.ChapterFour.ChapterBooleans["stageTrapStarted"])
                s.Draw(lasers, new Vector2(9050, mapRec.Y + 1645), Color.White);
            if (backgroundTimer < 5)
            {
                // The bottom floor art is drawn last at mapRec.Y + 4000, so it covers the
                // background tiles where they overlap.
                s.Draw(bottomLevel, new Vector2(0, mapRec.Y + 4000), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(bottomLevel2, new Vector2(4096, mapRec.Y + 4000), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
            }
            else
            {
                s.Draw(bottomLevel12, new Vector2(0, mapRec.Y + 4000), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                s.Draw(bottomLevel22, new Vector2(4096, mapRec.Y + 4000), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
            }
            s.End();
        }
    }
}
