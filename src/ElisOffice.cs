/*
 * Runs a single 2000-by-720 room that changes its look through three states: office, a classroom
 * fought through again and again during the Super Eli boss fight, and a destroyed school. The room
 * links to itself. Breaking a side wall opens a portal to the opposite wall, and breaking the
 * floor opens a portal to a ceiling entry, so each pass re-enters this same map.
 * ExtraEnterMapLogic then rebuilds the wall and floor state from what was broken last. Outside
 * callers drive the story steps (StartBossFight, the transformation updaters, EnterFirstClassroom,
 * DestroySchool), while the draw overrides pick textures from classroomType and the damage flags.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CynoNix
{
    //Eli and Daryl's Office
    public class ElisOffice : MapClass
    {
        public static Portal toLibraryFour;

        Texture2D officeBack;
        Texture2D officeFore;
        Texture2D classBackground2;
        Texture2D janitorDoor;
        Texture2D classBackground1;
        Texture2D crack;
        Texture2D floorHole;
        Texture2D foregroundPatch;
        Texture2D hole;
        Texture2D collapsedPrincess;

        Texture2D destroyedBack;
        Texture2D destroyedFore;
        Texture2D farClouds1;
        Texture2D farClouds2;
        Texture2D sun;
        Texture2D boyd;

        /// <summary>
        /// Left X of the first far-cloud image; it drifts left in UpdateMapAnimations and wraps to
        /// 1300 once both cloud images are off the left edge.
        /// </summary>
        float farCloudPos = 493;

        List<FlyingBoyd> boyds;
        /// <summary>
        /// Starts at 0, so the first bird spawns on the first update in the destroyed state.
        /// </summary>
        int timeUntilNextBoyd;
        /// <summary>
        /// Used as the exclusive upper bound of Random.Next, so gaps between birds run from 100 to
        /// 499 updates.
        /// </summary>
        int maxTimeUntilNextBoyd = 500;

        /// <summary>
        /// Frame textures keyed by a name plus a frame number, such as "darylTransformation"
        /// followed by the value of darylTransformFrame; filled in LoadContent.
        /// </summary>
        public Dictionary<string, Texture2D> darylTransform;
        public Dictionary<string, Texture2D> eliTransform;

        /// <summary>
        /// Current frame, per-frame countdown and count of replayed loop sections; the frame and
        /// loop count go back to 0 only when UpdateDarylTransform finishes.
        /// </summary>
        int darylTransformFrame;
        int darylTransformTimer = 5;
        int loopNum;

        int eliTransformFrame;
        int eliTransformTimer = 5;
        int eliLoopNum;

        public Texture2D janitorExcite1;
        public Texture2D janitorExcite2;
        public bool janitorAppeared;
        public bool janitorExcited;
        public int janitorFrameDelay;
        public int janitorFrame;

        public SoundEmitter eliSound;

        /// <summary>
        /// brokenPiece is what was broken during the current pass through the room;
        /// alreadyBrokenSide is the wall whose hole carried over from the pass the player arrived
        /// from, and that wall opens on the first hit.
        /// </summary>
        public BrokenPiece brokenPiece;
        public BrokenPiece alreadyBrokenSide;

        int floorHolePosX;
        /// <summary>
        /// Percent chance that a hit breaks the floor; it grows by 15 per failed roll and goes back
        /// to 0 on each entry.
        /// </summary>
        int breakFloorChance;

        bool leftCracked;
        bool rightCracked;
        bool floorBroken;

        public ClassroomType classroomType;

        /// <summary>
        /// Static so other maps and SetDestinationPortals can reference them; SetPortals rebuilds
        /// all of them.
        /// </summary>
        public static Portal fromCeiling;
        public static Portal toLeft;
        public static Portal toRight;
        public static Portal toFloor;

        SoundEmitter leftWallSound;
        SoundEmitter rightWallSound;

        public enum BrokenPiece
        {
            none,
            floor,
            leftWall,
            rightwall
        }

        public enum ClassroomType
        {
            office,
            one,
            destroyed
        }

        public ElisOffice(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 2000;
            mapHeight = 720;
            mapName = "Eli's Office";
            displayName = "Eli's Office";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            // Platforms must exist before SetPortals runs, because every portal takes its height
            // from platforms[0].
            AddPlatforms();
            AddBounds();

            SetPortals();

            // Every fight starts from the office look; EnterFirstClassroom and DestroySchool move
            // it on.
            classroomType = ClassroomType.office;

            boyds = new List<FlyingBoyd>();

            currentBackgroundMusic = Sound.MusicNames.evilorgan;
        }

        public override void LoadContent()
        {
            // The transformation dictionaries and the super_eli sound bank serve only the boss
            // sequence; UnloadNPCContent releases the sound bank again.
            base.LoadContent();

            officeBack = content.Load<Texture2D>("Maps/School/ElisOffice/background");
            officeFore = content.Load<Texture2D>("Maps/School/ElisOffice/foreground");
            classBackground1 = content.Load<Texture2D>("Maps/School/ElisOffice/classBackground1");
            crack = content.Load<Texture2D>("Maps/School/ElisOffice/crack");
            floorHole = content.Load<Texture2D>("Maps/School/ElisOffice/floorHole");
            foregroundPatch = content.Load<Texture2D>("Maps/School/ElisOffice/foregroundPatch");
            hole = content.Load<Texture2D>("Maps/School/ElisOffice/hole");

            darylTransform = ContentLoader.LoadContent(content, "Maps/School/ElisOffice/daryl transformation");
            eliTransform = ContentLoader.LoadContent(content, "Maps/School/ElisOffice/eli transformation");

            collapsedPrincess = content.Load<Texture2D>("Maps/School/ElisOffice/collapsedPrincess");

            classBackground2 = content.Load<Texture2D>("Maps/School/ElisOffice/classBackground2");
            janitorDoor = content.Load<Texture2D>("Maps/School/ElisOffice/Janitor1");
            janitorExcite1 = content.Load<Texture2D>("Maps/School/ElisOffice/Janitor2");
            janitorExcite2 = content.Load<Texture2D>("Maps/School/ElisOffice/Janitor3");

            farClouds1 = content.Load<Texture2D>("Maps/School/FarSide/FarSideFarClouds1");
            farClouds2 = content.Load<Texture2D>("Maps/School/FarSide/FarSideFarClouds2");
            boyd = content.Load<Texture2D>("Maps/School/FarSide/BoydSheet");
            sun = content.Load<Texture2D>("Maps/History/DryDesert/sun");

            destroyedBack = content.Load<Texture2D>("Maps/School/ElisOffice/destroyed_background");
            destroyedFore = content.Load<Texture2D>("Maps/School/ElisOffice/destroyed_foreground");

            Sound.LoadSoundBank("super_eli");

            LoadNPC("The Janitor", null, "student_male", false);
            LoadNPC("Paul", null, "student_male", false);
            LoadNPC("Alan", null, "student_male", false);
            LoadNPC("Eli Bavarius", new List<string>() { "Smile", "Super Deluxe" }, "student_male", false);
            LoadNPC("The Princess", new List<string>() { "Dying" }, "student_male", false);

            player.superDeluxeAnimations = ContentLoader.LoadContent(content, "SpriteSheets/SuperDeluxe");

            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // Cleared first so that re-entering does not stack a second set of emitters; the wall
            // emitters sit at X 0 and X 2000, on the two breakable walls.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref leftWallSound, 0, 360, false);
            SetUpSoundEmitter(ref rightWallSound, 2000, 360, false);
            SetUpSoundEmitter(ref eliSound, 1500, 300, false);
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.SuperEli(content);
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_elis_office");
        }

        public override void PlayBackgroundMusic()
        {
            base.PlayBackgroundMusic();

            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            // Birds are only created in the destroyed state; clearing drops any still in flight so
            // they are not kept into the next load.
            boyds.Clear();
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("Paul", null, "student_male", false);
            UnloadNPC("Alan", null, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);
            UnloadNPC("Eli Bavarius", new List<string>() { "Smile", "Super Deluxe" }, "student_male", false);
            UnloadNPC("The Princess", new List<string>() { "Dying" }, "student_male", false);

            Sound.UnloadSoundBank("super_eli");
        }

        /// <summary>
        /// Runs on every entry, including the self-links through the broken walls and floor. It
        /// places the fighters and turns the previous pass's damage into the new room's starting
        /// state.
        /// </summary>
        public override void ExtraEnterMapLogic()
        {
            base.ExtraEnterMapLogic();

            // A boss marked offMap came through the portal with the player and is brought back in
            // here; once it has healed three or more times, the chapter flag for Eli's defeat is
            // set.
            if (game.CurrentChapter.BossFight && (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).movementState == SuperEliDeluxe.Movestate.offMap)
            {
                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).movementState = SuperEliDeluxe.Movestate.idle;
                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).ThrownIntoMap();

                if ((game.CurrentChapter.CurrentBoss as SuperEliDeluxe).timesHealed >= 3)
                {
                    game.ChapterFive.ChapterBooleans["eliDefeated"] = true;
                }
            }
            else if(player.playerState == Player.PlayerState.thrownIntoMap)
            {
                // This must run before brokenPiece and floorBroken are reset below, because
                // SetPlayerFellThroughFloor reads both to choose the landing spot.
                SetPlayerFellThroughFloor();
            }

            // Walking through a broken wall lands at the opposite wall's portal, so that wall
            // starts with a hole. A brokenPiece of leftWall gives rightwall; any other value,
            // including none or floor, gives leftWall.
            alreadyBrokenSide = brokenPiece == BrokenPiece.leftWall ? BrokenPiece.rightwall : BrokenPiece.leftWall;
            brokenPiece = BrokenPiece.none;
            leftCracked = false;
            rightCracked = false;
            toRight.IsUseable = false;
            toLeft.IsUseable = false;
            toFloor.IsUseable = false;

            // A floor break enters from the ceiling, so no wall hole carries over.
            if (floorBroken)
            {
                alreadyBrokenSide = BrokenPiece.none;
            }

            floorBroken = false;
            // With the chance at zero, the first floor hit after entering can never break the
            // floor.
            breakFloorChance = 0;
        }

        public void DestroySchool()
        {
            // Ends the fight: leaves super-deluxe mode, clears the boss and the boss-fight flag,
            // and puts the player standing at (369, 273) facing right in the destroyed room.
            player.superDeluxe = false;

            classroomType = ClassroomType.destroyed;
            player.playerState = Player.PlayerState.standing;
            player.MoveFrame = 0;
            player.PositionX = 369;
            player.PositionY = 273;
            player.FacingRight = true;
            game.CurrentChapter.CurrentBoss = null;
            game.CurrentChapter.BossFight = false;

            player.UpdatePosition();
        }

        public void SetPlayerFellThroughFloor()
        {
            // The player is always stunned for 90 on landing, whichever way they came in.
            player.playerState = Player.PlayerState.standing;
            player.Stun(90);

            if (floorBroken)
            {
                // After a floor break the player lands at X 1000 facing left, and the boss drops
                // in from (0, -200) in its jumping state.
                player.PositionX = mapWidth / 2;
                player.FacingRight = false;

                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PositionX = 0;
                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PositionY = 0 - 200;
                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).movementState = SuperEliDeluxe.Movestate.jumping;
            }
            else
            {
                // After a wall throw, a right-wall break gives X 1200 and anything else gives X
                // 300.
                player.PositionX = brokenPiece == BrokenPiece.rightwall ? 1200 : 300;

                // Facing follows the half of the 2000-wide map: 300 faces right and 1200 faces
                // left. The boss is then put at X 1735 (mapWidth - 265) when the player faces
                // right, otherwise at -100.
                player.FacingRight = player.PositionX < 1000;


                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PositionX = player.FacingRight ? mapWidth - 265 : -100;
            }

            game.CurrentChapter.CurrentBoss.UpdatePosition();
            player.UpdatePosition();
        }

        public override void Update()
        {
            base.Update();
            // Ambience and track are requested on every update rather than once on entry.
            PlayAmbience();
            PlayBackgroundMusic();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Birds and clouds animate only after the school is destroyed.
            if (classroomType == ClassroomType.destroyed)
            {
                timeUntilNextBoyd--;
                if (timeUntilNextBoyd <= 0)
                {
                    // Next(100, 500) gives 100 to 499 updates until the next bird. Next(87, 217)
                    // picks a height from 87 to 216, and each bird starts at X 1280.
                    timeUntilNextBoyd = Game1.randomNumberGen.Next(100, maxTimeUntilNextBoyd);
                    FlyingBoyd f = new FlyingBoyd(boyd, Game1.randomNumberGen.Next(87, 217), 1280, 2, true);
                    boyds.Add(f);
                }
                // The i-- after RemoveAt stops the loop from skipping the bird that slides into
                // the freed slot. A bird is dropped once its X is more than 150 left of 0.
                for (int i = 0; i < boyds.Count; i++)
                {
                    boyds[i].Update();
                    if (boyds[i].pos.X + 150 < 0)
                    {
                        boyds.RemoveAt(i);
                        i--;
                    }
                }

                // Moves 0.3 per update. The wrap test adds both image widths, so starting from 493
                // the pair travels 493 plus both widths before jumping back to 1300.
                farCloudPos -= 0.3f;
                if (farCloudPos + farClouds1.Width + farClouds2.Width < 0)
                {
                    farCloudPos = 1300;
                }
            }
        }

        public void DrawPrincessCollapsed(SpriteBatch s)
        {
            s.Draw(collapsedPrincess, new Vector2(956, 566), Color.White);

        }

        /// <summary>
        /// Advances Daryl's transformation by one update and returns true only on the update it
        /// finishes, when it also rewinds to frame 0 so it can play again. Frames 4 to 7 loop six
        /// times (loopNum 0 to 5), then frames 26 to 31 loop three more times (loopNum 6 to 8),
        /// then 32 to 37 play once; reaching 38 with loopNum 9 ends it.
        /// </summary>
        public bool UpdateDarylTransform()
        {
            // The shake is chosen from the current frame and requested on every update the frame
            // is held, not once per frame change. The exact-frame checks are tested before the
            // range checks, so they take priority.
            if (darylTransformFrame == 8)
            {
                game.Camera.ShakeCamera(5, 20);
            }
            else if (darylTransformFrame == 4 && loopNum == 0)
            {
                game.Camera.ShakeCamera(5, 20);
            }
            else if (darylTransformFrame == 21)
            {
                game.Camera.ShakeCamera(30, 20);
            }
            else if (darylTransformFrame < 4)
            {
                game.Camera.ShakeCamera(1, 1);
            }
            else if (darylTransformFrame < 32)
            {
                game.Camera.ShakeCamera(2, 3);
            }

            darylTransformTimer--;

            if (darylTransformTimer <= 0)
            {
                // Hold time per frame: 6 by default, 5 before frame 4, 7 after 31, and 20 on frame
                // 37. Later checks override earlier ones, so frame 37 gets 20 rather than 7.
                darylTransformTimer = 6;
                darylTransformFrame++;

                if (darylTransformFrame < 4)
                {
                    darylTransformTimer = 5;
                }
                if (darylTransformFrame > 31)
                {
                    darylTransformTimer = 7;
                }
                if (darylTransformFrame == 37)
                {
                    darylTransformTimer = 20;
                }

                // Tested before the loop rules so that frame 38 ends the animation instead of
                // being looped back; frame 38 itself is never drawn.
                if (darylTransformFrame > 37 && loopNum > 5)
                {
                    loopNum = 0;
                    darylTransformFrame = 0;
                    return true;
                }

                // This first rule holds while loopNum is 5 or less, so the 26-to-31 loop starts
                // only after six passes of frames 4 to 7.
                if (darylTransformFrame > 7 && loopNum <= 5)
                {
                    loopNum++;
                    darylTransformFrame = 4;
                }
                else if (darylTransformFrame > 31 && loopNum <= 8)
                {
                    loopNum++;
                    darylTransformFrame = 26;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same scheme as UpdateDarylTransform with a fixed hold of 5 updates. Frames 21
        /// to 24 loop five times (eliLoopNum 0 to 4), frames 34 to 37 loop three times (5 to 7),
        /// then 38 to 44 play and frame 45 ends it, resetting to frame 0 and returning true.
        /// </summary>
        public bool UpdateEliTransform()
        {
            if (eliTransformFrame == 19 && eliLoopNum == 0)
            {
                game.Camera.ShakeCamera(5, 20);
            }
            else if (eliTransformFrame == 27)
            {
                game.Camera.ShakeCamera(45, 25);
            }
            else if (eliTransformFrame < 38)
            {
                game.Camera.ShakeCamera(2, 3);
            }

            eliTransformTimer--;

            if (eliTransformTimer <= 0)
            {
                eliTransformTimer = 5;
                eliTransformFrame++;

                if (eliTransformFrame > 44 && eliLoopNum > 5)
                {
                    eliLoopNum = 0;
                    eliTransformFrame = 0;
                    return true;
                }

                if (eliTransformFrame > 24 && eliLoopNum <= 4)
                {
                    eliLoopNum++;
                    eliTransformFrame = 21;
                }
                else if (eliTransformFrame > 37 && eliLoopNum <= 7)
                {
                    eliLoopNum++;
                    eliTransformFrame = 34;
                }
            }

            return false;
        }

        public void JanitorAppears()
        {
            // Each call toggles the janitor on or off and always puts him back in the door pose.
            janitorExcited = false;
            janitorAppeared = !janitorAppeared;
        }

        public void JanitorExcited()
        {
            janitorExcited = true;
            // Meant to be called each update while excited; a janitorFrame of 0 draws the first
            // excite texture and any other value draws the second.
            HelperMethods.UpdateAnimation(ref janitorFrameDelay, 6, ref janitorFrame, 1);
        }

        /// <summary>
        /// Turns the player into the super-deluxe form with fixed stats, and replaces the four
        /// equipped skill slots in place. Each slot is unequipped, unloaded, removed, and a new
        /// skill is inserted at the same index, so slot order holds. The list must already have at
        /// least four entries, or RemoveAt throws.
        /// </summary>
        public void SwitchToSuperDeluxe()
        {
            player.totalDefense = 2000;
            player.totalStrength = 2000;
            player.totalMaxHealth = 8000;
            player.Health = 8000;

            Game1.g.Player.EquippedSkills[0].Equipped = false;
            Game1.g.Player.EquippedSkills[0].UnloadContent(true);
            Game1.g.Player.EquippedSkills.RemoveAt(0);
            Game1.g.Player.EquippedSkills.Insert(0, new SuperCombo(Game1.whiteFilter, Game1.g.Player, Game1.whiteFilter));

            Game1.g.Player.EquippedSkills[1].Equipped = false;
            Game1.g.Player.EquippedSkills[1].UnloadContent(true);
            Game1.g.Player.EquippedSkills.RemoveAt(1);
            Game1.g.Player.EquippedSkills.Insert(1, new SuperKnockUp(Game1.whiteFilter, Game1.g.Player, Game1.whiteFilter));

            Game1.g.Player.EquippedSkills[2].Equipped = false;
            Game1.g.Player.EquippedSkills[2].UnloadContent(true);
            Game1.g.Player.EquippedSkills.RemoveAt(2);
            Game1.g.Player.EquippedSkills.Insert(2, new SuperSmash(Game1.whiteFilter, Game1.g.Player, Game1.whiteFilter));

            Game1.g.Player.EquippedSkills[3].Equipped = false;
            Game1.g.Player.EquippedSkills[3].UnloadContent(true);
            Game1.g.Player.EquippedSkills.RemoveAt(3);
            Game1.g.Player.EquippedSkills.Insert(3, new SuperGrab(Game1.whiteFilter, Game1.g.Player, Game1.whiteFilter));

            // The utility skill is assigned directly, without the unequip and unload steps used
            // for the slots.
            Game1.g.Player.utilitySkill = new SuperDash(Game1.whiteFilter, Game1.g.Player, Game1.whiteFilter);
        }

        public void StartBossFight()
        {
            // The boss spawns at (1290, 320) facing left, and its health bar starts full.
            game.CurrentChapter.CurrentBoss = new SuperEliDeluxe(new Vector2(1290, 320), "Eli Bavarius", game, ref player, this);
            game.CurrentChapter.CurrentBoss.facingRight = false;
            game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();
            game.CurrentChapter.BossFight = true;
        }

        public void EnterFirstClassroom()
        {

            // Switches to the first classroom and restarts the fight from a clean state. The
            // player stands stunned at X 1000 facing right, and the boss is reset and dropped in
            // jumping from (0, -200).
            classroomType = ClassroomType.one;
            player.playerState = Player.PlayerState.standing;
            player.Stun(90);
            player.MoveFrame = 3;
            player.PositionX = mapWidth / 2;
            player.FacingRight = true;

            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PositionX = 0;
            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PositionY = 0 - 200;
            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).ResetState();
            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).facingRight = true;
            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).movementState = SuperEliDeluxe.Movestate.jumping;

            game.CurrentChapter.CurrentBoss.UpdatePosition();
            player.UpdatePosition();

            // Clearing alreadyBrokenSide means no wall starts with a hole here, unlike entries
            // handled by ExtraEnterMapLogic.
            brokenPiece = BrokenPiece.none;
            alreadyBrokenSide = BrokenPiece.none;
            leftCracked = false;
            rightCracked = false;
        }

        public void DrawDarylMourn(SpriteBatch s)
        {
            // Reuses Daryl's transformation frame counter to pick the mourning frame, so a
            // "darylMourning" key must exist for whatever value that counter holds.
            s.Draw(darylTransform["darylMourning" + darylTransformFrame], new Vector2(839, 520), Color.White);
        }

        public void DrawDarylTransform(SpriteBatch s)
        {
            // White overlay alpha follows the frames. It is 0 before frame 4 and rises by 0.25 per
            // frame (frame 6 gives 0.5). It stays at 1 once any loop has run, then falls by 0.167
            // per frame after 31 (frame 34 gives 0.499, frame 37 about 0).
            float afterSpot = 0;

            if (darylTransformFrame >= 4)
            {
                afterSpot = ((float)darylTransformFrame - 4) * (1 / 4f);
            }
            if (loopNum > 0)
            {
                afterSpot = 1;
            }
            if (darylTransformFrame > 31)
            {
                afterSpot = 1.0f - ((float)darylTransformFrame - 31) * 0.167f;
            }

            // The 3000-by-1000 rectangle starting at Y -200 covers the whole 2000-by-720 map.
            s.Draw(Game1.whiteFilter, new Rectangle(0, -200, 3000, 1000), Color.White * afterSpot);
            s.Draw(darylTransform["darylTransformation" + darylTransformFrame], new Vector2(658, 0), Color.White);
        }

        public void DrawEliTransform(SpriteBatch s)
        {
            // The fade matches DrawDarylTransform but is keyed to frames 19 and 38: frame 21 gives
            // 0.5 before any loop, and frame 41 gives 0.499.
            float afterSpot = 0;

            if (eliTransformFrame >= 19)
            {
                afterSpot = ((float)eliTransformFrame - 19) * (1 / 4f);
            }
            if (eliLoopNum > 0)
            {
                afterSpot = 1;
            }
            if (eliTransformFrame > 38)
            {
                afterSpot = 1.0f - ((float)eliTransformFrame - 38) * 0.167f;
            }

            s.Draw(Game1.whiteFilter, mapRec, Color.White * afterSpot);

            // Drawing changes state here: any frame below 19 jumps straight to 19, so the visible
            // animation always starts there, with the overlay at 0.
            if (eliTransformFrame < 19)
            {
                eliTransformFrame = 19;
            }

            s.Draw(eliTransform["eliTransformation" + eliTransformFrame], new Vector2(1332, 0), Color.White);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        /// <summary>
        /// Rolls for a floor break only when the hit's center X lies strictly between 450 and 1600;
        /// hits outside that span neither break nor raise the chance. Random.Next(100) returns 0 to
        /// 99. So the first hit after entering never breaks, later hits have 15%, 30% and so on,
        /// and the eighth in-range hit (chance 105) always breaks.
        /// </summary>
        public bool CheckBreakFloor(Rectangle collisionRec)
        {
            int x = collisionRec.Center.X;

            if (x > 450 && x < 1600)
            {
                if (Game1.randomNumberGen.Next(100) < breakFloorChance)
                {
                    game.Camera.ShakeCamera(6, 15);

                    floorBroken = true;
                    floorHolePosX = x;

                    // Centers the floor portal on the break point; floorHolePosX gives the same X
                    // to the hole drawn in the background.
                    toFloor.PortalRecX = x - (int)game.portalSize.X / 2;
                    toFloor.IsUseable = true;

                    Sound.PlayGlobalSoundEvent("wall_break");

                    return true;
                }
                // A successful break returns before this line, and the chance is not reset until
                // the next entry.
                breakFloorChance += 15;
            }

            return false;
        }

        /// <summary>
        /// Walls break in two hits: the first hit cracks a wall and returns false, the second opens
        /// that side's portal and returns true. The wall whose hole carried over from the previous
        /// pass opens on the first hit and plays the thrown-through sound. Any side other than the
        /// two walls returns false with no effect.
        /// </summary>
        public bool BreakWall(BrokenPiece side)
        {
            if (side == BrokenPiece.leftWall)
            {
                if (leftCracked || alreadyBrokenSide == BrokenPiece.leftWall)
                {
                    // The shake and break sound play only when nothing has been broken yet this
                    // pass and the wall is not the carried-over hole.
                    if (brokenPiece == BrokenPiece.none && alreadyBrokenSide != BrokenPiece.leftWall)
                    {
                        game.Camera.ShakeCamera(6, 15);
                        Sound.PlaySoundEvent(leftWallSound.soundObject, "wall_break");
                    }

                    if (alreadyBrokenSide == BrokenPiece.leftWall)
                    {
                        Sound.PlaySoundEvent(leftWallSound.soundObject, "thrown_through_wall");
                    }

                    // Clearing the crack means a later hit on this wall cracks it again before the
                    // next break returns true.
                    leftCracked = false;
                    toLeft.IsUseable = true;
                    brokenPiece = side;
                    return true;
                }
                else
                {

                    Sound.PlaySoundEvent(leftWallSound.soundObject, "wall_hit");
                    leftCracked = true;
                }
            }
            else if (side == BrokenPiece.rightwall)
            {
                if (rightCracked || alreadyBrokenSide == BrokenPiece.rightwall)
                {
                    if (brokenPiece == BrokenPiece.none && alreadyBrokenSide != BrokenPiece.rightwall)
                    {
                        game.Camera.ShakeCamera(6, 15);
                        Sound.PlaySoundEvent(rightWallSound.soundObject, "wall_break");
                    }

                    if (alreadyBrokenSide == BrokenPiece.rightwall)
                    {
                        Sound.PlaySoundEvent(rightWallSound.soundObject, "thrown_through_wall");
                    }

                    rightCracked = false;
                    toRight.IsUseable = true;
                    brokenPiece = side;
                    return true;
                }
                else
                {
                    Sound.PlaySoundEvent(rightWallSound.soundObject, "wall_hit");
                    rightCracked = true;
                }
            }

            return false;
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

            switch (classroomType)
            {
                case ClassroomType.office:

                    // The office foreground vanishes once Daryl's transformation reaches frame 4,
                    // the same frame the white overlay starts to rise.
                    if (darylTransformFrame < 4)
                    {
                        s.Draw(officeFore, new Vector2(0, 0), Color.White);
                    }

                    break;

                case ClassroomType.one:

                    // The patch covers the edge of a hole from this pass or the previous one; on
                    // the right it is mirrored and aligned to the map's right edge.
                    if (brokenPiece == BrokenPiece.leftWall || alreadyBrokenSide == BrokenPiece.leftWall)
                    {
                        s.Draw(foregroundPatch, new Vector2(0, 0), Color.White);
                    }
                    if (brokenPiece == BrokenPiece.rightwall || alreadyBrokenSide == BrokenPiece.rightwall)
                    {
                        s.Draw(foregroundPatch, new Vector2(mapWidth - foregroundPatch.Width, 0), null, Color.White,
                            0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }

                    break;

                case ClassroomType.destroyed:
                    // The destroyed foreground is drawn mirrored, like the destroyed background.
                    s.Draw(destroyedFore, new Vector2(0, 209), null, Color.White,
                                0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    break;
            }

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

            switch (classroomType)
            {
                case ClassroomType.office:
                    s.Draw(officeBack, new Vector2(0, 0), Color.White);
                    break;

                case ClassroomType.one:

                    // When janitorAppeared is set, the classroom art switches to the version with
                    // the janitor at (224, 304).
                    if (janitorAppeared)
                    {
                        s.Draw(classBackground2, new Vector2(0, 0), Color.White);
                        if (janitorExcited)
                        {
                            s.Draw(janitorFrame == 0 ? janitorExcite1 : janitorExcite2, new Vector2(224, 304), Color.White);
                        }
                        else
                        {
                            s.Draw(janitorDoor, new Vector2(224, 304), Color.White);
                        }
                    }
                    else
                    {
                        s.Draw(classBackground1, new Vector2(0, 0), Color.White);
                    }

                    // The left crack is the mirrored texture at X 0; the right one is drawn
                    // unmirrored at X 1829.
                    if (leftCracked)
                    {
                        s.Draw(crack, new Vector2(0, 203), null, Color.White,
                            0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                    if (rightCracked)
                    {
                        s.Draw(crack, new Vector2(1829, 203), null, Color.White);
                    }

                    if (brokenPiece == BrokenPiece.leftWall || alreadyBrokenSide == BrokenPiece.leftWall)
                    {
                        s.Draw(hole, new Vector2(9, 223), Color.White);
                    }
                    if (brokenPiece == BrokenPiece.rightwall || alreadyBrokenSide == BrokenPiece.rightwall)
                    {
                        // The right hole is mirrored and inset 9 pixels from the right edge,
                        // matching the 9-pixel inset on the left.
                        s.Draw(hole, new Vector2(mapWidth - hole.Width - 9, 223), null, Color.White,
                            0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                    if (floorBroken)
                    {
                        // An origin at half the texture width centers the hole on floorHolePosX at
                        // Y 580.
                        s.Draw(floorHole, new Vector2(floorHolePosX, 580), null, Color.White,
                            0, new Vector2(floorHole.Width / 2, 0), 1, SpriteEffects.None, 0);
                    }

                    break;

                case ClassroomType.destroyed:
                    s.Draw(destroyedBack, new Vector2(0, 0), null, Color.White,
                            0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);

                    s.Draw(sun, new Rectangle(758, 0, 831, 267), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                    // The two cloud images sit end to end starting at farCloudPos, which is why
                    // the wrap test in UpdateMapAnimations adds both widths.
                    s.Draw(farClouds1, new Rectangle((int)farCloudPos, -555, farClouds1.Width, farClouds1.Height), Color.White);
                    s.Draw(farClouds2, new Rectangle((int)farCloudPos + farClouds1.Width, -555, farClouds2.Width, farClouds2.Height), Color.White);
                    for (int i = 0; i < boyds.Count; i++)
                    {
                        boyds[i].Draw(s);
                    }
                    break;
            }

            s.End();
        }

        public override void SetPortals()
        {
            base.SetPortals();

            //FROM Library Four
            toLibraryFour = new Portal(50, platforms[0], mapName, Portal.DoorType.none);
            // Every portal starts unusable. BreakWall and CheckBreakFloor enable the side and
            // floor portals during the fight, and ExtraEnterMapLogic disables them again on each
            // entry.
            toLibraryFour.IsUseable = false;

            fromCeiling = new Portal(500, 0, mapName, Portal.DoorType.none);
            fromCeiling.IsUseable = false;

            toLeft = new Portal(50, platforms[0], mapName, Portal.DoorType.none);
            // The portal name is shifted 1000 units, more than the 720-high room.
            toLeft.PortalNameYOffset = -1000;
            toLeft.IsUseable = false;

            toRight = new Portal(1850, platforms[0], mapName, Portal.DoorType.none);
            toRight.PortalNameYOffset = -1000;
            toRight.IsUseable = false;

            // Its X is set by CheckBreakFloor when the floor breaks.
            toFloor = new Portal(0, platforms[0], mapName, Portal.DoorType.none);
            toFloor.PortalNameYOffset = -1000;
            toFloor.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // toLeft and toRight lead to each other and toFloor leads to fromCeiling, so every
            // break leads back into this same map, where ExtraEnterMapLogic sets up the next pass.
            portals.Add(toLibraryFour, LibraryFour.toElisOffice);
            portals.Add(toLeft, toRight);
            portals.Add(toRight, toLeft);
            portals.Add(toFloor, ElisOffice.fromCeiling);
        }

    }
}
