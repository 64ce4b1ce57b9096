/*
 * Builds and runs one large scrolling map. The constructor fixes the map's size and places walls,
 * a switch, a flag lock, a chest, collectibles, floating TVs and huts, all as offsets from
 * mapRec.Y, and it wires the exits through SetPortals. LoadContent loads the layered textures,
 * restores gate positions from a saved chapter flag and from the lock, and starts positioned
 * ambience; UnloadNPCContent later stops part of that ambience. Each frame, Update tops enemies
 * back up by area with a cap per type and slides the two gate walls. UpdateMapAnimations turns the
 * fan, steps an 11-tick timer that picks between two frames of every animated layer, and raises
 * the camera. The draw methods read that shared state in background, main and foreground passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using WwiseSharp;

namespace CynoNix
{
    class ForestOfTrenches : MapClass
    {
        /// <summary>
        /// These are static so that neighbouring maps can pair their own portals with them, just as
        /// SetDestinationPortals below pairs these with TheGreatWall.toGlitchMaps and the others.
        /// </summary>
        public static Portal toGreatWall,
        toIslesLeft,
        toIslesRight,
        toCity,
        toForestTreasureRoom;

        /// <summary>
        /// Each texture whose name ends in 2 is the second frame of the layer without the 2.
        /// backgroundTimer picks which frame is drawn.
        /// </summary>
        Texture2D back1, back2, back3, back4, back12, back22, back32, back42, fan, caveFore, caveFore2,
            foreLeft, foreLeft2, gate, rightFore, rightFore2, tenantGate, top1, top2, top12, top22,
            parallax, parallax2, treasureDoor, hutSprite;

        /// <summary>
        /// While the player's VitalRec overlaps this area, UpdateMapAnimations lifts
        /// cameraOffset.Y.
        /// </summary>
        Rectangle cameraRaiseRec;

        /// <summary>
        /// backgroundTimer starts at 5, so the very first frame draws the second texture set. The
        /// two gate Y values are offsets from mapRec.Y: 0 means closed, and they go negative as a
        /// gate rises, down to minus the height of its texture.
        /// </summary>
        int backgroundTimer = 5, rightGateY, tenantGateY;
        /// <summary>
        /// These walls block the player, and every Update moves them to the same Y as their gate
        /// textures, so the opening and the collision stay in step.
        /// </summary>
        Platform rightWall, tenantWall;
        WallSwitch tenantButton;
        IndependentDoorLock flagLock;
        DoorLock treasureLock;
        /// <summary>
        /// The angle is in degrees. DrawParallaxAndForeground converts it to radians.
        /// </summary>
        float fanRotation;
        SoundEmitter fanSoundEmitter;
        /// <summary>
        /// Each rectangle is the area that one group of enemy types is respawned into, as chosen in
        /// the two Respawn methods.
        /// </summary>
        Rectangle lowerRightSpawnRec, ventSpawnRec, virusSpawnRec, hammeltRec;

        /// <summary>
        /// These are one emitter per ambience zone. Each is given many positions in
        /// SetSoundEmittersOnEnter, so a single sound object is heard across a whole region.
        /// </summary>
        SoundEmitter amb1, amb2, amb3, amb4, amb5, amb6;

        public ForestOfTrenches(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 4916;
            mapWidth = 13955;
            mapName = "Forest of Trenches";
            // With mapHeight 4916, mapRec.Y is -4916 + 1080 = -3836. Every object below is placed
            // as mapRec.Y plus an offset, so mapRec must be set before anything else uses it.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 4656); //y-height is everything besides the top and bottom compontents
            enemyAmount = 34; //for watching how many enemies you kill before you go to a puzzle
            zoomLevel = .75f;
            yScroll = true;
            // AddPlatforms has to run before SetPortals, because toGreatWall is anchored to
            // platforms[0]. The gate walls are added later, so they never take index 0.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The respawn methods index this table by these exact strings and raise each count as
            // they add an enemy. A renamed key here would make those lookups fail.
            enemyNamesAndNumberInMap.Add("Furious Ferocactus", 0);
            enemyNamesAndNumberInMap.Add("Nega-Virus", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Pharaoh Bat", 0);
            enemyNamesAndNumberInMap.Add("Corrupted H.A.M. M.E.L.T", 0);

            // At mapRec.Y -3836, this strip runs from y -794 to -564 and from x 857 to 4907.
            cameraRaiseRec = new Rectangle(857, mapRec.Y + 3042, 4050, 230);

            flagLock = new IndependentDoorLock(8921, mapRec.Y + 2360, game, "Glitched Key", true);
            // The keyed Add throws if a key repeats, so each new interactive object, switch, chest
            // or collectible needs a key not already used in its table.
            interactiveObjects.Add("1", flagLock);

            tenantButton = new WallSwitch(Game1.switchTexture, new Rectangle(7482, mapRec.Y + 423, 333, 335), false);
            switches.Add("1", tenantButton);
            // The wall is 2620 tall from the map's top edge. rightGateY shifts it up by the same
            // amount as the gate texture drawn at x 8967.
            rightWall = new Platform(Game1.whiteFilter, new Rectangle(8970, mapRec.Y, 100, 2620), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(rightWall);
            // This wall is 800 tall and sits at x 7416, one pixel left of where the tenant gate
            // texture is drawn, and it rises with tenantGateY.
            tenantWall = new Platform(Game1.whiteFilter, new Rectangle(7416, mapRec.Y, 100, 800), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(tenantWall);

            treasureChests.Add("1", new TreasureChest(8287, mapRec.Y + 580 + 190, player, 0, new GlitchedKey(0, 0), this));
            collectibles.Add("1", new RunnerUpRingCollectible(8750, mapRec.Y + 3638));
            collectibles.Add("2", new LockerCombo(6073, mapRec.Y + 3710, "Danielle P", game, true));
            collectibles.Add("3", new Textbook(8524, mapRec.Y + 2892, 0));

            // The lower right area spans x 10167 to 10167 + 3788 = 13955, which is exactly
            // mapWidth. That is why ferocactus spawns near the right edge get pulled back in
            // RespawnGroundEnemies.
            lowerRightSpawnRec = new Rectangle(10167, mapRec.Y + 4458, 3788, 350);
            ventSpawnRec = new Rectangle(6395, mapRec.Y + 3562, 1520, 977);
            virusSpawnRec = new Rectangle(1991, mapRec.Y + 1094, 2200, 2290);
            hammeltRec = new Rectangle(1760, mapRec.Y + 495, 5815, 2400);

            //TVs
            interactiveObjects.Add("2", new FloatingTV(game, 7972, mapRec.Y + 2123, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 3779, mapRec.Y + 409, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 8618, mapRec.Y + 248, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("5", new FloatingTV(game, 5888, mapRec.Y + 142, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });
            interactiveObjects.Add("6", new FloatingTV(game, 12421, mapRec.Y + 4075, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });

            interactiveObjects.Add("7", new FloatingTV(game, 8916, mapRec.Y + 4189, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("8", new FloatingTV(game,6732, mapRec.Y + 4082, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("9", new FloatingTV(game, 9140, mapRec.Y + 2198, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("10", new FloatingTV(game, 9536, mapRec.Y + 2195, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("11", new FloatingTV(game, 2509, mapRec.Y + 2649, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("12", new FloatingTV(game, 2509, mapRec.Y + 1382, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("13", new FloatingTV(game, 7337, mapRec.Y + 2089, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("14", new FloatingTV(game, 5990, mapRec.Y + 2089, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("15", new FloatingTV(game, 776, mapRec.Y + 1980, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("16", new FloatingTV(game, 1188, mapRec.Y + 1874, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("17", new FloatingTV(game, 4609, mapRec.Y + 142, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("18", new FloatingTV(game, 2753, mapRec.Y + 229, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });
            interactiveObjects.Add("19", new FloatingTV(game, 3289, mapRec.Y + 2730, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = false });

            //Goblin Huts
            interactiveObjects.Add("20", new GoblinHut(game, 12706, mapRec.Y + 3982 + 610, Game1.whiteFilter, 0, 0, true) { facingRight = true });
            interactiveObjects.Add("21", new GoblinHut(game, 11031, mapRec.Y + 3982 + 610, Game1.whiteFilter, 0, 0, true) { facingRight = false });
            interactiveObjects.Add("22", new GoblinHut(game, 11664, mapRec.Y + 3982 + 610, Game1.whiteFilter, 0, 0, true) { facingRight = true });

            interactiveObjects.Add("23", new FloatingTV(game, 9271, mapRec.Y + 3654, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f) { facingRight = true });
        }

        public override void LoadContent()
        {
            // This comes first so that the base state is in place before this map loads its own
            // textures and reads its gate state.
            base.LoadContent();

            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background11");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background21");
            back3 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background31");
            back4 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background41");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background32");
            back42 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\background42");
            caveFore = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\caveFore1");
            caveFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\caveFore2");
            foreLeft = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\foreLeft1");
            foreLeft2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\foreLeft2");
            gate = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\gate");
            rightFore = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\foreRight1");
            rightFore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\foreRight2");
            tenantGate = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\tenantGate");
            top1 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\top11");
            top12 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\top12");
            top2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\top21");
            top22 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\top22");
            fan = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\fan");
            treasureDoor = content.Load<Texture2D>("TreasureDoor");

            hutSprite = content.Load<Texture2D>("Maps\\History\\OutsideFort\\GoblinHut"); //we want to reset hut sprites after fort
            // Only GoblinHut entries are touched; other interactive objects pass through
            // unchanged.
            foreach(KeyValuePair<string, InteractiveObject> keyAndObject in interactiveObjects)
            {
                if(keyAndObject.Value is GoblinHut)
                {
                    if (keyAndObject.Value.finished)
                        (keyAndObject.Value as GoblinHut).Reset();
                    
                    keyAndObject.Value.Sprite = hutSprite;
                }
            }
            parallax = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\parallax1");
            parallax2 = content.Load<Texture2D>("Maps\\History\\Glitches\\ForestOfTrenches\\parallax2");

            // If the gate was opened on an earlier visit, it is snapped fully open so it doesn't
            // replay its rise. This has to follow the texture load, because it reads
            // tenantGate.Height.
            if (game.ChapterFour.ChapterBooleans["openedTenantGate"])
                tenantGateY = -tenantGate.Height;

            // The right gate is snapped open when the lock is already finished. Since rightGateY
            // is then never 0 in Update, the raise sound doesn't play again.
            if (flagLock.Finished)
            {
                if (rightGateY > -gate.Height)
                    rightGateY = -gate.Height;
            }

            // The gate raise event loaded here is played by both gates in Update and unloaded in
            // UnloadNPCContent.
            Sound.LoadSoundEvents(new string[1] { "frankenstein_gate_raise" }, 1);
            SetSoundEmittersOnEnter();
        }
        /// <summary>
        /// Each zone emitter is given a list of positions and started with its ambience event, and
        /// some zones also start a music event. Three of those music events are stopped in
        /// UnloadNPCContent.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // After Clear the list is empty, so the fan emitter is created and lands at index 0.
            // The next two lines rely on that index.
            soundEmitters.Clear();

            if (!soundEmitters.Contains(fanSoundEmitter))
            {
                fanSoundEmitter = new SoundEmitter(6112, mapRec.Y + 3754);
                soundEmitters.Add(fanSoundEmitter);
            }
            soundEmitters[0].Update();
            Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_vent_fan_play");
            //EGYPTIAN CASTLE
            SetUpSoundEmitter(ref amb1, 12227, mapRec.Y + 4329, true);
            amb1.Update();

            // The first entry of every position list repeats the emitter's own position. The other
            // entries copy the same sound along the zone, roughly 430 to 460 pixels apart.
            List<WwiseSharpTransform> transforms = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(12227, mapRec.Y+4329,0),
                new WwiseSharpTransform(12689, mapRec.Y+4329,0),
                new WwiseSharpTransform(13122, mapRec.Y+4329,0),
                new WwiseSharpTransform(13555, mapRec.Y+4329,0),

                new WwiseSharpTransform(10486, mapRec.Y+4325,0),
                new WwiseSharpTransform(10948, mapRec.Y+4325,0),
                new WwiseSharpTransform(11381, mapRec.Y+4325,0),
                new WwiseSharpTransform(11814, mapRec.Y+4325,0),

                new WwiseSharpTransform(8756, mapRec.Y+4330,0),
                new WwiseSharpTransform(9218, mapRec.Y+4330,0),
                new WwiseSharpTransform(9651, mapRec.Y+4330,0),
                new WwiseSharpTransform(10084, mapRec.Y+4330,0)
            };

            // The count is cast to ushort, which caps each list at 65535 positions, far above the
            // 12 used here.
            Sound.SetMultiplePositions(amb1.soundObject, transforms.ToArray(), (ushort)transforms.Count);
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_desert_play");
            // The desert ambience and the egypt music tear play from the same positions. The music
            // is stopped on unload; the ambience event is not stopped there.
            Sound.PlaySoundEvent(amb1.soundObject, Sound.MusicNames.egypt + "_tear_play");
            //BATTLEFIELD
            SetUpSoundEmitter(ref amb2, 6313, mapRec.Y + 2439, true);
            amb2.Update();
            // This zone has two rows of ten positions, one at offset 2439 and one 436 pixels lower
            // at 2875, with the x values in the same order in both rows.
            List<WwiseSharpTransform> transforms2 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(6313, mapRec.Y+2439,0),
                new WwiseSharpTransform(8104, mapRec.Y+2439,0),
                new WwiseSharpTransform(8576, mapRec.Y+2432,0),
                new WwiseSharpTransform(6775, mapRec.Y+2439,0),
                new WwiseSharpTransform(7208, mapRec.Y+2439,0),
                new WwiseSharpTransform(7641, mapRec.Y+2439,0),
                new WwiseSharpTransform(4583, mapRec.Y+2444,0),
                new WwiseSharpTransform(5045, mapRec.Y+2444,0),
                new WwiseSharpTransform(5478, mapRec.Y+2444,0),
                new WwiseSharpTransform(5911, mapRec.Y+2444,0),

                new WwiseSharpTransform(6313, mapRec.Y+2875,0),
                new WwiseSharpTransform(8104, mapRec.Y+2875,0),
                new WwiseSharpTransform(8576, mapRec.Y+2868,0),
                new WwiseSharpTransform(6775, mapRec.Y+2875,0),
                new WwiseSharpTransform(7208, mapRec.Y+2875,0),
                new WwiseSharpTransform(7641, mapRec.Y+2875,0),
                new WwiseSharpTransform(4583, mapRec.Y+2880,0),
                new WwiseSharpTransform(5045, mapRec.Y+2880,0),
                new WwiseSharpTransform(5478, mapRec.Y+2880,0),
                new WwiseSharpTransform(5911, mapRec.Y+2880,0)
            };

            Sound.SetMultiplePositions(amb2.soundObject, transforms2.ToArray(), (ushort)transforms2.Count);
            Sound.PlaySoundEvent(amb2.soundObject, "tear_ambience_history_battlefield_play");
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.battlefield_phase_1 + "_tear_play");
            //VENTS
            SetUpSoundEmitter(ref amb3, 6358, mapRec.Y + 4330, true);
            amb3.Update();
            // The vent zone has three rows of four, stepping upward from 4330 to 3433, plus one
            // point at 6178 near the fan emitter.
            List<WwiseSharpTransform> transforms3 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(6358, mapRec.Y+4330,0),
                new WwiseSharpTransform(6820, mapRec.Y+4330,0),
                new WwiseSharpTransform(7253, mapRec.Y+4330,0),
                new WwiseSharpTransform(7686, mapRec.Y+4330,0),

                new WwiseSharpTransform(6554, mapRec.Y+3922,0),
                new WwiseSharpTransform(7016, mapRec.Y+3922,0),
                new WwiseSharpTransform(7449, mapRec.Y+3922,0),
                new WwiseSharpTransform(7882, mapRec.Y+3922,0),

                new WwiseSharpTransform(6701, mapRec.Y+3433,0),
                new WwiseSharpTransform(7163, mapRec.Y+3433,0),
                new WwiseSharpTransform(7596, mapRec.Y+3433,0),
                new WwiseSharpTransform(8029, mapRec.Y+3433,0),

                new WwiseSharpTransform(6178, mapRec.Y+3705,0),

            };

            Sound.SetMultiplePositions(amb3.soundObject, transforms3.ToArray(), (ushort)transforms3.Count);
            // This zone starts only an ambience event, with no music.
            Sound.PlaySoundEvent(amb3.soundObject, "tear_ambience_vents_play");

            //HAUNTED MANSION
            SetUpSoundEmitter(ref amb4, 3484, mapRec.Y + 3072, true);
            amb4.Update();
            // The mansion zone is a 2 by 2 grid of four point rows, at heights 3072 and 2615.
            List<WwiseSharpTransform> transforms4 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(3484, mapRec.Y+3072,0),
                new WwiseSharpTransform(3946, mapRec.Y+3072,0),
                new WwiseSharpTransform(4379, mapRec.Y+3072,0),
                new WwiseSharpTransform(4812, mapRec.Y+3072,0),

                new WwiseSharpTransform(1765, mapRec.Y+3072,0),
                new WwiseSharpTransform(2227, mapRec.Y+3072,0),
                new WwiseSharpTransform(2660, mapRec.Y+3072,0),
                new WwiseSharpTransform(3093, mapRec.Y+3072,0),

                new WwiseSharpTransform(3484, mapRec.Y+2615,0),
                new WwiseSharpTransform(3946, mapRec.Y+2615,0),
                new WwiseSharpTransform(4379, mapRec.Y+2615,0),
                new WwiseSharpTransform(4812, mapRec.Y+2615,0),

                new WwiseSharpTransform(1765, mapRec.Y+2615,0),
                new WwiseSharpTransform(2227, mapRec.Y+2615,0),
                new WwiseSharpTransform(2660, mapRec.Y+2615,0),
                new WwiseSharpTransform(3093, mapRec.Y+2615,0),

            };

            Sound.SetMultiplePositions(amb4.soundObject, transforms4.ToArray(), (ushort)transforms4.Count);
            Sound.PlaySoundEvent(amb4.soundObject, "tear_ambience_haunted_mansion_play");
            //MUSICROOM
            SetUpSoundEmitter(ref amb5, 9012, mapRec.Y + 2385, true);
            amb5.Update();
            // The music room positions follow a path rather than a grid. They run from the right
            // side near 2385 up to the top rows near 286 to 528.
            List<WwiseSharpTransform> transforms5 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(9012, mapRec.Y+2385,0),
                new WwiseSharpTransform(10807, mapRec.Y+2385,0),
                new WwiseSharpTransform(8524, mapRec.Y+498,0),
                new WwiseSharpTransform(8104, mapRec.Y+498,0),
                new WwiseSharpTransform(7686, mapRec.Y+498,0),
                new WwiseSharpTransform(7275, mapRec.Y+498,0),

                new WwiseSharpTransform(5818, mapRec.Y+286,0),
                new WwiseSharpTransform(5400, mapRec.Y+286,0),
                new WwiseSharpTransform(4989, mapRec.Y+286,0),

                new WwiseSharpTransform(3625, mapRec.Y+528,0),
                new WwiseSharpTransform(3207, mapRec.Y+528,0),
                new WwiseSharpTransform(2796, mapRec.Y+528,0),

                new WwiseSharpTransform(9474, mapRec.Y+2385,0),
                new WwiseSharpTransform(9907, mapRec.Y+2385,0),
                new WwiseSharpTransform(10340, mapRec.Y+2385,0),
            };

            Sound.SetMultiplePositions(amb5.soundObject, transforms5.ToArray(), (ushort)transforms5.Count);
            Sound.PlaySoundEvent(amb5.soundObject, "tear_ambience_music_room_play");
            //DOINGSCIENCE
            SetUpSoundEmitter(ref amb6, 5204, mapRec.Y + 1304, true);
            amb6.Update();
            // The science zone covers a long row at 1304, a diagonal chain between x 2018 and
            // 3207, and a top row near 874. Its music tear is stopped on unload.
            List<WwiseSharpTransform> transforms6 = new List<WwiseSharpTransform>()
            {
                new WwiseSharpTransform(5204, mapRec.Y+1304,0),
                new WwiseSharpTransform(5639, mapRec.Y+1304,0),
                new WwiseSharpTransform(4777, mapRec.Y+1304,0),
                new WwiseSharpTransform(4357, mapRec.Y+1304,0),
                new WwiseSharpTransform(3939, mapRec.Y+1304,0),
                new WwiseSharpTransform(3528, mapRec.Y+1304,0),

                new WwiseSharpTransform(6871, mapRec.Y+1304,0),
                new WwiseSharpTransform(6453, mapRec.Y+1304,0),
                new WwiseSharpTransform(6042, mapRec.Y+1304,0),

                new WwiseSharpTransform(1765, mapRec.Y+2340,0),
                new WwiseSharpTransform(1347, mapRec.Y+2340,0),
                new WwiseSharpTransform(936, mapRec.Y+2340,0),

                new WwiseSharpTransform(2188, mapRec.Y+2366,0),
                new WwiseSharpTransform(2018, mapRec.Y+1973,0),
                new WwiseSharpTransform(2451, mapRec.Y+1973,0),
                new WwiseSharpTransform(2548, mapRec.Y+2687,0),
                new WwiseSharpTransform(2902, mapRec.Y+2936,0),
                new WwiseSharpTransform(2730, mapRec.Y+2294,0),
                new WwiseSharpTransform(2970, mapRec.Y+1797,0),
                new WwiseSharpTransform(3207, mapRec.Y+1476,0),

                new WwiseSharpTransform(7343, mapRec.Y+1304,0),
                new WwiseSharpTransform(6719, mapRec.Y+899,0),
                new WwiseSharpTransform(6161, mapRec.Y+874,0),
                new WwiseSharpTransform(5639, mapRec.Y+874,0),
                new WwiseSharpTransform(5133, mapRec.Y+874,0),
                new WwiseSharpTransform(4609, mapRec.Y+874,0),
                new WwiseSharpTransform(4077, mapRec.Y+834,0),
            };

            Sound.SetMultiplePositions(amb6.soundObject, transforms6.ToArray(), (ushort)transforms6.Count);
            Sound.PlaySoundEvent(amb6.soundObject, "tear_ambience_cubism_play");
            Sound.PlaySoundEvent(amb6.soundObject, Sound.MusicNames.doingsciencehigh + "_tear_play");
        }

        /// <summary>
        /// This releases the gate raise event and stops the three music tears started in
        /// SetSoundEmittersOnEnter. The ambience-only events are left to whatever
        /// base.UnloadNPCContent does.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Sound.UnloadSoundEvents(new string[1] { "frankenstein_gate_raise" }, 1);
            Sound.PlaySoundEvent(amb6.soundObject, Sound.MusicNames.doingsciencehigh + "_tear_stop");
            Sound.PlaySoundEvent(amb1.soundObject, Sound.MusicNames.egypt + "_tear_stop");
            Sound.PlaySoundEvent(amb2.soundObject, Sound.MusicNames.battlefield_phase_1 + "_tear_stop");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Content for all six enemy types is loaded before any enemy is built below.
            EnemyContentLoader.FuriousFerocactusEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.PharaohBatEnemy(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.NegaVirusEnemy(content);

            // Each pass of the loop adds at most one enemy of each type still under its cap. The
            // caps are 3, 3, 5, 12, 5 and 6, which total 34, the same as enemyAmount. A fresh fill
            // takes 12 passes, since from pass 7 on only Nega-Virus is still below its cap of 12.
            // Ground enemies appear at once; flying ones keep their delay.
            if (enemiesInMap.Count == 0)
            {
                while (enemiesInMap.Count < enemyAmount)
                {
                    RespawnFlyingEnemies(ventSpawnRec, false);
                    RespawnGroundEnemies(true);
                }
            }
        }
        /// <summary>
        /// For each ground type under its cap, this picks a spot in that type's area, builds one
        /// enemy, rests it 10 pixels above the chosen platform and adds it. With enteringMap set,
        /// it appears at once and without the poof.
        /// </summary>
        public void RespawnGroundEnemies(bool enteringMap)
        {
            if (enemyNamesAndNumberInMap["Furious Ferocactus"] < 3)
            {
                // The area call comes first because pos, monsterX and platformNum are read right
                // after it.
                RespawnGroundEnemies_ByArea(lowerRightSpawnRec);
                //we create a type of enemy then we set its stats equivalent to the random number
                FuriousFerocactus enemy = new FuriousFerocactus(pos, "Furious Ferocactus", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                // For example, a platform top at -500 and an enemy 120 tall give Y = -500 - 120 -
                // 10 = -630.
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                // For example, a monsterX of 13800 is above 13955 - 300 = 13655, so it becomes
                // 13550.
                if (monsterX > mapWidth - 300)//we don't want to spawn ferocts inside an area where no one can get to them
                    monsterX -= 250;

                enemy.Position = new Vector2(monsterX, monsterY);
                // Next(700, 1000) excludes the upper bound, so the delay is 700 to 999.
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemy.UpdateRectangles();


                enemyNamesAndNumberInMap["Furious Ferocactus"]++;
                AddEnemyToEnemyList(enemy);
            }

            if (enemyNamesAndNumberInMap["Death Drive"] < 3)
            {
                RespawnGroundEnemies_ByArea(lowerRightSpawnRec);

                DeathDrive enemy = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;

                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                // Death Drive is the only type here that is made hostile when it spawns.
                enemy.Hostile = true;
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemy.UpdateRectangles();

                enemyNamesAndNumberInMap["Death Drive"]++;
                AddEnemyToEnemyList(enemy);

            }

            if (enemyNamesAndNumberInMap["Mike Chip"] < 5)
            {
                RespawnGroundEnemies_ByArea(ventSpawnRec); //we're just borrowing the vent rec for the flying enemies
                MikeChip enemy = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;

                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemy.UpdateRectangles();
                enemyNamesAndNumberInMap["Mike Chip"]++;
                AddEnemyToEnemyList(enemy);
            }

            // Viruses have the largest cap, 12, and spawn only inside virusSpawnRec, a 2200 by
            // 2290 area near the upper left.
            if (enemyNamesAndNumberInMap["Nega-Virus"] < 12)
            {
                RespawnGroundEnemies_ByArea(virusSpawnRec);
                NegaVirus enemy = new NegaVirus(pos, "Nega-Virus", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;

                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemy.UpdateRectangles();
                enemyNamesAndNumberInMap["Nega-Virus"]++;
                AddEnemyToEnemyList(enemy);
            }
        }

        /// <summary>
        /// The parameter mapRec hides the map's own mapRec field inside this method. Here it is
        /// only the patrol area passed to the Pharaoh Bat, and both callers pass ventSpawnRec.
        /// </summary>
        public void RespawnFlyingEnemies(Rectangle mapRec, bool enteringMap)
        {
            if (enemyNamesAndNumberInMap["Pharaoh Bat"] < 5)
            {
                // The one-argument overload is called for its area before pos is read. The Pharaoh
                // Bat then takes pos as it is, without the platform-based Y that the other types
                // get.
                RespawnFlyingEnemies(ventSpawnRec);
                PharaohBat enemy = new PharaohBat(pos, "Pharaoh Bat", game, ref player, this, mapRec, false, Enemy.EnemyLevel.ch4Tier1);
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemyNamesAndNumberInMap["Pharaoh Bat"]++;
                AddEnemyToEnemyList(enemy);
            }

            // H.A.M. M.E.L.T units spawn in hammeltRec, are also given that rectangle, start in
            // patrol mode, and are placed from monsterX and platformNum like the ground types.
            if (enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"] < 6)
            {
                RespawnFlyingEnemies(hammeltRec);
                CorruptedHAMMELT enemy = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 240, Enemy.EnemyLevel.ch4Tier1, CorruptedHAMMELT.RandomMoveType.fly, hammeltRec);
                monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                enemy.Position = new Vector2(monsterX, monsterY);
                enemy.TimeBeforeSpawn = Game1.randomNumberGen.Next(700, 1000);
                enemy.patrolMode = true;
                if (enteringMap)
                {
                    enemy.TimeBeforeSpawn = 0;
                    enemy.SpawnWithPoof = false;
                }
                enemy.UpdateRectangles();
                enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"]++;
                AddEnemyToEnemyList(enemy);
            }
        }
        /// <summary>
        /// These are empty, so calling them from Update plays nothing. This map's sound comes only
        /// from the emitters set up on entry.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
        }
        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // Respawning runs every frame while the map is below enemyAmount. Each frame adds at
            // most one enemy of each uncapped type, with the normal 700 to 999 delay.
            if (enemiesInMap.Count < enemyAmount)
            {
                RespawnFlyingEnemies(ventSpawnRec, false);
                RespawnGroundEnemies(false);
            }

            // Until the switch is active, CheckSwitch is polled. Once it is active, canUse makes
            // the flag and the sound happen a single time, and the saved flag is what LoadContent
            // reads on the next entry.
            if (!tenantButton.Active)
                CheckSwitch(tenantButton);
            else
            {
                if (tenantButton.canUse)
                {
                    game.ChapterFour.ChapterBooleans["openedTenantGate"] = true;
                    tenantButton.canUse = false;
                    Sound.PlaySoundEvent(tenantButton.soundObject, "frankenstein_gate_raise");
                }
            }
            // The gate rises 6 pixels per frame until it passes minus its texture height, so it
            // can overshoot by up to 5 pixels. A height of 800 would stop it at -804.
            if (game.ChapterFour.ChapterBooleans["openedTenantGate"] && tenantGateY > -tenantGate.Height)
                tenantGateY -= 6;
            // The wall is repositioned every frame, even while the gate is closed.
            tenantWall.SetPosition(null, mapRec.Y + tenantGateY);

            // The gate's first step starts at exactly 0, so the sound plays once. Later values are
            // negative multiples of 6 and never match 0 again.
            if (flagLock.Finished)
            {
                if (rightGateY > -gate.Height)
                {
                    if (rightGateY == 0)
                        Sound.PlaySoundEventForPlayer("frankenstein_gate_raise");
                    rightGateY -= 6;
                }
            }
            rightWall.SetPosition(null, mapRec.Y + rightGateY); //for some reason I have to update it every time. I think the intro uses the wall casuing problems
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // At 8 degrees per tick, a full turn takes 45 ticks. Because 360 is a multiple of 8,
            // the reset always happens at exactly 360.
            fanRotation += 8;
            if (fanRotation >= 360)
                fanRotation = 0;

            // The timer cycles through 0 to 10, 11 values. Ticks 0 to 4 draw the first frame set
            // and ticks 5 to 10 draw the second, so the second frame shows slightly longer.
            backgroundTimer++;
            if (backgroundTimer > 10)
                backgroundTimer = 0;


            // The camera moves 2 per tick toward -150 while the player is inside the area, which
            // takes 75 ticks. It moves back to 0 at the same rate once the player leaves.
            if (player.VitalRec.Intersects(cameraRaiseRec))
            {
                if (cameraOffset.Y > -150)
                    cameraOffset.Y -= 2;
            }
            else
            {
                if (cameraOffset.Y < 0)
                    cameraOffset.Y += 2;
            }
        }

        public override void SetPortals()
        {
            // This runs from the constructor after mapRec and the platforms exist. Both this
            // method and SetDestinationPortals use the fields it assigns.
            base.SetPortals();

            // The treasure portal is passed this lock by ref, so it needs the "Silver Key" lock
            // registered here.
            treasureLock = new DoorLock("Silver Key");
            doorLocks.Add("1", treasureLock);

            // These portal heights are absolute: with mapRec.Y at -3836, -3321 is mapRec.Y + 515
            // and -1468 is mapRec.Y + 2368. If mapHeight changed, they would no longer line up
            // with the map.
            toIslesLeft = new Portal(3150, -3321 + (int)game.portalSize.Y, "Forest of Trenches", Portal.DoorType.Door);
            toIslesRight = new Portal(7945, -3321 + (int)game.portalSize.Y, "Forest of Trenches", Portal.DoorType.Door);
            // This exit sits near the right edge at x 13750, on the first platform rather than at
            // a fixed height.
            toGreatWall = new Portal(13750, platforms[0], "Forest of Trenches", Portal.DoorType.none);
            toCity = new Portal(9680, -1468 + (int)game.portalSize.Y, "Forest of Trenches", Portal.DoorType.none);
            toForestTreasureRoom = new Portal(5317, mapRec.Y + 487, "Forest of Trenches", ref treasureLock, Portal.DoorType.Door);
            
        }


        /// <summary>
        /// The tenant gate is drawn here, after base.Draw, at the same offset its wall uses. The
        /// right gate is drawn in the background pass instead.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            s.Draw(tenantGate, new Vector2(7417, mapRec.Y + tenantGateY), Color.White);
            DrawTreasurePortal(s, treasureDoor, toForestTreasureRoom);
        }

        /// <summary>
        /// Each exit is paired with the matching static portal of the map it leads to. Those maps'
        /// fields must already be set when this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toGreatWall, TheGreatWall.toGlitchMaps);
            portals.Add(toCity, CityOfGhosts.toForest);
            portals.Add(toIslesLeft, TheIslesThatTimeForgot.toForestLeft);
            portals.Add(toIslesRight, TheIslesThatTimeForgot.toForestRight);
            portals.Add(toForestTreasureRoom, ForestTreasureRoom.toForest);
        }
        /// <summary>
        /// The base pass runs first, then this batch draws the fan and the animated foreground over
        /// it with the full camera transform.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);
            // The destination rectangle is moved by half the fan's size and the origin is set to
            // its centre. The fan therefore spins about its centre while its top left stays at
            // (5960, mapRec.Y + 3601). The factor converts degrees to radians.
            s.Draw(fan, new Rectangle(5960 + fan.Width / 2, mapRec.Y + 3601 + fan.Height / 2, fan.Width, fan.Height), null, Color.White,
                (float)(fanRotation * 0.0174532925199433), new Vector2(fan.Width / 2, fan.Height / 2), SpriteEffects.None, 0);

            // This uses the same timer test as the background, so the foreground and background
            // frames swap together.
            if (backgroundTimer < 5)
            {
                s.Draw(caveFore, new Vector2(5888, mapRec.Y + 2706), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(foreLeft, new Vector2(4186, mapRec.Y + 2461), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                s.Draw(rightFore, new Vector2(11150, mapRec.Y + 4540), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
            }

            else
            {
                s.Draw(caveFore2, new Vector2(5888, mapRec.Y + 2706), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(foreLeft2, new Vector2(4186, mapRec.Y + 2461), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                s.Draw(rightFore2, new Vector2(11150, mapRec.Y + 4540), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
            }

            s.End();
        }
        /// <summary>
        /// Three batches are drawn in order: a white fill of the whole map, the parallax layer at a
        /// camera factor of .6, then the tiled background and the top strip at factor 1.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // The base method isn't called, so this fill is the bottom layer of the map.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(Game1.whiteFilter, mapRec, Color.White);
            s.End();

            // The .6 factor makes this layer move more slowly than the map as the camera pans.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.6f, this, game));
            #region Parallax
            if (backgroundTimer < 5)
                s.Draw(parallax, new Vector2(7011, mapRec.Y + 4085), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            else
                s.Draw(parallax2, new Vector2(7011, mapRec.Y + 4085), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            s.End();
            #endregion

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
           
            #region Background and Midground

            // The background tiles are 4096 apart in x. The fourth tile sits much lower, at offset
            // 4455, to cover the lower right area.
            if (backgroundTimer < 5)
            {
                s.Draw(back1, new Vector2(0, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back2, new Vector2(4096, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back3, new Vector2(8192, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back4, new Vector2(12288, mapRec.Y + 4455), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);

                s.Draw(top1, new Vector2(2599, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(top12, new Vector2(6695, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back22, new Vector2(4096, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back32, new Vector2(8192, mapRec.Y + 898), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(back42, new Vector2(12288, mapRec.Y + 4455), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);

                s.Draw(top2, new Vector2(2599, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                s.Draw(top22, new Vector2(6695, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            #endregion

            // The gate is drawn last in this pass, so it covers the background but stays under the
            // main layer and the foreground.
            s.Draw(gate, new Vector2(8967, mapRec.Y + rightGateY), Color.White);
            s.End();
        }
    }
}
