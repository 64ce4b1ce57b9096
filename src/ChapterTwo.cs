/*
 * Runs chapter two on top of the shared Chapter base: the raid on the Stone Fort for Napoleon, the
 * history side quests around his camp and the fall of Mr. Robatto, after which Chelsea's party
 * leads into chapter three. The fort maps drive most of the raid through chapterBooleans and the
 * fortRaid quest; this chapter holds them, places Napoleon and plays the chapter's scenes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Chapter two's state lives in chapterBooleans and fortRaid. Update runs the per-frame loop,
    /// AddNPCs places Napoleon and Brawley, and SetCurrentScene picks one of the three scene
    /// objects held here.
    /// </summary>
    public class ChapterTwo : Chapter
    {
        /// <summary>
        /// Kept so the Napoleon built in AddNPCs stays reachable; it is created only while nPCs has
        /// no "Napoleon" key.
        /// </summary>
        private Napoleon napoleon;

        /// <summary>
        /// Public so other code can reach the raid quest; the constructor registers it in
        /// game.AllQuests under its QuestName, and AddNPCs hands it to Napoleon.
        /// </summary>
        public FortRaid fortRaid;

        /// <summary>
        /// Names which of the three scene objects below SetCurrentScene installs. The field starts
        /// at BombExplode, the first value, and ChapterTwoEndOne moves it to FindChelseaScene.
        /// </summary>
        public enum ChapterTwoScenes
        {
            BombExplode, ChapterTwoEndOne, FindChelseaScene
        }
        public ChapterTwoScenes chapterTwoScenes;

        /// <summary>
        /// Each scene is built once in the constructor and reused, so a later run starts from
        /// whatever state the object was left in; ChapterTwoEndOne, for one, sets its state and
        /// timer back to 0 when it finishes.
        /// </summary>
        private BombExplode bombExplode;
        private ChapterTwoEndOne chapterTwoEndOne;
        private FindChelseaScene findChelseaScene;

        public ChapterTwo(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam) : base(g, p, nHud, cur, cam)
        {
            // A fresh dictionary with every flag false. Code reads these keys with the indexer, as
            // Update does with "playedFrenchSpyDialogue", so a key not added here throws
            // KeyNotFoundException on first read, and Add throws ArgumentException if a key is
            // listed twice.
            chapterBooleans = new Dictionary<string, bool>();
            chapterBooleans.Add("aspDefeated", false);
            chapterBooleans.Add("aspSpawned", false);
            chapterBooleans.Add("audienceChamberWallBlown", false);
            chapterBooleans.Add("audienceChamberWallOpened", false);
            chapterBooleans.Add("bombExploded", false);
            chapterBooleans.Add("boothQuestAccepted", false);
            chapterBooleans.Add("burnedEnt", false);
            chapterBooleans.Add("centralCommanderKilled", false);
            chapterBooleans.Add("centralCommanderSpawned", false);
            chapterBooleans.Add("centralSandsRiftCompleted", false);
            chapterBooleans.Add("chapterEndPlayed", false);
            chapterBooleans.Add("clearedCentralFortFirstTime", false);
            chapterBooleans.Add("clearedEastHuts", false);
            chapterBooleans.Add("clearedWestHuts", false);
            chapterBooleans.Add("corruptedCoffinDestroyed", false);
            chapterBooleans.Add("countRogerHoleRevealed", false);
            chapterBooleans.Add("defeatedRobatto", false);
            chapterBooleans.Add("deliveredMessageToWatson", false);
            chapterBooleans.Add("drewAntlersQuestFinished", false);
            chapterBooleans.Add("eastCommanderKilled", false);
            chapterBooleans.Add("eastCommanderSpawned", false);
            chapterBooleans.Add("elvesMoveOnPlayed", false);
            chapterBooleans.Add("enemyReinforcementsSpawning", false);
            chapterBooleans.Add("entDead", false);
            chapterBooleans.Add("finishedHistoryWatson", false);
            chapterBooleans.Add("forestOfEntsRiftCompleted", false);
            chapterBooleans.Add("foundAltarWithWatson", false);
            chapterBooleans.Add("foundIceNecklace", false);
            chapterBooleans.Add("gave100Dollars", false);
            chapterBooleans.Add("horseInCentral", false);
            chapterBooleans.Add("horseInEast", false);
            chapterBooleans.Add("horseInWest", false);
            chapterBooleans.Add("jarodMoved", false);
            chapterBooleans.Add("jarodStoneGiven", false);
            chapterBooleans.Add("justEnteredFort", false);
            chapterBooleans.Add("killedGoblinMessenger", false);
            chapterBooleans.Add("movedToPyramid", false);
            chapterBooleans.Add("openedAudienceChamberChest", false);
            chapterBooleans.Add("playedFrenchSpyDialogue", false);
            chapterBooleans.Add("playedWatsonHistoryIntroScene", false);
            chapterBooleans.Add("posterQuestAccepted", false);
            chapterBooleans.Add("postersGiven", false);
            chapterBooleans.Add("shivAppearOnePlayed", false);
            chapterBooleans.Add("shivAppearThreePlayed", false);
            chapterBooleans.Add("shivAppearTwoPlayed", false);
            chapterBooleans.Add("shivHauntingPlayer", false);
            chapterBooleans.Add("spokeWithScribe", false);
            chapterBooleans.Add("talkedToFrenchSpy", false);
            chapterBooleans.Add("talkedToWatsonInPyramid", false);
            chapterBooleans.Add("unlockedAnubisGear", false);
            chapterBooleans.Add("updatedTalkToFrenchSpy", false);
            chapterBooleans.Add("weddingCrashed", false);
            chapterBooleans.Add("westCommanderKilled", false);
            chapterBooleans.Add("westCommanderSpawned", false);
            chapterBooleans.Add("westTrollKilled", false);

            fortRaid = new FortRaid(true);
            game.AllQuests.Add(fortRaid.QuestName, fortRaid);

            bombExplode = new BombExplode(game, game.Camera, player);
            chapterTwoEndOne = new ChapterTwoEndOne(game, game.Camera, player);
            findChelseaScene = new FindChelseaScene(game, game.Camera, player);

            synopsis = String.Empty;
        }

        /// <summary>
        /// The two branches below exclude each other, so base.Update runs at most once per frame.
        /// While the player is alive but leveling up, neither branch runs and the chapter does
        /// nothing that frame.
        /// </summary>
        public override void Update()
        {
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                base.Update();
                // Once the chapter's state is GameState.dead the player is no longer updated.
                // Before that, a self-destruct also keeps the map and camera moving, while a plain
                // death updates only the player.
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
                // Called every frame, but this class's AddNPCs builds an NPC only while its name
                // is missing from nPCs, so on later frames it only does lookups.
                AddNPCs();
                game.SideQuestManager.AddNPCs();

                // Only Game and arena get chapter logic; any other state gets just base.Update and
                // the cursor update.
                switch (state)
                {
                    case GameState.Game:
                        UpdateNPCs();
                        game.SideQuestManager.Update();
                        camera.StartUpdate(player, game, currentMap);

                        // After his outburst in Napoleon's camp, the spy can be asked about the
                        // enemy's fortress.
                        if (chapterBooleans["playedFrenchSpyDialogue"] && !chapterBooleans["talkedToFrenchSpy"] && game.SideQuestManager.nPCs["French Spy"].Talking)
                        {
                            // Set once, because the !talkedToFrenchSpy test skips this on later
                            // frames. The nPCs indexer throws if no "French Spy" is registered,
                            // but only after the two flag tests pass, since && stops early.
                            chapterBooleans["talkedToFrenchSpy"] = true;
                        }

                        UpdatePlay();
                        break;

                    case GameState.arena:
                        UpdateArena();
                        break;
                }
            }
        }

        /// <summary>
        /// base.SetCurrentScene runs first; then, for any of the three named values, the switch
        /// replaces whatever currentScene it set. For example, after ChapterTwoEndOne sets
        /// FindChelseaScene, the next call installs findChelseaScene.
        /// </summary>
        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (chapterTwoScenes)
            {
                case ChapterTwoScenes.BombExplode:
                    currentScene = bombExplode;
                    break;
                case ChapterTwoScenes.ChapterTwoEndOne:
                    currentScene = chapterTwoEndOne;
                    break;
                case ChapterTwoScenes.FindChelseaScene:
                    currentScene = findChelseaScene;
                    break;
            }
        }

        /// <summary>
        /// Runs every frame from Update. Each NPC is built only while its name is missing from
        /// nPCs, so an NPC already added keeps its current state.
        /// </summary>
        public override void AddNPCs()
        {
            base.AddNPCs();
            if (!nPCs.ContainsKey("Napoleon"))
            {
                // Napoleon gets the fortRaid quest and one line of dialogue, and is placed in
                // "Napoleon's Tent" within the given rectangle.
                napoleon = new Napoleon(game.NPCSprites["Napoleon"], new List<string>() { "Ze fort will fall, and Napoleon will have his victory!" }, fortRaid,
                    new Rectangle(680, 310, 516, 388), player, game.Font, game, "Napoleon's Tent", "Napoleon", false);
                AddNPC("Napoleon", napoleon);
            }

            // Brawley forges equipment from the loot Daryl brings him.
            if (!nPCs.ContainsKey("Brawley the Blacksmith"))
            {
                // Placed at 1300, 280 on the "Main Chamber" map, with two lines of dialogue.
                AddNPC("Brawley the Blacksmith", new Blacksmith(game.NPCSprites["Brawley the Blacksmith"],
                    new List<string>() { "Need something forged? Bring me the materials.", "Let's see what I can make for you." }, 1300, 280, player, game, "Main Chamber"));
            }
        }

        /// <summary>
        /// Adds the NPC and lays its saved state over it.
        /// </summary>
        public void AddNPC(string name, NPC npc)
        {
            // Passes chapter two's wrapper list from the save data, so the state laid over each
            // NPC is the one saved for this chapter.
            AddNPC(name, npc, game.saveData.chapterTwoNPCWrappers);
        }
    }
}
