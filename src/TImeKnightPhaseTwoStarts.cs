/*
 * Moves the Time Knight fight into phase two. It plays a taunt from the borrowed NPC renamed "Time
 * Knight", has the phase-one boss fly off, and fades to white; during the white screen the second
 * boss is spawned and the music changes. It then drops the second boss in and slides a boss title
 * card across the screen. States run in order from 0 to 5, and states 1 and 3 contain no state
 * change in this class apart from the FadeOut and FadeIn calls. Draw picks the white overlay from
 * the same state number. When the title finishes, the phase-two shield turns on, and about 90
 * frames later the player is healed to full and play resumes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TImeKnightPhaseTwoStarts : Cutscene
    {
        /// <summary>
        /// drawTitle shows the title card and also freezes effects and phase-one boss animations
        /// while it is set.
        /// </summary>
        bool drawTitle;
        /// <summary>
        /// Screen x of the "Name1" image; it moves right while timWordPositionX, the x of "Name2",
        /// moves left by the same amount.
        /// </summary>
        float gorillaWordPositionX;
        float timWordPositionX;
        int timeWordsHangInCenter = 100;
        NPC randomNPC;

        public TImeKnightPhaseTwoStarts(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {

            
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

            // While the title card is up, the effects manager and the phase-one animations are not
            // updated.
            if (!drawTitle)
            {
                Chapter.effectsManager.Update();
                ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).Updateanimations();
            }

            switch (state)
            {
                case 0:

                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.Name = "Time Knight";
                        randomNPC.displayName = "Time Knight";

                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("What's your f***ing problem?! Why are you even here?! You don't have a base! Or an army, or... or resources! You're doing it all wrong, you asshole!");
                        randomNPC.Dialogue.Add("在 你 协 助 拿 破 仑 作 弊 之 后 ， 我 本 该 把 你 赶 出 去 ！ 反 正 那 个 败 犬 {italics}绝 对 不 可 能 {normal}赶 在 我 的 前 面 完 成 曼 哈 顿 计 划 {italics}并 且 {normal}得 到 铀 。 ");
                        randomNPC.Dialogue.Add("And now after slogging through like two f***ing hours of alliance building with the Mongols to get the French off my back, I gotta deal with your bullshit again!");
                        randomNPC.Dialogue.Add("Well I hope you're as good at cheating in a 1v1 fight as you are with RTS, because I'm gonna kick your ass!");
                        randomNPC.Talking = true;
                    }

                    player.CutsceneUpdate();

                    if(randomNPC.Talking == true)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    else
                    {
                        // After the last taunt box closes, TimeKnightFlyAnimatin is polled every
                        // frame until it returns true.
                        if (((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).TimeKnightFlyAnimatin())
                        {
                            state++;
                            timer = 0;
                        }
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                   

                    break;

                case 1:

                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                   
                    // White fade-out over 30, drawn by DrawFadeWhite(s, 0) in Draw's state 1 case.
                    FadeOut(30);

                    break;

                case 2:

                    // These run while Draw covers the screen with a solid white 1280x720
                    // rectangle; this step needs CurrentMap to be a BossDesert3.
                    if(firstFrameOfTheState)
                    {
                        player.FacingRight = true;
                        ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).PlaySound("tk_boombox_stop");
                        ((BossDesert3)game.CurrentChapter.CurrentMap).SpawnSecondBoss();

                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.time_knight_march;
                        game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();


                    // The full white screen holds until timer passes 90.
                    if (timer > 90)
                    {
                        state++;
                        timer = 0;
                    }

                    break;

                    

                case 3:

                    FadeIn(45);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    break;

                case 4:

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    // The landing sound plays on frame 31, the first frame the drop is polled.
                    if(timer == 31)
                    {
                        Sound.PlayGlobalSoundEvent("tk_land");
                    }

                    if(timer > 30)
                    {
                        if (((TimeKnight)game.CurrentChapter.SecondBoss).CutsceneDropIntoMap())
                        {
                            state++;
                            timer = 0;

                            ((TimeKnight)game.CurrentChapter.SecondBoss).cutsceneJustLanded = true;
                        }
                    }

                    break;


                case 5:

                    if(firstFrameOfTheState)
                    {
                        // The names start off screen on opposite sides: Name1 at -650 moving right
                        // and Name2 at 1250 moving left.
                        timWordPositionX = 1250;
                        gorillaWordPositionX = -650;
                        drawTitle = true;
                        Sound.PlayGlobalSoundEvent("tk_boss_title");
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The slide keeps going while Name1 is under 1280 and Name2 is over -311; it
                    // ends when either condition fails.
                    if (drawTitle && gorillaWordPositionX < 1280 && timWordPositionX > (-311))
                    {
                        if(timer > 20)
                        {
                            // Worked trace after the 20-frame wait: 23 steps of 40 take Name1 from
                            // -650 to 270, inside the slow band. It then needs 60 frames at 0.5 to
                            // reach 300, leaving Name2 at 300. Sixteen more steps of 40 take Name2
                            // to -340, which ends the title with Name1 at 940.
                            if (gorillaWordPositionX >= 250 && gorillaWordPositionX < 300)
                            {
                                gorillaWordPositionX += 0.5f;
                                timWordPositionX -= 0.5f;
                            }
                            else
                            {
                                gorillaWordPositionX += 40;
                                timWordPositionX -= 40;
                            }
                        }
                        
                    }
                    else
                    {
                        if (drawTitle)
                        {
                            drawTitle = false;
                            // Restarts the count so the wait below is measured from the end of the
                            // title.
                            timer = 2;

                            ((TimeKnight)game.CurrentChapter.SecondBoss).cutsceneJustLanded = false;
                            ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).ActivatePhaseTwoShield();
                        }
                    }
                    // The player and the second boss only resume their updates once the title is
                    // gone.
                    if(!drawTitle)
                    {
                        player.CutsceneUpdate();
                        ((TimeKnight)game.CurrentChapter.SecondBoss).CutsceneStand();
                    }
                    if(timer > 90 && !drawTitle)
                    {
                        ((TimeKnight)game.CurrentChapter.SecondBoss).PlaySound("tk_taunt");
                        // The player starts phase two at full health.
                        player.Health = player.totalMaxHealth;
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;

                        UnloadContent();
                       
                    }

                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            // World pass: the second boss is drawn after the current boss, and the player after
            // both.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transformMatrix: camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);

            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            if(game.CurrentChapter.CurrentBoss != null)
            {
                game.CurrentChapter.CurrentBoss.Draw(s);
            }
            if(game.CurrentChapter.SecondBoss != null)
            {
                game.CurrentChapter.SecondBoss.Draw(s);
            }

            player.Draw(s);


            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);
           
            if (randomNPC != null && randomNPC.Talking == true)
            {
                randomNPC.DrawDialogue(s, false);
            }

            // State 1 draws the fade with argument 0 and state 3 with argument 1; state 2 draws
            // solid white, so the screen stays covered between the two fades.
            switch (state)
            {
                case 1:
                    DrawFadeWhite(s, 0);
                    break;

                case 2:
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    break;

                case 3:
                    DrawFadeWhite(s, 1);
                    break;


            }

            // The title bar is drawn at the origin, with the names at y 191 and 359 and their x
            // truncated to int.
            if (drawTitle)
            {

                s.Draw(game.EnemySpriteSheets["BossTitleBar"], new Vector2(0, 0), Color.White);

                s.Draw(game.EnemySpriteSheets["Name1"], new Vector2((int)gorillaWordPositionX, 191), Color.White);
                s.Draw(game.EnemySpriteSheets["Name2"], new Vector2((int)timWordPositionX, 359), Color.White);

            }
            s.End();
        }
    }
}
