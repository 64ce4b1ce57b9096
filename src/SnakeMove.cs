/*
 * Runs one attack of the snake boss from a wall or floor hole. A move and hole are chosen, with
 * ChooseRandomMovementFromHole giving a weighted random move for a hole, and stored by
 * SetMovement. After that UpateSnakeMove is called each tick: it counts down a start delay, firing
 * a camera shake, rumble and rock fall at 60 ticks left and the move's sound at zero. Then, every
 * tick, it moves a per-frame damage rectangle in SetDamageRec, lets DamagePlayer hit and knock
 * back the player, and advances the animation. Draw renders the frame texture named by move and
 * frame, flipped by hole, and DrawMapLine shows the red warning line for this move or the queued
 * next one. Reset clears the frame counters and queued move so the same object can run another
 * attack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// One instance holds a single attack at a time. moveType, startingHole, frame and
    /// delayBeforeStart together decide its hit box, texture and warning line. knockBack is
    /// rewritten by SetDamageRec every tick before DamagePlayer reads it and may negate it.
    /// </summary>
    class SnakeMove : MapHazard
    {

        /// <summary>
        /// Current animation frame. HelperMethods.UpdateAnimation advances it, every SetDamageRec
        /// formula uses it as a multiplier, and it is the numeric suffix of the texture key.
        /// </summary>
        int frame;
        /// <summary>
        /// Tick counter between frames, passed by ref to HelperMethods.UpdateAnimation with a delay
        /// of 4. CheckThrowGlob reads it to pick one exact tick.
        /// </summary>
        int frameDelay;
        /// <summary>
        /// Ticks left before the attack begins. While it is above zero nothing is drawn or damaged,
        /// and the values 60 and 0 trigger the rumble and the move sound.
        /// </summary>
        int delayBeforeStart;
        float rotation;
        public MoveType moveType;
        public MoveType tempMoveType;
        /// <summary>
        /// Frame counts per move, keyed by the MoveType member name as ToString returns it. Each
        /// key must match an enum name exactly, or the lookups in UpateSnakeMove and DrawMapLine
        /// throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, int> moveFrameAmounts;
        public StartingHole startingHole;
        public Vector2 position;
        List<Rectangle> collisionRecPool;

        /// <summary>
        /// Size of the full attack sprite. The constructor derives the draw rectangles from 90% of
        /// the width (2079) and the full height.
        /// </summary>
        int textureWidth = 2310;
        int textureHeight = 1215;

        //The chance for each move type to be chosen based on what hole the snake is launching from
        int groundWeight = 33;
        /// <summary>
        /// ChooseRandomMovementFromHole sums these in the order ground, diagonal, corner,
        /// horizontal, vertical, and the five add up to exactly 100.
        /// </summary>
        int cornerWeight = 25;
        int horizontalWeight = 12;
        int diagonalWeight = 20;
        int verticalWeight = 10;

        public Vector2 offsetPosition;//Position of the move relative to there the draw rec will be
        public Vector2 center;//The offset the center of the snake move has on the player, and the origin for drawing
        public Vector2 knockBack;//When the player is hit, they will have this added to their velocity for a lil' bit
        public Vector2 aspCenter;//The draw center for the asp himself
        Matrix snakeTransform;
        Matrix playerTransform;
        public Rectangle damageRec;
        public Rectangle drawRec;
        public Rectangle aspDrawRec;//The draw rec for the asp, who is always draw bigger than the collision snake
        public Rectangle aspSourceRec;//The source rectangle for asp to know what parts of the snake to draw
        Vector2 lineDrawVec;
        AspBoss.SnakeMoveInfo nextMove;//If there is another move that will come out before this one ends, telegraph it

        /// <summary>
        /// d is the damage dealt per hit. All geometry is derived here from the spawn point and the
        /// map rectangle; none of it is recalculated later in this class.
        /// </summary>
        public SnakeMove(float x, float y, Game1 g, int d) : base((int)x, (int)y, g)
        {
            damage = d;

            moveFrameAmounts = new Dictionary<string, int>();
            // Each count is the animation length in UpateSnakeMove and also times the end of the
            // warning line in DrawMapLine.
            moveFrameAmounts.Add("corner", 18);
            moveFrameAmounts.Add("vertical", 16);
            moveFrameAmounts.Add("horizontal", 20);
            moveFrameAmounts.Add("diagonal", 19);
            moveFrameAmounts.Add("ground", 18);

            position = new Vector2(x, y);
            collisionRecPool = new List<Rectangle>();
            for (int i = 0; i < 10; i++)
            {
                collisionRecPool.Add(new Rectangle());
            }
            knockBack = new Vector2();
            center = new Vector2(858, 421);
            aspCenter = new Vector2(1039.5f, 607);
            // Shifts the spawn point to the sprite's center: X = 231 + x + 1039.5, i.e. x +
            // 1270.5, and Y = y + 607, because 1215 / 2 is integer division.
            offsetPosition = new Vector2(textureWidth * 0.1f + position.X + textureWidth * 0.9f / 2, position.Y + textureHeight / 2);
            drawRec = new Rectangle((int)offsetPosition.X, (int)offsetPosition.Y, (int)(textureWidth * 0.9f), textureHeight);
            aspDrawRec = new Rectangle((int)offsetPosition.X, (int)offsetPosition.Y, (int)(textureWidth * 0.9f), textureHeight);
            // Trims about 5% from each side of the 2310-pixel texture (X from 115, width 2079), so
            // the source width matches aspDrawRec.
            aspSourceRec = new Rectangle((int)(textureWidth * 0.05f), 0, (int)(textureWidth * 0.9f), textureHeight);
            // The warning line is anchored at a fixed world point. X = 2582 + 858 = 3440, and Y =
            // mapRec.Y + 116 + 421; DrawMapLine draws there with center as origin.
            lineDrawVec = new Vector2(2582 + center.X, game.CurrentChapter.CurrentMap.mapRec.Y + 116 + center.Y);
        }

        public void ResetRectangle(Rectangle r)
        {
            r.X = 0;
            r.Y = 0;
            r.Width = 0;
            r.Height = 0;
        }

        public void ResetCollisionRecs()
        {
            for (int i = 0; i < collisionRecPool.Count; i++)
            {
                ResetRectangle(collisionRecPool[i]);
            }
        }

        /// <summary>
        /// Clears the animation counters and the queued next move so the object can be reused. It
        /// leaves moveType, startingHole and delayBeforeStart alone, so SetMovement is needed
        /// before the next attack runs.
        /// </summary>
        public void Reset()
        {
            frame = 0;
            frameDelay = 0;
            nextMove = null;
            ResetCollisionRecs();
        }

        /// <summary>
        /// Stores the attack without touching frame or frameDelay, so calling Reset first is what
        /// starts the animation at frame 0. A delayBeforeStart of 0 or less skips the countdown
        /// branch, so neither the rumble at 60 nor the start sound plays. A delay under 60 skips
        /// only the rumble.
        /// </summary>
        public void SetMovement(MoveType moveType, StartingHole startingHole, int delayBeforeStart, AspBoss.SnakeMoveInfo nextMove = null)
        {
            this.moveType = moveType;
            this.startingHole = startingHole;
            this.delayBeforeStart = delayBeforeStart;
            this.nextMove = nextMove;
        }

        /// <summary>
        /// Only forwards to MapHazard.Update; the attack itself advances solely through
        /// UpateSnakeMove.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Drives one tick of the attack. It returns false on every countdown tick; after the delay
        /// it returns what HelperMethods.UpdateAnimation reports for this move's frame count.
        /// Example: with a delay of 90 the rumble fires on the 30th call, the move sound on the
        /// 90th, and hit checks start on the 91st.
        /// </summary>
        public bool UpateSnakeMove()
        {
            if (delayBeforeStart <= 0)
            {
                // SetDamageRec must run before DamagePlayer. It moves the box to the current frame
                // and rewrites knockBack, which DamagePlayer may then negate for this tick only.
                SetDamageRec();
                DamagePlayer();
                return HelperMethods.UpdateAnimation(ref frameDelay, 4, ref frame, moveFrameAmounts[moveType.ToString()]);

            }
            else
            {
                delayBeforeStart--;
                //Things to do at a set interval
                if (delayBeforeStart <= 0)
                {
                    // Runs on the tick the countdown reaches exactly 0. The move's sound always
                    // plays, and Next(5) == 0 adds a rock fall with its sound one time in five.
                    PlaySnakeMoveSound();
                    if (Game1.randomNumberGen.Next(5) == 0)
                    {
                        // Any map that is not LairOfTheAsp is cast to AxisLairOfTheAsp; both
                        // expose the same fallingRocks and foregroundRocks pair.
                        if (game.CurrentChapter.CurrentMap is LairOfTheAsp)
                        {
                            (game.CurrentChapter.CurrentMap as LairOfTheAsp).fallingRocks.Activate(1, 10, 2);
                            (game.CurrentChapter.CurrentMap as LairOfTheAsp).foregroundRocks.Activate(1, 10, 2);
                        }
                        else
                        {
                            (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).fallingRocks.Activate(1, 10, 2);
                            (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).foregroundRocks.Activate(1, 10, 2);
                        }
                        Sound.PlayGlobalSoundEvent("asp_rocks_fall");
                    }
                }
                // Exactly 60 ticks before the strike, which is also when DrawMapLine starts
                // showing the warning. At this point the camera shakes, the large rumble plays and
                // rocks always fall.
                if (delayBeforeStart == 60)
                {
                    game.Camera.ShakeCamera(70, 1, false);
                    Sound.PlayGlobalSoundEvent("asp_rumble_large");

                    if (game.CurrentChapter.CurrentMap is LairOfTheAsp)
                    {
                        (game.CurrentChapter.CurrentMap as LairOfTheAsp).fallingRocks.Activate(1, 10, 2);
                        (game.CurrentChapter.CurrentMap as LairOfTheAsp).foregroundRocks.Activate(1, 10, 2);
                    }
                    else
                    {
                        (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).fallingRocks.Activate(1, 10, 2);
                        (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).foregroundRocks.Activate(1, 10, 2);
                    }
                    Sound.PlayGlobalSoundEvent("asp_rocks_fall");

                }
            }
            return false;
        }

        /// <summary>
        /// Maps each move type to its own global sound event; any other value plays nothing.
        /// </summary>
        public void PlaySnakeMoveSound()
        {
            switch (moveType)
            {
                case MoveType.corner:
                    {
                        Sound.PlayGlobalSoundEvent("asp_corner_move");
                        break;
                    }
                case MoveType.vertical:
                    {
                        Sound.PlayGlobalSoundEvent("asp_vertical_move");
                        break;
                    }
                case MoveType.horizontal:
                    {
                        Sound.PlayGlobalSoundEvent("asp_horizontal_move");
                        break;
                    }
                case MoveType.diagonal:
                    {
                        Sound.PlayGlobalSoundEvent("asp_diagonal_move");
                        break;
                    }
                case MoveType.ground:
                    {
                        Sound.PlayGlobalSoundEvent("asp_ground_move");
                        break;
                    }
                default:
                    {
                        break;
                    }

            }
        }

        /// <summary>
        /// Reports whether a glob should be thrown this tick. Ground and corner moves never throw;
        /// the others roll only on the tick where frame is 2 and frameDelay is 3. Next(100) returns
        /// 0 to 99 and the test is &lt;=, so a chance of 30 passes for 31 of 100 values, and 99 or
        /// more always passes.
        /// </summary>
        public bool CheckThrowGlob(int chance)
        {
            if (moveType == MoveType.ground || moveType == MoveType.corner)
            {
                ;
            }
            else if (frame == 2 && frameDelay == 3)
            {
                if (Game1.randomNumberGen.Next(100) <= chance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves damageRec to the snake's head for the current frame and sets knockBack for this
        /// move and hole. Each case is a linear path: a start offset from position or
        /// offsetPosition plus a fixed step per frame. Moves that end early shrink the box to zero
        /// width and height but keep its last X and Y.
        /// </summary>
        public void SetDamageRec()
        {
            switch (moveType)
            {
                case MoveType.vertical:
                    {
                        // Vertical knockBack.X is a magnitude only; DamagePlayer negates it when
                        // the player's center is left of the box center.
                        knockBack.X = 35;
                        switch (startingHole)
                        {
                            case StartingHole.botLeft:
                                {
                                    damageRec.X = (int)offsetPosition.X - 560;
                                    // Bottom holes rise 200 per frame from offsetPosition.Y + 455,
                                    // and top holes fall 200 per frame from offsetPosition.Y -
                                    // 600. Left holes sit at offsetPosition.X - 560, right holes
                                    // at + 460. Example: botLeft on frame 3 puts the box top at
                                    // offsetPosition.Y - 145.
                                    damageRec.Y = (int)offsetPosition.Y + 455 - 200 * frame;
                                    damageRec.Width = 100;
                                    damageRec.Height = 150;
                                    // Bottom-hole strikes push the player upward (-17), top-hole
                                    // strikes downward (10).
                                    knockBack.Y = -17;
                                    break;
                                }
                            case StartingHole.topLeft:
                                {
                                    damageRec.X = (int)offsetPosition.X - 560;
                                    damageRec.Y = (int)offsetPosition.Y - 600 + 200 * frame;
                                    damageRec.Width = 100;
                                    damageRec.Height = 150;
                                    knockBack.Y = 10;
                                    break;
                                }
                            case StartingHole.topRight:
                                {
                                    damageRec.X = (int)offsetPosition.X + 460;
                                    damageRec.Y = (int)offsetPosition.Y - 600 + 200 * frame;
                                    damageRec.Width = 100;
                                    damageRec.Height = 150;
                                    knockBack.Y = 10;
                                    break;
                                }
                            case StartingHole.botRight:
                                {
                                    damageRec.X = (int)offsetPosition.X + 460;
                                    damageRec.Y = (int)offsetPosition.Y + 455 - 200 * frame;
                                    damageRec.Width = 100;
                                    damageRec.Height = 150;
                                    knockBack.Y = -17;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }

                        }
                        break;
                    }
                case MoveType.horizontal:
                    {
                        // Set to 13 on every call, so DamagePlayer's flip to -13 for a player
                        // above the box lasts one tick.
                        knockBack.Y = 13;
                        if (frame >= 10)
                        {
                            ;
                        }
                        else
                        {
                            switch (startingHole)
                            {
                                case StartingHole.midLeft:
                                    {
                                        // midLeft travels right 190 per frame from position.X +
                                        // 350; frame 3 gives position.X + 920.
                                        damageRec.X = (int)position.X + 350 + 190 * frame;
                                        damageRec.Y = (int)offsetPosition.Y - 50;
                                        damageRec.Width = 150;
                                        damageRec.Height = 100;
                                        knockBack.X = 40;
                                        break;
                                    }
                                case StartingHole.midRight:
                                    {
                                        // The -300 + 300 cancels, so midRight starts at position.X
                                        // + 2079 (the drawRec width) and travels left 190 per
                                        // frame; frame 3 gives position.X + 1509.
                                        damageRec.X = (int)position.X + drawRec.Width - 300 + 300 - 190 * frame;
                                        damageRec.Y = (int)offsetPosition.Y - 50;
                                        damageRec.Width = 150;
                                        damageRec.Height = 100;
                                        knockBack.X = -40;
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }

                        }
                        break;
                    }
                case MoveType.ground:
                    {
                        knockBack.Y = -13;
                        // The ground sweep hits only on frames 0 to 7. From frame 8 the box keeps
                        // its position but has no size.
                        if (frame >= 8)
                        {
                            damageRec.Width = 0;
                            damageRec.Height = 0;
                        }
                        else
                        {
                            switch (startingHole)
                            {
                                case StartingHole.botLeft:
                                    {
                                        // botLeft slides right 180 per frame from position.X +
                                        // 450, in a band 300 above the bottom of drawRec
                                        // (position.Y + 915). Frame 7 halves the width to 100 and
                                        // keeps the left edge.
                                        damageRec.X = (int)position.X + 450 + 180 * frame;
                                        damageRec.Y = (int)position.Y + drawRec.Height - 300;
                                        damageRec.Width = 200;
                                        damageRec.Height = 100;
                                        knockBack.X = 40;
                                        if (frame == 7)
                                            damageRec.Width = 100;
                                        break;
                                    }
                                case StartingHole.botRight:
                                    {
                                        // botRight mirrors this leftward from position.X + 1879.
                                        damageRec.X = (int)position.X + drawRec.Width - 200 - 180 * frame;
                                        damageRec.Y = (int)position.Y + drawRec.Height - 300;
                                        damageRec.Width = 200;
                                        damageRec.Height = 100;
                                        knockBack.X = -40;

                                        if (frame == 7)
                                        {
                                            // On frame 7 the half-width box moves 100 right so it
                                            // ends where the full box would: the full box starts
                                            // at position.X + 619, the narrowed one at + 719, and
                                            // both end at + 819.
                                            damageRec.X = (int)position.X + drawRec.Width - 100 - 180 * frame;
                                            damageRec.Width = 100;
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                case MoveType.corner:
                    {
                        // Corner hits only on frames 0 to 4, while the head climbs out, and again
                        // on frame 15 with a large 400 by 450 box. Every other frame shrinks the
                        // box to zero size.
                        if (frame >= 5 && frame != 15)
                        {
                            damageRec.Width = 0;
                            damageRec.Height = 0;
                        }
                        else
                        {
                            switch (startingHole)
                            {
                                case StartingHole.botLeft:
                                    {
                                        if (frame == 15)
                                        {
                                            // The frame-15 box on the left holes starts at
                                            // position.X + 300. Bottom uses position.Y + 615 and
                                            // top position.Y + 150.
                                            damageRec.X = (int)position.X + 300;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 600;
                                            damageRec.Width = 400;
                                            damageRec.Height = 450;
                                            // All four holes use +40 here. DamagePlayer negates it
                                            // when the player's center is left of the box center,
                                            // so the push points away from the box.
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        else
                                        {
                                            // botLeft frames 0 to 4 move 100 left and 90 up per
                                            // frame from (position.X + 780, position.Y + 895);
                                            // frame 4 gives (position.X + 380, position.Y + 535).
                                            damageRec.X = (int)position.X + 780 - 100 * frame;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 320 - 90 * frame;
                                            damageRec.Width = 120;
                                            damageRec.Height = 150;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        break;
                                    }
                                case StartingHole.topLeft:
                                    {
                                        if (frame == 15)
                                        {
                                            damageRec.X = (int)position.X + 300;
                                            damageRec.Y = (int)position.Y + 600 - 450;
                                            damageRec.Width = 400;
                                            damageRec.Height = 450;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        else
                                        {
                                            damageRec.X = (int)position.X + 780 - 100 * frame;
                                            // topLeft uses the same X path but moves down 90 per
                                            // frame from position.Y + 170.
                                            damageRec.Y = (int)position.Y + 170 + 90 * frame;
                                            damageRec.Width = 120;
                                            damageRec.Height = 150;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        break;
                                    }
                                case StartingHole.botRight:
                                    {
                                        if (frame == 15)
                                        {
                                            // The frame-15 box on the right holes starts at
                                            // position.X + 1809, 2079 - 270.
                                            damageRec.X = (int)position.X + drawRec.Width - 270;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 600;
                                            damageRec.Width = 400;
                                            damageRec.Height = 450;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        else
                                        {
                                            // Right holes start at position.X + 1629 (2079 - 450)
                                            // and move right 100 per frame, mirroring the left
                                            // holes.
                                            damageRec.X = (int)position.X + drawRec.Width - 450 + 100 * frame;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 320 - 90 * frame;
                                            damageRec.Width = 120;
                                            damageRec.Height = 150;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        break;
                                    }
                                case StartingHole.topRight:
                                    {
                                        if (frame == 15)
                                        {
                                            damageRec.X = (int)position.X + drawRec.Width - 270;
                                            damageRec.Y = (int)position.Y + 600 - 450;
                                            damageRec.Width = 400;
                                            damageRec.Height = 450;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        else
                                        {
                                            damageRec.X = (int)position.X + drawRec.Width - 450 + 100 * frame;
                                            damageRec.Y = (int)position.Y + 170 + 90 * frame;
                                            damageRec.Width = 120;
                                            damageRec.Height = 150;
                                            knockBack.X = 40;
                                            knockBack.Y = -13;

                                        }
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                case MoveType.diagonal:
                    {
                        // Diagonal hits on frames 0 to 8 only.
                        if (frame >= 9)
                        {
                            damageRec.Width = 0;
                            damageRec.Height = 0;
                        }
                        else
                        {
                            switch (startingHole)
                            {
                                case StartingHole.botLeft:
                                    {
                                        // botLeft climbs 170 right and 70 up per frame from
                                        // (position.X + 590, position.Y + 815). On frames 7 and 8,
                                        // X is pinned at position.X + 1760 and Y rises 80 per
                                        // frame instead, so frame 7 sits at position.Y + 255.
                                        damageRec.X = (int)position.X + 590 + 170 * frame;
                                        damageRec.Y = (int)position.Y + drawRec.Height - 400 - 70 * frame;
                                        damageRec.Width = 100;
                                        damageRec.Height = 100;
                                        knockBack.X = 40;
                                        knockBack.Y = -13;
                                        if (frame > 6)
                                        {
                                            damageRec.X = (int)position.X + 570 + 1190;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 400 - 80 * frame;
                                        }
                                        break;
                                    }
                                case StartingHole.topLeft:
                                    {
                                        damageRec.X = (int)position.X + 590 + 170 * frame;
                                        // topLeft uses the same X path but descends from
                                        // position.Y + 280, switching to position.Y + 250 plus 80
                                        // per frame on frames 7 and 8.
                                        damageRec.Y = (int)position.Y + 280 + 70 * frame;
                                        damageRec.Width = 100;
                                        damageRec.Height = 100;
                                        knockBack.X = 40;
                                        knockBack.Y = -13;
                                        if (frame > 6)
                                        {
                                            damageRec.X = (int)position.X + 570 + 1190;
                                            damageRec.Y = (int)position.Y + 250 + 80 * frame;
                                        }
                                        break;
                                    }
                                case StartingHole.botRight:
                                    {
                                        // botRight mirrors with X starting at position.X + 1874,
                                        // moving left 170 per frame and pinned at position.X + 704
                                        // on frames 7 and 8.
                                        damageRec.X = (int)position.X + drawRec.Width - 205 - 170 * frame;
                                        damageRec.Y = (int)position.Y + drawRec.Height - 400 - 70 * frame;
                                        damageRec.Width = 100;
                                        damageRec.Height = 100;
                                        // DamagePlayer never flips diagonal knockBack, so the
                                        // values set per hole here are used exactly as written.
                                        knockBack.X = -40;
                                        knockBack.Y = 10;
                                        if (frame > 6)
                                        {
                                            damageRec.X = (int)position.X + drawRec.Width - 185 - 1190;
                                            damageRec.Y = (int)position.Y + drawRec.Height - 400 - 80 * frame;
                                        }
                                        break;
                                    }
                                case StartingHole.topRight:
                                    {
                                        damageRec.X = (int)position.X + drawRec.Width - 205 - 170 * frame;
                                        damageRec.Y = (int)position.Y + 280 + 70 * frame;
                                        damageRec.Width = 100;
                                        damageRec.Height = 100;
                                        knockBack.X = -40;
                                        knockBack.Y = 10;
                                        if (frame > 6)
                                        {
                                            damageRec.X = (int)position.X + drawRec.Width - 185 - 1190;
                                            damageRec.Y = (int)position.Y + 250 + 80 * frame;
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs the MapHazard version first, then applies this move's own hit: damage and knockBack
        /// when damageRec overlaps the player's VitalRec. The flips change the knockBack field
        /// itself. SetDamageRec writes the sign back on every call for vertical and horizontal, and
        /// on the active corner frames.
        /// </summary>
        public override void DamagePlayer()
        {
            base.DamagePlayer();
            if (damageRec.Intersects(Game1.g.Player.VitalRec))
            {
                Game1.g.Player.TakeDamage(damage, 30, DamageType.normal);
                // Only corner and vertical take the horizontal push from the player's side: a
                // player whose center is left of the box center is pushed left.
                if (moveType != MoveType.ground && moveType != MoveType.horizontal && moveType != MoveType.diagonal)
                {
                    if (Game1.g.Player.VitalRec.Center.X < damageRec.Center.X)
                    {
                        knockBack.X = -knockBack.X;
                    }
                }
                else if (moveType == MoveType.horizontal)
                {
                    // Horizontal decides the vertical push instead: a player above the box center
                    // is pushed up (-13), otherwise down.
                    if (Game1.g.Player.VitalRec.Center.Y < damageRec.Center.Y)
                    {
                        knockBack.Y = -knockBack.Y;
                    }
                }
                Game1.g.Player.KnockPlayerBack(knockBack, 45);
            }
        }

        /// <summary>
        /// Picks a move for a hole by a weighted roll over 0 to 100 inclusive. The cumulative
        /// thresholds are 33 ground, 53 diagonal, 78 corner, 90 horizontal and 100 vertical, and
        /// moves that cannot start from that hole are rerolled. The weights must add to at least
        /// 100, because a roll above the sum matches no branch and leaves tempMoveType as it was.
        /// </summary>
        public MoveType ChooseRandomMovementFromHole(StartingHole hole)
        {

            switch (hole)
            {
                case StartingHole.botLeft:
                case StartingHole.botRight:
                    {
                        do
                        {
                            // Bottom holes reroll horizontal, leaving ground 34, diagonal 20,
                            // corner 25 and vertical 10 out of 89 outcomes.
                            int chosenMove = Game1.randomNumberGen.Next(100 + 1);
                            if (chosenMove <= groundWeight)
                                tempMoveType = MoveType.ground;
                            else if (chosenMove <= groundWeight + diagonalWeight)
                                tempMoveType = MoveType.diagonal;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight)
                                tempMoveType = MoveType.corner;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight + horizontalWeight)
                                tempMoveType = MoveType.horizontal;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight + horizontalWeight + verticalWeight)
                                tempMoveType = MoveType.vertical;
                        } while (tempMoveType == MoveType.horizontal);
                        return tempMoveType;
                    }
                case StartingHole.midLeft:
                case StartingHole.midRight:
                    {
                        do
                        {
                            // Mid holes always give horizontal; the loop condition is never true
                            // for it, so the body runs once.
                            tempMoveType = MoveType.horizontal;
                        } while (tempMoveType == MoveType.diagonal || tempMoveType == MoveType.vertical || tempMoveType == MoveType.ground);
                        return tempMoveType;
                    }
                case StartingHole.topLeft:
                case StartingHole.topRight:
                    {
                        do
                        {
                            // Top holes reroll both horizontal and ground, leaving diagonal 20,
                            // corner 25 and vertical 10 out of 55 outcomes.
                            int chosenMove = Game1.randomNumberGen.Next(100 + 1);
                            if (chosenMove <= groundWeight)
                                tempMoveType = MoveType.ground;
                            else if (chosenMove <= groundWeight + diagonalWeight)
                                tempMoveType = MoveType.diagonal;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight)
                                tempMoveType = MoveType.corner;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight + horizontalWeight)
                                tempMoveType = MoveType.horizontal;
                            else if (chosenMove <= groundWeight + diagonalWeight + cornerWeight + horizontalWeight + verticalWeight)
                                tempMoveType = MoveType.vertical;
                        } while (tempMoveType == MoveType.horizontal || tempMoveType == MoveType.ground);
                        return tempMoveType;
                    }
                default:
                    {
                        return MoveType.corner;
                    }
            }
        }


        /// <summary>
        /// Draws the current frame only once the delay is over. The flip comes from the hole, so
        /// one set of textures serves all holes: right holes mirror horizontally, topLeft
        /// vertically, topRight both, and botLeft and midLeft draw as stored.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            SpriteEffects se = SpriteEffects.None;
            switch (startingHole)
            {
                case StartingHole.midRight:
                case StartingHole.botRight:
                    {
                        se = SpriteEffects.FlipHorizontally;
                        break;
                    }
                case StartingHole.topLeft:
                    {
                        se = SpriteEffects.FlipVertically;
                        break;
                    }
                case StartingHole.topRight:
                    {
                        se = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Copied on each draw, so a change to offsetPosition.X moves the sprite; aspDrawRec.Y
            // keeps its constructor value.
            aspDrawRec.X = (int)offsetPosition.X;

            if (delayBeforeStart <= 0)
            {
                // Each move has its own anchor. Ground is drawn 315 below the rectangle top with
                // origin (583, 0); horizontal 531 below with the trimmed 2079-pixel source;
                // vertical 456 or 1464 to the right for left or right holes; diagonal with origin
                // (559, 607). Rotation is given in degrees and converted to radians.
                if (moveType == MoveType.ground)
                {
                    s.Draw(AspBoss.aspTextures[GetTextureName()], new Vector2(aspDrawRec.X, aspDrawRec.Y + 315), null, Color.White, (float)(rotation * (Math.PI / 180)), new Vector2(583, 0), 1, se, 0);
                }
                else if (moveType == MoveType.horizontal)
                {
                    s.Draw(AspBoss.aspTextures[GetTextureName()], new Vector2(aspDrawRec.X, aspDrawRec.Y + 531), new Rectangle(115, 0, 2079, 1215), Color.White, (float)(rotation * (Math.PI / 180)), aspCenter, 1, se, 0);
                }
                else if (moveType == MoveType.vertical)
                {
                    s.Draw(AspBoss.aspTextures[GetTextureName()], new Vector2(aspDrawRec.X + (startingHole == StartingHole.botLeft || startingHole == StartingHole.topLeft ? 456 : 1464), aspDrawRec.Y), null, Color.White, (float)(rotation * (Math.PI / 180)), aspCenter, 1, se, 0);
                }
                else if (moveType == MoveType.diagonal)
                {
                    s.Draw(AspBoss.aspTextures[GetTextureName()], new Vector2(aspDrawRec.X, aspDrawRec.Y), null, Color.White, (float)(rotation * (Math.PI / 180)), new Vector2(559, 607), 1, se, 0);
                }
                else
                {
                    // Corner, the remaining type, uses the rectangle overload, fitting the 2079 by
                    // 1215 source into aspDrawRec around aspCenter.
                    s.Draw(AspBoss.aspTextures[GetTextureName()], aspDrawRec, aspSourceRec, Color.White, (float)(rotation * (Math.PI / 180)), aspCenter, se, 0);
                }
            }

        }

        /// <summary>
        /// Draws the red warning line at lineDrawVec, faded by alpha. During the last 60 delay
        /// ticks, and until 5 frames before the animation ends, it shows this move's line, e.g.
        /// through frame 12 of the 18-frame ground move. After that, if a next move is queued, it
        /// shows that move's line with that move's own flip.
        /// </summary>
        public void DrawMapLine(SpriteBatch s, float alpha = 1f)
        {
            SpriteEffects se = SpriteEffects.None;
            switch (startingHole)
            {
                case StartingHole.midRight:
                case StartingHole.botRight:
                    {
                        se = SpriteEffects.FlipHorizontally;
                        break;
                    }
                case StartingHole.topLeft:
                    {
                        se = SpriteEffects.FlipVertically;
                        break;
                    }
                case StartingHole.topRight:
                    {
                        se = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                        break;
                    }
            }
            // Line textures are looked up by move name plus "Line", so each MoveType needs such a
            // key in AspBoss.aspTextures.
            if (frame < moveFrameAmounts[moveType.ToString()] - 5 && delayBeforeStart <= 60)
            {
                { s.Draw(AspBoss.aspTextures[moveType.ToString() + "Line"], lineDrawVec, null, Color.Red * alpha, (float)(rotation * (Math.PI / 180)), center, 1, se, 0); }
            }
            else if (nextMove != null && delayBeforeStart <= 60)
            {
                SpriteEffects se2 = SpriteEffects.None;
                switch (nextMove.startingHole)
                {
                    case StartingHole.midRight:
                    case StartingHole.botRight:
                        {
                            se2 = SpriteEffects.FlipHorizontally;
                            break;
                        }
                    case StartingHole.topLeft:
                        {
                            se2 = SpriteEffects.FlipVertically;
                            break;
                        }
                    case StartingHole.topRight:
                        {
                            se2 = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                            break;
                        }
                }
                { s.Draw(AspBoss.aspTextures[nextMove.moveType.ToString() + "Line"], lineDrawVec, null, Color.Red * alpha, (float)(rotation * (Math.PI / 180)), center, 1, se2, 0); }
            }
        }

        /// <summary>
        /// Builds the texture key from the move name and frame number; corner on frame 7 gives
        /// "corner7". aspTextures therefore needs a key for every frame the animation reaches.
        /// </summary>
        public string GetTextureName()
        {
            return moveType.ToString() + frame.ToString();
        }

        /// <summary>
        /// Three rows of holes on each side. Mid holes only launch horizontal moves, and the hole
        /// alone picks the sprite flip.
        /// </summary>
        public enum StartingHole { topLeft, midLeft, botLeft, topRight, midRight, botRight }
        /// <summary>
        /// Member names double as keys in moveFrameAmounts and as texture key prefixes, so renaming
        /// one breaks those lookups.
        /// </summary>
        public enum MoveType { corner, vertical, horizontal, diagonal, ground }
    }
}
