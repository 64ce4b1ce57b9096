/*
 * Swaps a wall poster for an ad poster once. While in the first state, a living player near it who
 * holds the poster story item and has the matching side quest presses interact; this plays a
 * sound, switches the state and uses up one poster. Update drives that switch and marks the object
 * finished, and finished pins the state so it cannot go back. Draw shows the base poster, overlays
 * the chosen ad frame after the swap, and adds or removes a shared prompt rectangle in the effects
 * manager to match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#region XNA Framework
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CynoNix
{
    public class TrenchcoatPoster : InteractiveObject
    {

       
        Player player;
        /// <summary>
        /// Picks the ad frame in GetSourceRec: 0 and 1 select the two 78-pixel frames, and any
        /// other value yields an empty rectangle, so nothing is drawn.
        /// </summary>
        int type = 0;
        /// <summary>
        /// Given in degrees; Draw converts it to radians.
        /// </summary>
        float rotation;
        public bool showFButton = true;
        public enum PosterState
        {
           Trenchcoat,
            Paul
        }
        public PosterState state = PosterState.Trenchcoat;
        public TrenchcoatPoster(int x, int y, Player p, bool foreground, bool faceRight = true, int type = 0, float rotation = 0.0f) : base(Game1.g, foreground)
        {
         
            rec = new Rectangle(x, y, 78, 86);
            player = p;
            facingRight = faceRight;
            this.type = type;
            // Starts hidden, so Draw renders nothing until isHidden is cleared elsewhere.
            isHidden = true;
            this.rotation = rotation;

        }

        public override void Update()
        {
            if (state == PosterState.Trenchcoat)
            {
                // The poster item is removed on the swap, so this check also blocks a second swap.
                if (player.StoryItems.ContainsKey("Textbook Emporium Poster") && game.CurrentSideQuests.Contains(game.SideQuestManager.localAdvertising))
                {
                    if (HelperMethods.InteractPressed() && nearPlayer() && player.playerState == Player.PlayerState.alive)
                    {
                        Sound.PlaySoundEventForPlayer("ui_inventory_close");
                        state = PosterState.Paul;
                        player.RemoveStoryItem("Textbook Emporium Poster", 1);
                    }
                }
            }
            else if (state == PosterState.Paul)
            {
                // Set on the first Update after the swap; from then on the finished block below
                // keeps the state at Paul.
                if (!finished)
                {

                    finished = true;
                }
              
            }
            if (finished)
            {
                if (state != PosterState.Paul)
                {
                    state = PosterState.Paul;
                }
            }
        }

        public bool nearPlayer()
        {
            // Only the horizontal gap is tested, so within 75 pixels counts as near at any height.
            Point distance = new Point(Math.Abs(this.player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(this.player.VitalRec.Center.Y - this.rec.Center.Y));
            if (distance.X < 75)
            {
                return true;
            }
            return false;
        }

        public override Rectangle GetSourceRec()
        {
            switch (type)
            {
                case 0:
                    return new Rectangle(0, 0, 78, 86);
                case 1:
                    return new Rectangle(78, 0, 78, 86);
                default:
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                // The base poster at x 156 is always drawn. The origin of sprite.Width/6 and
                // sprite.Height/2 is the frame center when the sheet holds three 78 by 86 frames
                // (234/6 = 39, 86/2 = 43), so rotation pivots there.
                s.Draw(sprite, new Rectangle(rec.X + rec.Width / 3, rec.Y + rec.Height / 2, rec.Width, rec.Height), new Rectangle(156, 0, 78, 86), Color.White, rotation * (float)Math.PI / 180, new Vector2(sprite.Width / 6, sprite.Height / 2), SpriteEffects.None, 0);

                // Prompt box is 43 by 65 and sits 60 pixels above the poster. Contains and Remove
                // find it by value, so it must be rebuilt identically each frame or the old one
                // stays in the list.
                Rectangle fButtonRec = new Rectangle(this.rec.X + this.rec.Width / 2 - (43 / 2) - 5, this.rec.Y - 60, 43, 65);
                if (state == PosterState.Paul)
                {
                    if (facingRight)
                    {
                        s.Draw(sprite, new Rectangle(rec.X + rec.Width / 3, rec.Y + rec.Height / 2, rec.Width, rec.Height), GetSourceRec(), Color.White, rotation * (float)Math.PI / 180, new Vector2(sprite.Width / 6, sprite.Height / 2), SpriteEffects.None, 0);
                    }
                    else
                    {
                        s.Draw(sprite, new Rectangle(rec.X + rec.Width / 3, rec.Y + rec.Height / 2, rec.Width, rec.Height), GetSourceRec(), Color.White, rotation * (float)Math.PI / 180, new Vector2(sprite.Width / 6, sprite.Height / 2), SpriteEffects.FlipHorizontally, 0);

                    }
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonRec);
                    }
                    // Returning skips the prompt branches, so no prompt is added after the swap.
                    return;
                }
                else if (nearPlayer() && player.StoryItems.ContainsKey("Textbook Emporium Poster") && game.CurrentSideQuests.Contains(game.SideQuestManager.localAdvertising))
                {
                    if (showFButton && !Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                    {
                        Chapter.effectsManager.AddForeroundFButton(fButtonRec);
                    }
                }
                else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonRec);
                }
            }
        }
        
     
    }
}
