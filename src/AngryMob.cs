/*
 * Animates a crowd NPC that runs a scripted charge once the lumber quest flag is set and until the
 * gate flag is set. During the charge the NPC cannot be talked to. It hops in place three times,
 * then lunges right, hits the gate at x 6098, sets the door flag, shakes the camera, and falls
 * back to the ground line at y 176, which marks the gate broken.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class AngryMob : NPC
    {
        public AngryMob(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        /// <summary>
        /// Cells are 630x441: frames 0 to 5 sit on the top row and later frames on the second row.
        /// Example: moveFrame 7 maps to X 630, Y 441. After the quest, one fixed cell is used.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            facingRight = true;
            if (game.ChapterThree.ChapterBooleans["finishedLumberQuest"])
            {
                return new Rectangle(1260, 441, 630, 441);
            }
            if (moveFrame < 6)
            {
                return new Rectangle(630 * moveFrame, 0, 630, 441);
            }
            else
            {
                return new Rectangle(630 * (moveFrame - 6), 441, 630, 441);
            }
        }

        public override void Update()
        {
            base.Update();
            if (MapName == game.CurrentChapter.CurrentMap.MapName)
            {
                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 7);
                facingRight = true;
                if (game.ChapterThree.ChapterBooleans["finishedLumberQuest"] && !game.ChapterThree.ChapterBooleans["gateBrokenFinished"])
                {
                    // All interaction button prompts are cleared every frame of the charge. The
                    // sound plays once because canTalk flips to false right after it.
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    if (canTalk)
                    {
                        Sound.PlaySoundEvent(soundObject, "angry_mob_break_door");
                        canTalk = false;
                    }
                    Charge();
                    return;
                }
                else
                {
                    canTalk = true;
                }
            }
        }

        /// <summary>
        /// These flags carry the charge across frames; bounceNum counts completed hops.
        /// </summary>
        bool charging, bouncingBack, hopping;
        int bounceNum;

        public void Charge()
        {
            if (bounceNum >= 3)
            {
                if (!charging && !bouncingBack)
                {
                    charging = true;
                    velocity = new Vector2(10, -6);
                }
                // Reaching the gate pushes the NPC back 40 px and launches it left at 15 px per
                // frame, so this check cannot fire again.
                if (position.X >= 6098)
                {
                    position.X -= 40;
                    bouncingBack = true;
                    charging = false;
                    velocity = new Vector2(-15, 0);
                    game.ChapterThree.ChapterBooleans["frankensteinOpen"] = true;
                    game.Camera.ShakeCamera(10, 20);
                }
                // Gravity brings the bounce down to the ground line, ending the charge for good.
                if (bouncingBack && position.Y >= 176)
                {
                    position.Y = 176;
                    bouncingBack = false;
                    game.ChapterThree.ChapterBooleans["gateBrokenFinished"] = true;
                    velocity = Vector2.Zero;
                }
            }
            else
            {
                // Lifting 2 px keeps the y ≥ 176 landing check from firing on the launch frame; at
                // -6 with 0.8 gravity, a hop lasts about 15 frames.
                if (!hopping)
                {
                    hopping = true;
                    velocity = new Vector2(0, -6);
                    position.Y -= 2;
                }
                if (hopping && position.Y >= 176)
                {
                    position.Y = 176;
                    hopping = false;
                    velocity = Vector2.Zero;
                    bounceNum++;
                }
            }
            // Gravity and movement come after the state checks in every branch, so each check sees
            // the position from the previous frame.
            VelocityY += 0.8f;
            position += velocity;
            UpdateRecAndPosition();
        }
    }
}
