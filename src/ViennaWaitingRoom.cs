/*
 * Runs the music-wing waiting room. It animates a fire and a TV, plays their positional sounds,
 * and opens or closes its doors and props from ChapterOne flags. LoadContent loads the zone sound
 * bank and the NPCs, and UnloadNPCContent releases them in the same groups. Each Update restarts
 * the looping sounds once per visit, shows the key bust only during the music teacher quest, and
 * unlocks the backstage and trial doors. Until Beethoven joins the party, Update also has him
 * repeat nagging lines on a timer. UpdateMapAnimations advances the frame counters and the glow
 * alpha, which Draw uses to choose the fire, TV and teacher sprites.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ViennaWaitingRoom : MapClass
    {
        ManagerBust bust;
        Texture2D foreground, crates, outhouse, musicTeacher, footprints;
        Dictionary<string, Texture2D> fire, tv;
        float glowAlpha;
        bool glowIncreasing;
        int tvFrame, fireFrame;
        SoundEmitter tvSound, flamingDoor;
        public static Portal toBackstage, toTrial1, fromTrapdoor, toBathroom;
        bool playingTorchSound;
        /// <summary>
        /// partyPopUpTimer counts down the "joined your party" message. beethovenDialogueTimer sets
        /// the delay before the first nagging line.
        /// </summary>
        int partyPopUpTimer = 180, tvDelay = 5, fireDelay = 5, beethovenDialogueTimer = 250;
        /// <summary>
        /// -1 means no nagging line has been shown yet.
        /// </summary>
        int lastDialogueNum = -1;

        public ViennaWaitingRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
			this.mapHeight = 720;
			this.mapWidth = 4000;
			this.mapName = "Vienna Waiting Room";
			this.mapRec = new Rectangle(0, 0, this.mapWidth, this.mapHeight);
			this.enemyAmount = 0;
			this.yScroll = false;
			this.AddPlatforms();
			this.AddBounds();
			this.AddNPCs();
			this.SetPortals();
            // The bust holding the fake key starts visible here, but Update hides it whenever the
            // music teacher quest has not started.
            bust = new ManagerBust(game, 2264, 396, "Fake Key", false);
            bust.size = ManagerBust.Size.small;
            bust.facingRight = false;
            interactiveObjects.Add("1", bust);
            interactiveObjects.Add("2", new LivingLocker(game, new Rectangle(2700, 100, 450, 500)));
            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("music_wing.bnk");
            Sound.LoadSoundEvents(new string[] { "object_torch_play" }, 1);
            background.Add(content.Load<Texture2D>("Maps\\Music\\Vienna Waiting Room\\background"));
            foreground = content.Load<Texture2D>("Maps\\Music\\Vienna Waiting Room\\foreground");
            crates = content.Load<Texture2D>("Maps\\Music\\Backstage\\crates");
            musicTeacher = content.Load<Texture2D>("Maps\\Music\\Vienna Waiting Room\\musicTeacher");
            footprints = content.Load<Texture2D>("Maps\\Music\\The Stage\\footsteps");
            fire = ContentLoader.LoadContent(content, "Maps\\Music\\Vienna Waiting Room\\fire");
            tv = ContentLoader.LoadContent(content, "Maps\\Music\\Vienna Waiting Room\\TV");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");

            // Load NPCs associated with the map
            LoadNPC("Beethoven", new List<string>{"Horn", "Crazy"}, "student_male", false);
            LoadNPC("Music Teacher", new List<string>{}, "student_male", true);
            LoadNPC("Vienna Receptionist", null, "student_male", true);

            if(game.ChapterOne.ChapterBooleans["beethovenJoinedParty"] == true)
            {
                // A party that already includes Beethoven skips the join pop-up on later visits.
                partyPopUpTimer = 0;
            }
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Lets the next Update rebuild the emitters and restart the TV and torch sounds for
            // this visit.
            playingTorchSound = false;
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Beethoven", new List<string>{"Horn", "Crazy"}, "student_male", false);
            UnloadNPC("Vienna Receptionist", null, "student_male", true);
            UnloadNPC("Music Teacher", new List<string>{}, "student_male", true);
            Sound.UnloadSoundEvents(new string[] { "object_torch_play" }, 1);
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            if (!playingTorchSound)
            {
                // After the clear, both Contains checks are always false, so fresh emitters are
                // made every time. Adding order matters: index 0 is the TV at x 3950 and index 1
                // is the fire door at x 50, next to the fire sprites.
                soundEmitters.Clear();
                if (!soundEmitters.Contains(tvSound))
                {
                    tvSound = new SoundEmitter(3950, 300, false);
                    soundEmitters.Add(tvSound);
                }
                soundEmitters[0].Update();
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_music_room_tv_play");

                if (!soundEmitters.Contains(flamingDoor))
                {
                    flamingDoor = new SoundEmitter(50, 300, false);
                    soundEmitters.Add(flamingDoor);
                }
                soundEmitters[1].Update();
                Sound.PlaySoundEvent(soundEmitters[1].soundObject, "object_torch_play");
                playingTorchSound = true;
            }
            
            if (game.ChapterOne.ChapterBooleans["musicTeacherQuestStarted"] == true && bust.IsHidden == true)
            {
                bust.IsHidden = false;
            }
            else if (game.ChapterOne.ChapterBooleans["musicTeacherQuestStarted"] == false && bust.IsHidden == false)
            {
                bust.IsHidden = true;
            }
            // Selling the painting to either buyer clears the crates and shows the footprints in
            // Draw, as well as opening the door.
            if (game.ChapterOne.ChapterBooleans["soldPaintingToTrenchcoat"] || game.ChapterOne.ChapterBooleans["soldPaintingToArtDealer"])
            {
                if(toBackstage.IsUseable == false)
                    toBackstage.IsUseable = true;
            }
            //beethoven's dialogue prior to joining the party
            if (!game.ChapterOne.ChapterBooleans["beethovenJoinedParty"] && game.ChapterOne.ChapterBooleans["beethovenFallingScenePlayed"])
            {
                beethovenDialogueTimer--;

                if (beethovenDialogueTimer <= 0)
                {
                    // The first line comes after 250 updates, and each later line comes 750
                    // updates after the one before.
                    beethovenDialogueTimer = 750;
                    if (lastDialogueNum == -1)
                    {
                        lastDialogueNum = 0;
                        MapClass.currentLoadingTipNum = 0;
                        Chapter.effectsManager.AddInGameDialogue("Servant! Come over here, I need you posthaste!", "Beethoven", "Crazy", 180);
                    }
                    else
                    {
                        int tempNum;
                        // Draws from 0 to 2 until the result differs from the last line, so no
                        // line is said twice in a row. With three choices the loop always ends.
                        do
                        {
                            tempNum = Game1.randomNumberGen.Next(3);
                        }
                        while (tempNum == lastDialogueNum);

                        lastDialogueNum = tempNum;

                        switch (tempNum)
                        {
                            case 0:
                                Chapter.effectsManager.AddInGameDialogue("Servant! Come over here, I need you posthaste!", "Beethoven", "Crazy", 180);
                                break;
                            case 1:
                                Chapter.effectsManager.AddInGameDialogue("I can see you over there! When a master calls, a servant answers, servant!", "Beethoven", "Crazy", 180);
                                break;
                            case 2:
                                Chapter.effectsManager.AddInGameDialogue("Do not ignore me, servant!", "Beethoven", "Crazy", 180);
                                break;
                        }
                    }
                }
            }
           
            if(game.ChapterOne.ChapterBooleans["beethovenJoinedParty"] == true)
            {
                toTrial1.IsUseable = true;
            }
            else
            {
                toTrial1.IsUseable = false;
            }

            // Counting down from 180, the action text appears 20 updates in at 160 and lasts 240
            // updates. The tooltip is removed when the counter reaches 0.
            if(game.ChapterOne.ChapterBooleans["beethovenJoinedParty"] == true && partyPopUpTimer > 0)
            {
                partyPopUpTimer--;

                if(partyPopUpTimer == 160)
                {
                    Chapter.effectsManager.AddActionText("Beethoven joined your party!", 240);
                }
                if(partyPopUpTimer == 0)
                {
                    Chapter.effectsManager.RemoveToolTip();
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            fireDelay--;
            tvDelay--;

            // The fire cycles frames 0 to 2 every 6 updates, and the TV cycles frames 0 to 5 every
            // 5 updates. These counters build the "fire0n" and "TV0n" keys used in Draw.
            if(fireDelay <= 0)
            {
                fireDelay = 6;
               fireFrame++;
               if(fireFrame > 2)
                {
                    fireFrame = 0;
                }
            }

            if (tvDelay <= 0)
            {
                tvDelay = 5;
                tvFrame++;
                if (tvFrame > 5)
                {
                    tvFrame = 0;
                }
            }
            // The bathroom door is created at x 2510 but is pinned to 2460 on every update. Draw
            // places the outhouse 110 pixels left of it, at 2350.
            toBathroom.PortalRecX = 2460;

            // The glow swings between 0.25 and 1.0 in steps of 0.009, about 84 updates each way.
            // It starts at 0 with glowIncreasing false, so the first step drops it below 0.25 and
            // turns it upward.
            if (glowIncreasing == true)
            {
                glowAlpha += 0.009f;

                if (glowAlpha >= 1.0f)
                {
                    glowIncreasing = false;
                }
            }
            else
            {
                glowAlpha -= 0.009f;

                if (glowAlpha <= 0.25f)
                {
                    glowIncreasing = true;
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toBackstage = new Portal(2139, platforms[0], "Vienna Waiting Room", Portal.DoorType.Door);
            fromTrapdoor = new Portal(1850, platforms[0], "Vienna Waiting Room", Portal.DoorType.none);
            toTrial1 = new Portal(100, platforms[0], "Vienna Waiting Room", Portal.DoorType.none);

            toBackstage.FButtonYOffset = -60;
            toBackstage.PortalNameYOffset = -60;
            // Stays locked until Update sees that the painting was sold.
            toBackstage.IsUseable = false;

            toBathroom = new Portal(2510, platforms[0], "Vienna Waiting Room", Portal.DoorType.Door);
            toBathroom.FButtonYOffset = -60;
            toBathroom.PortalNameYOffset = -60;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toBackstage, Backstage.ToWaitingRoom);
            portals.Add(toTrial1, MusicalTrialOne.toWaitingRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The crates block the backstage door for as long as it is unusable.
            if (toBackstage.IsUseable == false)
            {
                s.Draw(crates, new Vector2(2104, 398), Color.White);
            }
            // Only drawn while the side-quest manager places the Music Teacher on this map. The
            // left half of the sheet is drawn solid, and the right half is laid over it at the
            // pulsing glow alpha.
            if (game.SideQuestManager.nPCs.ContainsKey("Music Teacher") && game.SideQuestManager.nPCs["Music Teacher"].MapName == mapName)
            {
                s.Draw(musicTeacher,
                    new Rectangle(3747 , 451, musicTeacher.Width / 2, musicTeacher.Height),
                    new Rectangle(0, 0, musicTeacher.Width / 2, musicTeacher.Height),
                    Color.White);

                s.Draw(musicTeacher,
                    new Rectangle(3747 , 451, musicTeacher.Width / 2, musicTeacher.Height),
                    new Rectangle(musicTeacher.Width / 2, 0, musicTeacher.Width / 2, musicTeacher.Height),
                    Color.White * glowAlpha);
            }
            s.Draw(outhouse, new Rectangle(toBathroom.PortalRecX - 110, 360, (int)(outhouse.Width), outhouse.Height), 
                Color.White);
            s.Draw(tv["TV0" + tvFrame], new Vector2(3782, 334), Color.White);
            s.Draw(fire["fire0" + fireFrame], new Vector2(100, 240), Color.White);
            s.Draw(fire["fire0" + fireFrame], new Vector2(47, 246), Color.White);
            if(game.ChapterOne.ChapterBooleans["soldPaintingToTrenchcoat"] || game.ChapterOne.ChapterBooleans["soldPaintingToArtDealer"])
            { 
                //left/right footsteps
                s.Draw(footprints, new Vector2(2527, 631), Color.White);
                s.Draw(footprints, new Vector2(1980, 631), Color.White);
            }
        }

        public override void DrawInFrontOfNPC(SpriteBatch s)
        {
            base.DrawInFrontOfNPC(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Interactive objects flagged as foreground are drawn first, and the foreground
            // texture goes over them, all in one camera-space batch that is ended here.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            foreach(KeyValuePair<string,InteractiveObject> obj in interactiveObjects)
            {
                if (obj.Value.Foreground)
                {
                    obj.Value.Draw(s);
                }
            }
            s.Draw(foreground, new Vector2(0, 0), Color.White);
            s.End();
        }
    }
}
