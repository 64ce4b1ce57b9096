/*
 * Makes a prop that, once revealed and overlapped by the player's vital box, is taken on interact:
 * it marks itself finished, plays two sound events and can grant the Brainwash-O-Matic. SetTexture
 * sizes it and places the prompt box frec. Update handles the one-time take, and Draw or
 * DrawOverride render it while keeping the shared F-button list in step with overlap, hidden and
 * finished state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LabEquipment: InteractiveObject
    {
        /// <summary>
        /// Starts hidden and unfinished with a zero-size rec; without vitalRec the interaction box
        /// copies rec, so it stays zero-size until SetTexture fills it in.
        /// </summary>
        public LabEquipment(Game1 g, int x, int y,bool fore=false,bool draw=true,Rectangle? vitalRec = null) : base(g, fore)
        {
            isHidden = true;
            finished = false;
            this.draw = draw;
            rec = new Rectangle(x, y, 0, 0);
            if (vitalRec.HasValue)
            {
                this.vitalRec = vitalRec.Value;
            }
            else
            {
                this.vitalRec = rec;
            }
            canBeHit = false;
        }

        /// <summary>
        /// Prompt box shared with the F-button list; it is empty until SetTexture computes it.
        /// </summary>
        Rectangle frec;

        /// <summary>
        /// When true, the first interaction also equips the Brainwash-O-Matic and shows its
        /// found-item notice.
        /// </summary>
        public bool giveHelmet = false;

        /// <summary>
        /// Gates Draw only; DrawOverride renders regardless.
        /// </summary>
        public bool draw = true;

        public void SetTexture(Texture2D sprite)
        {
            this.sprite = sprite;
            rec.Width = sprite.Width;
            rec.Height = sprite.Height;
            // Only zero dimensions are filled, so a vitalRec passed with its own size keeps it,
            // while an unset one takes the sprite's size.
            if (vitalRec.Width == 0)
            {
                vitalRec.Width = rec.Width;
            }
            if (vitalRec.Height == 0)
            {
                vitalRec.Height = rec.Height;
            }

            // Centres a 43x65 prompt above the interaction box: vitalRec X=100, Width=60, Y=200
            // gives frec X=109, Y=130, ending at Y=195, five pixels above vitalRec.
            frec = new Rectangle(vitalRec.X + (vitalRec.Width / 2) - 21, vitalRec.Y - 70, 43, 65);
        }

        public override void Update()
        {
            base.Update();
            if (!isHidden)
            {
                if (game.Player.VitalRec.Intersects(vitalRec) && HelperMethods.InteractPressed())
                {
                    // finished is set first, so repeated presses while overlapping fire the sounds
                    // and helmet grant at most once.
                    if (!finished)
                    {
                        finished = true;
                        Sound.PlaySoundEvent(soundObject, "frankenstein_steal_equipment");
                        Sound.PlaySoundEvent(soundObject, "ui_equip_clothes");

                        if (giveHelmet)
                        {
                            game.Player.AddEquipment(new BrainWashOMatic(), game.coOpMode, true);
                            Chapter.effectsManager.AddFoundItem("Brainwash-O-Matic", Game1.equipmentTextures["Brainwash-O-Matic"], "", 180);
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (draw)
            {
                if (!finished)
                {
                    s.Draw(sprite, rec, Color.White);

                    // The prompt shows only while revealed and overlapped; the Contains check
                    // stops the same rectangle being added again every frame.
                    if (!isHidden)
                    {
                        if (game.Player.VitalRec.Intersects(vitalRec))
                        {
                            if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                            {
                                Chapter.effectsManager.AddForeroundFButton(frec);
                            }
                        }
                        else
                        {
                            // Removal matches by rectangle value, clearing the prompt once the
                            // player walks out of range.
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
                else
                {
                    // Once finished, the sprite is no longer drawn and any leftover prompt is
                    // cleared.
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                    }
                }
            }
        }


        /// <summary>
        /// Same sprite and prompt handling as Draw, but ignores the draw flag, so callers can
        /// render it even when draw is false.
        /// </summary>
        public void DrawOverride(SpriteBatch s)
        {
            if (!finished)
            {
                s.Draw(sprite, rec, Color.White);

                if (!isHidden)
                {
                    if (game.Player.VitalRec.Intersects(vitalRec))
                    {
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
    }
}
