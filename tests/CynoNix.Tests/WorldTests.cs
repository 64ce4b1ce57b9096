/*
 * Checks movement, maps and portals in the running game: walking, jumping and ducking in the first
 * map, doors that need cleared guards or a key, how the map table pairs its portals, respawning
 * after a fall, and room setup in later maps that depends on the chapter. Helpers put the player
 * where a check needs him. StartPlaying reaches the Dark Alleyway, ClearAlleyway empties its
 * enemies, GoTo forces a map change and cuts its fade short, and WalkIntoDoorAndInteract walks
 * into a portal with the bound keys. Keys come from Controls, and several tests write chapter
 * booleans or enemy counts directly to reach a state without playing up to it.
 */
using System.Collections.Generic;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class WorldTests
    {
        readonly GameFixture f;

        public WorldTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Player Player { get { return f.Game.Player; } }
        Chapter Chapter { get { return f.Game.CurrentChapter; } }

        /// <summary>New Game, the opening scene skipped by holding Back, then a few frames of play.</summary>
        void StartPlaying()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            f.Press(70, Keys.Back);
            // Forty frames let the player settle onto the floor before a test looks at him.
            f.Frames(40);
        }

        /// <summary>Clears the alleyway the way its Update counts it: both pairs of guards gone.</summary>
        void ClearAlleyway()
        {
            // Three rounds of clearing, each followed by one frame of Update, so enemies the map
            // holds after any of those frames are removed too.
            for (int i = 0; i < 3; i++)
            {
                Chapter.CurrentMap.EnemiesInMap.Clear();
                f.Frames(1);
            }
        }

        /// <summary>Moves to another map the way the scenes do (ForceToNewMap with the fade skipped).</summary>
        void GoTo(Portal from, Portal to)
        {
            Chapter.CurrentMap.ForceToNewMap(from, to);
            // Pushing leavingMapTimer past maxMapFadeTime makes the fade count as finished; the 40
            // frames then let the new map take over.
            Chapter.CurrentMap.leavingMapTimer = Chapter.maxMapFadeTime + 1;
            f.Frames(40);
        }

        /// <summary>Stands the player left of the door, walks him right into it and presses Interact.</summary>
        void WalkIntoDoorAndInteract(Portal door)
        {
            // Subtracting the offset between VitalRec.X and Rec.X turns a wanted hit box position
            // into PositionX. This puts the hit box's left edge about 300 px left of the door.
            Player.PositionX = door.PortalRec.X - 300 - (Player.VitalRec.X - Player.Rec.X);
            Player.UpdatePosition();
            f.Frames(2);
            // Steps Right one frame at a time, up to 120 frames, and stops as soon as the hit box
            // touches the door, so the player ends on it rather than past it.
            for (int i = 0; i < 120 && !Player.VitalRec.Intersects(door.PortalRec); i++)
                f.Press(1, Controls.right.key);
            Assert.True(Player.VitalRec.Intersects(door.PortalRec));
            f.Press(Controls.interact.key);
        }

        [Fact]
        public void NewGameStandsThePlayerInTheFirstMap()
        {
            StartPlaying();
            Assert.Equal(Chapter.GameState.Game, Chapter.state);
            Assert.IsType<DarkAlleyway>(Chapter.CurrentMap);
            // Platforms[0] is the alleyway floor.
            Assert.Same(Chapter.CurrentMap.Platforms[0], Player.CurrentPlat);
            Assert.Equal(Player.PlayerState.standing, Player.playerState);
            Assert.True(Player.Health > 0);
        }

        [Fact]
        public void ArrowKeysMoveJumpAndDuck()
        {
            StartPlaying();
            Platform floor = Chapter.CurrentMap.Platforms[0];

            float x = Player.PositionX;
            f.Press(20, Controls.right.key);
            // Twenty frames of walking must cover more than 50 px either way.
            Assert.True(Player.PositionX > x + 50);
            Assert.True(Player.FacingRight);
            x = Player.PositionX;
            f.Press(20, Controls.left.key);
            Assert.True(Player.PositionX < x - 50);
            Assert.False(Player.FacingRight);

            float y = Player.PositionY;
            // After two frames of jump the player has left the floor (CurrentPlat is null) and
            // risen, with Y shrinking upward.
            f.Press(2, Controls.jump.key);
            Assert.Null(Player.CurrentPlat);
            Assert.True(Player.PositionY < y);
            f.Frames(60);
            Assert.Same(floor, Player.CurrentPlat);
            // Landing returns the player to exactly the height he jumped from.
            Assert.Equal(y, Player.PositionY);
            Assert.Equal(Player.PlayerState.standing, Player.playerState);

            // Held Down ducks: the player stays put and only turns to the arrow held with it.
            Assert.Equal(floor.Rec.Top, Player.VitalRec.Bottom);
            x = Player.PositionX;
            f.Press(20, Controls.duck.key, Controls.right.key);
            Assert.Equal(x, Player.PositionX);
            Assert.True(Player.FacingRight);
            // After the keys are let go the player is no longer ducking.
            Assert.False(Player.Ducking);
        }

        [Fact]
        public void UpJumpsOntoALedgeAndDownWithUpDropsBackThroughIt()
        {
            StartPlaying();
            Platform floor = Chapter.CurrentMap.Platforms[0];
            // A 300 by 50 ledge whose top is 150 px above the floor, starting 100 px left of the
            // hit box, so the player stands under it.
            Platform ledge = new Platform(Game1.whiteFilter, new Rectangle(Player.VitalRec.X - 100, floor.Rec.Top - 150, 300, 50), true, false, false, Platform.PlatformType.Room);
            Chapter.CurrentMap.Platforms.Add(ledge);

            f.Press(2, Controls.jump.key);
            f.Frames(60);
            Assert.Same(ledge, Player.CurrentPlat);
            Assert.Equal(ledge.Rec.Top, Player.VitalRec.Bottom);

            // Down held with Up drops from the ledge back to the floor, within 60 frames.
            f.Press(2, Controls.duck.key, Controls.jump.key);
            f.Frames(60);
            Assert.Same(floor, Player.CurrentPlat);
        }

        [Fact]
        public void WalkingIntoADoorAndPressingInteractLoadsThePairedPortal()
        {
            StartPlaying();
            // The alleyway's door opens once both pairs of its guards are gone.
            ClearAlleyway();
            Assert.True(DarkAlleyway.toOldWarehouse.IsUseable);

            WalkIntoDoorAndInteract(DarkAlleyway.toOldWarehouse);
            // Interacting at a usable door starts the map change, and the fade then runs for
            // maxMapFadeTime frames.
            Assert.Equal(Chapter.GameState.ChangingMaps, Chapter.state);
            f.Frames(Chapter.maxMapFadeTime + 5);

            Assert.Equal(Chapter.GameState.Game, Chapter.state);
            Assert.IsType<OldWarehouse>(Chapter.CurrentMap);
            Assert.Same(Game1.mapManager.maps["Old Warehouse"], Chapter.CurrentMap);
            // The player arrives standing on the warehouse's door back to the alleyway.
            Assert.True(Player.VitalRec.Intersects(OldWarehouse.toAlleyway.PortalRec));
        }

        [Fact]
        public void EveryMapIsBuiltAndEachPortalLeadsToAMapHoldingThePairedPortal()
        {
            Dictionary<string, MapClass> maps = Game1.mapManager.maps;
            // The count is exact, so adding or removing a map fails here.
            Assert.Equal(285, maps.Count);
            // Faults are collected rather than asserted one by one, so a single run lists every
            // broken map and portal.
            List<string> faults = new List<string>();
            foreach (KeyValuePair<string, MapClass> m in maps)
            {
                // Each map is keyed by its own MapName, and each portal's MapName names the map
                // that holds it.
                if (m.Value.MapName != m.Key)
                    faults.Add(m.Key + ": MapName " + m.Value.MapName);
                foreach (KeyValuePair<Portal, Portal> p in m.Value.Portals)
                {
                    if (p.Key.MapName != m.Key)
                        faults.Add(m.Key + ": own portal says " + p.Key.MapName);
                    // A destination must exist, belong to a known map, and have its centre X
                    // within that map's mapRec from Left to Right.
                    if (p.Value == null)
                        faults.Add(m.Key + ": a portal with no destination");
                    else if (!maps.ContainsKey(p.Value.MapName))
                        faults.Add(m.Key + ": leads to unknown map " + p.Value.MapName);
                    else if (p.Value.PortalRec.Center.X < maps[p.Value.MapName].mapRec.Left || p.Value.PortalRec.Center.X > maps[p.Value.MapName].mapRec.Right)
                        faults.Add(m.Key + ": the paired portal stands outside " + p.Value.MapName);
                }
            }
            Assert.Empty(faults);

            // Both doors to Fringe Science 102 arrive at that map's own door back to where they came from.
            Assert.Same(FringeScience102.toFringeScience101, maps["Fringe Science 101"].Portals[FringeScience101.toFringeScience102]);
            Assert.Same(FringeScience102.toFringeScience103, maps["Fringe Science 103"].Portals[FringeScience103.toFringeScience102]);
        }

        [Fact]
        public void ALockedDoorRefusesWithoutItsKeyAndOpensWithIt()
        {
            StartPlaying();
            // Marking both docks scenes as played lets the move below land straight in the docks
            // map.
            Chapter.ChapterBooleans["docksSceneOnePlayed"] = true;
            Chapter.ChapterBooleans["docksSceneTwoPlayed"] = true;
            GoTo(DarkAlleyway.toOldWarehouse, DetectiveDocks.toOldWarehouse);
            Assert.IsType<DetectiveDocks>(Chapter.CurrentMap);
            // Counted at their caps, so no guard or bat respawns to knock the player off the door.
            Chapter.CurrentMap.EnemyNamesAndNumberInMap["Trenchcoat"] = 10;
            Chapter.CurrentMap.EnemyNamesAndNumberInMap["Textbook Bat"] = 5;
            Chapter.CurrentMap.EnemiesInMap.Clear();
            // The lock keyed "1" guards the door to the depository.
            DoorLock lk = Chapter.CurrentMap.doorLocks["1"];
            Assert.False(DetectiveDocks.toDepository.IsUnlocked());

            // Without the key, touching the door and interacting leaves the player in the docks in
            // Game state.
            WalkIntoDoorAndInteract(DetectiveDocks.toDepository);
            f.Frames(2);
            Assert.Equal(Chapter.GameState.Game, Chapter.state);
            Assert.IsType<DetectiveDocks>(Chapter.CurrentMap);
            Assert.Equal("Warehouse Key", lk.itemNameToUnlock);

            // With the key held, one interact unlocks the door and uses the key up; a second
            // interact then goes through.
            Player.AddStoryItemWithoutPopup("Warehouse Key");
            f.Press(Controls.interact.key);
            Assert.True(DetectiveDocks.toDepository.IsUnlocked());
            Assert.False(Player.StoryItems.ContainsKey("Warehouse Key") && Player.StoryItems["Warehouse Key"] > 0);
            f.Press(Controls.interact.key);
            f.Frames(Chapter.maxMapFadeTime + 5);
            Assert.IsType<DepositoryOfDoom>(Chapter.CurrentMap);
        }

        [Fact]
        public void FallingOffTheMapPutsThePlayerBackOnTheStartingPortal()
        {
            StartPlaying();
            ClearAlleyway();
            // Puts the player 10 px below the map's bottom edge.
            Player.PositionY = Chapter.CurrentMap.mapRec.Bottom + 10;
            Player.UpdatePosition();
            // Allows the fade plus 40 frames for the player to be put back and land.
            f.Frames(Chapter.maxMapFadeTime + 40);
            Assert.IsType<DarkAlleyway>(Chapter.CurrentMap);
            Assert.True(Player.VitalRec.Intersects(Chapter.StartingPortal.PortalRec));
            Assert.Same(Chapter.CurrentMap.Platforms[0], Player.CurrentPlat);
        }

        [Fact]
        public void CheckPortalsAnswersNullUntilAUsableDoorIsTouchedWithInteract()
        {
            StartPlaying();
            MapClass map = Chapter.CurrentMap;
            // CheckPortals answers the text "null", not a null reference, when no door is used.
            Assert.Equal("null", map.CheckPortals());

            // The closed door (guards still standing) does nothing even when touched.
            Player.PositionX = DarkAlleyway.toOldWarehouse.PortalRec.Center.X - Player.VitalRec.Width / 2 - (Player.VitalRec.X - Player.Rec.X);
            Player.UpdatePosition();
            Assert.True(Player.VitalRec.Intersects(DarkAlleyway.toOldWarehouse.PortalRec));
            f.Press(Controls.interact.key);
            Assert.Equal(Chapter.GameState.Game, Chapter.state);
            Assert.Same(map, Chapter.CurrentMap);
        }

        /// <summary>
        /// Coming back into the Frankenstein skill room with its skill taken and its fight not yet
        /// won, as a load puts the player there, starts the fight instead of clearing the room.
        /// </summary>
        [Fact]
        public void FrankensteinSkillRoomEnteredWithItsSkillTakenFightsBeforeItIsCleared()
        {
            StartPlaying();
            // Marks the skill as taken while invincibilityRoomCleared stays false, as a load can
            // leave them.
            f.Game.ChapterThree.ChapterBooleans["invincibilitySkillPickedUp"] = true;
            MapClass room = Game1.mapManager.maps["Frankenstein Skill Room"];
            Portal door = room.Portals.Keys.First();
            // The room's first door serves as both source and destination, so the move lands in
            // that room.
            GoTo(door, door);
            Assert.Same(room, Chapter.CurrentMap);
            Assert.False(f.Game.ChapterThree.ChapterBooleans["invincibilityRoomCleared"]);
            Assert.NotEmpty(Chapter.CurrentMap.EnemiesInMap);
        }

        [Fact]
        public void StoneFortEntryInChapterFourClearsLeftoverEnemiesUntilTheMachineIsFoundThenFillsUp()
        {
            StartPlaying();
            f.Game.chapterState = Game1.ChapterState.chapterFour;
            Player p = Player;
            // Goblin content is loaded before a Goblin is constructed outside the map's own
            // loading.
            EnemyContentLoader.GoblinEnemy(f.Game.Content);
            // Runs the same map twice, with the machine not yet found and then found.
            foreach (bool found in new[] { false, true })
            {
                f.Game.ChapterFour.ChapterBooleans["foundMachineMissing"] = found;
                MapClass map = Game1.mapManager.maps["Stone Fort - East"];
                Goblin leftover = new Goblin(new Vector2(500, 0), "Goblin", f.Game, ref p, map, Enemy.EnemyLevel.five);
                // The leftover goblin is added before LoadContent so that loading decides its
                // fate.
                map.AddEnemyToEnemyList(leftover);
                map.LoadContent();
                Assert.Equal(found, map.EnemiesInMap.Contains(leftover));
                // Not found: loading clears every enemy, the leftover among them. Found: the
                // leftover stays and the map holds six enemies.
                Assert.Equal(found ? 6 : 0, map.EnemiesInMap.Count);
                // Unloading lets the next pass load the map afresh.
                map.UnloadContent();
            }
        }

        /// <summary>
        /// The Pillars of Creation bounty asks for Ferocacti and buzzards: the cacti alone leave it
        /// open, and it completes once the buzzards are done too.
        /// </summary>
        [Fact]
        public void PillarsOfCreationBountyWaitsForBothItsTasks()
        {
            // Seeded, so that no Ferocactus rises under the level-1 player whatever tests ran before.
            Game1.randomNumberGen = new System.Random(1);
            StartPlaying();
            Chapter two = f.Game.ChapterTwo;
            // Chapter two takes over the current map, starting portal and state, all copied before
            // CurrentChapter changes, because Chapter reads the current chapter.
            two.CurrentMap = Chapter.CurrentMap;
            two.StartingPortal = Chapter.StartingPortal;
            two.state = Chapter.GameState.Game;
            f.Game.chapterState = Game1.ChapterState.chapterTwo;
            f.Game.CurrentChapter = two;
            // One frame under chapter two before the map change.
            f.Frames(1);
            MapClass map = Game1.mapManager.maps["Pillars of Creation"];
            GoTo(Chapter.CurrentMap.Portals.Keys.First(), map.Portals.Keys.First());
            Assert.Same(map, Chapter.CurrentMap);
            MapQuestSign bounty = map.MapQuestSigns["1"];
            // The first task's kill count is set straight to its target; with only that task met,
            // the bounty stays open.
            bounty.mapQuestTasks[0].enemiesKilledForQuest = bounty.mapQuestTasks[0].enemiesToKill;
            f.Frames(2);
            Assert.False(bounty.CompletedQuest);
            bounty.mapQuestTasks[1].enemiesKilledForQuest = bounty.mapQuestTasks[1].enemiesToKill;
            f.Frames(2);
            Assert.True(bounty.CompletedQuest);
        }
    }
}
