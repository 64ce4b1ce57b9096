/*
 * A scrap of paper with a student's locker combination: picking it up writes the combination
 * into the notebook's combo page, so that student's locker can be opened.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LockerCombo : Collectible
    {
        /// <summary>
        /// Kept so PickUpCollectible can reach the notebook and the achievement check.
        /// </summary>
        Game1 game;
        /// <summary>
        /// When false, pickup still records the combination but never shows the found-item popup.
        /// </summary>
        bool showPopUp;

        public LockerCombo(int x, int y, string ownerName, Game1 g, bool showPopUp) : base(Game1.storyItemIcons["Piece of Paper"], x, y)
        {
            game = g;
            this.showPopUp = showPopUp;
            // collecName holds the owner's name and is the key into both the combination table and
            // the notebook page.
            collecName = ownerName;
            description = ownerName + "'s locker combination, scribbled on a piece of paper.";
            icon = Game1.storyItemIcons["Piece of Paper"];
            rec = new Rectangle(x, y, 70, 70);
        }

        public override void Update()
        {
            base.Update();
            UpdateRayAndBob();
        }

        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);
            // Copies the owner's combination from allCombinations into the page dictionary.
            // Indexer assignment overwrites, so picking up a second scrap for the same owner does
            // not throw, but an owner missing from allCombinations would throw
            // KeyNotFoundException.
            game.Notebook.ComboPage.LockerCombos[collecName] = GenerateLockerCombinations.allCombinations[collecName];
            if (!silent && showPopUp)
                Chapter.effectsManager.AddFoundItem(collecName + "'s Locker Combo", icon, "", 180);
            // The achievement check runs on every pickup, silent or not.
            game.CheckAchievementUnlock(AchievementManager.Achievement.Sticky_Fingers);
        }

        public override void Draw(SpriteBatch s)
        {
            // The map sprite is drawn only before pickup and while pickup is allowed; the hamMelt
            // bubble is drawn whenever one exists.
            if (!pickedUp && ableToPickUp)
                DrawWithRay(s, textureOnMap, rayRotation);
            if (hamMelt != null)
                hamMelt.DrawBubble(s, rec);
        }
    }
}
