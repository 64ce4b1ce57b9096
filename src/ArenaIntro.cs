/*
 * Plays the quest hall introduction as a three-state cutscene, with Play run every frame. State 0
 * pans an invisible camera target to x = 1630 while the weapons NPC speaks. State 1 opens the map
 * upward, zooms out to 0.5 for one line, then restores the view. State 2 passes lines back and
 * forth between the two NPCs using a counter, then hands control to the arena menu. SkipCutscene
 * reaches the same end state from any point, and both NPC fields stay null until the first frame
 * of Play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ArenaIntro : Cutscene
    {


        /// <summary>
        /// Looked up by name on the first frame of state 0. These are the shared NPC objects, so
        /// the dialogue edits made here stay after the scene, which is why both exit paths put back
        /// a default greeting.
        /// </summary>
        NPC weaponsMaster;
        NPC keeperOfTheQuest;
        /// <summary>
        /// A bare target that the camera follows in states 0 and 1 in place of the player, so the
        /// view can pan and rise on its own.
        /// </summary>
        GameObject camFollow;

        /// <summary>
        /// Counts finished exchanges in state 2. Odd values give lines to the weapons NPC and even
        /// values give lines to the keeper; reaching 7 ends the scene.
        /// </summary>
        int talkingState;
        int specialTimer;

        public ArenaIntro(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            // Lets the base cutscene call SkipCutscene.
            allowedToSkip = true;

        }

        /// <summary>
        /// Repeats the end-of-scene work of talkingState 7, plus the bounds, zoom and camera reset
        /// from the end of state 1. Skipping in the middle of the zoom therefore still leaves the
        /// map at normal size, zoom 1 and centred on the player.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            keeperOfTheQuest.ClearDialogue();
            weaponsMaster.ClearDialogue();
            state++;
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.dwarvesDruidsMenu.LoadContent();
            game.CurrentChapter.state = Chapter.GameState.arenaMenu;

            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
            UnloadContent();
            //Reset dialogue
            keeperOfTheQuest.Dialogue.Add("Yes, *ahem*, welcome to the Quest Hall. Are you looking for a new, exciting adventure?");
            weaponsMaster.Dialogue.Add("Greetings, weary traveler. Why don't you come in and train with my weapons?");
            camFollow.YScroll = false;
            game.CurrentChapter.CurrentMap.mapRec = new Rectangle(0, 0, 3200, 720);
            game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
            camera.SetZoomInstantly(1f);
            camera.SetCenterInstantly(player);
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Play()
        {
            base.Play();
            // Each case does its setup when firstFrameOfTheState is true, then runs every frame
            // until its exit check moves state forward and sets timer back to 0.
            switch (state)
            {
                case 0: //Player walks into the Quest Hall

                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        weaponsMaster = game.SideQuestManager.nPCs["Weapons Master"];
                        keeperOfTheQuest = game.SideQuestManager.nPCs["Keeper of the Quests"];
                        camFollow = new GameObject();
                        // The pan starts from the player's horizontal centre at a fixed height of
                        // 380.
                        camFollow.PositionX = player.VitalRec.Center.X;
                        camFollow.PositionY = 380;
                        player.playerState = Player.PlayerState.relaxedStanding;
                        weaponsMaster.ClearDialogue();
                        weaponsMaster.Dialogue.Add("Hark! Do my eyes deceive me? Or dost a warrior approach to test his strength?");
                        weaponsMaster.Dialogue.Add("Feast thine eyes upon the glory of what we have built here, gentle traveler, for it is the epitome of Druidkind's most awesome achievements.");
                        weaponsMaster.Dialogue.Add("Welcome... ");
                        weaponsMaster.Talking = true;
                    }

                    // Moves the target 2 pixels per frame toward 1630 and clamps so it lands
                    // exactly on 1630, which the equality check below needs. For example, from
                    // 1633 it steps to 1631, then 1629, which is clamped to 1630.
                    if (camFollow.PositionX > 1630)
                    {
                        camFollow.PositionX -= 2;
                        if (camFollow.PositionX < 1630)
                        {
                            camFollow.PositionX = 1630;
                        }
                    }
                    
                    else if (camFollow.PositionX < 1630)
                    {
                        camFollow.PositionX += 2;
                        if (camFollow.PositionX > 1630)
                        {
                            camFollow.PositionX = 1630;
                        }
                    }

                    

                    weaponsMaster.UpdateInteraction();
                    // The camera follows camFollow rather than the player while the pan runs.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // Both the line finishing and the pan arriving are needed, so the state waits
                    // for whichever happens later.
                    if (!weaponsMaster.Talking && camFollow.PositionX == 1630)
                    {
                        camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:

                    if (firstFrameOfTheState) 
                    {
                        // Turning on vertical scroll and moving the map rectangle 420 pixels
                        // upward lets the camera show the area above the normal play space while
                        // zoomed out.
                        camFollow.YScroll = true;
                        game.CurrentChapter.CurrentMap.mapRec = new Rectangle(0, -420, 3200, 720);
                        camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                        weaponsMaster.ClearDialogue();
                        weaponsMaster.Dialogue.Add("… … {italics}任 务 大 厅 ！ ");
                        
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // Zoom drops by 0.035 per frame, with a floor of 0.5. Starting from 1, 14
                    // frames give 0.51, and the 15th frame's 0.475 is clamped to 0.5.
                    if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.5f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel -= 0.035f;

                    }
                    if (game.CurrentChapter.CurrentMap.ZoomLevel <= 0.5f)
                    {
                        game.CurrentChapter.CurrentMap.ZoomLevel = 0.5f;
                    }

                    // The line starts only once timer passes 60, so the zoom plays before the
                    // text.
                    if (timer > 60 && !weaponsMaster.Talking)
                    {
                        weaponsMaster.Talking = true;
                    }
                    // Centre and zoom are set after StartUpdate on every frame, so the changing
                    // zoom level takes effect right away.
                    camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                    camera.SetZoomInstantly(game.CurrentChapter.CurrentMap.ZoomLevel);
                    weaponsMaster.UpdateInteraction();

                    // The timer check is needed because Talking is still false before the line
                    // starts; without it the state would end on its first frame.
                    if (!weaponsMaster.Talking && timer > 60)
                    {
                        state++;
                        timer = 0;
                        // Undoes the scroll, the enlarged bounds and the zoom from this state, and
                        // puts the camera back on the player.
                        camFollow.YScroll = false;
                        game.CurrentChapter.CurrentMap.mapRec = new Rectangle(0, 0, 3200, 720);
                        game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                        camera.SetZoomInstantly(1f);
                        camera.SetCenterInstantly(player);
                    }

                    break;
                case 2:

                    if (firstFrameOfTheState)
                    {
                        keeperOfTheQuest.ClearDialogue();
                        keeperOfTheQuest.Dialogue.Add("We've spent the last few days working on this since Skill Sorceress has been busy with the Beta Boss Reconstruction Engine. Our guild has gone flabby, lazy, and weak in the absence of our previous Dungeon Master.");
                        keeperOfTheQuest.Dialogue.Add("Someone has to keep this group lively, so as the new Dungeon Master I've taken the liberty of writing a handful of brand new Adventur--");
                        keeperOfTheQuest.Talking = true;
                        
                    }
                    #region dialogue writing
                    // Only the NPC that is speaking gets updated, which moves its lines forward.
                    if (keeperOfTheQuest.Talking)
                    {
                        keeperOfTheQuest.UpdateInteraction();
                    }

                    // In exchange 1, once the weapons NPC's DialogueState reaches 1, the keeper
                    // turns to face left.
                    if (talkingState == 1 && weaponsMaster.DialogueState == 1)
                    {
                        keeperOfTheQuest.FacingRight = false;
                    }

                    // In exchange 4 the keeper turns to the player once its DialogueState reaches
                    // 1. The weapons NPC is updated in the else branch, that is, whenever this
                    // condition is false.
                    if (talkingState == 4 && keeperOfTheQuest.DialogueState == 1)
                    {
                        keeperOfTheQuest.FacePlayer();
                    }

                    else if (weaponsMaster.Talking)
                    {
                        weaponsMaster.UpdateInteraction();
                    }
                    
                    // When both NPCs are silent, the current exchange has ended. The lists are
                    // emptied and the counter picks the next speaker. On the first pass, the
                    // keeper's two opening lines finish and talkingState becomes 1.
                    if (!weaponsMaster.Talking && !keeperOfTheQuest.Talking)
                    {
                        keeperOfTheQuest.Dialogue.Clear();
                        weaponsMaster.Dialogue.Clear();
                        talkingState++;
                        if (talkingState == 1)
                        {
                            weaponsMaster.ClearDialogue();


                            weaponsMaster.Dialogue.Add("咳 ！ 任 务 的 守 护 者 ， 你 说 {italics}你 是 {normal}新 的 地 下 城 城 主 ， 这 是 什 么 意 思 ？ 只 有 那 些 拥 有 最 具 杀 伤 力 的 武 器 的 人 — — 奥 德 地 下 城 城 主 赐 给 我 们 的 所 有 强 大 武 器 的 知 识 — — 才 有 可 能 接 手 如 此 重 要 的 任 务 。 ");
                            weaponsMaster.Dialogue.Add("Thou's talents are suited for tasks such as scribing the adventures and brewing whetstones for those of us that are, like, capable of Dungeon Mastering. I assure you that my weapo--");
                            weaponsMaster.Talking = true;
                            weaponsMaster.FacingRight = true;
                        }

                        if (talkingState == 2)
                        {
                            keeperOfTheQuest.ClearDialogue();
                            keeperOfTheQuest.Dialogue.Add("You know nothing that is required for the job! I wouldn't be surprised if you haven't made a single note in your Journal since receiving it at your Druidhood Induction Ceremony!");
                            keeperOfTheQuest.Talking = true;
                        }
                        if (talkingState == 3)
                        {
                            weaponsMaster.ClearDialogue();
                            weaponsMaster.Dialogue.Add("Thou does not have to hurt my feelings. All folk know that your words are your choice of weapon, though the prophecy did not mention that you would wield them against your allies so mercilessly.");
                            weaponsMaster.Talking = true;
                        }
                        if (talkingState == 4)
                        {
                            keeperOfTheQuest.ClearDialogue();
                            keeperOfTheQuest.Dialogue.Add("Bah!");
                            keeperOfTheQuest.Dialogue.Add("Newly welcomed challenger, here is where you may train your skills or embark on perfectly written Adventures for glory among your Guild.");
                            keeperOfTheQuest.Dialogue.Add("Are chests full of gold and rare loot enticing enough for you? Simply speak with one of us to pay your entrance fee and begin a Challenge.");
                            keeperOfTheQuest.Talking = true;
                        }
                        if (talkingState == 5)
                        {
                            weaponsMaster.ClearDialogue();
                            weaponsMaster.FacePlayer();
                            weaponsMaster.Dialogue.Add("There are two kinds of Challenge for fearsome nomads like yourself to attempt. Battle Training will hone your skills with assigned weapons and skills, while Adventures will take you on mystical journies to far-away lands, where you shall make choices that lead to either glory and fabulous weapons, or death at the hands of evil weapons.");
                            weaponsMaster.Talking = true;
                        }
                        if (talkingState == 6)
                        {
                            keeperOfTheQuest.ClearDialogue();
                            keeperOfTheQuest.Dialogue.Add("It's opening day, so there's a limited selection of Challenges available. Check back later for more.");
                            keeperOfTheQuest.Talking = true;
                        }
                        // State becomes 3, which has no case in Play. The chapter switches to the
                        // arena menu, and the music starts again.
                        if (talkingState == 7)
                        {
                            state++;
                            timer = 0;
                            player.playerState = Player.PlayerState.standing;
                            game.dwarvesDruidsMenu.LoadContent();
                            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                            game.CurrentChapter.state = Chapter.GameState.arenaMenu;
                            UnloadContent();
                            //Reset dialogue
                            keeperOfTheQuest.Dialogue.Add("Yes, *ahem*, welcome to the Quest Hall. Are you looking for a new, exciting adventure?");
                            weaponsMaster.Dialogue.Add("Greetings, weary traveler. Why don't you come in and train with my weapons?");

                        }
                    }
                    #endregion
                    // In this state the camera goes back to following the player.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }
          
        }
        /// <summary>
        /// The world is drawn with the moving camera transform. Dialogue goes in a second batch
        /// with the static transform, so text stays fixed on the screen.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);



            s.End();

            

            //Foreground


           
            

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // The base cutscene dialogue is drawn only in state 3, while timer is between 2 and
            // 200.
            if (timer > 2 && timer < 200 && state == 3)
            {
                DrawDialogue(s, true);
            }

            // Both NPCs are null before Play's first frame. The keeper is assigned in the same
            // block as the weapons NPC, so checking one covers both.
            if (weaponsMaster != null)
            {
                if (weaponsMaster.Talking )
                {
                    weaponsMaster.DrawDialogue(s, false);
                }

                if (keeperOfTheQuest.Talking)
                {
                    keeperOfTheQuest.DrawDialogue(s, false);
                }
            }
         
            s.End();
        }
    }
}
