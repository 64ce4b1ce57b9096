/*
 * Runs a fireplace that a side quest lights in two player actions, using health as the stage
 * counter: 2 is empty, 1 holds lumber, 0 is lit. Update only advances a stage while the poolesBoy
 * side quest is current and the player stands within 200 pixels horizontally. While the player can
 * act, it shows an interact prompt through the shared foreground F button list, and removes it on
 * use or when the player walks off. Once finished is set, Update only cycles the fire animation,
 * and Draw shows the lumber and flames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ScroogeFirePlace : InteractiveObject
    {
        /// <summary>
        /// Counts update ticks after lumber is placed; the lighting prompt only becomes available
        /// once it reaches zero, 20 ticks after placement.
        /// </summary>
        private int lumberPlacedCooldown = 20;
        /// <summary>
        /// Fire animation frames are read by enumeration position with ElementAt, so this must be
        /// assigned with at least four entries before the fire is lit.
        /// </summary>
        public Dictionary<string, Texture2D> fire;

        public ScroogeFirePlace(Game1 g, int x, int y)
            : base (g, false)
        {
            // The 1400 by 300 area's horizontal middle is X + 700, and the prompt, lumber and
            // flames are all placed near it.
            rec = new Rectangle(x, y, 1400, 300);
            // The first fire frame change comes 10 ticks after lighting, and later ones every 5.
            frameTimer = 10;

            // Starting at 2 means the first stage needs lumber in the player's drops.
            health = 2;
        }

        public override void Update()
        {
            
            // A lit fireplace cycles frameState through 0 to 3, advancing one frame every 5 ticks;
            // for example, 3 wraps to 0 on the next advance.
            if(finished == true)
            {
                frameTimer--;

                if (frameTimer == 0)
                {
                    frameState++;
                    frameTimer = 5;

                    if (frameState == 4)
                    {
                        frameState = 0;
                    }
                }
            }

            else if (game.CurrentSideQuests.Contains(game.SideQuestManager.poolesBoy))
            {

                // The rectangle is rebuilt each tick with the same values, and Contains and Remove
                // still find it because Rectangle compares by value.
                Rectangle interactfButtonRec = new Rectangle(rec.Center.X + 5, rec.Center.Y - 150, 43, 65);
                // The placing stage needs at least one Lumber drop and a fireplace not already
                // holding lumber.
                if (Game1.g.Player.EnemyDrops.ContainsKey("Lumber") && health != 1)
                {
                    if (Math.Abs(Game1.g.Player.VitalRec.Center.X - rec.Center.X) < 200)
                    {
                        if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                        {
                            Chapter.effectsManager.AddForeroundFButton(interactfButtonRec);
                        }

                        if (HelperMethods.InteractPressed())
                        {
                            if (Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                            {
                                Chapter.effectsManager.foregroundFButtonRecs.Remove(interactfButtonRec);
                            }

                            // Placing consumes one Lumber and moves to stage 1, which starts the
                            // cooldown countdown on the following ticks.
                            Game1.g.Player.RemoveDrops("Lumber", 1);
                            health = 1;
                            return;
                        }
                    }

                    else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(interactfButtonRec);
                        return;
                    }
                }
                else if (health == 1)
                {
                    // The lighting stage is reachable only after the cooldown has counted down
                    // from 20.
                    if (lumberPlacedCooldown <= 0 && !finished)
                    {
                        if (Math.Abs(Game1.g.Player.VitalRec.Center.X - rec.Center.X) < 200)
                        {
                            if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                            {
                                Chapter.effectsManager.AddForeroundFButton(interactfButtonRec);
                            }

                            if (HelperMethods.InteractPressed())
                            {
                                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                                {
                                    Chapter.effectsManager.foregroundFButtonRecs.Remove(interactfButtonRec);
                                }

                                // Lighting sets finished, which switches all later updates to the
                                // fire animation, and health 0, which keeps the lumber drawn.
                                finished = true;
                                health = 0;
                                return;
                            }
                        }

                        else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(interactfButtonRec);
                            return;
                        }
                    }

                    else
                    {
                        // While the cooldown runs, the counter ticks down and any prompt is hidden
                        // so the player cannot act early.
                        lumberPlacedCooldown--;
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(interactfButtonRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(interactfButtonRec);
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // Lumber is drawn from stage 1 on, including after lighting, using the shared Lumber
            // drop texture.
            if(health <= 1)
            {
                s.Draw(EnemyDrop.allDrops["Lumber"].texture, new Vector2(rec.X + 693, rec.Y + 100), Color.White);
            }
            if(finished)
            {
                // Flames are drawn slightly left of and above the lumber, using the frame picked
                // from fire by frameState.
                s.Draw(fire.ElementAt(frameState).Value, new Vector2(rec.X + 683, rec.Y + 86), Color.White);
            }
        }
    }
}
