/*
 * Places a talking character who reacts when the player is close, in the normal state, and presses
 * interact. If the player carries the story item "The Jarod Stone", it says its thanks line and
 * vanishes in a smoke puff; otherwise it says its hello line. Update runs the optional floating
 * motion and the interaction. nearPlayer sets the reach used by both Update and Draw, and Draw
 * keeps the shared foreground F-button list in step with that reach.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class JarodKhan : InteractiveObject
    {
        Player player;
        public bool floating;
        string thanks;
        string hello;
        /// <summary>
        /// Tilt in degrees. Float raises it by 0.05 per frame, and Draw converts it with the
        /// radians-per-degree factor, pivoting at (266, 244) in the sprite.
        /// </summary>
        public float rotation;
        float velocity = 0;
        /// <summary>
        /// rec.Y is set to initialPosY plus posYOffset. velocity only tracks how far the current
        /// swing has gone and never moves rec directly.
        /// </summary>
        float posYOffset = 0;
        float initialPosY = 0;
        bool floatingUp = false;
        public bool showFButton = true;

        public JarodKhan(int x, int y, Player p, bool foreground, string thanksText, string helloText, bool faceRight = true)
            : base(Game1.g, foreground)
        {
            rec = new Rectangle(x, y, 516, 398);
            player = p;
            facingRight = faceRight;
            hello = helloText;
            thanks = thanksText;
        }

        public void Float()
        {
            // Zero means the base height has not been captured yet. The first call records rec.Y
            // and starts velocity at a random point in [-0.5, 0.5).
            if (initialPosY == 0)
            {
                initialPosY = rec.Y;
                velocity = (float)Game1.randomNumberGen.NextDouble() - 0.5f;
            }

            rotation += 0.05f;

            if (rotation >= 360)
                rotation = 0;

            // Starting from velocity 0, the offset grows by 0.4 px per frame for 28 frames, about
            // 11 px down the screen, until velocity reaches 0.5. It then shrinks for about 56
            // frames, until velocity reaches -0.5.
            if (floatingUp == false)
            {
                velocity += 0.018f;
                posYOffset += 0.4f;
                if (velocity >= 0.5)
                    floatingUp = true;
            }
            else
            {
                velocity -= 0.018f;
                posYOffset += -0.4f;
                if (velocity <= -0.5)
                    floatingUp = false;
            }

            rec.Y = (int)initialPosY + (int)posYOffset;

            // While floating, this empties every foreground F-button prompt each frame, and Draw
            // adds this one back when the player is near.
            Chapter.effectsManager.foregroundFButtonRecs.Clear();
        }

        public override void Update()
        {
            if (!finished && !isHidden)
            {
                if (floating)
                {
                    Float();
                }

                if (HelperMethods.InteractPressed())
                {
                    if (nearPlayer() && (int)player.playerState == (int)PlayerState.normalState)
                    {
                        if (player.StoryItems.ContainsKey("The Jarod Stone") == true)
                        {
                            // Clearing first means the new line replaces any dialogue still
                            // queued.
                            Chapter.effectsManager.ClearDialogue();
                            Chapter.effectsManager.AddInGameDialogue(thanks, "Jarod Khan", "Normal", 200);
                            finished = true;

                            // The puff is 250 x 250, centered horizontally on the character and
                            // centered 50 px below its center.
                            Chapter.effectsManager.AddSmokePoof(new Rectangle(rec.Center.X - 125, rec.Center.Y - 75, 250, 250), 2);
                            Sound.PlayPlayerRandomRegularPoof();
                        }
                        else
                        {
                            Chapter.effectsManager.ClearDialogue();
                            Chapter.effectsManager.AddInGameDialogue(hello, "Jarod Khan", "Normal", 200);
                        }
                    }
                }
            }
        }

        public bool nearPlayer()
        {
            Point point = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));

            if (point.X < 175 && point.Y < 130)
                return true;

            return false;
        }

        public override void Draw(SpriteBatch s)
        {
            Rectangle fBtnRec = new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y + 30, 43, 65);
            if (!finished && !isHidden)
            {
                s.Draw(game.NPCSprites["Jarod Khan"], new Vector2(rec.X + 266, rec.Y + 244), null, Color.White, rotation * (0.01745328f), new Vector2(266, 244), 1, (facingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

                if (nearPlayer())
                {
                    if (showFButton && !Chapter.effectsManager.foregroundFButtonRecs.Contains(fBtnRec))
                        Chapter.effectsManager.AddForeroundFButton(fBtnRec);
                }
                else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fBtnRec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fBtnRec);
                }
            }
            else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fBtnRec))
            {
                Chapter.effectsManager.foregroundFButtonRecs.Remove(fBtnRec);
            }
        }
    }
}
