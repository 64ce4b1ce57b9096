/*
 * Update counts a 200-tick timer down, and Draw reads it to ease the banner in from the left, hold
 * it, then ease it out rightward, playing a sound as each slide starts and setting finished once
 * the timer hits zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class NewChallengeNotification : Notification
    {
        int timer;

        float messagePosX;

        public NewChallengeNotification()
        {
            timer = 200;
            messagePosX = -193;
        }

        public override void Update()
        {
            if (timer > 0)
                timer--;
        }

        public override void Draw(SpriteBatch s)
        {
            if (timer == 200)
                Sound.PlayGlobalSoundEvent("popup_enter");

            if (messagePosX < 402 && timer > 170)
            {
                float dif = (messagePosX - 390);
                // Moves a fifth of the remaining distance toward 390 each frame; from -193 the
                // first step adds 116.6, giving -76.4.
                messagePosX -= 8 * (dif / 40);
                if (messagePosX > 402)
                    messagePosX = 402;
            }
            else if (timer < 50)
            {
                if (timer == 49)
                    Sound.PlayGlobalSoundEvent("popup_exit");

                float dif = (messagePosX - 1300);
                // Same fifth-per-frame easing, now toward 1300.
                messagePosX -= 8 * (dif / 40);
                if (messagePosX > 1290)
                    messagePosX = 1290;
            }

            if (timer > 0)
                s.Draw(Game1.unlockedChallengeTexture, new Rectangle((int)messagePosX + 50, 165, Game1.unlockedChallengeTexture.Width, Game1.unlockedChallengeTexture.Height), Color.White);
            else
                finished = true;
        }
    }
}
