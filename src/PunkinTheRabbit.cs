/*
 * Moves a rabbit toward a target X in small hops through repeated Move calls, then lets the player
 * take it. While it sits at or past the target and is not finished, Update shows an interact
 * prompt whenever the player overlaps it. On interact it records the chapter flag, adds the story
 * item and sets finished, after which Draw stops rendering it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class PunkinTheRabbit : InteractiveObject
    {
        private bool goingUp = true;
        private float posYOffset;
        private Rectangle frec;
        private int targetSpot;

        public PunkinTheRabbit(Game1 g, int x, int y, int target) : base(g, false)
        {
            rec = new Rectangle(x,y,76,55);
            targetSpot = target;
            // The same fixed prompt rectangle is used both to add and to remove the prompt, and
            // the Contains checks keep only one copy in the list.
            frec = new Rectangle(776, 473, 43, 65);
        }
        public override void Update()
        {
            base.Update();

            // Before arrival, or after the rabbit is taken, the else branch removes any leftover
            // prompt.
            if (rec.X >= targetSpot && !finished)
            {
                

                if (game.Player.VitalRec.Intersects(rec))
                {
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.AddForeroundFButton(frec);
                    }

                    if (HelperMethods.InteractPressed())
                    {
                        game.ChapterThree.ChapterBooleans["tookRabbit"] = true;
                        Sound.PlaySoundEventForPlayer("take_rabbit");
                        game.Player.AddStoryItem("Punkin the Bunny", "Punkin", 1);
                        finished = true;
                    }
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                    }
                }
            }
            else
            {
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                }
            }
        }


        /// <summary>
        /// Returns true on the step that reaches targetSpot; while frameTimer is above zero, a call
        /// only counts it down. The offset rises 3 per step until it clamps at -20 (seven steps),
        /// then falls 5 per step (four steps) and plays the hop sound on landing.
        /// </summary>
        public bool Move(int speed)
        {
            if (frameTimer <= 0)
            {
                if (goingUp)
                {
                    posYOffset -= 3f;
                    if (posYOffset <= -20)
                    {
                        posYOffset = -20;
                        goingUp = false;
                    }
                }
                else
                {
                    posYOffset += 5f;
                    if (posYOffset >= 0)
                    {
                        posYOffset = 0;
                        goingUp = true;
                        Sound.PlaySoundEvent(soundObject, "bunny_hop");
                    }
                }

                rec.X += speed;
                if (rec.X >= targetSpot)
                {
                    // Resetting the offset puts the rabbit back on the ground when it stops.
                    posYOffset = 0;
                    return true;
                }
            }
            else
                frameTimer--;

            return false;
        }

        new public void Draw(SpriteBatch s, Texture2D t)
        {
            if (!finished)
            {
                s.Draw(t, new Vector2(rec.X, rec.Y + posYOffset), new Rectangle(400, 0, 76, 55), Color.White);
            }

        }
    }
}
