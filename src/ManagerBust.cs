/*
 * Sets up a breakable bust that randomly becomes small, medium or large when created, which sets
 * its money value, health, sprite column and facing. Update watches health, and on the frame it
 * reaches zero it puffs smoke and drops health and money. It then gives exactly one extra reward:
 * equipment, a named drop or a story item, in that order of priority.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ManagerBust : BreakableObject
    {
        public enum Size
        {
            small = 0,
            med,
            large
        }

        public Size size;

        public ManagerBust(Game1 g, int x, int y, string content, bool fore) : 
            base(g, x, y, Game1.whiteFilter, true, 1, content, 1.0f, fore, false)
        {
            rec = new Rectangle(x, y, 100, 244);
            // The hit area is inset 10 pixels from each side and 20 from the top, so it is smaller
            // than the drawn 100x244 bounds.
            vitalRec = new Rectangle(rec.X + 10, rec.Y + 20, 80, 200);
            AssignSize();
        }

        public ManagerBust(Game1 g, int x, int y, StoryItem story, bool fore) :
            base(g, x, y, Game1.whiteFilter, true, 1, story, 1.0f, fore, false)
        {
            rec = new Rectangle(x, y, 100, 244);
            vitalRec = new Rectangle(rec.X + 10, rec.Y + 20, 80, 200);
            AssignSize();
        }

        public void AssignSize()
        {
            hitType = HitType.stoneSmall;
            // Next(3) gives 0, 1 or 2 with equal odds. Small sets no health, so it keeps whatever
            // the base constructor gave it; medium and large get health 2 and 3.
            int randomSize = Game1.randomNumberGen.Next(3);

            if (randomSize == 0)
            {
                money = 0.15f;
                size = Size.small;
            }
            else if (randomSize == 1)
            {
                money = 0.25f;
                size = Size.med;
                health = 2;
            }
            else
            {
                size = Size.large;
                money = 0.35f;
                health = 3;
            }

            if (Game1.randomNumberGen.Next(2) == 0)
            {
                facingRight = true;
            }
            else
            {
                facingRight = false;
            }
        }

        public override Rectangle GetSourceRec()
        {
            // Sizes sit in one row 100 pixels apart, so large reads from x 200.
            switch (size)
            {
                case Size.small:
                    return new Rectangle(0, 0, 100, 244);
                case Size.med:
                    return new Rectangle(100, 0, 100, 244);
                case Size.large:
                    return new Rectangle(200, 0, 100, 244);
                default:
                    return new Rectangle(0, 0, 100, 244);
            }
        }

        public override void Update()
        {
            if (!finished)
            {
                // The sprite is looked up again every frame from the shared texture table.
                sprite = Game1.interactiveObjects["Manager Bust"];

                if (health <= 0 && finished == false)
                {
                    Chapter.effectsManager.AddSmokePoof(rec, 2);

                    // Setting finished here stops the drops from repeating on later frames,
                    // because the outer check then skips this block.
                    finished = true;
                    DropHealth();
                    DropMoney();

                    // Only the first available reward is given: drop as Equipment, else the
                    // enemyDrop name, else the story item. The story item goes straight into the
                    // player's items instead of onto the map.
                    if (drop != null)
                    {
                        EnemyDrop newDrop = new EnemyDrop(drop as Equipment, new Rectangle(rec.Center.X,rec.Center.Y, 50,50));
                        game.CurrentChapter.CurrentMap.Drops.Add(newDrop);
                    }
                    else if (enemyDrop != string.Empty && enemyDrop != null)
                    {
                        EnemyDrop newDrop = new EnemyDrop(enemyDrop, new Rectangle(rec.Center.X,rec.Center.Y, 50,50));
                        game.CurrentChapter.CurrentMap.Drops.Add(newDrop);
                    }
                    else
                    {
                        if (storyItem != null)
                        {
                            Game1.g.Player.AddStoryItem(storyItem.Name, storyItem.PickUpName, 1);
                        }
                    }
                }
            }

            // The base update runs whether or not the bust is finished.
            base.Update();
        }

    }
}
