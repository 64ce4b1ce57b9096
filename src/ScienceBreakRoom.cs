/*
 * Builds the break-room map and ties its exits, a locked door, a sliding door and a hidden note to
 * story flags held by the game's chapter objects. The constructor lays out platforms and portals
 * and creates the note. LoadContent loads art and NPCs, and on Day 5 or later it also loads the
 * tear animation and starts its hum. Each Update reads the flags again, so portal use, the sliding
 * door and the note's visibility follow the story while the player is in the room. Drawing runs in
 * layers: a far back, gears and parallax behind, the map and its objects, then the foreground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Microsoft.Xna.Framework.Input.Keyboard;
using static Microsoft.Xna.Framework.Input.Mouse;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class ScienceBreakRoom : MapClass
    {
        /// <summary>
        /// These portals are static so that other maps' destination tables can name them, the same
        /// way this map names theirs in SetDestinationPortals.
        /// </summary>
        public static Portal toIntermediateScience;
        public static Portal toBackwardsIntro;
        public static Portal toBackwards105;
        public static Portal toTreasureRoom;
        public static Portal toAxisOfScience;
        public static Portal toBathroom;

        Texture2D foreground;
        Texture2D outhouse;
        Texture2D gearLarge;
        Texture2D gearSmall;
        Texture2D parallax;
        Texture2D door;
        /// <summary>
        /// This is a vertical offset from mapRec.Y. At 0 the door hangs down over the exit at x
        /// 3097. At -door.Height - 10 it is raised fully out of view with a 10 px margin, so a 300
        /// px door sits at -310.
        /// </summary>
        int slidingDoorY;
        Texture2D farBack;
        Texture2D doorFront;
        float gearRot1;
        float gearRot3;
        DoorLock ch4Lock;

        /// <summary>
        /// This countdown is shared by all three tear animations in UpdateMapAnimations.
        /// </summary>
        int ripDelay = 5;
        int ripFrame;
        /// <summary>
        /// The three tears start at frames 0, 8 and 16 of the same rip set, so they don't show the
        /// same frame.
        /// </summary>
        int rip2Frame = 8;
        int rip3Frame = 16;

        SoundEmitter tear;

        Dictionary<string, Texture2D> rip;

        NoteStand portalRepairNote;
        /// <summary>
        /// This counts the updates left, after the note is read, before the two dialogue lines are
        /// queued.
        /// </summary>
        int noteReadDelay = 30;

        public ScienceBreakRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3300;
            mapName = "The Break Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;


            // SetPortals must run here, before the note is built and before LoadContent, because
            // LoadContent writes to ch4Lock, which SetPortals creates.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The note starts hidden. Update only reveals it on Day 5 or later once the third tear
            // is open.
            portalRepairNote = new NoteStand(2035, mapRec.Y + 452, player, false, "Dear Orange Pantsed Helper, \n\nI got scared when the third tear showed up and ran away. I was the last to leave, so I locked the door behind me. Karin should still be around, she can probably let you out. \n\nLove, Portal Repair Specialist", noteType: DarylHoldingSomethingMenu.HoldingThing.Paper) { IsHidden = true };
            interactiveObjects.Add("1", portalRepairNote);
        }

        public override void LoadContent()
        {
            // The lock is built with an empty item name in SetPortals. It gets its key requirement
            // only between opening the third tear and defeating Karin. Because this check runs
            // only at load, a flag that changes during a visit takes effect on the next load.
            if(game.ChapterFour.ChapterBooleans["openedThirdTear"] && !game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                ch4Lock.itemNameToUnlock = "Break Room Key";
            }
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\background"));
            foreground = content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\foreground");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");

            gearLarge = content.Load<Texture2D>("Maps\\Science\\CH3\\IntermediateScience\\gearLarge");
            gearSmall = content.Load<Texture2D>("Maps\\Science\\CH3\\IntermediateScience\\gearSmall");
            parallax = content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\parallax");
            door = content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\door");
            farBack = content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\farBack");
            doorFront = content.Load<Texture2D>("Maps\\Science\\CH3\\BreakRoom\\doorFront");
            // The door starts raised. Update then sets its real position on every frame.
            slidingDoorY = -door.Height - 10;

            LoadNPC(name: "Portal Repair Specialist");
            LoadNPC(name: "The Janitor");
            LoadNPC(name: "The Princess", emotions: new List<string> { "Crazed", "Crazed 2"});


            // The tear art and sound load only from Day 5 on, and Draw uses the rip dictionary
            // under the same condition.
            if(game.chapterState >= ChapterStateManager.ChapterState.Day5)
            {

                rip = ContentLoader.LoadContent(content, "Maps\\Music\\Bridge of Armanhand\\rip");
                // Clearing the list first makes the tear emitter index 0, the index used on the
                // next two lines.
                soundEmitters.Clear();
                SetUpSoundEmitter(ref tear, 2352, mapRec.Y + 478);
                // The emitter is updated once before its loop starts, so the hum begins from the
                // emitter's set position.
                soundEmitters[0].Update();
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC(name: "Portal Repair Specialist");
            UnloadNPC(name: "The Janitor");
            UnloadNPC(name: "The Princess", emotions: new List<string> { "Crazed", "Crazed 2" });
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_intermediate_science_on");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString());
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update()
        {
            
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // The Axis of Science exit closes and the door drops after the enter-Axis scene has
            // played, until the third tear opens. In any other state the door is raised and the
            // exit works.
            if(game.ChapterThree.ChapterBooleans["playedEnterAxisScene"] && !game.ChapterFour.ChapterBooleans["openedThirdTear"])
            {
                toAxisOfScience.IsUseable = false;
                slidingDoorY = 0;
            }
            else
            {
                slidingDoorY = -door.Height - 10;
                toAxisOfScience.IsUseable = true;
            }

            // Once the note is read, 30 updates pass before the dialogue. The
            // janitorCommentsAfterNote flag then makes the pair play only once, even across later
            // visits.
            if(portalRepairNote.hasBeenRead)
            {
                
                if(noteReadDelay > 0)
                {
                    noteReadDelay--;
                }
                else
                {
                    if(!game.ChapterFour.ChapterBooleans["janitorCommentsAfterNote"])
                    {
                        // The two lines are queued together, with display lengths of 120 and 240
                        // passed to the effects manager.
                        Chapter.effectsManager.AddInGameDialogue("Well shit.", "The Janitor", "Normal", 120);
                        Chapter.effectsManager.AddInGameDialogue("卡 琳 是 谁 ？ 达 里 尔 ！ 你 是 不 是 在 辅 导 {italics}其 他 人 {normal}赚 外 快 ？ ？ ", "The Princess", "Crazed", 240);
                        game.ChapterFour.ChapterBooleans["janitorCommentsAfterNote"] = true;
                    }
                }
                
            }

            if(game.chapterState >= ChapterStateManager.ChapterState.Day5)
            {
                // The first tear is usable on every Day 5 visit. The second and third depend on
                // their own tear flags, and the third tear also reveals the note. Nothing here
                // hides the note again.
                toBackwardsIntro.IsUseable = true;
                if(game.ChapterFour.ChapterBooleans["openedSecondTear"])
                {
                    toBackwards105.IsUseable = true;
                }
                else
                {
                    toBackwards105.IsUseable = false;
                }

                if(game.ChapterFour.ChapterBooleans["openedThirdTear"])
                {
                    toTreasureRoom.IsUseable = true;
                    portalRepairNote.IsHidden = false;
                }
                else
                {
                    toTreasureRoom.IsUseable = false;
                }
            }
            
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // The first gear turns 0.25 degrees per update and wraps after 1440 updates. The
            // second turns 0.15 degrees per update and wraps after 2400.
            gearRot1 += .25f;
            if (gearRot1 >= 360)
                gearRot1 = 0;

            gearRot3 += .15f;
            if (gearRot3 >= 360)
                gearRot3 = 0;

            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref ripFrame, 31);
            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref rip2Frame, 31);
            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref rip3Frame, 31);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Register the lock in doorLocks and pass it by ref to the Intermediate Science
            // portal, so an item name set later in LoadContent applies to that exit.
            ch4Lock = new DoorLock("");
            doorLocks.Add("1", ch4Lock);
            toIntermediateScience = new Portal(25, platforms[0], this.mapName, ref ch4Lock, Portal.DoorType.Portal);
            toAxisOfScience = new Portal(3100, platforms[0], this.mapName, Portal.DoorType.none);
            toBathroom = new Portal(813, platforms[0], this.mapName, Portal.DoorType.none);
            // All three tears begin unusable. Update opens them according to the chapter flags.
            toBackwardsIntro = new Portal(2245, platforms[0], this.mapName, Portal.DoorType.Tear) { IsUseable = false };
            toBackwards105 = new Portal(1741, platforms[0], this.mapName, Portal.DoorType.Tear) { IsUseable = false };
            toTreasureRoom = new Portal(1185, platforms[0], this.mapName, Portal.DoorType.Tear) { IsUseable = false };
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            
            // Each key is an exit in this room, and its value is the portal the player arrives at
            // in the other map.
            portals.Add(toIntermediateScience, IntermediateScience.toPreAxisRoom);
            portals.Add(toAxisOfScience, AxisOfScience.toBreakRoom);
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toBackwardsIntro, BackwardsScienceIntroRoom.toBreakRoom);
            portals.Add(toBackwards105, BackwardsScience105.toBreakRoom);
            portals.Add(toTreasureRoom, BreakTreasureRoom.toCompSci);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // Layers are drawn back to front. The far back moves with the camera; the gears and
            // the parallax strip use factors 0.62 and 0.7 in camera.GetTransform.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.Transform);
            s.Draw(farBack, mapRec, Color.White);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.GetTransform(.62f, this, game));
           
            // With the origin at the texture centre, adding Width/2 and Height/2 keeps the gear's
            // top-left at the listed offsets while it spins in place, such as x = -54 - 300 = -354
            // for this gear.
            s.Draw(gearSmall, new Vector2(-54 + gearSmall.Width / 2 - 300, mapRec.Y + 270 + gearSmall.Height / 2), null, Color.White, MathHelper.ToRadians(gearRot1), new Vector2(gearSmall.Width / 2, gearSmall.Height / 2), 1, SpriteEffects.None, 0);
            // Using 360 - gearRot1 turns this gear the opposite way at the same speed.
            s.Draw(gearSmall, new Vector2(500 + gearSmall.Width / 2 - 300, mapRec.Y - 764 + gearSmall.Height / 2), null, Color.White, MathHelper.ToRadians(360 - gearRot1), new Vector2(gearSmall.Width / 2, gearSmall.Height / 2), 1, SpriteEffects.None, 0);
            s.Draw(gearLarge, new Vector2(1960 + gearLarge.Width / 2 - 500, mapRec.Y - 36 + gearLarge.Height / 2), null, Color.White, MathHelper.ToRadians(gearRot3), new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1, SpriteEffects.None, 0);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.GetTransform(.7f, this, game));
            s.Draw(parallax, new Vector2(274, mapRec.Y), Color.White);

            s.End();


        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, transformMatrix: camera.Transform);


            // The foreground strip is drawn 516 px below the top of the map.
            s.Draw(foreground, new Vector2(0, mapRec.Y + 516), Color.White);



            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if(game.chapterState >= ChapterStateManager.ChapterState.Day5)
            {
                if(game.ChapterFour.ChapterBooleans["openedSecondTear"])
                    s.Draw(rip.ElementAt(rip2Frame).Value, new Vector2(1408, mapRec.Y + 145), Color.White);

                s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(1920, mapRec.Y + 225), Color.White);

                if (game.ChapterFour.ChapterBooleans["openedThirdTear"])
                    s.Draw(rip.ElementAt(rip3Frame).Value, new Vector2(842, mapRec.Y + 187), Color.White);
            }

            portalRepairNote.Draw(s);

            // The door is drawn before doorFront so that the frame covers the sliding door as it
            // moves.
            s.Draw(door, new Vector2(3097, mapRec.Y + slidingDoorY), Color.White);
            s.Draw(doorFront, new Vector2(3047, mapRec.Y), Color.White);

            // The outhouse is placed 110 px left of the bathroom portal's x, so the two stay
            // aligned.
            s.Draw(outhouse, new Rectangle(toBathroom.PortalRecX - 110, 367, outhouse.Width, outhouse.Height), Color.White);


        }
    }
}
