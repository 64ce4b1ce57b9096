/*
 * The shared base of the Prologue and the five chapters. It holds the chapter's flags, NPCs, map,
 * boss and scene, and runs every state the subclasses leave to it: cutscenes (the scene enum of
 * the subclass or the side-quest manager's scene), map changes with their fade, death, the menus
 * that sit on top of the world (notebook, crafting, arena menu, talisman menu, held notes, side
 * quest decisions, the bathroom save list) and, in the Game and arena states, the effects manager,
 * the notification queue, bosses, falling off the map and the notebook keys. Draw draws the world
 * for every state but Cutscene, then the menu of the current state on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class Chapter
    {
        public enum GameState
        {
            Game, Cutscene, ChangingMaps, dead, BreakingLocker, arena, arenaMenu, darylHoldingSomething, noteBook, loading,
            sideQuestDecision, crafting, betaBossTalismanMenu, paused, saving, yourLocker
        }

        public enum ChapterBooleanNames { defeatedKarin }

        /// <summary>
        /// Compared with game.chapterState by the pause menu; no chapter ever has this value.
        /// </summary>
        public static class ChapterGameState
        {
            public const Game1.ChapterState afterIntro = (Game1.ChapterState)(-1);
        }

        public static class MusicAndSoundEffectBanks
        {
            public const ushort Basic = 1;
        }

        public static EffectsManager effectsManager;
        public static string lastMap;
        public static bool skipMapFade;

        protected Game1 game;
        protected Player player;
        protected HUD hud;
        protected Cursor cursor;
        protected Camera camera;

        protected Dictionary<string, bool> chapterBooleans;
        protected Dictionary<string, NPC> nPCs = new Dictionary<string, NPC>();
        protected string synopsis;

        public GameState state;
        public GameState previousState;
        public Cutscene currentScene;

        protected MapClass currentMap;
        protected string nextMap;
        protected bool talkingToNPC;
        protected bool makingDecision;

        public int maxMapFadeTime = 30;
        public bool fallingOffMap;
        public bool showingQuickMap;
        public float tintAlpha = 0.6f;
        bool tintAlphaRising = true;

        /// <summary>
        /// The state of the last finished Update, so a map change knows where it came from.
        /// </summary>
        GameState lastState;
        GameState stateAfterMapChange;
        int enteringMapTimer;
        int fallingOffMapTimer;

        public Chapter(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam)
        {
            game = g;
            player = p;
            hud = nHud;
            cursor = cur;
            camera = cam;
            state = GameState.Game;
            CompletedSideQuests = new Dictionary<string, Quest>();
            CompletedStoryQuests = new Dictionary<string, Quest>();
        }

        public MapClass CurrentMap { get { return currentMap; } set { currentMap = value; } }
        public Dictionary<string, bool> ChapterBooleans { get { return chapterBooleans; } }
        public Dictionary<string, NPC> NPCs { get { return nPCs; } }
        public string Synopsis { get { return synopsis; } set { synopsis = value; } }
        public Dictionary<string, Quest> CompletedSideQuests { get; set; }
        public Dictionary<string, Quest> CompletedStoryQuests { get; set; }
        public bool TalkingToNPC { get { return talkingToNPC; } set { talkingToNPC = value; } }
        public bool MakingDecision { get { return makingDecision; } set { makingDecision = value; } }
        public Portal StartingPortal { get; set; }
        public string NextMap { get { return nextMap; } set { nextMap = value; } }
        public HUD HUD { get { return hud; } }

        public bool BossFight { get; set; }
        public Boss CurrentBoss { get; set; }
        public Boss SecondBoss { get; set; }

        #region Update
        public virtual void Update()
        {
            GameState stateAtStart = state;
            switch (state)
            {
                case GameState.Game:
                case GameState.arena:
                    // A scene hands back with state = Game: none is in hand in play, so one a
                    // trigger starts after this Update's scene pick is not drawn as the last one.
                    currentScene = null;
                    effectsManager.Update();
                    UpdateNotifications();
                    if (state == GameState.arena)
                    {
                        game.dwarvesDruidsChallengeManager.Update();
                    }
                    // The map the player just came out of keeps no leaving fade.
                    currentMap.leavingMapTimer = 0;
                    if (currentMap.enteringMap)
                    {
                        enteringMapTimer--;
                        if (enteringMapTimer <= 0)
                        {
                            currentMap.enteringMap = false;
                        }
                    }
                    if (BossFight && !talkingToNPC && !makingDecision)
                    {
                        if (CurrentBoss != null)
                            CurrentBoss.Update(currentMap.MapWidth);
                        if (SecondBoss != null)
                            SecondBoss.Update(currentMap.MapWidth);
                    }
                    // Quests in the log follow their own progress (conditions, kills, items).
                    foreach (Quest q in game.CurrentQuests.ToArray())
                    {
                        q.UpdateQuest();
                    }
                    UpdateLowHealthTint();
                    CheckPlayerDeath();
                    if (state == GameState.Game)
                    {
                        CheckFallingOffMap();
                        CheckNotebookKeys();
                    }
                    break;

                case GameState.Cutscene:
                    if (game.SideQuestManager.sideQuestScenes != SideQuestManager.SideQuestScenes.none)
                    {
                        game.SideQuestManager.SetCurrentScene();
                        currentScene = game.SideQuestManager.currentScene;
                    }
                    else
                    {
                        // Scenes usually end with only state = Game and triggers only write the
                        // scene enum, so the scene is picked again from the enum every frame.
                        SetCurrentScene();
                    }
                    if (currentScene != null)
                    {
                        currentScene.Play();
                    }
                    break;

                case GameState.ChangingMaps:
                    if (lastState != GameState.ChangingMaps)
                    {
                        stateAfterMapChange = lastState == GameState.arenaMenu ? GameState.arena : GameState.Game;
                    }
                    UpdateChangingMaps();
                    break;

                case GameState.dead:
                    Game1.deathScreen.Update();
                    break;

                case GameState.noteBook:
                    game.Notebook.Update();
                    break;

                case GameState.crafting:
                    game.craftingMenu.Update();
                    break;

                case GameState.arenaMenu:
                    game.dwarvesDruidsMenu.Update();
                    break;

                case GameState.betaBossTalismanMenu:
                    game.betaBossManager.betaBossTalismanMenu.Update();
                    break;

                case GameState.darylHoldingSomething:
                    Game1.darylHoldingSomethingScreen.Update();
                    break;

                case GameState.sideQuestDecision:
                    game.SideQuestManager.UpdateSideQuestDecision();
                    break;

                case GameState.saving:
                    SaveMenuBathroom.Update(game.SaveLoadManager.Save);
                    break;

                case GameState.BreakingLocker:
                    StudentLocker.UpdateOpeningLocker();
                    break;

                case GameState.yourLocker:
                    game.YourLocker.Update();
                    break;
            }

            // A map change started during this update (by a scene or a menu) returns to play.
            if (state == GameState.ChangingMaps && stateAtStart != GameState.ChangingMaps)
            {
                stateAfterMapChange = stateAtStart == GameState.arenaMenu ? GameState.arena : GameState.Game;
            }
            lastState = state;
        }

        /// <summary>
        /// Runs the head of the notification queue until it reports finished.
        /// </summary>
        void UpdateNotifications()
        {
            if (effectsManager.NotificationQueue.Count > 0)
            {
                Notification n = effectsManager.NotificationQueue.Peek();
                n.Update();
                if (n.Finished)
                {
                    effectsManager.NotificationQueue.Dequeue();
                }
            }
        }

        /// <summary>
        /// The red tint pulses between 0.6 and 1 while health is below a quarter.
        /// </summary>
        void UpdateLowHealthTint()
        {
            if (tintAlphaRising)
            {
                tintAlpha += 0.01f;
                if (tintAlpha >= 1f)
                {
                    tintAlpha = 1f;
                    tintAlphaRising = false;
                }
            }
            else
            {
                tintAlpha -= 0.01f;
                if (tintAlpha <= 0.6f)
                {
                    tintAlpha = 0.6f;
                    tintAlphaRising = true;
                }
            }
        }

        /// <summary>
        /// Once the death animation has played out, the death screen takes over. In the arena the
        /// challenge handles the failure itself.
        /// </summary>
        void CheckPlayerDeath()
        {
            if (player.playerState == Player.PlayerState.dead && !player.selfDestructed && state != GameState.dead
                && state != GameState.arena && player.deathTimer > 130)
            {
                Game1.deathScreen.LoadContent();
                state = GameState.dead;
                Sound.StopAllSoundEffects();
                Sound.StopAllAmbience();
                Sound.StopAllMusic();
            }
        }

        /// <summary>
        /// Falling below the map fades out and puts the player back on the starting portal.
        /// </summary>
        void CheckFallingOffMap()
        {
            if (!fallingOffMap && player.VitalRec.Top > currentMap.mapRec.Bottom)
            {
                fallingOffMap = true;
                fallingOffMapTimer = 0;
            }
            if (fallingOffMap)
            {
                fallingOffMapTimer++;
                if (fallingOffMapTimer > maxMapFadeTime)
                {
                    fallingOffMap = false;
                    PlacePlayerAtStartingPortal();
                    currentMap.enteringMap = true;
                    enteringMapTimer = maxMapFadeTime;
                }
            }
        }

        void CheckNotebookKeys()
        {
            if (talkingToNPC || makingDecision)
                return;

            showingQuickMap = HelperMethods.KeyDown(Controls.quickMap.key) || MyGamePad.QuickMapPressed();

            if (HelperMethods.KeyPressed(Controls.inventory.key) || MyGamePad.NotebookButtonPressed())
                OpenNotebook(DarylsNotebook.State.inventory);
            else if (HelperMethods.KeyPressed(Controls.map.key))
                OpenNotebook(DarylsNotebook.State.maps);
            else if (HelperMethods.KeyPressed(Controls.skills.key))
                OpenNotebook(DarylsNotebook.State.skills);
            else if (HelperMethods.KeyPressed(Controls.bios.key))
                OpenNotebook(DarylsNotebook.State.yearbook);
            else if (HelperMethods.KeyPressed(Controls.combos.key))
                OpenNotebook(DarylsNotebook.State.combos);
            else if (HelperMethods.KeyPressed(Controls.quests.key))
                OpenNotebook(DarylsNotebook.State.quests);
            else if (HelperMethods.KeyPressed(Controls.journal.key))
                OpenNotebook(DarylsNotebook.State.journal);
        }

        void OpenNotebook(DarylsNotebook.State page)
        {
            Sound.PlayGlobalSoundEvent("ui_inventory_open");
            game.Notebook.playerWhoOpened = player;
            previousState = state;
            state = GameState.noteBook;
            game.Notebook.LoadContent();
            game.Notebook.state = page;
        }

        /// <summary>
        /// Fades the old map out (leavingMapTimer up to maxMapFadeTime; callers skip it by setting
        /// it past the maximum or by skipMapFade), then swaps to nextMap and puts the player on
        /// StartingPortal. The new map fades in while enteringMap is set.
        /// </summary>
        void UpdateChangingMaps()
        {
            if (!skipMapFade && currentMap.leavingMapTimer <= maxMapFadeTime)
            {
                currentMap.leavingMapTimer++;
                return;
            }

            skipMapFade = false;
            lastMap = currentMap.MapName;
            currentMap.LeaveMap();
            currentMap.UnloadContent();

            currentMap = Game1.mapManager.maps[nextMap];
            player.YScroll = currentMap.yScroll;
            currentMap.leavingMapTimer = 0;
            currentMap.LoadContent();
            currentMap.CheckSongChangeOnEnter();

            PlacePlayerAtStartingPortal();
            player.Enemies = currentMap.EnemiesInMap;
            effectsManager.fButtonRecs.Clear();
            effectsManager.foregroundFButtonRecs.Clear();

            currentMap.enteringMap = true;
            enteringMapTimer = maxMapFadeTime;
            state = stateAfterMapChange;
        }

        void PlacePlayerAtStartingPortal()
        {
            player.PositionX = StartingPortal.PortalRec.Center.X - player.Rec.Width / 2;
            player.PositionY = StartingPortal.PortalRec.Bottom - player.Rec.Height;
            player.Velocity = Vector2.Zero;
            player.UpdatePosition();
            player.ResetStatus();
            camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, player.PositionY + player.Rec.Height / 2);
            camera.center = camera.centerTarget;
            if (game.coOpMode)
            {
                ((Player2)game.Player2).StandBeside(player);
            }
        }

        /// <summary>
        /// Updates this chapter's NPCs: their interaction and the dialogue while talking.
        /// </summary>
        protected void UpdateNPCs()
        {
            foreach (NPC npc in nPCs.Values)
            {
                npc.Update();
            }
        }

        /// <summary>
        /// The play step of the Game state, after the chapter's own scene checks: unless a talk or a
        /// decision holds the game, the players, HUD and map move on, and a door the player used
        /// starts the map change.
        /// </summary>
        protected void UpdatePlay()
        {
            if (TalkingToNPC || makingDecision)
                return;
            player.Update();
            if (game.coOpMode)
            {
                Game1.g.Player2.Update();
            }
            hud.StartUpdate();
            currentMap.Update();
            player.Enemies = currentMap.EnemiesInMap;

            if (state == GameState.Game)
            {
                CheckPortalsForMapChange();
            }
        }

        /// <summary>
        /// The arena state of a Dwarves &amp; Druids challenge: the players move only while the
        /// challenge is being played; the HUD, map and camera always do.
        /// </summary>
        protected void UpdateArena()
        {
            game.SideQuestManager.Update();
            if (TalkingToNPC || makingDecision)
                return;
            if (game.dwarvesDruidsChallengeManager.currentChallenge.state == DwarvesDruidsChallenge.State.game)
            {
                player.Update();
                if (game.coOpMode)
                {
                    Game1.g.Player2.Update();
                }
            }
            hud.StartUpdate();
            currentMap.Update();
            camera.StartUpdate(player, game, currentMap);
            player.Enemies = currentMap.EnemiesInMap;
            CheckPortalsForMapChange();
        }

        void CheckPortalsForMapChange()
        {
            string portalTest = currentMap.CheckPortals();
            if (portalTest != "null")
            {
                nextMap = portalTest;
                state = GameState.ChangingMaps;
            }
        }

        /// <summary>
        /// Adds the NPC and lays its saved state over it, from the chapter's list in the loaded save.
        /// </summary>
        protected void AddNPC(string name, NPC npc, List<NPCWrapper> savedNPCs)
        {
            nPCs.Add(name, npc);
            if (savedNPCs != null)
            {
                for (int i = 0; i < savedNPCs.Count; i++)
                {
                    if (name == savedNPCs[i].npcName)
                    {
                        npc.Dialogue = savedNPCs[i].dialogue;
                        npc.DialogueState = savedNPCs[i].dialogueState;
                        npc.FacingRight = savedNPCs[i].facingRight;
                        if (savedNPCs[i].questName != null)
                        {
                            npc.QuestDialogue = savedNPCs[i].questDialogue;
                            npc.Quest = game.AllQuests[savedNPCs[i].questName];
                            npc.AcceptedQuest = savedNPCs[i].acceptedQuest;
                        }
                        else
                        {
                            npc.QuestDialogue = null;
                            npc.Quest = null;
                            npc.AcceptedQuest = false;
                        }
                        npc.MapName = savedNPCs[i].mapName;
                        npc.canTalk = savedNPCs[i].canTalk;
                        npc.PositionX = savedNPCs[i].positionX;
                        npc.PositionY = savedNPCs[i].positionY;
                        npc.RecX = savedNPCs[i].positionX;
                        npc.RecY = savedNPCs[i].positionY;
                    }
                }
            }
        }

        public virtual void SetCurrentScene()
        {
        }

        public virtual void AddNPCs()
        {
        }

        /// <summary>
        /// Starts the cutscene the chapter's scene enum names.
        /// </summary>
        public void StartCutscene()
        {
            effectsManager.ClearDialogue();
            effectsManager.fButtonRecs.Clear();
            effectsManager.foregroundFButtonRecs.Clear();
            talkingToNPC = false;
            state = GameState.Cutscene;
        }

        public void SwitchToDarylHoldingSomething(DarylHoldingSomethingMenu.HoldingThing thing, Player p)
        {
            Sound.PlayGlobalSoundEvent("ui_inventory_open");
            Game1.darylHoldingSomethingScreen.SetNoteType(thing);
            Game1.darylHoldingSomethingScreen.currentPlayer = p;
            Game1.darylHoldingSomethingScreen.LoadContent();
            Game1.darylHoldingSomethingScreen.SetMenuExitAction(null);
            state = GameState.darylHoldingSomething;
        }
        #endregion

        #region Draw
        public virtual void Draw(SpriteBatch s, Camera camera)
        {
            GameState drawState = state == GameState.paused ? previousState : state;

            // Until the next Update picks the scene a trigger or a scene set, the world is drawn.
            if (drawState == GameState.Cutscene && currentScene != null)
            {
                currentScene.Draw(s);
                return;
            }

            DrawWorld(s, camera, drawState);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            DrawHUD(s, drawState);
            switch (drawState)
            {
                case GameState.dead:
                    Game1.deathScreen.Draw(s);
                    break;
                case GameState.noteBook:
                    game.Notebook.Draw(s);
                    break;
                case GameState.crafting:
                    game.craftingMenu.Draw(s);
                    break;
                case GameState.arenaMenu:
                    game.dwarvesDruidsMenu.Draw(s);
                    break;
                case GameState.betaBossTalismanMenu:
                    game.betaBossManager.betaBossTalismanMenu.Draw(s);
                    break;
                case GameState.darylHoldingSomething:
                    Game1.darylHoldingSomethingScreen.Draw(s);
                    break;
                case GameState.saving:
                    SaveMenuBathroom.Draw(s);
                    break;
                case GameState.BreakingLocker:
                    StudentLocker.DrawOpeningLocker(s);
                    break;
                case GameState.yourLocker:
                    game.YourLocker.Draw(s);
                    break;
            }
            s.End();
        }

        void DrawWorld(SpriteBatch s, Camera camera, GameState drawState)
        {
            currentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            currentMap.Draw(s);
            if (drawState == GameState.arena)
            {
                game.dwarvesDruidsChallengeManager.Draw(s);
            }
            DrawNPC(s);
            currentMap.DrawInFrontOfNPC(s);
            currentMap.DrawEnemiesAndHazards(s, camera);
            if (BossFight)
            {
                if (CurrentBoss != null)
                    CurrentBoss.Draw(s);
                if (SecondBoss != null)
                    SecondBoss.Draw(s);
            }
            player.Draw(s);
            if (game.coOpMode)
            {
                game.Player2.Draw(s);
            }
            effectsManager.DrawPoofs(s);
            s.End();

            currentMap.DrawParallaxAndForeground(s, camera);
            currentMap.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);

            s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            effectsManager.DrawSkillEffects(s);
            currentMap.DrawEnemyDamage(s);
            player.DrawDamage(s);
            currentMap.DrawPortalInfo(s);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            currentMap.DrawMapOverlay(s);
            effectsManager.DrawWorld(s);
            s.End();
        }

        /// <summary>
        /// Screen-space layer of the world view: HUD, boss bars, low-health tint, dialogue,
        /// decisions, pop-ups, the current notification and the map fades. Runs in an open batch.
        /// </summary>
        void DrawHUD(SpriteBatch s, GameState drawState)
        {
            hud.Draw(s);
            if (drawState == GameState.arena)
            {
                game.dwarvesDruidsChallengeManager.DrawForeground(s);
            }
            if (BossFight)
            {
                if (CurrentBoss != null)
                    CurrentBoss.DrawHud(s);
                if (SecondBoss != null)
                    SecondBoss.DrawHud(s);
            }
            if (player.Health < player.totalMaxHealth / 4)
            {
                s.Draw(Game1.lowHealthTint, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.White * tintAlpha);
            }

            // The scroll in HelperMethods is one line's, so one talking NPC's line is drawn; in the
            // arena the challenge draws its speaker's line itself.
            NPC talker = nPCs.Values.Concat(game.SideQuestManager.nPCs.Values).FirstOrDefault(npc => npc.Talking);
            if (talker != null && drawState != GameState.arena)
                talker.DrawDialogue(s);
            effectsManager.DrawDialogue(s);
            if (makingDecision || drawState == GameState.sideQuestDecision)
            {
                effectsManager.DrawDecision(s);
            }
            effectsManager.DrawActionText(s);
            effectsManager.DrawToolTip(s);
            effectsManager.DrawHUD(s);
            if (effectsManager.NotificationQueue.Count > 0)
            {
                effectsManager.NotificationQueue.Peek().Draw(s);
            }

            float fade = 0;
            if (drawState == GameState.ChangingMaps)
                fade = currentMap.leavingMapTimer / (float)maxMapFadeTime;
            else if (fallingOffMap)
                fade = fallingOffMapTimer / (float)maxMapFadeTime;
            else if (currentMap.enteringMap)
                fade = enteringMapTimer / (float)maxMapFadeTime;
            if (fade > 0)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.Black * fade);
            }
        }

        /// <summary>
        /// Draws this chapter's and the side-quest manager's NPCs; each NPC only draws itself on
        /// its own map.
        /// </summary>
        public void DrawNPC(SpriteBatch s)
        {
            foreach (NPC npc in nPCs.Values)
            {
                npc.Draw(s);
            }
            foreach (NPC npc in game.SideQuestManager.nPCs.Values)
            {
                npc.Draw(s);
            }
        }
        #endregion
    }
}
