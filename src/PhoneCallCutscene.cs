/*
 * Plays a phone call as a chain of dialogue boxes on one borrowed NPC and then hands control back
 * to the game. On the first frame of state 0, Play takes the side quest manager's randomNPC as the
 * caller, loads the listed NPCs and shows entry 0 of phoneDialogue. Each time the caller stops
 * talking, talkingState moves to the next entry and refills the same NPC. After the last entry, or
 * on a skip, a quest given through SetQuest is added to questNPC and accepted remotely, the listed
 * NPCs are unloaded and the chapter returns to Game with no current scene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class PhoneCallCutscene : Cutscene
    {

        /// <summary>
        /// The one NPC reused for every entry of the call, assigned on the first frame of state 0.
        /// </summary>
        NPC caller;
        NPC questNPC;
        Quest quest;
        /// <summary>
        /// Index into phoneDialogue of the entry now shown; both exits reset it to 0.
        /// </summary>
        int talkingState;
        public List<PhoneCallSceneDIalogue> phoneDialogue;
        /// <summary>
        /// Names passed to LoadNPC when the call starts and to UnloadNPC when it ends, each with
        /// "student_male".
        /// </summary>
        List<String> npcsToLoad;
        /// <summary>
        /// When true, the player is put into relaxedStanding and gets no CutsceneUpdate during the
        /// call.
        /// </summary>
        bool relaxedStanding;

        /// <summary>
        /// dialogue needs at least one entry, since the first frame reads phoneDialogue[0] without
        /// a check.
        /// </summary>
        public PhoneCallCutscene(Game1 g, Camera cam, Player player, List<PhoneCallSceneDIalogue> dialogue, List<String> npcsToLoad, bool relaxedStanding = false, bool allowedToSkip = true)
            : base(g, cam, player)
        {
            this.npcsToLoad = npcsToLoad;

            phoneDialogue = dialogue;
            this.relaxedStanding = relaxedStanding;
            this.allowedToSkip = allowedToSkip;
        }

        /// <summary>
        /// Ends the call the way the last entry does: the quest is handed out, NPCs are unloaded,
        /// counters are reset and the chapter goes back to Game.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            caller.ClearDialogue();

            if(quest != null)
            {
                // AcceptQuestRemotely is given questNPC.Quest straight after AddQuest, so it
                // accepts the quest just added.
                questNPC.AddQuest(quest);
                questNPC.AcceptQuestRemotely(questNPC.Quest);
            }

            UnloadContent();

            talkingState = 0;
            state = 0;
            timer = -1;
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.currentScene = null;
            // Sets the same map timer and enteringMap values as the normal ending in Play, so both
            // exits leave the map alike.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
        }

        /// <summary>
        /// The ref parameter is only read; the field keeps the NPC reference passed in.
        /// </summary>
        public void SetQuest(Quest q, ref NPC questNPC)
        {
            quest = q;
            this.questNPC = questNPC;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            for(int i=0; i< npcsToLoad.Count; i++)
            {
                game.CurrentChapter.CurrentMap.LoadNPC(npcsToLoad[i], null, "student_male");
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            for(int i=0; i< npcsToLoad.Count; i++)
            {
                game.CurrentChapter.CurrentMap.UnloadNPC(npcsToLoad[i], null, "student_male");
            }
        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    if(firstFrameOfTheState)
                    {
                        if(relaxedStanding)
                        {
                            player.playerState = Player.PlayerState.relaxedStanding;
                        }

                        caller = game.SideQuestManager.randomNPC;
                        caller.ClearDialogue();

                        // Loading runs here and not in the constructor, so the NPCs are only
                        // loaded once the call actually starts.
                        LoadContent();

                        caller.Talking = true;
                        caller.Name = phoneDialogue[0].npcName;
                        caller.displayName = phoneDialogue[0].displayName;
                        caller.CurrentDialogueFace = phoneDialogue[0].emotion;
                        caller.Dialogue = phoneDialogue[0].dialogue;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    
                    if(!relaxedStanding)
                    {
                        player.CutsceneUpdate();
                    }
                    if(caller.Talking == true)
                    {
                        caller.UpdateInteraction();
                    }
                    // Talking is read again after UpdateInteraction, so the next entry can load on
                    // the same frame the current one closes.
                    if(!caller.Talking)
                    {
                        talkingState++;

                        // Example with 3 entries: talkingState becomes 1 and then 2, loading
                        // entries 1 and 2; on 3 the call ends.
                        if(talkingState < phoneDialogue.Count)
                        {
                            caller.ClearDialogue();
                            caller.Name = phoneDialogue[talkingState].npcName;
                            caller.displayName = phoneDialogue[talkingState].displayName;
                            caller.CurrentDialogueFace = phoneDialogue[talkingState].emotion;
                            caller.Dialogue = phoneDialogue[talkingState].dialogue;
                            caller.Talking = true;
                           
                        }
                        else
                        {
                           

                            //END
                            if (quest != null)
                            {
                                questNPC.AddQuest(quest);
                                questNPC.AcceptQuestRemotely(questNPC.Quest);
                            }

                            caller.ClearDialogue();

                            talkingState = 0;
                            state = 0;
                            timer = -1;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            // Clearing currentScene together with the Game state ends the cutscene
                            // for the chapter.
                            game.CurrentChapter.currentScene = null;
                            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                            // Here unloading comes last, after the game state is restored;
                            // SkipCutscene unloads before resetting.
                            UnloadContent();



                        }
                    }
                    break;

            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            // World pass under camera.Transform; the dialogue is drawn afterwards in screen space
            // under StaticTransform with currentMenuEffect.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transformMatrix: camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);

            game.CurrentChapter.DrawNPC(s);

            Chapter.effectsManager.DrawPoofs(s);

            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect,  transformMatrix: camera.StaticTransform);

            // caller is null until the first frame of Play, hence the check.
            if (caller != null && caller.Talking == true)
            {
                caller.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
