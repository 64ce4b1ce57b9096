/*
 * Keeps a floating, glowing lock that the player opens by pressing interact while overlapping it
 * and carrying the named story item. Update drives a pulsing glow, random idle twitch frames and
 * an interact prompt until CheckLock takes the item and sets openingLock. From then on Update
 * hands each frame to KillLock, which waits, puffs smoke, marks the lock finished and plays the
 * optional completion sound. Draw bobs the lock up and down, draws the lock frame over a glow
 * layer, and stops drawing once the lock is finished.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class IndependentDoorLock : InteractiveObject
    {
        /// <summary>
        /// Pulses between about 0 and 1 in steps of 0.02, so one full brighten-and-dim swing takes
        /// roughly 100 frames.
        /// </summary>
        float glowAlpha;
        /// <summary>
        /// Vertical bob offset in pixels, added to rec.Y only when drawing; rec itself never moves,
        /// so the hit area stays put.
        /// </summary>
        float lockPosY;
        bool increaseGlow = false;        
        bool openingLock = false;

        string itemNameToUnlock;
        /// <summary>
        /// Counter for the bob, advanced by Draw rather than by Update.
        /// </summary>
        int floatCycle;

        SpriteEffects flip = SpriteEffects.None;

        /// <summary>
        /// Interact prompt, 43x65, centered over the lock and 100 pixels above its top. This same
        /// rectangle value is added to and removed from the shared prompt list, so it has to stay
        /// unchanged after construction for the removal to match.
        /// </summary>
        Rectangle frec;

        SoundEmitter completionSound;
        string completionSoundName;

        public IndependentDoorLock(int x, int y, Game1 g, string itemName, bool facingRight = true) : base(g, false)
        {
            rec = new Rectangle(x, y, 95, 172);
            itemNameToUnlock = itemName;
            this.facingRight = facingRight;
            frec = new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y - 100, 43, 65);
                

            if (facingRight == false)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
        }

        /// <summary>
        /// Frames sit side by side in the top row, 95 pixels apart, so frameState 4 (the open frame
        /// set by CheckLock) reads from x 380.
        /// </summary>
        public Rectangle GetSourceRectangle()
        {
            return new Rectangle(95 * frameState, 0, 95, 172);
        }

        /// <summary>
        /// Only stores the emitter and event name; the sound plays when KillLock finishes the lock,
        /// and nothing plays if this was never called.
        /// </summary>
        public void SetCompletionSound(ref SoundEmitter emitter, string eventName)
        {
            completionSound = emitter;
            completionSoundName = eventName;
        }

        public override void Update()
        {
            // Once KillLock nulls the item name and sets finished, this whole block is skipped, so
            // the lock stops animating and stops reacting to the player.
            if (itemNameToUnlock != string.Empty && itemNameToUnlock != null && finished == false)
            {

                #region shine cycle
                if (increaseGlow)
                {
                    glowAlpha += 0.02f;

                    if (glowAlpha > 1)
                    {
                        increaseGlow = false;
                    }
                }
                else
                {
                    glowAlpha -= 0.02f;

                    if (glowAlpha < 0)
                    {
                        increaseGlow = true;
                    }
                }
                #endregion

                if (openingLock == false)
                {
                    // Idle twitch: when the timer runs out, a random frame from 0 to 3 is picked;
                    // frame 1 holds for only 5 frames, the others for 20 to 119.
                    frameTimer -= 1;

                    if (frameTimer <= 0)
                    {
                        frameState = Game1.randomNumberGen.Next(0,4);

                        if (frameState == 1)
                        {
                            frameTimer = 5;
                        }
                        else
                        {
                            frameTimer = Game1.randomNumberGen.Next(20, 120);
                        }
                    }

                    #region check for door locked and update method
                    // The prompt is shown only while the player's vital box overlaps the lock, and
                    // is taken down when they leave.
                    if (Game1.g.Player.VitalRec.Intersects(rec))
                    {
                        //condition to check for lock, and to send unlock message
                        if (HelperMethods.InteractPressed() && Game1.g.Player.playerState != Player.PlayerState.jumping && Game1.g.Player.playerState != Player.PlayerState.attackJumping
                            && Game1.g.Player.Ducking == false && Game1.g.Player.playerState != Player.PlayerState.attacking)
                        {
                            CheckLock();
                        }

                        if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                        {
                            Chapter.effectsManager.AddForeroundFButton(frec);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                        }
                    }
                    #endregion
                }
                else
                {
                    // CheckLock set frameTimer to 20, which KillLock now counts down.
                    KillLock();

                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                    }
                }
            }
        }

        public void KillLock()
        {
            // Relies on frameTimer starting at 20 from CheckLock. It hits 0 on the 20th call,
            // which puffs smoke and resets it to 60. The 59 check below can't match on that same
            // call, so the lock finishes one frame after the smoke.
            frameTimer -= 1;

            if (frameTimer == 0)
            {
                Chapter.effectsManager.AddSmokePoof(new Rectangle(this.rec.X - 25, this.rec.Y + 35, 150, 150), 2);
                frameTimer = 60;
            }

            if (frameTimer == 59)
            {
                finished = true;
                itemNameToUnlock = null;
                PlayOtherSound();
            }
        }

        public void PlayOtherSound()
        {
            if(completionSound != null)
            {
                Sound.PlaySoundEvent(completionSound.soundObject, completionSoundName);
            }
        }

        /// <summary>
        /// Returns true only when the lock is already finished; both the unlocking path and the
        /// still-locked path return false. With the item, one copy is removed and frame 4 is shown,
        /// and the openingLock guard stops a second call from taking another copy. Without the
        /// item, the locked-door message and sound play instead.
        /// </summary>
        public bool CheckLock()
        {
            if (finished == false)
            {
                if (Game1.g.Player.StoryItems.ContainsKey(itemNameToUnlock))
                {
                    if (openingLock == false)
                    {
                        Game1.g.Player.RemoveStoryItem(itemNameToUnlock, 1);
                        Sound.PlayGlobalSoundEvent("object_lock_open");

                        openingLock = true;
                        frameState = 4;
                        frameTimer = 20;

                    }
                    return false;
                }
                else
                {
                    Chapter.effectsManager.AddLockedDoorMessage();

                    Sound.PlayGlobalSoundEvent("movement_door_locked");
                    return false;
                }
            }
            return true;
        }

        public override void Draw(SpriteBatch s)
        {
            if (finished == false && isHidden == false)
            {
                #region float cycle
                // On every fifth count the lock rises a pixel while the count is below 50, then
                // drops a pixel each fifth count through 95. Resetting to -1 makes the next count
                // 0, so the cycle runs 96 frames.
                floatCycle++;
                if (floatCycle < 50)
                {
                    if (floatCycle % 5 == 0)
                    {
                        lockPosY--;
                    }
                }
                else
                {
                    if (floatCycle % 5 == 0)
                    {
                        lockPosY++;
                    }

                    if (floatCycle > 94)
                    {
                        floatCycle = -1;
                    }
                }
                #endregion

                // The glow layer is drawn first, scaled from its 219x219 source into the lock's
                // bounds at glowAlpha. The current lock frame is drawn over it at full opacity,
                // and both use the same flip.
                s.Draw(Portal.bronze, new Rectangle(rec.X, rec.Y + (int)lockPosY, rec.Width, rec.Height), new Rectangle(0,172,219,219), Color.White * glowAlpha, 0, Vector2.Zero, flip, 0f);
                s.Draw(Portal.bronze, new Rectangle(rec.X, rec.Y + (int)lockPosY, rec.Width, rec.Height), GetSourceRectangle(), Color.White, 0, Vector2.Zero, flip, 0f);
            }
        }
    }
}
