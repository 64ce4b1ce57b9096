/*
 * Defines one challenge round and runs it. A round holds its enemy waves, an optional countdown,
 * interactive objects, hazards and treasure chests, and links to a next round and a branch round.
 * SetupRound prepares the current map, the timer display, the player and the camera. UpdateRound
 * then runs each frame and spawns the next wave through RespawnEnemies whenever the map has no
 * enemies left. Once every wave has been spawned and cleared, the round counts as completed only
 * if all its chests are empty, and each emptied chest is recorded by its ID in the challenge
 * manager; running out the countdown kills the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ChallengeRound
    {
        public List<TreasureChestInRound> chests;
        /// <summary>
        /// Pairs a chest with the key under which its opened state is stored in
        /// treasureChestsOpened.
        /// </summary>
        public struct TreasureChestInRound
        {
            public string chestID;
            public TreasureChest chest;
        }

        /// <summary>
        /// One dictionary per wave, keyed by an enemy type name that SpawnEnemy accepts; keys are
        /// unique, so several enemies of one type in a wave come from numberToSpawn, not from
        /// repeated entries.
        /// </summary>
        public List<Dictionary<string, EnemyForWave>> enemyWaves;
        
        /// <summary>
        /// Number of waves already spawned, which is also the index of the next wave to spawn.
        /// </summary>
        public int currentWave;

        /// <summary>
        /// Update counter that turns into one tick of timeToComplete every 60 updates.
        /// </summary>
        public int timer = 0;
        /// <summary>
        /// Remaining countdown, lowered by one every 60 updates.
        /// </summary>
        public float timeToComplete = 0;

        protected Game1 game;
        protected Player player;

        public List<String> startingDialogue;

        public List<string> normalNPCDialogue;

        public string branchDialogue;

        public bool roundCompleted = false;

        public MapClass currentMap;

        /// <summary>
        /// Keeps UpdateRound from starting another wave while RespawnEnemies is running.
        /// </summary>
        public bool spawningEnemies;

        public bool hasTimer;
        public List<InteractiveObject> interactiveObjects;
 
        public List<MapHazard> hazards;

        public ChallengeRound nextRound;
        public ChallengeRound branchRound;

        public ChallengeRound()
        {
            game = Game1.g;
            player = Game1.g.Player;
            enemyWaves = new List<Dictionary<string, EnemyForWave>>();
            startingDialogue = new List<string>();
            interactiveObjects = new List<InteractiveObject>();
            hazards = new List<MapHazard>();
            chests = new List<TreasureChestInRound>();
        }

        public void AddEnemyWave(Dictionary<string, EnemyForWave> wave)
        {
            enemyWaves.Add(wave);
        }
        public struct EnemyForWave
        {
            public enum HostileType
            {
                random,
                notHostile,
                hostile
            }
            public int numberToSpawn;
            public Enemy.EnemyLevel enemyLevel;
            public string displayName;

            public HostileType hostileType;
        }

        /// <summary>
        /// Maps a type name to its enemy class and passes the name on to the constructor; the three
        /// goblin names share one class, and an unknown name throws.
        /// </summary>
        public Enemy SpawnEnemy(string type, Vector2 pos, Enemy.EnemyLevel lv)
        {
            switch(type)
            {
                case "Erl The Flask":       return new ErlTheFlask(pos, type, game, ref player, currentMap, lv);
                case "Benny Beaker":        return new BennyBeaker(pos, type, game, ref player, currentMap, lv);
                case "Vent Bat":            return new Bat(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), false, lv);
                case "Maracas Hermanos":    return new MaracasHermanos(pos, type, game, ref player, currentMap, lv);
                case "Slay Dough":          return new SlayDough(pos, type, game, ref player, currentMap, lv);
                case "Sergeant Cymbal":     return new SergeantCymbal(pos, type, game, ref player, currentMap, lv);
                case "Fluffles the Bandit": return new FlufflesTheBandit(pos, type, game, ref player, currentMap, lv);
                case "Fluffles the Rat":    return new FlufflesTheRat(pos, type, game, ref player, currentMap, lv);
                case "Captain Sax":         return new CaptainSax(pos, type, game, ref player, currentMap, lv);
                case "Eatball":             return new Eatball(pos, type, game, ref player, currentMap, lv);
                case "Bomblin":             return new Bomblin(pos, type, game, ref player, currentMap, lv);
                case "Goblin":              
                case "Goblin Soldier":
                case "Field Goblin":        return new Goblin(pos, type, game, ref player, currentMap, lv);
                case "Nurse Goblin":        return new NurseGoblin(pos, type, game, ref player, currentMap, lv);
                // This type ignores lv and always spawns at basic level.
                case "Commander Goblin":    return new CommanderGoblin(pos, type, game, ref player, currentMap, Enemy.EnemyLevel.basic);
                // When lv is the enum default, the last level argument becomes eighteen; otherwise
                // lv is passed for both.
                case "Field Troll":         return new Troll(pos, type, game, ref player, currentMap, null, lv, lv == default(Enemy.EnemyLevel) ? Enemy.EnemyLevel.eighteen : lv) { Hostile = true };
                case "Scorpadillo":         return new Scorpadillo(pos, type, game, ref player, currentMap, lv);
                case "Burnie Buzzard":      return new BurnieBuzzard(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), lv);
                case "Tree Ent":            return new TreeEnt(pos, type, game, ref player, currentMap, lv);
                case "Eerie Elf":           return new EerieElf(pos, type, game, ref player, currentMap, lv);
                case "Spooky Present":      return new SpookyPresent(pos, type, game, ref player, currentMap, lv);
                case "Haunted Nutcracker":  return new HauntedNutcracker(pos, type, game, ref player, currentMap, lv);
                case "Sexy Saguaro":        return new SexySaguaro(pos, type, game, ref player, currentMap, lv);
                case "Tuba Ghost":          return new TubaGhost(pos, type, game, ref player, currentMap, lv);
                case "Scarecrow":           return new ScarecrowEnemy(pos, type, game, ref player, currentMap, true, new Rectangle(200, 0, 3100, 600), lv);
                case "Crow":                return new Crow(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), lv);
                // Each mummy gets a random true or false from Next(2).
                case "Mummy":               return new Mummy(pos, type, game, ref player, currentMap, Convert.ToBoolean(Game1.randomNumberGen.Next(2)), lv);
                case "Vile Mummy":          return new VileMummy(pos, type, game, ref player, currentMap, lv);
                case "Locust":              return new Locust(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), lv);
                case "Anubis Warrior":      return new AnubisWarrior(pos, type, game, ref player, currentMap, lv);
                case "Commander Anubis":    return new AnubisCommander(pos, type, game, ref player, currentMap, new Rectangle(), lv);
                case "Pogo the Mouse":      return new PogoTheMouse(pos, type, game, ref player, currentMap, lv);
                case "Future Frog":         return new FutureFrog(pos, type, game, ref player, currentMap, 250, lv);
                case "Virus":               return new Virus(pos, type, game, ref player, currentMap, lv);
                case "Death Drive":         return new DeathDrive(pos, type, game, ref player, currentMap, lv, 0, null);
                case "Pharaoh Bat":         return new PharaohBat(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), false,  lv);
                case "Mike Chip":           return new MikeChip(pos, type, game, ref player, currentMap, lv);
                case "Castle Creep":        return new CastleCreep(pos, type, game, ref player, currentMap, lv);
                case "Frankenbat":          return new Frankenbat(pos, type, game, ref player, currentMap, lv, 100, 250);
                case "Furious Ferocactus":  return new FuriousFerocactus(pos, type, game, ref player, currentMap, lv);
                case "Nega-Virus":          return new NegaVirus(pos, type, game, ref player, currentMap, lv);
                case "Ground Defense System":return new MovingCannon(pos, type, game, ref player, currentMap, lv, MovingCannon.ShotType.random);
                case "Corrupted H.A.M. M.E.L.T":  return new CorruptedHAMMELT(pos, type, game, ref player, currentMap, 240, lv, CorruptedHAMMELT.RandomMoveType.stayOnPlat, new Rectangle(200, 0, 3100, 600)) { patrolMode = true };
                case "Sky Patroll":         return new JetpackTroll(pos, type, game, ref player, currentMap, new Rectangle(200, 0, 3100, 600), lv);
            }
            throw new Exception("Enemy type not found!");
        }

        /// <summary>
        /// Spawns every entry of the wave at currentWave, so currentWave must be below
        /// enemyWaves.Count and the map must have at least one platform.
        /// </summary>
        public virtual void RespawnEnemies()
        {
            List<Platform> platforms = currentMap.Platforms;
            foreach (KeyValuePair<string, EnemyForWave> dict in enemyWaves[currentWave])
            {
                int numOfEnemies = dict.Value.numberToSpawn;

                Enemy.EnemyLevel lv = dict.Value.enemyLevel;
                for (int a = 0; a < numOfEnemies; a++)
                {
                    // Random.Next excludes its upper bound and throws if that bound is below the
                    // lower one, so the first platform must be at least 300 wide; with X 0 and
                    // width 3300, x falls between 0 and 2999.
                    int x = Game1.randomNumberGen.Next(platforms[0].Rec.X, platforms[0].Rec.X + platforms[0].Rec.Width - 300);

                    int y = 0;

                    Vector2 pos = new Vector2(x, y);
                    Enemy newEnemy = SpawnEnemy(dict.Key, pos, lv);

                    if (dict.Value.displayName != null && dict.Value.displayName != string.Empty)
                    {
                        newEnemy.DisplayName = dict.Value.displayName;
                    }

                    //spawn on platforms
                    y = platforms[0].Rec.Y - newEnemy.Rec.Height - 1;

                    // The enemy's height is known only after it is created, so y is set here to
                    // put its bottom one pixel above the first platform's top.
                    newEnemy.Position = new Vector2(x, y);
                    newEnemy.SpawnWithPoof = true;

                    switch(dict.Value.hostileType)
                    {
                        case EnemyForWave.HostileType.hostile:      newEnemy.Hostile = true; break;
                        case EnemyForWave.HostileType.notHostile:   newEnemy.Hostile = false; break;
                        // Next(100) below 50 gives an even chance either way.
                        case EnemyForWave.HostileType.random:       newEnemy.Hostile = Convert.ToBoolean(Game1.randomNumberGen.Next(100) < 50 ? 1 : 0); break;
                    }

                    Rectangle temp = new Rectangle(newEnemy.RecX, y, newEnemy.Rec.Width, newEnemy.Rec.Height);

                    // Rerolls x until the spawn box no longer overlaps the player, so no enemy
                    // appears on top of them.
                    while(temp.Intersects(player.Rec))
                    {
                        newEnemy.PositionX = Game1.randomNumberGen.Next(platforms[0].Rec.X, platforms[0].Rec.X + platforms[0].Rec.Width - 300);
                        newEnemy.RecX = (int)newEnemy.PositionX;

                        temp = new Rectangle(newEnemy.RecX, y, newEnemy.Rec.Width, newEnemy.Rec.Height);
                    }

                    currentMap.AddEnemyToEnemyList(newEnemy);
                }
            }
            // Spawning finishes inside this call, so the flag is already clear when UpdateRound
            // checks it again.
            spawningEnemies = false;
        }

        /// <summary>
        /// time counts in 60-update ticks, so AddTimer(90) gives 5400 updates before the countdown
        /// ends.
        /// </summary>
        public void AddTimer(int time)
        {
            hasTimer = true;
            timeToComplete = time;
        }

        /// <summary>
        /// Must run after the chapter's current map is set, because it binds currentMap to that map
        /// and the rest of the round uses it.
        /// </summary>
        public void SetupRound()
        {
            currentMap = game.CurrentChapter.CurrentMap;
            currentMap.ClearProjectiles();
            if(hasTimer)
            {
                Chapter.effectsManager.AddTimer(timeToComplete);
            }

            game.dwarvesDruidsChallengeManager.LoadEnemiesForRound();

            // The player is put at a fixed start point facing right with skills stopped, and the
            // camera is set straight onto that spot instead of panning there.
            player.Position = new Vector2(1508, 322);
            player.UpdatePosition();
            player.StopSkills(true);
            player.playerState = Player.PlayerState.standing;

            player.FacingRight = true;
            game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 543);
            game.Camera.center = game.Camera.centerTarget;
            game.Camera.StartUpdate(player, game, currentMap);
        
        }

        /// <summary>
        /// Spawns the current wave without waiting for the map to clear; like UpdateRound, it needs
        /// currentWave below enemyWaves.Count.
        /// </summary>
        public void AdvanceRoundEarly()
        {
            spawningEnemies = true;
            RespawnEnemies();
            currentWave++;
        }

        public void UpdateRound()
        {
            // A new wave starts only when the map is empty, no spawn is in progress and the player
            // has not self-destructed.
            if(currentMap.EnemiesInMap.Count == 0 && !spawningEnemies && !player.selfDestructed)
            {
                // Example with three waves: currentWave goes 0, 1, 2, 3, and the fourth time the
                // map empties the round checks for completion.
                if (currentWave < enemyWaves.Count)
                {
                    spawningEnemies = true;
                    RespawnEnemies();
                    currentWave++;
                }
                else if (!roundCompleted)
                {
                    // Starts as completed and is cleared again by any chest that still holds
                    // something; the indexer assignment adds the chest's entry or overwrites it.
                    roundCompleted = true;

                    foreach (TreasureChestInRound t in chests)
                    {
                        if (!t.chest.Empty)
                            roundCompleted = false;
                        else
                            game.dwarvesDruidsChallengeManager.treasureChestsOpened[t.chestID] = true;
                    }

                    if (roundCompleted)
                        Sound.PlayGlobalSoundEvent("popup_d_and_d_clear");
                }
            }

            // timer climbs to 60, then one unit comes off timeToComplete and timer restarts; the
            // countdown stops once it reaches zero.
            if(hasTimer && timeToComplete > 0)
            {
                if (timer < 60)
                    timer++;

                if(timer >= 60)
                {
                    timeToComplete -= 1;
                    timer = 0;
                }
                if(timeToComplete <= 0)
                {
                    // Running out of time is handled as a death by dropping health to zero and
                    // calling CheckIsDead.
                    player.Health = 0;
                    player.CheckIsDead();
                }
            }

            // Objects, hazards and chests update every frame, whether or not a wave is active.
            foreach (InteractiveObject ii in interactiveObjects)
                ii.Update();

            foreach (MapHazard h in hazards)
            {
                h.Update();
            }
        
            foreach (TreasureChestInRound t in chests)
            {
                t.chest.Update();
            }
        }


        /// <summary>
        /// Draw order is hazards, then interactive objects, then chests, so chests appear on top.
        /// </summary>
        public void Draw(SpriteBatch s)
        {
            foreach (MapHazard m in hazards)
                m.Draw(s);

            foreach (InteractiveObject i in interactiveObjects)
                i.Draw(s);

            foreach (TreasureChestInRound t in chests)
            {
                t.chest.Draw(s);
            }
        }
    }

}
