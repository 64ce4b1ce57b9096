/*
 * The base of every level. It holds the level's size, platforms, doors and everything placed in it
 * (enemies, drops, projectiles, interactive objects, chests, collectibles, story items, switches,
 * hazards, lockers and map quest signs), runs them in Update and draws them in Draw and
 * DrawEnemiesAndHazards. A subclass constructor sets the size and calls AddPlatforms, AddBounds,
 * AddNPCs and SetPortals; MapManager calls SetDestinationPortals once every level exists. Entering
 * a level calls LoadContent, which also loads its enemies and resets its assets; leaving it calls
 * UnloadContent, which clears its enemies and frees the shared content manager.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MapClass
    {
        #region Statics
        /// <summary>
        /// One content manager shared by all levels; it is emptied whenever a level is left.
        /// </summary>
        public static ContentManager content;
        public static int currentLoadingTipNum;

        /// <summary>
        /// The door last used to leave a level, so that a shared room such as the Bathroom can send
        /// the player back through the door they came in by.
        /// </summary>
        public static Portal lastPortalUsed;

        /// <summary>
        /// NPC sheets that LoadNPC loaded itself, so that UnloadNPC only takes back those, and the
        /// faces it loaded (name and face), so that leaving a level takes back any still out.
        /// </summary>
        static HashSet<string> npcSpritesLoaded = new HashSet<string>();
        static HashSet<KeyValuePair<string, string>> npcFacesLoaded = new HashSet<KeyValuePair<string, string>>();

        /// <summary>
        /// Levels whose own code stands things on platforms above index 0 get that many floors; those
        /// that fill their enemies in a loop that spawns only on another platform than the last get two.
        /// </summary>
        static readonly Dictionary<string, int> floorCounts = new Dictionary<string, int>()
        {
            { "Biology 102", 3 }, { "Biology 102 - Rift", 3 }, { "Outside the Castle", 3 },
            { "The Tower - Rift", 3 }, { "Computer Science 103", 4 }, { "Shattered Stone Fortress", 2 }, { "Not a Battlefield", 2 }
        };

        /// <summary>
        /// Levels whose own code stands the player at a fixed spot get their floor's top under his
        /// feet there: ChallengeRound stands him at y 322 in the Gymnasium, feet at 642.
        /// </summary>
        static readonly Dictionary<string, int> floorTops = new Dictionary<string, int>()
        {
            { "Gymnasium", 642 }
        };

        /// <summary>
        /// Levels whose floor stands at the art's ground with a hole in it, which the level's own
        /// platform covers until its story opens the way down.
        /// </summary>
        static readonly Dictionary<string, Rectangle[]> floorPieces = new Dictionary<string, Rectangle[]>()
        {
            { "Treachery", new[] { new Rectangle(0, 273, 2850, 50), new Rectangle(3500, 273, 980, 50) } }
        };
        #endregion

        #region Fields
        protected Game1 game;
        protected Player player;

        public Rectangle mapRec;
        protected int mapWidth, mapHeight;
        protected string mapName;
        public string displayName;
        protected float zoomLevel = 1f;
        protected int enemyAmount;
        public bool yScroll;
        public Vector2 cameraOffset;
        public Sound.MusicNames currentBackgroundMusic;
        protected string currentAmbienceName;

        protected List<Platform> platforms;
        Platform leftBound, rightBound;
        protected Dictionary<Portal, Portal> portals;
        protected string nextMapName;

        protected Dictionary<string, InteractiveObject> interactiveObjects;
        protected Dictionary<string, TreasureChest> treasureChests;
        protected Dictionary<string, Collectible> collectibles;
        protected Dictionary<string, Switch> switches;
        public Dictionary<string, MapHazard> mapHazards;
        protected Dictionary<string, StoryItem> storyItems;
        protected Dictionary<string, MapQuestSign> mapQuestSigns;
        protected Dictionary<string, StudentLocker> lockers;
        public Dictionary<string, DoorLock> doorLocks;

        protected List<Enemy> enemiesInMap;
        protected Dictionary<string, int> enemyNamesAndNumberInMap;
        protected List<Projectile> projectiles;
        public List<EnemyDrop> Drops;
        public List<MoneyDrop> MoneyDrops;
        public List<HealthDrop> HealthDrops;

        protected List<Texture2D> background;
        protected List<SoundEmitter> soundEmitters;

        /// <summary>
        /// Spawn position chosen by the base RespawnGroundEnemies, RespawnGroundEnemies_ByArea and
        /// RespawnFlyingEnemies, read by the subclasses that build the enemies.
        /// </summary>
        protected Vector2 pos;
        protected int monsterX, monsterY, platformNum;

        public bool spawnEnemies = true;
        public bool enteringMap;
        public bool hasTimer;
        public bool upsideDown;
        public bool coopOneScreen;
        public bool silhouetteDaryl;
        public bool mapWithMapQuest;

        public int leavingMapTimer;
        /// <summary>
        /// While above 0, enemies are frozen in place (skills set it); it counts down every update.
        /// </summary>
        public int timeFreeze;
        public bool Discovered;
        #endregion

        #region Properties
        public int MapWidth { get { return mapWidth; } set { mapWidth = value; } }
        public int MapHeight { get { return mapHeight; } set { mapHeight = value; } }
        public string MapName { get { return mapName; } }
        public string DisplayName { get { return displayName ?? mapName; } }
        public float ZoomLevel { get { return zoomLevel; } set { zoomLevel = value; } }
        public List<Platform> Platforms { get { return platforms; } }
        public Dictionary<Portal, Portal> Portals { get { return portals; } }
        public Dictionary<string, InteractiveObject> InteractiveObjects { get { return interactiveObjects; } }
        public Dictionary<string, TreasureChest> TreasureChests { get { return treasureChests; } }
        public Dictionary<string, Collectible> Collectibles { get { return collectibles; } }
        public Dictionary<string, Switch> Switches { get { return switches; } }
        public Dictionary<string, StoryItem> StoryItems { get { return storyItems; } }
        public Dictionary<string, MapQuestSign> MapQuestSigns { get { return mapQuestSigns; } }
        public Dictionary<string, StudentLocker> Lockers { get { return lockers; } }
        public List<Enemy> EnemiesInMap { get { return enemiesInMap; } }
        public Dictionary<string, int> EnemyNamesAndNumberInMap { get { return enemyNamesAndNumberInMap; } }
        public List<Projectile> Projectiles { get { return projectiles; } }
        #endregion

        public MapClass(List<Texture2D> bg, Game1 g, ref Player play)
        {
            game = g;
            player = play;
            background = bg;

            if (content == null)
                RecreateContentManager();

            platforms = new List<Platform>();
            portals = new Dictionary<Portal, Portal>();
            interactiveObjects = new Dictionary<string, InteractiveObject>();
            treasureChests = new Dictionary<string, TreasureChest>();
            collectibles = new Dictionary<string, Collectible>();
            switches = new Dictionary<string, Switch>();
            mapHazards = new Dictionary<string, MapHazard>();
            storyItems = new Dictionary<string, StoryItem>();
            mapQuestSigns = new Dictionary<string, MapQuestSign>();
            lockers = new Dictionary<string, StudentLocker>();
            doorLocks = new Dictionary<string, DoorLock>();

            enemiesInMap = new List<Enemy>();
            enemyNamesAndNumberInMap = new Dictionary<string, int>();
            projectiles = new List<Projectile>();
            Drops = new List<EnemyDrop>();
            MoneyDrops = new List<MoneyDrop>();
            HealthDrops = new List<HealthDrop>();
            soundEmitters = new List<SoundEmitter>();
        }

        public void RecreateContentManager()
        {
            content = new ContentManager(game.Services, "Content");
        }

        #region Layout
        /// <summary>
        /// platforms[0] is a solid floor across the whole level, 90 above the bottom of mapRec unless
        /// floorTops sets its top, or floorPieces gives the level its own.
        /// </summary>
        public virtual void AddPlatforms()
        {
            if (floorPieces.ContainsKey(mapName))
            {
                foreach (Rectangle r in floorPieces[mapName])
                    platforms.Add(new Platform(Game1.whiteFilter, r, false, false, true, Platform.PlatformType.Room));
                return;
            }
            int floors = floorCounts.ContainsKey(mapName) ? floorCounts[mapName] : 1;
            int top = floorTops.ContainsKey(mapName) ? floorTops[mapName] : mapRec.Bottom - 90;
            for (int i = 0; i < floors; i++)
                platforms.Add(new Platform(Game1.whiteFilter, new Rectangle(mapRec.X, top, mapWidth, 50), false, false, true, Platform.PlatformType.Room));
        }

        /// <summary>
        /// 50-wide walls just outside both edges of the level, from 1000 above it down to its bottom.
        /// </summary>
        public virtual void AddBounds()
        {
            leftBound = new Platform(Game1.whiteFilter, new Rectangle(mapRec.X - 50, mapRec.Y - 1000, 50, mapRec.Height + 1000), false, false, true, Platform.PlatformType.Room);
            rightBound = new Platform(Game1.whiteFilter, new Rectangle(mapRec.X + mapWidth, mapRec.Y - 1000, 50, mapRec.Height + 1000), false, false, true, Platform.PlatformType.Room);
            platforms.Add(leftBound);
            platforms.Add(rightBound);
        }

        public virtual void AddNPCs()
        {
        }

        public virtual void SetPortals()
        {
        }

        public virtual void SetDestinationPortals()
        {
        }
        #endregion

        #region Entering and leaving
        /// <summary>
        /// Called on every entry. Subclasses call it first and then add their own art to
        /// background; enemies and per-entry assets are set up here.
        /// </summary>
        public virtual void LoadContent()
        {
            background.Clear();
            Portal.bronze = content.Load<Texture2D>(@"Maps\BronzeLock");
            Discovered = true;

            ResetMapAssetsOnEnter();
            LoadEnemyData();
            ExtraEnterMapLogic();
        }

        /// <summary>
        /// Called when the level is left: its enemies, shots and drops are dropped and the shared
        /// content is freed.
        /// </summary>
        public virtual void UnloadContent()
        {
            UnloadNPCContent();
            // NPC art a level loaded but did not give back would otherwise point at freed textures.
            foreach (KeyValuePair<string, string> face in npcFacesLoaded.ToList())
                UnloadFace(face.Key, face.Value);
            foreach (string name in npcSpritesLoaded)
                game.NPCSprites[name] = Game1.whiteFilter;
            npcSpritesLoaded.Clear();

            foreach (Enemy e in enemiesInMap.ToList())
                e.ResetEnemy();
            enemiesInMap.Clear();
            ResetEnemyNamesAndNumberInMap();
            ClearProjectiles();
            Drops.Clear();
            MoneyDrops.Clear();
            HealthDrops.Clear();

            foreach (KeyValuePair<string, InteractiveObject> o in interactiveObjects)
                o.Value.StopSound();
            // The level's emitters go back to the pool, which AssignSoundObject would otherwise scan
            // forever once all are taken.
            Sound.UnassignAllSoundObjects();

            background.Clear();
            content.Unload();
        }

        public virtual void UnloadNPCContent()
        {
        }

        public virtual void LoadEnemyData()
        {
        }

        /// <summary>
        /// Run on every entry; the level starts filling up with its enemies again.
        /// </summary>
        public virtual void ResetMapAssetsOnEnter()
        {
            spawnEnemies = true;
        }

        public virtual void ExtraEnterMapLogic()
        {
        }

        public virtual void SetSoundEmittersOnEnter()
        {
        }

        public virtual void CheckSongChangeOnEnter()
        {
        }

        public virtual void LeaveMap()
        {
        }

        public virtual void ResetMap()
        {
        }

        public virtual void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public virtual void PlayAmbience()
        {
        }

        /// <summary>
        /// Loads an NPC's dialogue faces: "Normal" and one per emotion. An NPC with its own sprite
        /// sheet also gets that sheet, unless the game keeps one for it all along. The voice is
        /// played by the NPC itself.
        /// </summary>
        public void LoadNPC(string name, List<string> emotions = null, string voice = "", bool ownSprite = false)
        {
            if (ownSprite && (!game.NPCSprites.ContainsKey(name) || game.NPCSprites[name] == Game1.whiteFilter))
            {
                game.NPCSprites[name] = content.Load<Texture2D>(@"NPC\" + name);
                npcSpritesLoaded.Add(name);
            }

            Game1.npcFaces[name].faces["Normal"] = content.Load<Texture2D>(@"NPCFaces\" + name);
            npcFacesLoaded.Add(new KeyValuePair<string, string>(name, "Normal"));
            if (emotions != null)
            {
                foreach (string emotion in emotions)
                {
                    Game1.npcFaces[name].faces[emotion] = content.Load<Texture2D>(@"NPCFaces\" + name + " " + emotion);
                    npcFacesLoaded.Add(new KeyValuePair<string, string>(name, emotion));
                }
            }
        }

        /// <summary>
        /// Puts the placeholders back for what LoadNPC loaded with the same arguments.
        /// </summary>
        public void UnloadNPC(string name, List<string> emotions = null, string voice = "", bool ownSprite = false)
        {
            if (npcSpritesLoaded.Remove(name))
                game.NPCSprites[name] = Game1.whiteFilter;

            UnloadFace(name, "Normal");
            if (emotions != null)
            {
                foreach (string emotion in emotions)
                    UnloadFace(name, emotion);
            }
        }

        static void UnloadFace(string name, string face)
        {
            Game1.npcFaces[name].faces[face] = Game1.whiteFilter;
            npcFacesLoaded.Remove(new KeyValuePair<string, string>(name, face));
        }

        public void SetUpSoundEmitter(ref SoundEmitter emitter, int x, int y, bool multiSound = false)
        {
            emitter = new SoundEmitter(x, y, multiSound);
            soundEmitters.Add(emitter);
        }
        #endregion

        #region Update
        public virtual void Update()
        {
            if (timeFreeze > 0)
                timeFreeze--;

            foreach (Platform p in platforms)
                p.Update();

            UpdateEnemies();
            UpdateProjectiles();
            UpdateDrops();

            foreach (InteractiveObject o in interactiveObjects.Values.ToList())
            {
                if (!o.IsHidden)
                    o.Update();
            }
            foreach (TreasureChest chest in treasureChests.Values)
                chest.Update();
            foreach (Collectible c in collectibles.Values)
                c.Update();
            foreach (StoryItem item in storyItems.Values)
                item.Update();
            foreach (Switch s in switches.Values)
                s.Update();
            foreach (MapHazard h in mapHazards.Values)
                h.Update();
            foreach (StudentLocker l in lockers.Values)
                l.Update();
            foreach (MapQuestSign sign in mapQuestSigns.Values)
                sign.Update();
            foreach (SoundEmitter e in soundEmitters)
                e.Update();

            UpdateMapAnimations();
        }

        public virtual void UpdateMapAnimations()
        {
        }

        /// <summary>
        /// Moves every enemy unless time is frozen. A dead enemy leaves the list, frees its place in
        /// enemyNamesAndNumberInMap and counts towards the kill goals of quests and map quests.
        /// </summary>
        public void UpdateEnemies()
        {
            for (int i = enemiesInMap.Count - 1; i >= 0; i--)
            {
                Enemy e = enemiesInMap[i];

                if (timeFreeze <= 0)
                    e.Update(mapWidth);

                if (e.IsDead())
                {
                    enemiesInMap.RemoveAt(i);

                    if (enemyNamesAndNumberInMap.ContainsKey(e.name) && enemyNamesAndNumberInMap[e.name] > 0)
                        enemyNamesAndNumberInMap[e.name]--;

                    CountKill(e.name);
                }
            }
        }

        void CountKill(string enemyName)
        {
            foreach (Quest q in game.CurrentQuests)
            {
                for (int i = 0; i < q.EnemyNames.Count; i++)
                {
                    if (q.EnemyNames[i] == enemyName && q.EnemiesKilledForQuest[i] < q.EnemiesToKill[i])
                        q.EnemiesKilledForQuest[i]++;
                }
            }

            foreach (MapQuestSign sign in mapQuestSigns.Values)
            {
                if (sign.CompletedQuest)
                    continue;

                foreach (MapQuestTask task in sign.mapQuestTasks)
                {
                    if (task.enemyName == enemyName && task.enemiesKilledForQuest < task.enemiesToKill)
                        task.enemiesKilledForQuest++;
                }
            }
        }

        void UpdateProjectiles()
        {
            for (int i = projectiles.Count - 1; i >= 0; i--)
            {
                projectiles[i].Update();
                if (projectiles[i].dead)
                    projectiles.RemoveAt(i);
            }
        }

        void UpdateDrops()
        {
            for (int i = Drops.Count - 1; i >= 0; i--)
            {
                Drops[i].Update();
                if (Drops[i].finished)
                    Drops.RemoveAt(i);
            }
            for (int i = MoneyDrops.Count - 1; i >= 0; i--)
            {
                MoneyDrops[i].Update();
                if (MoneyDrops[i].finished)
                    MoneyDrops.RemoveAt(i);
            }
            for (int i = HealthDrops.Count - 1; i >= 0; i--)
            {
                HealthDrops[i].Update();
                if (HealthDrops[i].finished)
                    HealthDrops.RemoveAt(i);
            }
        }

        public void AddEnemyToEnemyList(Enemy e)
        {
            enemiesInMap.Add(e);
        }

        public void ResetEnemyNamesAndNumberInMap()
        {
            foreach (string name in enemyNamesAndNumberInMap.Keys.ToList())
                enemyNamesAndNumberInMap[name] = 0;
        }

        public void ClearProjectiles()
        {
            foreach (Projectile p in projectiles)
                p.StopSound();
            projectiles.Clear();
        }

        /// <summary>
        /// Picks a random platform wide enough to stand an enemy on and a spot along it.
        /// </summary>
        public virtual void RespawnGroundEnemies()
        {
            PickSpawnPlatform(platforms.Where(p => p != leftBound && p != rightBound && p.Exists && p.RecWidth > 300).ToList(), null);
        }

        /// <summary>
        /// Like RespawnGroundEnemies, but only among the platforms inside area, and only at spots
        /// inside it.
        /// </summary>
        public void RespawnGroundEnemies_ByArea(Rectangle area)
        {
            PickSpawnPlatform(platforms.Where(p => p != leftBound && p != rightBound && p.Exists && p.Rec.Intersects(area)).ToList(), area);
        }

        void PickSpawnPlatform(List<Platform> candidates, Rectangle? area)
        {
            Platform plat = candidates.Count > 0 ? candidates[Game1.randomNumberGen.Next(candidates.Count)] : platforms[0];
            platformNum = platforms.IndexOf(plat);

            int left = plat.RecX, right = plat.RecX + plat.RecWidth - 300;
            if (area != null)
            {
                left = System.Math.Max(left, area.Value.X);
                right = System.Math.Min(plat.RecX + plat.RecWidth, area.Value.Right) - 300;
            }
            monsterX = right > left ? Game1.randomNumberGen.Next(left, right) : left;
            monsterY = plat.RecY;
            pos = new Vector2(monsterX, monsterY);
        }

        /// <summary>
        /// Picks a random spot inside bounds for a flying enemy.
        /// </summary>
        public virtual void RespawnFlyingEnemies(Rectangle bounds)
        {
            monsterX = Game1.randomNumberGen.Next(bounds.X, bounds.Right);
            monsterY = Game1.randomNumberGen.Next(bounds.Y, bounds.Bottom);
            pos = new Vector2(monsterX, monsterY);
        }

        /// <summary>
        /// True on the frame the player turns the switch on (interact while touching it).
        /// </summary>
        public bool CheckSwitch(Switch s)
        {
            if (s.canUse && player.VitalRec.Intersects(s.Rec) && HelperMethods.InteractPressed() && PlayerCanInteract())
            {
                s.Active = true;
                return true;
            }
            return false;
        }

        public bool CheckMapQuestTask(MapQuestTask task)
        {
            return task.enemiesKilledForQuest >= task.enemiesToKill;
        }

        public void SetCameraLockY(float y)
        {
            game.Camera.LockCameraCenterY(y);
        }

        /// <summary>
        /// Keeps the top of the view from going above y.
        /// </summary>
        public void SetCameraTopLockY(int y)
        {
            float halfHeight = Game1.virtualResolution.Y / 2 / game.Camera.zoom;
            if (game.Camera.centerTarget.Y - halfHeight < y)
                game.Camera.LockCameraCenterY(y + halfHeight);
        }
        #endregion

        #region Portals
        bool PlayerCanInteract()
        {
            return player.playerState != Player.PlayerState.jumping && player.playerState != Player.PlayerState.attackJumping
                && player.playerState != Player.PlayerState.attacking && !player.Ducking;
        }

        Rectangle FButtonRec(Portal p)
        {
            return new Rectangle(p.PortalRec.Center.X - 21, p.PortalRec.Y - 70 + p.FButtonYOffset, 43, 65);
        }

        /// <summary>
        /// Shows the prompt at every usable door the player touches. On the interact press a
        /// locked door takes its key if the player has it (and stays shut this time), otherwise
        /// says it is locked; an open door sets the chapter's StartingPortal to the door it leads to
        /// and returns that door's map name. Returns "null" when no door was used.
        /// </summary>
        public string CheckPortals()
        {
            foreach (KeyValuePair<Portal, Portal> p in portals)
            {
                Rectangle fRec = FButtonRec(p.Key);

                if (p.Key.IsUseable && player.VitalRec.Intersects(p.Key.PortalRec))
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                        Chapter.effectsManager.AddFButton(fRec);

                    if (HelperMethods.InteractPressed() && PlayerCanInteract())
                    {
                        if (!p.Key.IsUnlocked())
                        {
                            TryToUnlock(p.Key);
                            return "null";
                        }

                        Chapter.effectsManager.fButtonRecs.Remove(fRec);
                        lastPortalUsed = p.Key;
                        game.CurrentChapter.StartingPortal = p.Value;
                        nextMapName = p.Value.MapName;
                        return nextMapName;
                    }
                }
                else if (Chapter.effectsManager.fButtonRecs.Contains(fRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(fRec);
                }
            }
            return "null";
        }

        /// <summary>
        /// A key is used up by the lock it opens; the Ghost Sucker is kept for the other ghost doors.
        /// Silver keys may also be held as the player's SilverKeys count.
        /// </summary>
        void TryToUnlock(Portal p)
        {
            string item = p.Lock.itemNameToUnlock;

            if (player.StoryItems.ContainsKey(item) || (item == "Silver Key" && player.SilverKeys > 0))
            {
                if (item == "Silver Key" && !player.StoryItems.ContainsKey(item))
                    player.SilverKeys--;
                else if (item != "Portable Ghost Sucker")
                    player.RemoveStoryItem(item, 1);

                p.Lock.itemNameToUnlock = null;
                Sound.PlayGlobalSoundEvent("object_lock_open");
                Chapter.effectsManager.AddSmokePoof(new Rectangle(p.PortalRec.Center.X - 75, p.PortalRec.Center.Y - 75, 150, 150), 2);
            }
            else
            {
                Chapter.effectsManager.AddLockedDoorMessage();
                Sound.PlayGlobalSoundEvent("movement_door_locked");
            }
        }

        /// <summary>
        /// Moves the player from one door to another without touching either, through the usual
        /// map change.
        /// </summary>
        public void ForceToNewMap(Portal from, Portal to)
        {
            lastPortalUsed = from;
            game.CurrentChapter.StartingPortal = to;
            nextMapName = to.MapName;
            game.CurrentChapter.NextMap = to.MapName;
            game.CurrentChapter.state = Chapter.GameState.ChangingMaps;
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws into the caller's world batch: the background layers spread over mapRec, then the
        /// level's objects that are not in the foreground.
        /// </summary>
        public virtual void Draw(SpriteBatch s)
        {
            for (int i = 0; i < background.Count; i++)
            {
                int width = mapRec.Width / background.Count;
                s.Draw(background[i], new Rectangle(mapRec.X + width * i, mapRec.Y, width, mapRec.Height), Color.White);
            }

            foreach (Switch sw in switches.Values)
                sw.Draw(s);
            foreach (StudentLocker l in lockers.Values)
                l.Draw(s);
            foreach (MapQuestSign sign in mapQuestSigns.Values)
                sign.Draw(s);
            foreach (TreasureChest chest in treasureChests.Values)
                chest.Draw(s);
            foreach (InteractiveObject o in interactiveObjects.Values)
            {
                if (!o.Foreground && !o.IsHidden)
                    o.Draw(s);
            }
            foreach (Collectible c in collectibles.Values)
            {
                if (!c.foreground)
                    c.Draw(s);
            }
            foreach (StoryItem item in storyItems.Values)
                item.Draw(s);
        }

        /// <summary>
        /// Draws the foreground objects; subclasses call it inside their foreground batch.
        /// </summary>
        public void DrawForegroundObjects(SpriteBatch s)
        {
            foreach (InteractiveObject o in interactiveObjects.Values)
            {
                if (o.Foreground && !o.IsHidden)
                    o.Draw(s);
            }
            foreach (Collectible c in collectibles.Values)
            {
                if (c.foreground)
                    c.Draw(s);
            }
        }

        public virtual void DrawEnemiesAndHazards(SpriteBatch s, Camera camera)
        {
            foreach (MapHazard h in mapHazards.Values)
                h.Draw(s);
            foreach (Projectile p in projectiles)
            {
                if (!p.foreground)
                    p.Draw(s);
            }
            foreach (Enemy e in enemiesInMap)
                e.Draw(s);
            foreach (Projectile p in projectiles)
            {
                if (p.foreground)
                    p.Draw(s);
            }
            foreach (EnemyDrop d in Drops)
                d.Draw(s);
            foreach (MoneyDrop d in MoneyDrops)
                d.Draw(s);
            foreach (HealthDrop d in HealthDrops)
                d.Draw(s);
        }

        public virtual void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
        }

        public virtual void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
        }

        public virtual void DrawParallaxAndForegroundInFrontOfFlyingEnemies(SpriteBatch s, Camera camera)
        {
        }

        public virtual void DrawInFrontOfNPC(SpriteBatch s)
        {
        }

        public virtual void DrawMapOverlay(SpriteBatch s)
        {
        }

        public void DrawEnemyDamage(SpriteBatch s)
        {
            Enemy.DrawDamageNumbers(s);
        }

        /// <summary>
        /// Names the level behind each usable door the player stands at.
        /// </summary>
        public void DrawPortalInfo(SpriteBatch s)
        {
            foreach (KeyValuePair<Portal, Portal> p in portals)
            {
                if (p.Key.IsUseable && player.VitalRec.Intersects(p.Key.PortalRec))
                {
                    string name = Game1.mapManager.maps.ContainsKey(p.Value.MapName) ? Game1.mapManager.maps[p.Value.MapName].DisplayName : p.Value.MapName;
                    Vector2 size = Game1.CalibriBold_Small.MeasureString(name);
                    s.DrawString(Game1.CalibriBold_Small, name, new Vector2(p.Key.PortalRec.Center.X - size.X / 2, p.Key.PortalRec.Y - 100 + p.Key.PortalNameYOffset), Color.White);
                }
            }
        }

        /// <summary>
        /// Draws the Living Lockers alone, for scenes that put them in front of the NPCs.
        /// </summary>
        public void DrawLivingLocker(SpriteBatch s)
        {
            foreach (InteractiveObject o in interactiveObjects.Values)
            {
                if (o is LivingLocker)
                    o.Draw(s);
            }
        }

        /// <summary>
        /// A treasure room door: its art at the portal, with the lock floating over it while shut.
        /// </summary>
        public void DrawTreasurePortal(SpriteBatch s, Texture2D door, Portal p)
        {
            s.Draw(door, new Vector2(p.PortalRecX - 13, p.PortalRecY - 35), Color.White);
            p.DrawLock(s);
        }

        /// <summary>
        /// A haunted door: its art at the portal, with the lock over it until the ghost is sucked out.
        /// </summary>
        public void DrawGhostPortal(SpriteBatch s, Texture2D door, Portal p)
        {
            DrawTreasurePortal(s, door, p);
        }
        #endregion
    }
}
