/*
 * Base of the pick-up-by-touch items (textbooks, keys, combos, photos, talismans, skills): the
 * player collects one by walking into it. One imprisoned by a Rogue H.A.M. M.E.L.T. cannot be
 * taken, and shows the melt's bubble around it, until that melt is destroyed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Collectible
    {
        public string collecName;
        public bool pickedUp;
        public bool unableToPickUpButVisible;
        public bool foreground;
        public string uniqueID;
        public RogueHamMelt hamMelt;
        protected string description;
        protected Texture2D icon;
        protected Texture2D textureOnMap;
        public Rectangle rec;
        protected bool ableToPickUp;
        protected Player player { get { return Game1.g.Player; } }
        protected float rayRotation, floatCycle;

        public bool PickedUp { get { return pickedUp; } set { pickedUp = value; } }
        public bool AbleToPickUp { get { return ableToPickUp; } set { ableToPickUp = value; } }
        public string Description { get { return description; } }
        public Texture2D Icon { get { return icon; } }
        public int RecX { get { return rec.X; } set { rec.X = value; } }
        public int RecY { get { return rec.Y; } set { rec.Y = value; } }

        public Collectible(Texture2D textureOnMap, int x, int y)
        {
            this.textureOnMap = textureOnMap;
            rec = new Rectangle(x, y, textureOnMap.Width, textureOnMap.Height);
            ableToPickUp = true;
        }

        public void Imprison(ref RogueHamMelt melt)
        {
            hamMelt = melt;
        }

        protected bool Imprisoned()
        {
            return hamMelt != null && !hamMelt.Finished;
        }

        public virtual void Update()
        {
            if (!pickedUp && ableToPickUp && !unableToPickUpButVisible && !Imprisoned() && player.VitalRec.Intersects(rec))
                PickUpCollectible(false);
        }

        public virtual void PickUpCollectible(bool silent = false)
        {
            pickedUp = true;
            if (!silent)
                Sound.PlayGlobalSoundEvent("object_pickup_misc");
        }

        /// <summary>
        /// Turns the ray by one degree and bobs the item 10 px up then down over 100 ticks.
        /// </summary>
        protected void UpdateRayAndBob()
        {
            if (pickedUp || !ableToPickUp)
                return;
            rayRotation = (rayRotation + 1) % 360;
            if (floatCycle % 5 == 0)
                rec.Y += floatCycle < 50 ? -1 : 1;
            floatCycle = (floatCycle + 1) % 100;
        }

        /// <summary>
        /// The shared look: a spinning ray behind the item at 80% size and the item on top.
        /// </summary>
        protected void DrawWithRay(SpriteBatch s, Texture2D tex, float rayRotation)
        {
            s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)), null, Color.White, (float)(rayRotation * (Math.PI / 180)), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
            s.Draw(tex, rec, Color.White);
        }

        public virtual void Draw(SpriteBatch s)
        {
            if (!pickedUp && ableToPickUp)
                s.Draw(textureOnMap, rec, Color.White);
            if (hamMelt != null)
                hamMelt.DrawBubble(s, rec);
        }
    }
}
