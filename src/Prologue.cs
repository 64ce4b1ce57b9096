/*
 * The noir daydream that opens a new game: the alleyway, the warehouse with Octopaul, the docks
 * and the Depository of Doom. The maps set most of the prologue flags themselves and pick the
 * Octopaul and showdown scenes; this chapter plays the opening, starts the two docks scenes and,
 * through DaydreamFinalShowdownEnd, hands the game over to chapter one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    public class Prologue : Chapter
    {
        public enum PrologueScenes
        {
            DaydreamStart, DaydreamOctopaul, DocksSceneOne, DocksSceneTwo, DaydreamFinalShowdown, DaydreamFinalShowdownEnd
        }

        public PrologueScenes prologueScenes;

        private DaydreamStart daydreamStart;
        private DaydreamOctopaul daydreamOctopaul;
        private DocksSceneOne docksSceneOne;
        private DocksSceneTwo docksSceneTwo;
        private DaydreamFinalShowdown daydreamFinalShowdown;
        private DaydreamFinalShowdownEnd daydreamFinalShowdownEnd;

        public Prologue(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam) : base(g, p, nHud, cur, cam)
        {
            chapterBooleans = new Dictionary<string, bool>();
            chapterBooleans.Add("beatTrenchcoatLeader", false);
            chapterBooleans.Add("depositoryColorAdded", false);
            chapterBooleans.Add("docksSceneOnePlayed", false);
            chapterBooleans.Add("docksSceneTwoPlayed", false);
            chapterBooleans.Add("finalShowdownScenePlayed", false);
            chapterBooleans.Add("octopaulScenePlayed", false);
            chapterBooleans.Add("usedSelfDestruct", false);

            daydreamStart = new DaydreamStart(game, game.Camera, player);
            daydreamOctopaul = new DaydreamOctopaul(game, game.Camera, player);
            docksSceneOne = new DocksSceneOne(game, game.Camera, player);
            docksSceneTwo = new DocksSceneTwo(game, game.Camera, player);
            daydreamFinalShowdown = new DaydreamFinalShowdown(game, game.Camera, player);
            daydreamFinalShowdownEnd = new DaydreamFinalShowdownEnd(game, game.Camera, player);

            synopsis = String.Empty;
        }

        /// <summary>
        /// New game: the daydream opens in the Dark Alleyway with the DaydreamStart scene.
        /// </summary>
        public void StartPrologue()
        {
            StartingPortal = DarkAlleyway.toOldWarehouse;
            CurrentMap = Game1.mapManager.maps["Dark Alleyway"];
            player.YScroll = CurrentMap.yScroll;
            lastMap = "Dark Alleyway";
            CurrentMap.LoadContent();
            player.ResetStatus();
            EquipBeginnerSkills();
            prologueScenes = PrologueScenes.DaydreamStart;
            state = GameState.Cutscene;
            currentScene = null;
        }

        /// <summary>
        /// The daydream's detective fights with the beginner's loadout that the first Battle
        /// Training asks for, slot for slot; the alley's signs teach them and the Depository of
        /// Doom maxes them.
        /// </summary>
        void EquipBeginnerSkills()
        {
            string[] names = { "Shocking Statements CH.2", "Discuss Differences", "Cutting Corners", "Fowl Mouth" };
            for (int i = 0; i < names.Length; i++)
            {
                Skill s = SkillManager.AllSkills[names[i]];
                if (!player.LearnedSkills.Contains(s))
                    player.LearnedSkills.Add(s);
                s.LoadContent(true);
                s.Equipped = true;
                player.EquippedSkills[i] = s;
            }
        }

        public override void Update()
        {
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                base.Update();
                if (game.CurrentChapter.state != GameState.dead)
                {
                    player.Update();
                    if (player.selfDestructed)
                    {
                        currentMap.Update();
                        camera.StartUpdate(player, game, currentMap);
                    }
                }
            }

            if (!player.LevelingUp && player.playerState != Player.PlayerState.dead && !player.selfDestructed)
            {
                base.Update();
                cursor.Update();
                AddNPCs();

                switch (state)
                {
                    case GameState.Game:
                        UpdateNPCs();
                        camera.StartUpdate(player, game, currentMap);

                        // The kid's taunt plays the first time the docks are reached.
                        if (!chapterBooleans["docksSceneOnePlayed"] && currentMap is DetectiveDocks)
                        {
                            chapterBooleans["docksSceneOnePlayed"] = true;
                            effectsManager.ClearDialogue();
                            prologueScenes = PrologueScenes.DocksSceneOne;
                            state = GameState.Cutscene;
                        }

                        // Once his first wave is beaten and Daryl has reached the kid, he runs off.
                        if (chapterBooleans["docksSceneOnePlayed"] && !chapterBooleans["docksSceneTwoPlayed"] && currentMap is DetectiveDocks
                            && currentMap.EnemiesInMap.Count == 0 && player.VitalRec.Center.X > 2500)
                        {
                            chapterBooleans["docksSceneTwoPlayed"] = true;
                            effectsManager.ClearDialogue();
                            prologueScenes = PrologueScenes.DocksSceneTwo;
                            state = GameState.Cutscene;
                        }

                        UpdatePlay();
                        break;
                }
            }
        }

        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (prologueScenes)
            {
                case PrologueScenes.DaydreamStart:
                    currentScene = daydreamStart;
                    break;
                case PrologueScenes.DaydreamOctopaul:
                    currentScene = daydreamOctopaul;
                    break;
                case PrologueScenes.DocksSceneOne:
                    currentScene = docksSceneOne;
                    break;
                case PrologueScenes.DocksSceneTwo:
                    currentScene = docksSceneTwo;
                    break;
                case PrologueScenes.DaydreamFinalShowdown:
                    currentScene = daydreamFinalShowdown;
                    break;
                case PrologueScenes.DaydreamFinalShowdownEnd:
                    currentScene = daydreamFinalShowdownEnd;
                    break;
            }
        }
    }
}
