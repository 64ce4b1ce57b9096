/*
 * A textbook pick-up (or a three-pack): placed on a map in one of four covers or at a small or
 * large size, or given from a chest, quest or reward. Picking it up adds to the player's
 * textbooks, which the locker converts into skill experience.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Textbook : Collectible
    {
        /// <summary>
        /// Used only by the third constructor, where S gives a 50-pixel square, M 70 and L 100.
        /// </summary>
        public enum TextbookSizes { S, M, L }

        /// <summary>
        /// SetNameAndLook reads this only at construction, so setting it later leaves the name,
        /// description and icon unchanged.
        /// </summary>
        public bool threePack;
        /// <summary>
        /// Picks a column of the four-cover sheet in Draw. Only the second constructor sets it; the
        /// others leave it at 0.
        /// </summary>
        int variant;

        /// <summary>
        /// For books given from chests, quests or rewards. The book starts at 0, 0, and the quest
        /// flag becomes threePack directly.
        /// </summary>
        public Textbook(bool quest = false) : base(Game1.storyItems["Textbook"], 0, 0)
        {
            threePack = quest;
            SetNameAndLook();
        }

        /// <summary>
        /// Places a 70 by 70 book at x, y, with variant choosing the cover.
        /// </summary>
        public Textbook(int x, int y, int variant = 0, bool threePack = false) : base(Game1.storyItems["Textbook"], x, y)
        {
            this.variant = variant;
            this.threePack = threePack;
            rec = new Rectangle(x, y, 70, 70);
            SetNameAndLook();
        }

        public Textbook(int x, int y, TextbookSizes size, bool threePack) : base(Game1.storyItems["Textbook"], x, y)
        {
            this.threePack = threePack;
            // For example, M gives a side of 70, so rec is 70 by 70. Any size that is not S or M
            // gets 100.
            int side = size == TextbookSizes.S ? 50 : size == TextbookSizes.M ? 70 : 100;
            rec = new Rectangle(x, y, side, side);
            SetNameAndLook();
        }

        void SetNameAndLook()
        {
            // equipmentTextures needs entries for both "Textbook" and "Textbook Three Pack", since
            // the icon is looked up by whichever name is chosen.
            collecName = threePack ? "Textbook Three Pack" : "Textbook";
            description = threePack ? "Three textbooks! Convert them into skill experience at your locker." : "A textbook. Convert it into skill experience at your locker.";
            icon = Game1.equipmentTextures[collecName];
        }

        public override void Update()
        {
            base.Update();
            UpdateRayAndBob();
        }

        public override void PickUpCollectible(bool silent = false)
        {
            // Set first, so Draw stops showing the book.
            pickedUp = true;
            // A three pack adds 3 to both the held count and the lifetime total, and a single book
            // adds 1. For example, 4 held plus a three pack gives 7.
            int amount = threePack ? 3 : 1;
            player.Textbooks += amount;
            player.totalTextbooksCollected += amount;
            // The sound plays even when silent is true; silent only skips the found-item notice.
            Sound.PlayGlobalSoundEvent("object_pickup_textbook");
            if (!silent)
                Chapter.effectsManager.AddFoundItem(collecName, icon, "", 180);
            // These checks run after both counters change, so they see the new totals.
            Game1.g.CheckAchievementUnlock(AchievementManager.Achievement.Book_Worm);
            Game1.g.CheckAchievementUnlock(AchievementManager.Achievement.Thats_A_Lotta_Books);
            Game1.g.CheckAchievementUnlock(AchievementManager.Achievement.Too_Many_Books);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && ableToPickUp)
            {
                // Integer division splits the sheet into four equal columns, and variant % 4 picks
                // one. Variant 5 uses column 1, so a 200-wide sheet gives a source x of 50.
                int cell = textureOnMap.Width / 4;
                Rectangle source = new Rectangle(cell * (variant % 4), 0, cell, textureOnMap.Height);
                // The ray is drawn before the book so it sits beneath it. With its centre as
                // origin placed at rec's centre, it spins in place at 80% size, so a 100-wide ray
                // draws 80 wide.
                s.Draw(Game1.textbookRay, new Rectangle(rec.Center.X, rec.Center.Y, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)), null, Color.White, MathHelper.ToRadians(rayRotation), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);
                s.Draw(textureOnMap, rec, source, Color.White);
            }
            // The bubble is drawn whether or not the book has been picked up.
            if (hamMelt != null)
                hamMelt.DrawBubble(s, rec);
        }
    }
}
