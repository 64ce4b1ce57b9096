/*
 * Places a large flag that the player raises once by pressing interact near its base. Update shows
 * or hides a shared interact prompt based on distance. On a press while the player is in the
 * normal state, it marks the flag finished and plays its sound; after that the prompt is removed
 * every frame. Draw layers the pole frame with either the lowered or the raised flag frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class TimeKnightFlag : InteractiveObject
    {
        Player player;

        Rectangle fRec;

        int flagPosY;

        public TimeKnightFlag(int x, int y, Player p, bool foreground, bool faceRight = true) : base(Game1.g, false)
        {
            rec = new Rectangle(x, y, 347, 654);
            player = p;
            // The prompt sits 152 pixels in and 355 pixels down from the top-left of the 347x654
            // flag.
            fRec = new Rectangle(rec.X + 152, rec.Y + 355, 43, 65);
        }

        public override void Update()
        {
            UpdateSoundObject();

            if (!isHidden && !finished)
            {
                if (nearPlayer())
                {
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    {
                        Chapter.effectsManager.AddForeroundFButton(fRec);
                    }

                    #region check input
                    // The gamepad check reads whether the left shoulder is currently held, not
                    // whether it was newly pressed.
                    if (HelperMethods.KeyPressed(Controls.interact.key) || MyGamePad.currentState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        if (player.playerState == Player.PlayerState.normal)
                        {
                            finished = true;
                            Sound.PlaySoundEvent(soundObject, "history_flag_change");
                        }
                    }
                    #endregion
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                    }
                }
            }
            else
            {
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                }
            }
        }

        public bool nearPlayer()
        {
            // Measures from the player's center to a point 200 pixels below the flag's center.
            // With rec at 0,0 that point is 173,527, so a player centered at 200,600 is 27 and 73
            // away and counts as near.
            Point distance = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - (rec.Center.Y + 200)));

            if (distance.X < 75 && distance.Y < 150 && !finished)
            {
                return true;
            }

            return false;
        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                // Source rectangles use the flag's own size, so the sheet holds three 347x654
                // frames: pole, lowered flag, raised flag.
                s.Draw(Game1.interactiveObjects["History Flag"], rec, new Rectangle(0, 0, rec.Width, rec.Height), Color.White);

                if (finished)
                {
                    s.Draw(Game1.interactiveObjects["History Flag"], rec, new Rectangle(rec.Width * 2, 0, rec.Width, rec.Height), Color.White);
                }
                else
                {
                    s.Draw(Game1.interactiveObjects["History Flag"], rec, new Rectangle(rec.Width, 0, rec.Width, rec.Height), Color.White);
                }
            }
        }
    }
}
