/*
 * Runs a small fixed room with three note stands that rise from the floor once story flags allow.
 * Each stand has an offset that Update moves from 0 to -201 in steps of 3, with a rise sound on
 * the first step. That offset places both the stand's rectangle and, in DrawBackgroundAndParallax,
 * the floor block beneath it. LoadContent snaps already unlocked stands to the raised position, so
 * the rise plays only on the visit where a flag turns true. Update also copies each stand's read
 * state into a chapter flag once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CenterOfTheUniverse : MapClass
    {
        public static Portal toFringeScience103;

        Texture2D farBack;
        Texture2D floorBlock;
        Texture2D sky;

        /// <summary>
        /// Stored in interactiveObjects under keys "1" to "3".
        /// </summary>
        NoteStand theAnswer;
        NoteStand karinInfo;
        NoteStand bovaInfo;

        /// <summary>
        /// Offsets of the stands and their floor blocks: 0 is lowered and -201 is fully raised.
        /// They never go below -201.
        /// </summary>
        int stand3Y;
        int stand2Y;
        int stand1Y;

        public CenterOfTheUniverse(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1500;
            mapName = "Center of the Universe";
            // mapName, not displayName, is the room string handed to the portal.
            displayName = "Center of the Darylverse";
            // No vertical scroll: the view is exactly the 1500 by 720 map.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.none;

            // Stands sit at x 609, 349 and 88, all at y 619. Finished starts true, and Update
            // clears it only once the stand is fully raised.
            theAnswer = new NoteStand(609, 619, player, false, "Dearest Creator, \n\nAfter years of data collection, I regret to have reached a conclusion which fails to solve the problem you have dubbed, \"The Time Traveler's Dilemma\". Unfortunately, anyone who has traveled into the past is stuck there -- no path forward in time exists. However, there is a strong chance that you have achieved immortality from the incident.\n\n Enjoy it while you can. \n\n- Your servant, partner, and friend", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025f);
            theAnswer.Finished = true;
            interactiveObjects.Add("1", theAnswer);
            karinInfo = new NoteStand(349, 619, player, false, "\n\nKarin Rieblab\n\nStatus: Honor\nAssignment: Science\n\nAge: 17\nHeight: 1.27m\nDOB: XX-XX-XXXX\n\nNotes:\nA promising addition to the Phase 0 Honors Program. Karin is an ardent and effective student, outstanding among her peers. While I and the other senior lab staff had our reservations regarding Karin's bold proposal to volunteer as the Science guardian - skipping the abduction and brain-washing phases entirely - her performance suggests that there is a case to be made for recruiting willing participants to the Honors Program, an idea that had frankly never occured to us.\n\nWe have increasing reason to believe that the various screening methods we employed in securing the other subjects may account for the more questionable results we have observed.\n\nHonor Student Jonny Sore, for instance - selected specifically to test the hypothesis that a subject with passionate traits and a more contrarian view of traditional academics would make a fitting servant to the New Order - has shown nearly zero efficacy in his position. While our treatments thus far have erased most memories of his former self, they have failed to convince him of The Mission. Instead, his inherent traits have become amplified; one researcher noting his ever-increasing delusions of grandeur. Unfortunately, the cost of the resources we have spent on his conversion outweigh the benefits of destroying him. More treatment shall be attempted.\n\nThe staff member with the mustache who suggested to \"take the fat kid\" to fulfill the History Room's Honors position has since been reassigned to less influential duties.\n\nNevertheless, Karin has displayed mastery over every ability she has been granted, and has thus far proven to be a more than capable guardian to the Science Axis.", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025f);
            karinInfo.Finished = true;
            interactiveObjects.Add("2", karinInfo);
            bovaInfo = new NoteStand(88, 619, player, false, "Agent Brova\n\nAge: 33\nOccupation: Senior Agent of the Intergalactic Internal Revenue Service\nMedical Records: Blind (Otherwise healthy)\nMarital Status: Single\n\nNotes: \nAgent Brova was quick to rise through the lower ranks of his Intergalactic Internal Revenue Service division, but has since failed to perform sufficiently enough to progress further up the Tax Agent chain. \n\nThis is due in part to his inability to see literally anything at all (though it should be noted that his sense of smell is somewhat remarkable), but mostly due to his tendency to be incredibly trigger-happy, often shooting his target as soon as he hears or smells them, making it difficult to collect the taxes he's being sent out for in the first place.", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025f);
            bovaInfo.Finished = true;
            interactiveObjects.Add("3", bovaInfo);
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

            // The sound plays on the update where the offset is still exactly 0. After the first
            // step the offset is negative, so the sound plays once per rise.
            if (game.ChapterThree.ChapterBooleans["answerAvailable"])
            {
                if (stand3Y == 0)
                {
                    Sound.PlaySoundEvent(theAnswer.soundObject, "object_notepad_rise");
                }
                // 201 is a multiple of 3, so the offset reaches -201 after 67 updates; the clamp
                // stops any overshoot.
                if (stand3Y > -201)
                {
                    stand3Y -= 3;
                    if (stand3Y < -201)
                    {
                        stand3Y = -201;
                    }
                }
                // The final Y is 619 - 201 = 418.
                theAnswer.RecY = 619 + stand3Y;
            }

            // This check sits outside the flag test, so a stand snapped up in LoadContent is also
            // marked unfinished on the first update.
            if (stand3Y == -201)
            {
                theAnswer.Finished = false;
            }

            // Same rise for the second stand, gated by a chapter three flag.
            if (game.ChapterThree.ChapterBooleans["karinInfoAvailable"])
            {
                if (stand2Y == 0)
                {
                    Sound.PlaySoundEvent(karinInfo.soundObject, "object_notepad_rise");
                }
                if (stand2Y > -201)
                {
                    stand2Y -= 3;
                    if (stand2Y < -201)
                    {
                        stand2Y = -201;
                    }
                }
                karinInfo.RecY = 619 + stand2Y;
            }

            if (stand2Y == -201)
            {
                karinInfo.Finished = false;
            }

            // The third stand is gated by a chapter four flag instead.
            if (game.ChapterFour.ChapterBooleans["bovaInfoAvailable"])
            {
                if (stand1Y == 0)
                {
                    Sound.PlaySoundEvent(bovaInfo.soundObject, "object_notepad_rise");
                }
                if (stand1Y > -201)
                {
                    stand1Y -= 3;
                    if (stand1Y < -201)
                    {
                        stand1Y = -201;
                    }
                }
                bovaInfo.RecY = 619 + stand1Y;
            }

            if (stand1Y == -201)
            {
                bovaInfo.Finished = false;
            }

            // The chapter flag is set the first time the note is read, and the flag check makes
            // later updates skip this step.
            if (theAnswer.hasBeenRead && !game.ChapterThree.ChapterBooleans["answerRead"])
            {
                game.ChapterThree.ChapterBooleans["answerRead"] = true;
            }

            // Here the flag also guards the in-game dialogue, so it is queued only once across
            // visits.
            if (karinInfo.hasBeenRead && !game.ChapterThree.ChapterBooleans["karinInfoRead"])
            {
                Chapter.effectsManager.AddInGameDialogue("Jesus, they've been stealin' kids and turning'm into monsters. Except Karin, I guess... Looks like she was always a monster. This is some twisted stuff, Daryl.", "The Janitor", "Normal", 240);
                game.ChapterThree.ChapterBooleans["karinInfoRead"] = true;
            }

            if (bovaInfo.hasBeenRead && !game.ChapterFour.ChapterBooleans["bovaInfoRead"])
            {
                game.ChapterFour.ChapterBooleans["bovaInfoRead"] = true;
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>(@"Maps\Science\CH3\Center\background"));
            sky = content.Load<Texture2D>(@"Maps\Science\CH3\Center\sky");
            floorBlock = content.Load<Texture2D>(@"Maps\Science\CH3\Center\floorBlock");
            farBack = content.Load<Texture2D>(@"Maps\Science\CH3\Center\farBack");

            // The same three NPCs are unloaded in UnloadContent with matching arguments.
            LoadNPC("I-73 JR", null, "student_male", false);
            LoadNPC("Dr. Watson", null, "student_male", false);
            LoadNPC("The Janitor", null, "student_male", false);

            Sound.LoadZoneBank("science.bnk");

            // Flags already set on entry snap stands to the raised position. Their offset is then
            // nonzero, so Update neither animates them nor replays the rise sound.
            if(game.ChapterThree.ChapterBooleans["answerAvailable"])
            {
                stand3Y = -201;
                theAnswer.RecY = 619 + stand3Y;
            }
            if(game.ChapterThree.ChapterBooleans["karinInfoAvailable"])
            {
                stand2Y = -201;
                karinInfo.RecY = 619 + stand2Y;
            }
            if(game.ChapterFour.ChapterBooleans["bovaInfoAvailable"])
            {
                stand1Y = -201;
                bovaInfo.RecY = 619 + stand1Y;
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            UnloadNPC("Dr. Watson", null, "student_male", false);
            UnloadNPC("I-73 JR", null, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);
        }

        /// <summary>
        /// Called every update; currentBackgroundMusic is none here, and that enum name is what
        /// PlayTrack receives.
        /// </summary>
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_center_of_darylverse");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(transformMatrix: camera.Transform, blendState: BlendState.AlphaBlend);
            // The sky is stretched to farBack's size, and farBack is drawn over it at the origin.
            s.Draw(sky, new Rectangle(0, 0, farBack.Width, farBack.Height), Color.White);
            s.Draw(farBack, new Vector2(0, 0), Color.White);
            // Five floor blocks stand 130 pixels apart, from x 581 down to 61, and the fixed ones
            // sit at y 576. The three under the stands start at 780, below the 720-pixel map, and
            // rise with their stand's offset to 579.
            s.Draw(floorBlock, new Vector2(581, 780 + stand3Y), Color.White);
            s.Draw(floorBlock, new Vector2(451, 576), Color.White);
            s.Draw(floorBlock, new Vector2(321, 780 + stand2Y), Color.White);
            s.Draw(floorBlock, new Vector2(191, 576), Color.White);
            s.Draw(floorBlock, new Vector2(61, 780 + stand1Y), Color.White);
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(transformMatrix: camera.Transform, blendState: BlendState.AlphaBlend);

            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            
            // After the base pass, the first background entry is stretched across the whole map.
            s.Draw(background[0], mapRec, Color.White);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Single exit at x 1173 on platforms[0]; the -80 offsets raise its button prompt and
            // name.
            toFringeScience103 = new Portal(1173, platforms[0], "Center of the Universe", Portal.DoorType.Door);
            toFringeScience103.FButtonYOffset = -80;
            toFringeScience103.PortalNameYOffset = -80;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This portal is the key, and the neighbouring room's static portal is its
            // destination.
            portals.Add(toFringeScience103, FringeScience103.toCenterOfTheUniverse);
        }
    }
}
