/*
 * Sets up and runs a boxing-ring room for a boss fight. The constructor fixes the map size, camera
 * offset, two tall side walls and the crowd movement objects, and LoadContent fills the textures
 * that every draw method later indexes. Each frame during the fight, UpdateMapAnimations bobs a
 * speech bubble and spawns camera flashes on two random countdowns whose pace and placement follow
 * the boss's health and attack state. It also pushes the boss's crowdExcitement into the shared
 * movement objects. The draw methods then paint the room in layers, while outside the fight the
 * room shows only its plain lit art and nothing animates.
 */
namespace CynoNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// All fight-only behaviour is keyed off game.CurrentChapter.BossFight, and every fight path
    /// casts CurrentBoss to JanitorBoss to read its health, state and crowdExcitement.
    /// </summary>
    public class BoxingRing : MapClass
    {
        /// <summary>
        /// Static, so it is shared by every BoxingRing instance and reassigned each time SetPortals
        /// runs.
        /// </summary>
        public static Portal toPrincess;
        public static Rectangle sunRec;
        /// <summary>
        /// Side walls built in the constructor; between them the open span runs from x 250 to x
        /// 2150.
        /// </summary>
        public Platform jan1;
        public Platform jan2;
        private Texture2D fore;
        private Texture2D lights;
        private Texture2D overlay;
        private Texture2D regBackground;
        private Texture2D foreground;
        private Texture2D grade;
        private Texture2D grade2;
        private Texture2D ring;
        private Texture2D ringFore;
        private Texture2D spotlight;
        private Texture2D bookSprayBubble;
        private Dictionary<string, Texture2D> crowd;
        public Texture2D flash;
        public Texture2D curtain2;
        public Texture2D curtain3;
        /// <summary>
        /// Short-lived flashes drawn behind the ring in Draw, while foregroundFlashes are drawn in
        /// front of it in DrawParallaxAndForeground; finished entries are pruned every fight frame.
        /// </summary>
        private List<CameraFlash> flashes;
        private List<CameraFlash> foregroundFlashes;
        /// <summary>
        /// Bands that bound where flashes may spawn while the boss is alive: y is rolled inside the
        /// band and x is clamped into it.
        /// </summary>
        private Rectangle flashRec;
        private Rectangle foregroundFlashRec;
        /// <summary>
        /// Frame countdowns to the next flash in each layer, re-rolled after every spawn.
        /// </summary>
        private int nextFlashTime;
        private int nextForegroundFlashTime;
        private CrowdJump jump1;
        private CrowdJump jump2;
        private CrowdJump jump3;
        private CrowdSlide slide1;
        private CrowdSlide slide2;
        private CrowdRotate rotate1;
        private CrowdRotate rotate2;
        /// <summary>
        /// Holds every movement so that UpdateMapAnimations can feed them excitement and advance
        /// them in one loop.
        /// </summary>
        private List<CrowdMovement> crowdMovements;

        /// <summary>
        /// Bob state for the speech bubble: v1 is a velocity, y1 the accumulated offset added to
        /// the bubble's draw y, and up1 is true while v1 is being lowered.
        /// </summary>
        private float v1;
        private float y1;
        private bool up1;

        public BoxingRing(List<Texture2D> bg, Game1 g, ref Player play)
          : base(bg, g, ref play)
        {
            this.mapHeight = 1500;
            this.mapWidth = 2466;
            this.mapName = "Boxing Ring";
            this.currentBackgroundMusic = Sound.MusicNames.none;
            // mapRec.Y = -1500 + 1080 = -420, so the room's top sits 420 pixels above y 0, and the
            // art in the draw methods is placed relative to mapRec.Y.
            this.mapRec = new Rectangle(0, (-this.mapHeight + 1080), this.mapWidth, 1200);
            this.enemyAmount = 0;
            this.yScroll = true;
            this.zoomLevel = 1.0f;
            // These setup steps run before the walls below are created, so the walls are appended
            // after any platforms that AddPlatforms creates.
            this.AddPlatforms();
            this.AddBounds();
            this.AddNPCs();
             this.SetPortals();
            // A 50-wide wall covering x 200 to 250 that spans 1300 pixels down from the room's
            // top; jan2 mirrors it at x 2150 to 2200.
            this.jan1 = new Platform(Game1.whiteFilter, new Rectangle(200, this.mapRec.Y, 50, 1300), false, false, false, Platform.PlatformType.Room, false);
            this.platforms.Add(this.jan1);
            this.jan2 = new Platform(Game1.whiteFilter, new Rectangle(2150, this.mapRec.Y, 50, 1300), false, false, false, Platform.PlatformType.Room, false);
            this.platforms.Add(this.jan2);
             this.cameraOffset.X = 250.0f;
             this.cameraOffset.Y = -90.0f;
            // Each movement object is created once and read by many sprite draws, so every sprite
            // tied to the same object moves in step with the others.
            this.jump1 = new CrowdJump(true, 0, 20, 2);
            this.jump2 = new CrowdJump(true, 8, 20, 2);
            this.jump3 = new CrowdJump(false, 14, 20, 2);
            this.slide1 = new CrowdSlide(true, 0, 10, 1);
            this.slide2 = new CrowdSlide(false, 3, 10, 1);
            this.rotate1 = new CrowdRotate(true, 0.0f, 2.0f, 0.25f);
            this.rotate2 = new CrowdRotate(false, 1.2f, 2.0f, 0.25f);
            this.crowdMovements = new List<CrowdMovement> { jump1, jump2, jump3, slide1, slide2, rotate1, rotate2 };
            this.flashes = new List<CameraFlash>();
            // Random.Next excludes its upper bound, so the first flash in each layer comes after
            // 10 to 199 frames.
            this.nextFlashTime = Game1.randomNumberGen.Next(10, 200);
            this.nextForegroundFlashTime = Game1.randomNumberGen.Next(10, 200);
            this.foregroundFlashes = new List<CameraFlash>();
            // Background flash band spans x 355 to 2134 and y 190 to 390; the foreground band
            // below spans x 319 to 2182 and y 430 to 549.
            this.flashRec = new Rectangle(355, 190, 1779, 200);
            this.foregroundFlashRec = new Rectangle(319, 430, 1863, 119);
            this.currentBackgroundMusic = Sound.MusicNames.none;
            this.currentAmbienceName = "ambience_janitor_closet_empty";
        }

        public override void LoadContent()
        {
            // base.LoadContent runs first, and the two whiteFilter entries are then appended to
            // the background list it works with.
            base.LoadContent();

            this.regBackground = MapClass.content.Load<Texture2D>(@"Maps\School\Closet\background open");
            background.Add(Game1.whiteFilter);
            background.Add(Game1.whiteFilter);

            this.fore = MapClass.content.Load<Texture2D>(@"Maps\School\Closet\foreground");
            this.lights = MapClass.content.Load<Texture2D>(@"Maps\School\Closet\lightsOn");
            this.overlay = MapClass.content.Load<Texture2D>(@"Maps\School\Closet\overlay");

            LoadNPC("The Janitor", null, "student_male");

            this.curtain2 = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\curtain2");
            this.curtain3 = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\curtain3");
            this.flash = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\flash");
            this.foreground = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\foreground");
            this.grade = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\grade");
            this.grade2 = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\grade2");
            this.ring = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\ring");
            this.ringFore = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\ringFore");
            this.spotlight = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\spotlight");
            this.bookSprayBubble = MapClass.content.Load<Texture2D>(@"Maps\School\Boxing Ring\Book Spray Bubble");
            // Loads the crowd folder into a dictionary that the draw methods index by strings such
            // as row3-4 and fore1-2; each key must be present, or the indexer throws
            // KeyNotFoundException during drawing.
            this.crowd = ContentLoader.LoadContent(MapClass.content, @"Maps\School\Boxing Ring\crowd");
            EnemyContentLoader.Cleaner(MapClass.content);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Mirrors the LoadNPC call in LoadContent with the same arguments.
            UnloadNPC("The Janitor", null, "student_male");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(this.currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience(this.currentAmbienceName);
        }

        public override void Update()
        {
            base.Update();
            // Both are requested every frame rather than once on entry, and the music name here is
            // none.
            this.PlayBackgroundMusic();
            this.PlayAmbience();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Everything below runs only during the boss fight; otherwise flashes, crowd and
            // bubble keep whatever state they last had.
            if (game.CurrentChapter.BossFight)
            {
                // v1 moves by 0.008 per frame and reverses once it passes ±0.45, so from rest it
                // takes about 57 frames to reach 0.456. y1 integrates v1, which swings the bubble
                // smoothly over roughly 26 pixels and slows it at each end.
                if (!up1)
                {
                    v1 += 0.0080f;
                    y1 += v1;

                    if (v1 >= 0.45)
                    {
                        up1 = true;
                    }
                }
                else
                {
                    v1 -= 0.0080f;
                    y1 += v1;

                    if (v1 <= -0.45)
                    {
                        up1 = false;
                    }
                }

                // Background flash spawner: when the countdown reaches zero, a new delay and spawn
                // point are chosen from the boss state, and the states are checked in priority
                // order.
                nextFlashTime--;
                if (nextFlashTime <= 0)
                {
                    int x = 0;
                    int y = 0;

                    var boss = game.CurrentChapter.CurrentBoss as JanitorBoss;

                    // Defeated boss: Random.Next(0, 1) always returns 0, so flashes spawn every
                    // frame and crowdExcitement is pinned at 2.5. Flashes spread from 800 left to
                    // 600 right of the player and up to 150 pixels above the band. This branch
                    // adds one flash itself, then rerolls x and y for the one added after the
                    // chain, so two appear per frame.
                    if (boss.health <= 0)
                    {
                        nextFlashTime = Game1.randomNumberGen.Next(0, 1);
                        boss.crowdExcitement = 2.5f;
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 800, player.VitalRec.Center.X + 600);
                        y = Game1.randomNumberGen.Next(flashRec.Y - 150, flashRec.Y + flashRec.Height);
                        flashes.Add(new CameraFlash(x, y, flash, 15));

                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 800, player.VitalRec.Center.X + 600);
                        y = Game1.randomNumberGen.Next(flashRec.Y - 150, flashRec.Y + flashRec.Height);
                    }
                    else if (boss.attackState == JanitorBoss.AttackState.cleaner 
                        && (boss.cleanerState == JanitorBoss.CleanerState.parry || boss.cleanerState == JanitorBoss.CleanerState.collapse)
                        || boss.stunTime > 0)
                    {
                        // && binds tighter than ||, so a stunned boss qualifies on its own, as
                        // does a parry or collapse during the cleaner attack. Flashes then come
                        // every 0 to 24 frames, clustered within 300 pixels of the player.
                        nextFlashTime = Game1.randomNumberGen.Next(0, 25);
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 300, player.VitalRec.Center.X + 300);
                        // The top of the y range is lowered by half the flash height, so a flash
                        // starts at least that far above the band's bottom edge.
                        y = Game1.randomNumberGen.Next(flashRec.Y, flashRec.Y + flashRec.Height - flash.Height / 2);
                    }
                    else if (boss.attackState == JanitorBoss.AttackState.cleaner)
                    {
                        // Other cleaner phases: a flash every 0 to 39 frames, placed up to 600
                        // pixels left of the boss's centre.
                        nextFlashTime = Game1.randomNumberGen.Next(0, 40);
                        x = Game1.randomNumberGen.Next(boss.VitalRec.Center.X - 600, boss.VitalRec.Center.X);
                        y = Game1.randomNumberGen.Next(flashRec.Y, flashRec.Y + flashRec.Height - flash.Height / 2);
                    }
                    else
                    {
                        // Calm crowd: 0 to 119 frames between flashes, anywhere within 600 pixels
                        // of the player.
                        nextFlashTime = Game1.randomNumberGen.Next(0, 120);
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 600, player.VitalRec.Center.X + 600);
                        y = Game1.randomNumberGen.Next(flashRec.Y, flashRec.Y + flashRec.Height - flash.Height / 2);
                    }

                    // While the boss lives, each background flash plays the camera sound and x is
                    // clamped to the band. For example, a player centred at x 2000 can roll x
                    // 2550, which is pulled down to 2134 minus half the flash width. The victory
                    // case skips both steps, so its flashes may land outside the band.
                    if (boss.health > 0)
                    {
                        Sound.PlayGlobalSoundEvent("janitor_fight_camera_flash");
                        x = HelperMethods.Clamp<int>(x, flashRec.X, flashRec.X + flashRec.Width - flash.Width / 2);
                    }
                    
                    flashes.Add(new CameraFlash(x, y, flash, 15));
                }

                // Decrementing i after RemoveAt keeps the loop from skipping the element that
                // slides into the removed slot.
                for (int i = 0; i < this.flashes.Count; i++)
                {
                    this.flashes[i].Update();

                    if (this.flashes[i].finished)
                    {
                        this.flashes.RemoveAt(i);
                        i--;
                    }
                }

                // The foreground spawner uses the same priority order with its own band and slower
                // delays of 0 to 34, 0 to 59 or 30 to 179 frames. It plays no sound and adds one
                // flash per frame in the victory case.
                nextForegroundFlashTime--;
                if (nextForegroundFlashTime <= 0)
                {
                    int x = 0;
                    int y = 0;

                    var boss = game.CurrentChapter.CurrentBoss as JanitorBoss;

                    if (boss.health <= 0)
                    {
                        nextForegroundFlashTime = Game1.randomNumberGen.Next(0, 1);
                        boss.crowdExcitement = 2.5f;
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 800, player.VitalRec.Center.X + 600);
                        y = Game1.randomNumberGen.Next(foregroundFlashRec.Y - 150, foregroundFlashRec.Y + foregroundFlashRec.Height);
                    }
                    else if (boss.attackState == JanitorBoss.AttackState.cleaner
                        && (boss.cleanerState == JanitorBoss.CleanerState.parry || boss.cleanerState == JanitorBoss.CleanerState.collapse)
                        || boss.stunTime > 0)
                    {
                        nextForegroundFlashTime = Game1.randomNumberGen.Next(0, 35);
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 300, player.VitalRec.Center.X + 300);
                        y = Game1.randomNumberGen.Next(foregroundFlashRec.Y, foregroundFlashRec.Y + foregroundFlashRec.Height - flash.Height / 2);
                    }
                    else if (boss.attackState == JanitorBoss.AttackState.cleaner)
                    {
                        nextForegroundFlashTime = Game1.randomNumberGen.Next(0, 60);
                        x = Game1.randomNumberGen.Next(boss.VitalRec.Center.X - 600, boss.VitalRec.Center.X);
                        y = Game1.randomNumberGen.Next(foregroundFlashRec.Y, foregroundFlashRec.Y + foregroundFlashRec.Height - flash.Height / 2);
                    }
                    else
                    {
                        nextForegroundFlashTime = Game1.randomNumberGen.Next(30, 180);
                        x = Game1.randomNumberGen.Next(player.VitalRec.Center.X - 600, player.VitalRec.Center.X + 600);
                        y = Game1.randomNumberGen.Next(foregroundFlashRec.Y, foregroundFlashRec.Y + foregroundFlashRec.Height - flash.Height / 2);
                    }

                    if (boss.health > 0)
                    {
                        x = HelperMethods.Clamp<int>(x, foregroundFlashRec.X, foregroundFlashRec.X + foregroundFlashRec.Width - flash.Width / 2);
                    }
                    
                    foregroundFlashes.Add(new CameraFlash(x, y, flash, 15));
                }

                for (int i = 0; i < this.foregroundFlashes.Count; i++)
                {
                    this.foregroundFlashes[i].Update();

                    if (this.foregroundFlashes[i].finished)
                    {
                        this.foregroundFlashes.RemoveAt(i);
                        i--;
                    }
                }

                // Called every fight frame to hold the camera's top limit at 352.
                SetCameraTopLockY(352);
                foreach (var movement in this.crowdMovements)
                {
                    // Excitement is scaled by 0.74 and then clamped to the range 1 to 2. A victory
                    // value of 2.5 gives 1.85, and anything at or below about 1.35 gives 1, while
                    // Draw multiplies offsets by the raw crowdExcitement instead.
                    movement.excitement = (game.CurrentChapter.CurrentBoss as JanitorBoss).crowdExcitement * 0.74f;
                    movement.excitement = HelperMethods.Clamp<float>(movement.excitement, 1, 2);
                    movement.Update();
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Reassigns the shared static portal at x 600 on the floor every time portals are set.
            toPrincess = new Portal(600, platforms[0], "Boxing Ring", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toPrincess, PrincessLockerRoom.ToJanitor);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Outside the fight only the lights layer is added, and the crowd, flashes, ring and
            // bubble are skipped entirely.
            if (!this.game.CurrentChapter.BossFight)
            {
                s.Draw(this.lights, new Vector2(404, 172), Color.White);
                return;
            }

            // mod scales every movement offset by the raw excitement; at 2.5, a jump offset of 4
            // moves a sprite by 10 pixels.
            float mod = (game.CurrentChapter.CurrentBoss as JanitorBoss).crowdExcitement;

            // Layers are painted back to front: spotlight, far row, rows 3 and 2, grade, row 1 and
            // the side stands, then flashes, grade2, ring and bubble, so each later layer covers
            // the earlier ones.
            s.Draw(this.spotlight, new Vector2(155, mapRec.Y + 320), Color.White);
            s.Draw(this.crowd["row4"], new Vector2(0, mapRec.Y + 736), Color.White);

            s.Draw(this.crowd["row3-4"], new Vector2(391 + slide2.xOffset * mod, mapRec.Y + 757 + jump1.yOffset * mod), Color.White);
            s.Draw(this.crowd["row3-3"], new Vector2(391, mapRec.Y + 757 + jump2.yOffset * mod), Color.White);
            s.Draw(this.crowd["row3-2"], new Vector2(391, mapRec.Y + 757), Color.White);
            s.Draw(this.crowd["row3-1"], new Vector2(391, mapRec.Y + 757 + jump3.yOffset * mod), Color.White);

            s.Draw(this.crowd["row2-4"], new Vector2(372, mapRec.Y + 773 + jump2.yOffset * mod / 2), Color.White);
            s.Draw(this.crowd["row2-3"], new Vector2(372 + slide2.xOffset * mod, mapRec.Y + 773 + jump3.yOffset * mod), Color.White);
            s.Draw(this.crowd["row2-2"], new Vector2(372 + slide1.xOffset * mod, mapRec.Y + 773), Color.White);
            // Rotated sprites use the texture centre as their origin, so the destination is
            // shifted by half the width and height to keep the unrotated top-left level with the
            // neighbouring sprites. The rotation is converted from degrees to radians.
            s.Draw(this.crowd["row2-1"], new Rectangle(372 + crowd["row2-1"].Width / 2, mapRec.Y + 773 + crowd["row2-1"].Height / 2, crowd["row2-1"].Width, crowd["row2-1"].Height), null, Color.White, (float)(rotate1.rotation * Math.PI / 180), new Vector2(crowd["row2-1"].Width / 2, crowd["row2-1"].Height / 2), SpriteEffects.None, 0);

            s.Draw(this.grade, new Vector2(0, mapRec.Y + 884), Color.White);

            s.Draw(this.crowd["row1-4"], new Vector2(330 + slide1.xOffset * mod, mapRec.Y + 801 + jump1.yOffset * mod), Color.White);
            // The (int) cast truncates toward zero; for example, an offset of 3 with mod 1 gives
            // 5.4, which becomes 5.
            s.Draw(this.crowd["row1-3"], new Vector2(330, mapRec.Y + 801 + (int)(jump3.yOffset * mod * 1.8f)), Color.White);
            s.Draw(this.crowd["row1-2"], new Vector2(330, mapRec.Y + 801 + jump2.yOffset * mod / 2), Color.White);
            s.Draw(this.crowd["row1-1"], new Rectangle(330 + crowd["row1-1"].Width / 2, mapRec.Y + 801 + crowd["row1-1"].Height / 2, crowd["row1-1"].Width, crowd["row1-1"].Height), null, Color.White, (float)(rotate2.rotation * Math.PI / 180), new Vector2(crowd["row1-1"].Width / 2, crowd["row1-1"].Height / 2), SpriteEffects.None, 0);

            s.Draw(this.crowd["side2-3"], new Vector2(0, mapRec.Y + 780 + jump1.yOffset * mod), Color.White);
            s.Draw(this.crowd["side2-2"], new Vector2(0 + slide1.xOffset * mod / 2, mapRec.Y + 780 + jump2.yOffset * mod), Color.White);
            s.Draw(this.crowd["side2-1"], new Vector2(0, mapRec.Y + 780 + (int)(jump3.yOffset * mod * 1.5f)), Color.White);

            s.Draw(this.crowd["side1-3"], new Vector2(0, mapRec.Y + 780 + jump2.yOffset * mod), Color.White);
            s.Draw(this.crowd["side1-2"], new Vector2(0 + slide2.xOffset * mod / 2, mapRec.Y + 780 + jump3.yOffset * mod), Color.White);
            s.Draw(this.crowd["side1-1"], new Vector2(0, mapRec.Y + 780 + (int)(jump1.yOffset * mod * 1.8f)), Color.White);

            // right side 
            s.Draw(this.crowd["side2-3"], new Rectangle(2172, mapRec.Y + 780 + (int)(jump1.yOffset * mod), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            // The right stands reuse the left textures flipped horizontally at x 2172, and because
            // the destination is a Rectangle, every scaled offset must be cast to int.
            s.Draw(this.crowd["side2-2"], new Rectangle(2172 + (int)(slide1.xOffset * mod / 2), mapRec.Y + 780 + (int)(jump2.yOffset * mod), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            s.Draw(this.crowd["side2-1"], new Rectangle(2172, mapRec.Y + 780 + (int)(jump3.yOffset * mod * 1.5f), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

            s.Draw(this.crowd["side1-3"], new Rectangle(2172, mapRec.Y + 780 + (int)(jump2.yOffset * mod), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            s.Draw(this.crowd["side1-2"], new Rectangle(2172 + (int)(slide2.xOffset * mod / 2), mapRec.Y + 780 + (int)(jump3.yOffset * mod), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            s.Draw(this.crowd["side1-1"], new Rectangle(2172, mapRec.Y + 780 + (int)(jump1.yOffset * mod * 1.8f), crowd["side2-2"].Width, crowd["side2-2"].Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

            // Background flashes sit above the crowd but below grade2 and the ring that follow.
            foreach (var flash in this.flashes)
                flash.Draw(s);

            s.Draw(this.grade2, new Vector2(0, this.mapRec.Y + 896), Color.White);
            s.Draw(this.ring, new Vector2(94, this.mapRec.Y + 789), Color.White);
            // y1 from UpdateMapAnimations moves the bubble up and down at x 2200.
            s.Draw(this.bookSprayBubble, new Vector2(2200, this.mapRec.Y + 671 + y1), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // This method opens and closes its own batch with a camera transform at factor 1, so
            // it must not be called while another batch on s is still open.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

            if (!game.CurrentChapter.BossFight)
            {
                s.Draw(this.fore, new Rectangle(0, 0, this.fore.Width, this.fore.Height), Color.White);
            }
            else
            {
                // During the fight, the ring's front layer, the foreground flashes and the front
                // crowd rows are drawn over everything from Draw, with the foreground texture
                // placed last.
                s.Draw(this.ringFore, new Vector2(94, mapRec.Y + 789), Color.White);

                foreach (var flash in this.foregroundFlashes)
                {
                    flash.Draw(s);
                }

                var mod = (game.CurrentChapter.CurrentBoss as JanitorBoss).crowdExcitement;
                s.Draw(crowd["fore1-3"], new Vector2(55, this.mapRec.Y + 980 + jump1.yOffset * mod), Color.White);
                s.Draw(crowd["fore1-2"], new Vector2(55, this.mapRec.Y + 980 + jump2.yOffset * mod), Color.White);
                s.Draw(crowd["fore1-1"], new Vector2(55 + slide1.xOffset * mod, this.mapRec.Y + 980 + jump3.yOffset * mod), Color.White);
                s.Draw(crowd["fore2-3"], new Vector2(55, this.mapRec.Y + 980 + jump2.yOffset * mod / 2), Color.White);
                s.Draw(crowd["fore2-2"], new Vector2(55 + slide2.xOffset * mod, this.mapRec.Y + 980 + jump3.yOffset * mod), Color.White);
                s.Draw(crowd["fore2-1"], new Vector2(55 + slide1.xOffset * mod, this.mapRec.Y + 980), Color.White);
                s.Draw(crowd["fore3-3"], new Vector2(55 + slide1.xOffset * mod / 2, this.mapRec.Y + 980 + jump1.yOffset * mod), Color.White);
                s.Draw(crowd["fore3-2"], new Rectangle(55 + crowd["fore3-2"].Width / 2, mapRec.Y + 980 + crowd["fore3-2"].Height / 2, crowd["fore3-2"].Width, crowd["fore3-2"].Height), null, Color.White, (float)(rotate1.rotation * Math.PI / 180), new Vector2(crowd["fore3-2"].Width / 2, crowd["fore3-2"].Height / 2), SpriteEffects.None, 0);
                s.Draw(crowd["fore3-1"], new Vector2(55, this.mapRec.Y + 980 + jump2.yOffset * mod), Color.White);

                s.Draw(this.foreground, new Vector2(0, this.mapRec.Y), Color.White);
            }

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            // A second batch after the base one; the room background is drawn only outside the
            // fight, at its own width and scaled to a height of 720.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            if (!game.CurrentChapter.BossFight)
            {
                s.Draw(this.regBackground, new Rectangle(0, 0, regBackground.Width, 720), Color.White);
            }

            s.End();
        }
    }
}
