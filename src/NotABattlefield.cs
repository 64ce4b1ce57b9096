/*
 * Builds and runs one large vertical level: the constructor lays out lifts, a switch-controlled
 * wall, a battery chest, props, camera zones and spawn areas, all placed relative to mapRec.Y so
 * the level grows upward from the bottom row. LoadContent loads the art and starts the ambient
 * emitters, and LoadEnemyData fills the enemy list once using the same respawn methods that Update
 * calls later, each capped by a per-type count in enemyNamesAndNumberInMap. Update runs the
 * clear-the-area quest, the gate switch, battery placement and the forced exit.
 * UpdateMapAnimations advances two shared timers. Those timers make every draw method alternate
 * between two frames of each artwork, and the same method eases zoom and the vertical camera
 * offset by player position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using WwiseSharp;

namespace CynoNix
{
    /// <summary>
    /// A single map in the chapter. Portals are static so other maps can name them as destinations,
    /// and the rest is per-instance state that lives across visits.
    /// </summary>
    internal class NotABattlefield : MapClass
    {
        /// <summary>
        /// Destination-side portals. SetPortals creates them and SetDestinationPortals pairs each
        /// one with a portal on another map.
        /// </summary>
        public static Portal toTheNothing;
        public static Portal toMostlyABattlefield;
        public static Portal fromHistorysFloor;
        public static Portal toLostHallway;
        public static Portal toTreasureRoomLeft;
        public static Portal toTreasureRoomRight;
        public static Portal toBathroom;
        /// <summary>
        /// Locks attached to portals in SetPortals: two need a Silver Key, and the ghost door needs
        /// the named story item.
        /// </summary>
        DoorLock treasureLockLeft, treasureLockRight, ghostLock;
        /// <summary>
        /// Most art comes in pairs, one per flicker frame, and backgroundTimer chooses between them
        /// when drawing.
        /// </summary>
        Texture2D bottomLevel, bottomLevel2, bottomLevel12, bottomLevel22, gate, gate2, patch, patch2, elevatorTex, elevator2Tex, elevatorTex12, elevator22Tex, battery, emptyBattery;
        Texture2D back11, back12, back21, back22, back31, back32, back41, back42;
        Texture2D sign, fore1, fore2; 
        Texture2D treasureDoor, ghostDoor;
        Texture2D hutSprite; //hut
        Texture2D outhouseTexture;
        /// <summary>
        /// Player-position zones. Touching normalZoomRec, zoomRec2 or zoomRec3 zooms the camera in.
        /// cameraRaiseRec pulls the offset back to zero, and cameraLowerRecs push it down.
        /// </summary>
        Rectangle cameraRaiseRec, normalZoomRec, zoomRec2, zoomRec3;
        /// <summary>
        /// Counts 0..80 per frame and shows the sign for the first 40 values.
        /// </summary>
        int signTimer;
        /// <summary>
        /// Counts 0..10 per frame. Values 0..4 draw the first artwork set and 5..10 draw the
        /// second, so the flicker cycle is 11 frames.
        /// </summary>
        int backgroundTimer;
        /// <summary>
        /// Platform index used for the last Castle Creep spawn, so two creeps in a row never share
        /// a platform.
        /// </summary>
        int creepLastPlat;
        /// <summary>
        /// Platform index of the last Death Drive or Commander Anubis spawn; both types share this
        /// one guard.
        /// </summary>
        private int lastPlat;
        Rectangle patchRec;
        /// <summary>
        /// batteryRec is the area where the player can place the battery, and batteryFRec is where
        /// the interact prompt is drawn.
        /// </summary>
        Rectangle batteryRec, batteryFRec;
        /// <summary>
        /// Touching this area sends the player straight to the next map with no portal interaction.
        /// </summary>
        Rectangle nextMapRec;
        /// <summary>
        /// hammeltRec bounds the flying enemies. normalSpawnRec is the upper ground-spawn area and
        /// bottomSpawnRec the narrow bottom one.
        /// </summary>
        Rectangle hammeltRec, normalSpawnRec, bottomSpawnRec;
        WallSwitch gateButton;
        TreasureChest batteryChest;
        /// <summary>
        /// Solid stone block in front of the gate. Update removes it from platforms once the switch
        /// is active.
        /// </summary>
        Platform wall;
        MovingPlatform rightElevator, midElevator, topElevator, bottomElevator;
        /// <summary>
        /// Fade levels for the patch overlay and the gate. Both start fully opaque.
        /// </summary>
        float patchAlpha = 1, gateAlpha = 1;
        List<Rectangle> cameraLowerRecs;
        CeilingCannon can1, can2, can3;
        JarodKhan jarod;
        SoundEmitter amb1, amb2, amb3, amb4; //soundEmitter

        /// <summary>
        /// Level size is set first because every coordinate below is an offset from mapRec.Y. With
        /// mapHeight = 1080 + 3839 + 430 = 5349, mapRec.Y = -5349 + 1080 = -4269 and its height is
        /// 5349 - 400 = 4949.
        /// </summary>
        public NotABattlefield(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {

            // mapHeight is 5349 and mapRec.Y is -4269, so an offset of +4263 lands 6 px above
            // world Y 0, near the bottom floor.
            mapHeight = 1080 + 3839 + 430;
            mapWidth = 14312;
            mapName = "Not a Battlefield";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, mapHeight - 400);

            // Matches the per-type caps in the respawn methods: 5 creeps + 4 Death Drives + 2
            // Anubis + 4 H.A.M. M.E.L.T = 15.
            enemyAmount = 15;
            zoomLevel = 0.75f;
            yScroll = true;

            // SetPortals runs after mapRec is set because portal positions are computed from
            // mapRec.Y.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();


            // These keys must match the name strings used in the respawn methods exactly. Those
            // methods read and increment them through the indexer, so a missing key would throw.
            enemyNamesAndNumberInMap.Add("Corrupted H.A.M. M.E.L.T", 0);
            enemyNamesAndNumberInMap.Add("Commander Anubis", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);

            mapWithMapQuest = true;
            // Quest sign with no tasks; completion is set directly by Update when the map is
            // cleared. The rewards are a Silver Key, which opens the two treasure locks in
            // SetPortals, plus experience and karma.
            MapQuestSign mapSign = new MapQuestSign(12143 - 1650, mapRec.Y + 1885 + 19, "Clear the area of enemies!", new List<MapQuestTask>(), player, new List<object> { new SilverKey(), new Experience(65000), new Karma(10) }, false);
            mapQuestSigns.Add("1", mapSign);

            // Area that fades the patch overlay out while the player stands in it. The overlay is
            // drawn at the same spot in DrawParallaxAndForeground.
            patchRec = new Rectangle(8045, mapRec.Y + 1355, 700, 447);


            nextMapRec = new Rectangle(3448, mapRec.Y + 3372, 630, 770);

            // Each lift moves between two waypoints. The right and middle lifts travel 369 px,
            // between Y+1568 and Y+1937. The right lift's starting rectangle at Y+1768 lies
            // between its two stops.
            rightElevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(9278, mapRec.Y + 1768, 210, 50), true, false, false, new List<Vector2>() { new Vector2(9278, mapRec.Y + 1568 + 369), new Vector2(9278, mapRec.Y + 1568) }, 5, 100, Platform.PlatformType.Room);
            platforms.Add(rightElevator);
            midElevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(7780, mapRec.Y + 1568, 210, 50), true, false, false, new List<Vector2>() { new Vector2(7780, mapRec.Y + 1568 + 369), new Vector2(7780, mapRec.Y + 1568) }, 5, 100, Platform.PlatformType.Room);
            platforms.Add(midElevator);
            // The top and bottom lifts each travel 700 px: the top one between Y+2500 and Y+3200,
            // the bottom one between Y+3500 and Y+4200.
            topElevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(6654, mapRec.Y + 3200, 210, 50), true, false, false, new List<Vector2>() { new Vector2(6654, mapRec.Y + 2500), new Vector2(6654, mapRec.Y + 3200) }, 5, 100, Platform.PlatformType.Room);
            platforms.Add(topElevator);
            bottomElevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(6276, mapRec.Y + 3500, 210, 50), true, false, false, new List<Vector2>() { new Vector2(6276, mapRec.Y + 4200), new Vector2(6276, mapRec.Y + 3500) }, 5, 100, Platform.PlatformType.Room);
            platforms.Add(bottomElevator);

            //gates
            gateButton = new WallSwitch(Game1.switchTexture, new Rectangle(9802, mapRec.Y + 1978, 333, 335), true);
            // Once this switch is active, Update removes the wall below and fades out the gate
            // art.
            switches.Add("1", gateButton);
            wall = new Platform(Game1.whiteFilter, new Rectangle(9662, mapRec.Y + 1931, 50, 400), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(wall);

            //battery
            batteryChest = new TreasureChest(8551 + 2150, mapRec.Y + 4248 + 190, player, 0, new OldBattery(), this);
            treasureChests.Add("1", batteryChest);

            // Fifteen props share one image and settings and differ only in position and facing.
            // The keys "1".."15" continue as "16".."18" for the NPC and huts, so new entries need
            // keys not used yet.
            interactiveObjects.Add("1", new FloatingTV(game, 12892, mapRec.Y + 609, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("2", new FloatingTV(game, 11964, mapRec.Y + 1583, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 11444, mapRec.Y + 1413, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 11020, mapRec.Y + 1182, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("5", new FloatingTV(game, 3918, mapRec.Y + 1076, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = true });

            interactiveObjects.Add("6", new FloatingTV(game, 9910, mapRec.Y + 1947, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("7", new FloatingTV(game, 12094, mapRec.Y + 715, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("8", new FloatingTV(game, 10256, mapRec.Y + 309, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("9", new FloatingTV(game, 3437, mapRec.Y + 1167, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("10", new FloatingTV(game, 6598, mapRec.Y + 3743, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("11", new FloatingTV(game, 6598, mapRec.Y + 2922, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("12", new FloatingTV(game, 8007, mapRec.Y + 1947, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("13", new FloatingTV(game, 9232, mapRec.Y + 203, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("14", new FloatingTV(game, 7603, mapRec.Y + 353, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("15", new FloatingTV(game, 4902, mapRec.Y + 994, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f) { facingRight = false });

            // The same JarodKhan instance is also registered in the Forest of Ents map's jarods
            // list. The "Forest of Ents" map must already be in mapManager as a ForestOfEnts, or
            // the cast yields null and the call throws.
            jarod = new JarodKhan(8031, mapRec.Y + 1346, player, false, "I've been waiting weeks for a Jarod Stone! This is great~", "Another day, another stranger without a Jarod Stone...", true);
            interactiveObjects.Add("16", jarod);
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);


            // The two huts face each other 430 px apart. LoadContent gives them their sprite and
            // resets any that are finished.
            interactiveObjects.Add("17", new GoblinHut(game, 2505, mapRec.Y + 851 + 610, Game1.whiteFilter, 0, 0, true, Enemy.EnemyLevel.basic, false) { facingRight = true });
            interactiveObjects.Add("18", new GoblinHut(game, 2935, mapRec.Y + 851 + 610, Game1.whiteFilter, 0, 0, true, Enemy.EnemyLevel.basic, false) { facingRight = false });

            batteryFRec = new Rectangle(2462, mapRec.Y + 2380 - 180, 43, 65);
            batteryRec = new Rectangle(2400, mapRec.Y + 2288, 156, 180);

            #region Locations for wonky camera
            // Touching any of these pushes the camera offset toward +80 in UpdateMapAnimations.
            // They take priority over cameraRaiseRec.
            cameraLowerRecs = new List<Rectangle>()
            {
                new Rectangle(7233, mapRec.Y + 515, 340, 380),
                new Rectangle(11630, mapRec.Y + 281, 340, 380),
                new Rectangle(12979, mapRec.Y + 660, 1000, 1120),
                new Rectangle(9589, mapRec.Y + 950, 340, 380),
                new Rectangle(3944, mapRec.Y + 1263, 340, 380),
                new Rectangle(4748, mapRec.Y + 1073, 340, 380)
            };          
            cameraLowerRecs.Add(new Rectangle(6390, mapRec.Y + 1950, 1000, 380));
            cameraLowerRecs.Add(new Rectangle(4260, mapRec.Y + 850, 460, 1130));
            cameraLowerRecs.Add(new Rectangle(6060, mapRec.Y + 1130, 340, 570));
            cameraLowerRecs.Add(new Rectangle(6561, mapRec.Y + 2560, 400, 830));




            // The normalZoomRec X works out to 3280 - 2607 = 673. Its Y is mapRec.Y + 660, and it
            // spans 3280 by 980.
            cameraRaiseRec = new Rectangle(6560, mapRec.Y + 950, 2630, 380);
            normalZoomRec = new Rectangle(3280 - 2607, mapRec.Y + 1640 - 980, 3280, 980);
            zoomRec2 = new Rectangle(6980, mapRec.Y + 4000, 4880, 655);
            zoomRec3 = new Rectangle(10670, mapRec.Y + 767, 3630, 1130);
            #endregion

            // Flying enemies spawn and patrol inside this band, 6312 px wide starting at X 2896.
            hammeltRec = new Rectangle(2896, mapRec.Y + 800, 6312, 528);

            normalSpawnRec = new Rectangle(5224, mapRec.Y + 311, 4500, 2175);
            // Only 100 px wide, so every Anubis spawn searches a narrow slice of the bottom floor
            // around X 7300.
            bottomSpawnRec = new Rectangle(11466 - 4166, mapRec.Y + 4149 + 151, 100, 500);






        }

        /// <summary>
        /// base.LoadContent runs first so the shared content manager is ready before the level's
        /// own art loads.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // Each background piece has a first-frame and a second-frame texture, chosen by
            // backgroundTimer in DrawBackgroundAndParallax.
            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back1");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back21");
            back31 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back31");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back2");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back32");
            back41 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back41");
            back42 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\back42");
            outhouseTexture = content.Load<Texture2D>("Maps\\Outhouse");

            bottomLevel = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\bottom11");
            bottomLevel2 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\bottom21");
            bottomLevel12 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\bottom12");
            bottomLevel22 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\bottom22");



            emptyBattery = content.Load<Texture2D>("Maps\\Literature\\ChristmasCarol\\UnderTheMansion\\empty battery");

            battery = content.Load<Texture2D>("Maps\\Literature\\ChristmasCarol\\UnderTheMansion\\battery");
            patch = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\patch"); 
            gate = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\gate"); 
            elevator2Tex = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\elevator21"); 
            elevatorTex = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\elevator11"); 

            patch2 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\patch2");
            gate2 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\gate2");
            elevator22Tex = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\elevator22");
            elevatorTex12 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\elevator12");

            sign = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\sign");
            fore1 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\fore");
            fore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\NotABattlefield\\fore2");

            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            ghostDoor = content.Load<Texture2D>("GhostDoor");
            hutSprite = content.Load<Texture2D>("Maps\\History\\OutsideFort\\GoblinHut");

            // Huts that were finished on an earlier visit are reset on each load. Every hut gets
            // the sprite loaded just above, replacing the placeholder texture given in the
            // constructor.
            foreach (KeyValuePair<string, InteractiveObject> kvp in interactiveObjects)
            {
                if (kvp.Value is GoblinHut)
                {
                    if (kvp.Value.finished)
                    {
                        (kvp.Value as GoblinHut).Reset();
                    }
                    kvp.Value.Sprite = hutSprite;
                }
            }

            LoadNPC("Jarod Khan", null, "student_male");
            LoadNPC("The Goblin King", new List<string> { "Duck" }, "student_male");

            // This event is played when the battery is placed and unloaded again in
            // UnloadNPCContent.
            Sound.LoadSoundEvents(new string[] { "scrooge_electric_wall_plug_battery" }, 1);

            // Emitters start last, after their sound banks and the level are ready.
            SetSoundEmittersOnEnter();
        }

        /// <summary>
        /// Clears old emitters and then builds four looping ambience objects. Each one is placed at
        /// several points, so a single sound covers a whole corridor or floor.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();

            // The emitter is created and updated before its position list is replaced by the
            // multi-position call below.
            SetUpSoundEmitter(ref amb1, 11773, mapRec.Y + 1646, true);
            amb1.Update();
            List<WwiseSharpTransform> positions = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(11773, mapRec.Y + 1646, 0),
                new WwiseSharpTransform(11020, mapRec.Y + 1300, 0),
                new WwiseSharpTransform(10715, mapRec.Y + 1004, 0),
                new WwiseSharpTransform(11272, mapRec.Y + 840, 0),
                new WwiseSharpTransform(11765, mapRec.Y + 818, 0),
                new WwiseSharpTransform(12212, mapRec.Y + 817, 0),
                new WwiseSharpTransform(11389, mapRec.Y + 1516, 0),
                new WwiseSharpTransform(13594, mapRec.Y + 1308, 0),
                new WwiseSharpTransform(12588, mapRec.Y + 840, 0),
                new WwiseSharpTransform(12969, mapRec.Y + 840, 0),
                new WwiseSharpTransform(13402, mapRec.Y + 840, 0),
                new WwiseSharpTransform(12212, mapRec.Y + 1790, 0),
                new WwiseSharpTransform(12674, mapRec.Y + 1846, 0),
                new WwiseSharpTransform(13107, mapRec.Y + 1787, 0),
                new WwiseSharpTransform(13540, mapRec.Y + 1787, 0),
            };
            // The count is cast to ushort to match the call's parameter type. Fifteen points is
            // far below its range.
            Sound.SetMultiplePositions(amb1.soundObject, positions.ToArray(), (ushort)positions.Count);
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_science_biology_play");

            // Bottom floor: ten points along Y+4263, or about world Y -6, plus a music layer. The
            // music layer is stopped in UnloadNPCContent.
            SetUpSoundEmitter(ref amb2, 6849, mapRec.Y + 4263, true);
            amb2.Update();
            List<WwiseSharpTransform> positions2 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(6849, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(7282, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(7663, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(8096, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(8501, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(8934, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(9314, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(9747, mapRec.Y + 4263, 0),
                new WwiseSharpTransform(10180, mapRec.Y + 4204, 0),
                new WwiseSharpTransform(10613, mapRec.Y + 4204, 0),
            };
            Sound.SetMultiplePositions(amb2.soundObject, positions2.ToArray(), (ushort)positions2.Count);
            Sound.PlaySoundEvent(amb2.soundObject, "tear_ambience_haunted_mansion_play");
            // The event name is built from the enum name, so renaming that enum member changes the
            // event that is played.
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.scrooge.ToString() + "_tear_play");

            // Left side and upper-middle battlefield. It also starts a second music layer that
            // UnloadNPCContent stops.
            SetUpSoundEmitter(ref amb3, 1096, mapRec.Y + 1244, true);
            amb3.Update();
            List<WwiseSharpTransform> positions3 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(1096, mapRec.Y + 1244, 0),
                new WwiseSharpTransform(712, mapRec.Y + 1114, 0),
                new WwiseSharpTransform(4428, mapRec.Y + 1353, 0),
                new WwiseSharpTransform(1529, mapRec.Y + 1244, 0),
                new WwiseSharpTransform(1910, mapRec.Y + 1244, 0),
                new WwiseSharpTransform(2343, mapRec.Y + 1244, 0),
                new WwiseSharpTransform(2748, mapRec.Y + 1244, 0),
                new WwiseSharpTransform(3177, mapRec.Y + 1482, 0),
                new WwiseSharpTransform(3610, mapRec.Y + 1423, 0),
                new WwiseSharpTransform(4043, mapRec.Y + 1423, 0),
                new WwiseSharpTransform(7559, mapRec.Y + 712, 0),
                new WwiseSharpTransform(8023, mapRec.Y + 712, 0),
                new WwiseSharpTransform(8501, mapRec.Y + 658, 0),
                new WwiseSharpTransform(8934, mapRec.Y + 538, 0),
                new WwiseSharpTransform(9337, mapRec.Y + 472, 0),
            };
            Sound.SetMultiplePositions(amb3.soundObject, positions3.ToArray(), (ushort)positions3.Count);
            Sound.PlaySoundEvent(amb3.soundObject, "tear_ambience_history_battlefield_play");
            Sound.PlaySoundEvent(amb3.soundObject, Sound.MusicNames.egyptianbattle.ToString() + "_tear_play");

            // Covers the floor at Y+2139 and a vertical run at X 6849 down toward the lower lift
            // shaft.
            SetUpSoundEmitter(ref amb4, 7282, mapRec.Y + 2139, true);
            amb4.Update();
            List<WwiseSharpTransform> positions4 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(6849, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(7282, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(7663, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(8096, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(8501, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(8934, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(9314, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(9747, mapRec.Y + 2139, 0),
                new WwiseSharpTransform(10180, mapRec.Y + 2080, 0),
                new WwiseSharpTransform(10613, mapRec.Y + 2080, 0),
                new WwiseSharpTransform(6849, mapRec.Y + 2533, 0),
                new WwiseSharpTransform(6849, mapRec.Y + 2960, 0),
                new WwiseSharpTransform(6849, mapRec.Y + 3384, 0),
                new WwiseSharpTransform(6849, mapRec.Y + 3781, 0),
            };
            Sound.SetMultiplePositions(amb4.soundObject, positions4.ToArray(), (ushort)positions4.Count);
            Sound.PlaySoundEvent(amb4.soundObject, "tear_ambience_music_room_play");
        }

        /// <summary>
        /// Loads enemy assets, fills the map if it is empty, and always rebuilds the three ceiling
        /// cannons.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
            EnemyContentLoader.AnubisCommanderEnemy(content);
            EnemyContentLoader.LocustEnemy(content);
            EnemyContentLoader.SharedAnubisSounds(content);

            // This only happens on a first load or after the list was emptied. With enteringMap
            // true, each spawn appears immediately without a poof.
            if (enemiesInMap.Count == 0)
            {
                // Each pass may add nothing when a type is capped or its platform guard rejects
                // the pick, so the loop repeats until the count reaches 15. The caps also total
                // 15: 5 + 4 + 2 + 4.
                while (enemiesInMap.Count < enemyAmount)
                {
                    RespawnFlyingEnemies(hammeltRec, true);
                    RespawnGroundEnemies(true);
                }
            }

            // Cannons from an earlier load are reset before new ones replace the references, so no
            // old instance is left active.
            if (can1 != null)
            { can1.ResetEnemy(); }
            if (can2 != null)
            { can2.ResetEnemy(); }
            if (can3 != null)
            { can3.ResetEnemy(); }
            // Three fixed cannons along the bottom ceiling. They are outside the per-type counts,
            // so they are added on every call.
            can1 = new CeilingCannon(new Vector2(7949, mapRec.Y + 3883), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.random);
            can2 = new CeilingCannon(new Vector2(9166, mapRec.Y + 3883), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.random);
            can3 = new CeilingCannon(new Vector2(10544, mapRec.Y + 3853), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.ch4Tier2, CeilingCannon.ShotType.random);

            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);






        }

        /// <summary>
        /// Reverses the NPC loads and the sound-bank load from LoadContent and stops the two music
        /// layers started in SetSoundEmittersOnEnter.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Sound.UnloadSoundEvents(new string[] { "scrooge_electric_wall_plug_battery" }, 1);
            UnloadNPC("Jarod Khan", null, "student_male");
            UnloadNPC("The Goblin King", new List<string> { "Duck" }, "student_male");

            // amb2 and amb3 are set in SetSoundEmittersOnEnter, so that method must have run
            // before this one.
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.scrooge.ToString() + "_tear_stop");
            Sound.PlaySoundEvent(amb3.soundObject, Sound.MusicNames.egyptianbattle.ToString() + "_tear_stop");
        }

        /// <summary>
        /// Adds at most one enemy of each ground type per call, while that type's count is under
        /// its cap. enteringMap skips the spawn delay, and only enteringMap calls can add a
        /// Commander Anubis.
        /// </summary>
        public void RespawnGroundEnemies(bool enteringMap)
        {
            if (enemyNamesAndNumberInMap["Castle Creep"] < 5)
            {
                // Chooses a platform and position inside the area; platformNum, pos and monsterX
                // are read right after.
                RespawnGroundEnemies_ByArea(normalSpawnRec);

                // If the pick repeats the last creep platform, nothing spawns this call and a
                // later call tries again.
                if (creepLastPlat != platformNum)
                {
                    creepLastPlat = platformNum;
                    Enemy e = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.ch4Tier2);

                    // Places the enemy 10 px above the platform top. For example, a platform at Y
                    // -3000 and a 200 px enemy give Y -3210.
                    monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                    e.Position = new Vector2(monsterX, monsterY);
                    e.SpawnWithPoof = false;
                    // Random.Next excludes its upper bound, so the delay is 240..479 frames.
                    // Entering the map overrides it to zero.
                    e.TimeBeforeSpawn = Game1.randomNumberGen.Next(240, 480);
                    if (enteringMap)
                    {
                        e.TimeBeforeSpawn = 0;
                        e.SpawnWithPoof = false;
                    }
                    e.UpdateRectangles();
                    enemyNamesAndNumberInMap["Castle Creep"]++;
                    AddEnemyToEnemyList(e);
                }
            }

            // A second area pick happens here, so the creep and the Death Drive can land on
            // different platforms in the same call.
            if (enemyNamesAndNumberInMap["Death Drive"] < 4)
            {
                RespawnGroundEnemies_ByArea(normalSpawnRec);


                if (lastPlat != platformNum) //Makes sure enemy doesn't spawn on same platform as last time
                {
                    lastPlat = platformNum;
                    Enemy e = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.ch4Tier2);

                    monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                    e.Position = new Vector2(monsterX, monsterY);
                    e.Hostile = true;
                    // Delay of 400..599 frames unless the player is entering the map.
                    e.TimeBeforeSpawn = Game1.randomNumberGen.Next(400, 600);
                    if (enteringMap)
                    {
                        e.TimeBeforeSpawn = 0;
                        e.SpawnWithPoof = false;
                    }
                    e.UpdateRectangles();
                    enemyNamesAndNumberInMap["Death Drive"]++;
                    AddEnemyToEnemyList(e);
                }
            }

            // Anubis is never respawned during play. Only the fill from LoadEnemyData can bring
            // the count to 2.
            if (enemyNamesAndNumberInMap["Commander Anubis"] < 2 && enteringMap)
            {
                RespawnGroundEnemies_ByArea(bottomSpawnRec);

                if (lastPlat != platformNum) //Makes sure enemy doesn't spawn on same platform as last time
                {
                    lastPlat = platformNum;
                    // The rectangle passed in, X 7100 to 11000 along the bottom floor, is given to
                    // the commander. The spawn X is then forced to 7500 whatever monsterX was
                    // picked.
                    Enemy e = new AnubisCommander(pos, "Commander Anubis", game, ref player, this, new Rectangle(7100, mapRec.Y + 3950, 3900, 385), Enemy.EnemyLevel.ch4Tier2);

                    monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                    e.Position = new Vector2(7500, monsterY);
                    e.Hostile = true;

                    e.TimeBeforeSpawn = 0;
                    e.SpawnWithPoof = false;
                    e.UpdateRectangles();

                    enemyNamesAndNumberInMap["Commander Anubis"]++;
                    AddEnemyToEnemyList(e);
                }
            }
        }

        /// <summary>
        /// Adds one flying enemy while fewer than 4 exist. There is no repeat-platform guard, so
        /// every call under the cap spawns one.
        /// </summary>
        public void RespawnFlyingEnemies(Rectangle mapRec, bool enteringMap)
        {
            if (enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"] < 4)
            {
                // The base call chooses platformNum and monsterX inside hammeltRec. The new enemy
                // is placed from those values and restricted to the same band.
                base.RespawnFlyingEnemies(hammeltRec);
                Enemy e = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, hammeltRec);
                monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                e.Position = new Vector2(monsterX, monsterY);
                e.TimeBeforeSpawn = Game1.randomNumberGen.Next(400, 600);
                (e as CorruptedHAMMELT).patrolMode = true;
                if (enteringMap)
                {
                    e.TimeBeforeSpawn = 0;
                    e.SpawnWithPoof = false;
                }
                e.UpdateRectangles();
                enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"]++;
                AddEnemyToEnemyList(e);
            }

        }

        /// <summary>
        /// Re-enables spawning on every entry. Update turns it off again once the list is full and
        /// the quest rewards are still pending.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;


        }
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }
        /// <summary>
        /// Per frame: refills enemies and runs the quest state, the gate switch, battery placement
        /// and the exit zone, in that order.
        /// </summary>
        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();
            // These calls pass enteringMap as false, so they use the respawn methods in this class
            // with their normal spawn delays.
            if (enemiesInMap.Count < enemyAmount && spawnEnemies)
            {
                RespawnFlyingEnemies(hammeltRec, false);
                RespawnGroundEnemies(false);
            }

            // Once the list first reaches 15 and the rewards are not yet given, respawning stops,
            // so the quest needs the remaining enemies killed. After rewards, spawning stays on
            // and the map keeps refilling.
            if (enemiesInMap.Count >= enemyAmount && !mapQuestSigns["1"].GivenRewards)
            {
                spawnEnemies = false;
            }

            // Only counts as cleared when spawning is off. An empty list while spawns are pending
            // does not complete the quest.
            if (enemiesInMap.Count == 0 && !spawnEnemies)
            {
                mapQuestSigns["1"].CompletedQuest = true;
            }

            // The sound plays only on the frame CheckSwitch reports the press. Later frames take
            // the else branch.
            if (!gateButton.Active)
            {
                if (CheckSwitch(gateButton))
                {
                    Sound.PlayGlobalSoundEvent("history_melting_wall_disappear");
                }
            }
            else
            {
                // Removing the wall opens the passage. The Contains check keeps the removal from
                // repeating on later frames.
                if (platforms.Contains(wall)) { platforms.Remove(wall); }
                // Fades over about 67 frames at 0.015 per frame, and can stop a little below zero.
                if (gateAlpha > 0) { gateAlpha -= 0.015f; }
            }

            // Runs only while the player holds the Old Battery and it has not been placed. Once
            // placed, the chapter flag keeps it off for good.
            if (Game1.g.Player.StoryItems.ContainsKey("Old Battery") && !game.ChapterFour.ChapterBooleans["batteryPlaced"])
            {
                if (player.VitalRec.Intersects(batteryRec))
                {
                    // The prompt is added only once, because it is checked against the shared list
                    // every frame.
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                    {
                        Chapter.effectsManager.AddForeroundFButton(batteryFRec);
                    }
                    if (HelperMethods.InteractPressed())
                    {
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(batteryFRec);
                        }
                        // Removing the item and setting the flag together make the outer condition
                        // false, so the placement can't repeat.
                        player.RemoveStoryItem("Old Battery", 1);
                        game.ChapterFour.ChapterBooleans["batteryPlaced"] = true;

                        Sound.PlaySoundEventForPlayer("scrooge_electric_wall_plug_battery");
                    }
                }
                else
                {
                    // Leaving the area removes the prompt so it doesn't linger on screen.
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(batteryFRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(batteryFRec);
                    }
                }
            }
            // Checked every frame. The player is moved as soon as they overlap, with no key press.
            if (player.VitalRec.Intersects(nextMapRec))
            {
                ForceToNewMap(new Portal(0, 0, MapName), TheNothing.fromBattlefield);
            }
        }
        /// <summary>
        /// True as soon as the player overlaps any lowering zone; the list order makes no
        /// difference.
        /// </summary>
        public bool LowerCamera()
        {
            foreach (Rectangle r in cameraLowerRecs)
            {
                if (player.VitalRec.Intersects(r))
                {
                    return true;

                }
            }
            return false;
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Wraps after 80, giving an 81-frame cycle. Draw shows the sign for values 0..39.
            signTimer++;
            if (signTimer > 80)
            {
                signTimer = 0;
            }

            // Wraps after 10, giving an 11-frame cycle that all flicker art shares.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }


            // Zoom eases between 0.75 and 0.9 at 0.003 per frame, so a full change takes about 50
            // frames. The overshoot checks clamp it to the exact limits.
            if (player.VitalRec.Intersects(normalZoomRec) || player.VitalRec.Intersects(zoomRec2) || player.VitalRec.Intersects(zoomRec3))
            {
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.9f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.9f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.9f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }
            else
            {
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.75f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.75f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.75f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }

            // Lowering zones win over the raise zone. Outside both, the offset drifts to -100, so
            // its range is -100..80 in steps of 2.
            if (LowerCamera())
            {
                if (cameraOffset.Y < 80)
                {
                    cameraOffset.Y += 2;
                }
            }
            else if (player.VitalRec.Intersects(cameraRaiseRec))
            {
                // Both checks can fire in one call. From 1 the first gives -1 and the second gives
                // 1 again, so the snap to zero below is what stops it. From 4 it goes 4 → 2 → 0.
                if (cameraOffset.Y > 0)
                {
                    cameraOffset.Y -= 2;
                }
                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y += 2;
                }
                if (cameraOffset.Y > -3 && cameraOffset.Y < 3)
                {
                    cameraOffset.Y = 0;
                }

            }
            else
            {
                if (cameraOffset.Y > -100)
                {
                    cameraOffset.Y -= 2;
                }
            }
            // fromHistorysFloor is moved to fixed world coordinates every frame, replacing the
            // position set in SetPortals, which was mapRec.Y + 2266 = -2003.
            SetCameraLockY(-50);
            fromHistorysFloor.PortalRecX = 10250;
            fromHistorysFloor.PortalRecY = -2216;
        }

        /// <summary>
        /// The locks are stored in doorLocks and passed by ref to their portals, so both places
        /// hold the same lock.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            treasureLockLeft = new DoorLock("Silver Key");
            treasureLockRight = new DoorLock("Silver Key");
            ghostLock = new DoorLock("Portable Ghost Sucker");

            doorLocks.Add("1", treasureLockLeft);
            doorLocks.Add("2", treasureLockRight);
            doorLocks.Add("3", ghostLock);

            toMostlyABattlefield = new Portal(12530, mapRec.Y + 983, "Not a Battlefield", Portal.DoorType.none);
            fromHistorysFloor = new Portal(10269, mapRec.Y + 2266, "Not a Battlefield", Portal.DoorType.Door);
            // The treasure doors and the bathroom share one base height. The portal size is added
            // so the doors sit on the floor at that height.
            toTreasureRoomLeft = new Portal(12362, mapRec.Y + 1688 + 75 + (int)game.portalSize.Y, "Not a Battlefield", ref treasureLockLeft);
            toTreasureRoomRight = new Portal(12949, mapRec.Y + 1688 + 75 + (int)game.portalSize.Y, "Not a Battlefield", ref treasureLockRight);
            toLostHallway = new Portal(1635, mapRec.Y + 2198 + 35 + (int)game.portalSize.Y, "Not a Battlefield", ref ghostLock);
            toBathroom = new Portal(12680, mapRec.Y + 1688 + 75 + (int)game.portalSize.Y, mapName, Portal.DoorType.Door);
        }
        /// <summary>
        /// World-space pass drawn after the base map: doors, lifts, gate, battery socket and
        /// flickering sign.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            DrawGhostPortal(s, ghostDoor, toLostHallway);
            DrawTreasurePortal(s, treasureDoor, toTreasureRoomLeft);
            DrawTreasurePortal(s, treasureDoor, toTreasureRoomRight);

            // The outhouse art is drawn from the bathroom portal's live position, so moving that
            // portal moves the art.
            s.Draw(outhouseTexture, new Vector2(toBathroom.PortalRecX - 110, toBathroom.PortalRecY - 20), Color.White);

            if (backgroundTimer < 5)
            {
                // Lift art follows each moving platform's rectangle, shifted so the platform sits
                // inside the image.
                s.Draw(elevatorTex, new Vector2(rightElevator.RecX - 20, rightElevator.RecY - 13), Color.White);
                s.Draw(elevatorTex, new Vector2(midElevator.RecX - 20, midElevator.RecY - 13), Color.White);
                s.Draw(elevator2Tex, new Vector2(topElevator.RecX - 80, topElevator.RecY - 83), Color.White);
                s.Draw(elevator2Tex, new Vector2(bottomElevator.RecX - 80, bottomElevator.RecY - 83), Color.White);

                s.Draw(elevator2Tex, new Vector2(11635 - 7348, mapRec.Y + 1846), Color.White);

                // The gate fades with gateAlpha in both frames, so the flicker continues while it
                // fades out.
                s.Draw(gate, new Vector2(9589, mapRec.Y + 1778), Color.White * gateAlpha);
            }
            else
            {

                s.Draw(elevatorTex12, new Vector2(rightElevator.RecX - 20, rightElevator.RecY - 13), Color.White);
                s.Draw(elevatorTex12, new Vector2(midElevator.RecX - 20, midElevator.RecY - 13), Color.White);
                s.Draw(elevator22Tex, new Vector2(topElevator.RecX - 80, topElevator.RecY - 83), Color.White);
                s.Draw(elevator22Tex, new Vector2(bottomElevator.RecX - 80, bottomElevator.RecY - 83), Color.White);

                s.Draw(elevator22Tex, new Vector2(11635 - 7348, mapRec.Y + 1846), Color.White);

                s.Draw(gate2, new Vector2(9589, mapRec.Y + 1778), Color.White * gateAlpha);
            }

            // The chapter flag set in Update chooses the full or empty battery art, so the placed
            // battery shows on every later visit.
            if (game.ChapterFour.ChapterBooleans["batteryPlaced"])
            {
                s.Draw(battery, new Vector2(2370, mapRec.Y + 2280), Color.White);
            }
            else
            {
                s.Draw(emptyBattery, new Vector2(2370, mapRec.Y + 2280), Color.White);
            }
            // Shown for 40 of every 81 frames.
            if (signTimer < 40)
            {
                s.Draw(sign, new Vector2(4553 - 747, mapRec.Y + 2672 - 818), Color.White);
            }

        }
        /// <summary>
        /// Pairs each exit with its arrival portal on the other map. Those static portals must
        /// exist before this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toMostlyABattlefield, MostlyABattlefield.toNotABattlefield);
            portals.Add(fromHistorysFloor, HistorysFloor.toBattlefield);
            portals.Add(toLostHallway, GhostHallway.toFortBranch);
            portals.Add(toTreasureRoomLeft, NotABattlefieldTreasureRoomLeft.toLastMap);
            portals.Add(toTreasureRoomRight, NotABattlefieldTreasureRoomRight.toLastMap);
            portals.Add(toBathroom, Bathroom.ToLastMap);

        }
        /// <summary>
        /// Draws the foreground in its own batch after the base pass, so it appears over the player
        /// and the map.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);

            // The patch fades at 0.05 per draw, taking about 20 draws. Because this runs in the
            // draw pass, the fade speed depends on how often this method is called.
            if (player.VitalRec.Intersects(patchRec))
            {
                if (patchAlpha > 0)
                { patchAlpha -= 0.05f; }
            }
            else
            {
                if (patchAlpha < 1)
                { patchAlpha += 0.05f; }
            }

            if (backgroundTimer < 5)
            {
                // The foreground strip and the patch flicker on the same timer as the background.
                s.Draw(fore1, new Vector2(7499, mapRec.Y + 2258), Color.White);
                s.Draw(patch, new Rectangle(8045, mapRec.Y + 1355, 699, 446), Color.White * patchAlpha);
            }
            else
            {
                s.Draw(fore2, new Vector2(7499, mapRec.Y + 2258), Color.White);
                s.Draw(patch2, new Rectangle(8045, mapRec.Y + 1355, 699, 446), Color.White * patchAlpha);
            }

            s.End();
        }
        /// <summary>
        /// Draws the whole map in one batch at parallax factor 1f. A white fill covers mapRec
        /// first, so any gap between tiles shows white.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

            s.Draw(Game1.whiteFilter, mapRec, Color.White);
            if (backgroundTimer < 5)
            {
                // Tiles are 4096 wide at X 0, 4096, 8192 and 12288. The last is 2024 wide, so it
                // ends at 12288 + 2024 = 14312, the map width.
                s.Draw(back11, new Rectangle(0, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back21, new Rectangle(4096, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back31, new Rectangle(8192, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back41, new Rectangle(12288, mapRec.Y, 2024, 2688), Color.White);

                // The bottom floor art starts 4096 below the top, where the tall tiles end. It
                // runs from X 6125 to 6125 + 4000 + 1238 = 11363.
                s.Draw(bottomLevel, new Rectangle(6125, mapRec.Y + 4096, 4000, 545), Color.White);
                s.Draw(bottomLevel2, new Rectangle(10125, mapRec.Y + 4096, 1238, 545), Color.White);
            }
            else
            {
                s.Draw(back12, new Rectangle(0, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back22, new Rectangle(4096, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back32, new Rectangle(8192, mapRec.Y, 4096, 4096), Color.White);
                s.Draw(back42, new Rectangle(12288, mapRec.Y, 2024, 2688), Color.White);

                s.Draw(bottomLevel12, new Rectangle(6125, mapRec.Y + 4096, 4000, 545), Color.White);
                s.Draw(bottomLevel22, new Rectangle(10125, mapRec.Y + 4096, 1238, 545), Color.White);
            }

            s.End();
        }
    }
}
