/*
 * A piece of loot dropped by an enemy (or given as a reward): it pops out, falls onto the map's
 * platforms and goes to the player's loot on touch. allDrops holds every loot kind's icon and
 * crafting success rate.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A drop is created already launched. Update advances it one step per call and Draw shows it.
    /// After finished turns true, Draw shows nothing. Its name is either a key of allDrops or an
    /// equipment Name, depending on the constructor.
    /// </summary>
    public class EnemyDrop
    {
        /// <summary>
        /// One loot kind's icon and success rate, built only by the static constructor.
        /// </summary>
        public class DropInfo
        {
            public Texture2D texture;
            public int successRate;

            public DropInfo(Texture2D texture, int successRate)
            {
                this.texture = texture;
                this.successRate = successRate;
            }
        }

        /// <summary>
        /// Filled once by the static constructor. The string-name constructor requires its name to
        /// be a key here.
        /// </summary>
        public static Dictionary<string, DropInfo> allDrops;

        protected string name;
        /// <summary>
        /// Set only by the equipment constructor; it stays null for named loot drops.
        /// </summary>
        public Equipment equipment;
        public Rectangle rec;
        public Vector2 velocity;
        public Texture2D tex;
        /// <summary>
        /// Zero until pickup. It is set to 1 on pickup and counted down, and it doubles as the fade
        /// alpha in Draw.
        /// </summary>
        public float PickedUpTimer;
        /// <summary>
        /// Turns true once the pickup fade ends.
        /// </summary>
        public bool finished;
        /// <summary>
        /// Counted down once per Update before a touch can pick the drop up, so a fresh drop can't
        /// be collected during its first 30 updates.
        /// </summary>
        int pickUpDelay = 30;
        /// <summary>
        /// Latched: once Fall reports landing, falling is no longer applied.
        /// </summary>
        bool onGround;

        public string Name { get { return name; } }
        public Rectangle Rec { get { return rec; } set { rec = value; } }

        /// <summary>
        /// Runs once, before the first EnemyDrop is made or allDrops is read, and needs Game1.g and
        /// its ContentManager to exist by then. An exception here, such as a missing icon asset,
        /// surfaces as a TypeInitializationException and leaves the type unusable.
        /// </summary>
        static EnemyDrop()
        {
            ContentManager content = Game1.g.Content;
            // Collection-initializer entries go through Add, so a repeated key would throw during
            // type initialization.
            allDrops = new Dictionary<string, DropInfo>()
            {
                { "Antivirus Talisman", new DropInfo(content.Load<Texture2D>(@"Loot\Antivirus Talisman"), 100) },
                { "Asp Talisman", new DropInfo(content.Load<Texture2D>(@"Loot\Asp Talisman"), 100) },
                { "Glockenspiel Talisman", new DropInfo(content.Load<Texture2D>(@"Loot\Glockenspiel Talisman"), 100) },
                { "Time Knight Talisman", new DropInfo(content.Load<Texture2D>(@"Loot\Time Knight Talisman"), 100) },
                { "Anubis Armor Shard", new DropInfo(content.Load<Texture2D>(@"Loot\Anubis Armor Shard"), 100) },
                { "Anubis Weapon Shard", new DropInfo(content.Load<Texture2D>(@"Loot\Anubis Weapon Shard"), 100) },
                { "Ass Feathers", new DropInfo(content.Load<Texture2D>(@"Loot\Ass Feathers"), 100) },
                { "Bat Jerky", new DropInfo(content.Load<Texture2D>(@"Loot\Bat Jerky"), 100) },
                { "Crucifix", new DropInfo(content.Load<Texture2D>(@"Loot\Crucifix"), 100) },
                { "Diamond", new DropInfo(content.Load<Texture2D>(@"Loot\Diamond"), 90) },
                { "Einstein", new DropInfo(content.Load<Texture2D>(@"Loot\Einstein"), 100) },
                { "Emerald", new DropInfo(content.Load<Texture2D>(@"Loot\Emerald"), 75) },
                { "Essence of Anubis", new DropInfo(content.Load<Texture2D>(@"Loot\Essence of Anubis"), 100) },
                { "Frog Legs", new DropInfo(content.Load<Texture2D>(@"Loot\Frog Legs"), 100) },
                { "Goblin Gold", new DropInfo(content.Load<Texture2D>(@"Loot\Goblin Gold"), 100) },
                { "Goblin Rocks", new DropInfo(content.Load<Texture2D>(@"Loot\Goblin Rocks"), 100) },
                { "Goblin Rubles", new DropInfo(content.Load<Texture2D>(@"Loot\Goblin Rubles"), 100) },
                { "Hard Drive", new DropInfo(content.Load<Texture2D>(@"Loot\Hard Drive"), 100) },
                { "Holy Water", new DropInfo(content.Load<Texture2D>(@"Loot\Holy Water"), 100) },
                { "Ion Drive", new DropInfo(content.Load<Texture2D>(@"Loot\Ion Drive"), 100) },
                { "Jet Fuel", new DropInfo(content.Load<Texture2D>(@"Loot\Jet Fuel"), 100) },
                { "Lumber", new DropInfo(content.Load<Texture2D>(@"Loot\Lumber"), 100) },
                { "Mexican Jumping Beans", new DropInfo(content.Load<Texture2D>(@"Loot\Mexican Jumping Beans"), 100) },
                { "Microchip", new DropInfo(content.Load<Texture2D>(@"Loot\Microchip"), 100) },
                { "Miscellaneous Organs", new DropInfo(content.Load<Texture2D>(@"Loot\Miscellaneous Organs"), 100) },
                { "Mortar", new DropInfo(content.Load<Texture2D>(@"Loot\Mortar"), 100) },
                { "Mummy's Curse", new DropInfo(content.Load<Texture2D>(@"Loot\Mummy's Curse"), 100) },
                { "Power Core", new DropInfo(content.Load<Texture2D>(@"Loot\Power Core"), 100) },
                { "Rat Poison", new DropInfo(content.Load<Texture2D>(@"Loot\Rat Poison"), 100) },
                { "Ruby", new DropInfo(content.Load<Texture2D>(@"Loot\Ruby"), 50) },
                { "Sapphire", new DropInfo(content.Load<Texture2D>(@"Loot\Sapphire"), 60) },
                { "Scorpadillo Leg", new DropInfo(content.Load<Texture2D>(@"Loot\Scorpadillo Leg"), 100) },
                { "Slug Eyes", new DropInfo(content.Load<Texture2D>(@"Loot\Slug Eyes"), 100) },
                { "Steel Plate", new DropInfo(content.Load<Texture2D>(@"Loot\Steel Plate"), 100) },
                { "Super Flower", new DropInfo(content.Load<Texture2D>(@"Loot\Super Flower"), 100) },
                { "Super Virus", new DropInfo(content.Load<Texture2D>(@"Loot\Super Virus"), 100) },
                { "Topaz", new DropInfo(content.Load<Texture2D>(@"Loot\Topaz"), 80) },
                { "Various Pills", new DropInfo(content.Load<Texture2D>(@"Loot\Various Pills"), 100) },
                { "Weird Leather", new DropInfo(content.Load<Texture2D>(@"Loot\Weird Leather"), 100) },
                { "Wooden Rod", new DropInfo(content.Load<Texture2D>(@"Loot\Wooden Rod"), 100) },
            };
        }

        public EnemyDrop(string name, Rectangle r = default(Rectangle))
        {
            this.name = name;
            // A name that is not in allDrops throws KeyNotFoundException.
            tex = allDrops[name].texture;
            Launch(r);
        }

        public EnemyDrop(Equipment e, Rectangle r)
        {
            equipment = e;
            name = e.Name;
            // The icon comes from the equipment texture table by Name, so LoadEquipmentTextures
            // must have run and hold that Name.
            tex = Game1.equipmentTextures[e.Name];
            Launch(r);
        }

        /// <summary>
        /// rec is taken as given, so the drop's size and start point come from the caller. With the
        /// default argument it is an empty rectangle at the origin.
        /// </summary>
        void Launch(Rectangle r)
        {
            rec = r;
            // Next's upper bound is exclusive, so x is -6 to 6 and y is -16 to -10. Every drop
            // therefore starts moving up the screen, where y grows downward, with a random
            // sideways push.
            velocity = new Vector2(Game1.randomNumberGen.Next(-6, 7), Game1.randomNumberGen.Next(-16, -9));
        }

        /// <summary>
        /// Steering toward a target: desired velocity toward its centre minus the current one.
        /// </summary>
        public Vector2 Seek(GameObject target)
        {
            // This is the vector between the two rectangle centres, in whole pixels.
            Vector2 desired = new Vector2(target.Rec.Center.X - rec.Center.X, target.Rec.Center.Y - rec.Center.Y);
            // Normalizing a zero vector would divide by zero. When the centres coincide, desired
            // stays zero and the result is just -velocity.
            if (desired != Vector2.Zero)
            {
                desired.Normalize();
            }
            // For example, a target 30 px right and 40 px up gives (30,-40), which normalizes to
            // (0.6,-0.8) and scales to (9,-12). With velocity (2,-5) the steering is (7,-7).
            return desired * 15 - velocity;
        }

        /// <summary>
        /// Falls onto the current map's platforms; touching a player picks it up, after which it
        /// fades out and is finished.
        /// </summary>
        public void Update()
        {
            // Once picked up, only this branch runs: about 20 updates at 0.05 each, rising 2 px
            // per update, with no falling and no second pickup.
            if (PickedUpTimer > 0)
            {
                PickedUpTimer -= .05f;
                rec.Y -= 2;
                if (PickedUpTimer <= 0)
                {
                    finished = true;
                }
                return;
            }

            if (!onGround)
            {
                // MoneyDrop.Fall moves rec and velocity by reference. Its result is kept, and once
                // it returns true this call is skipped.
                onGround = MoneyDrop.Fall(ref rec, ref velocity);
            }

            // Placed after falling, so the drop keeps moving during the delay and only the pickup
            // is held back.
            if (pickUpDelay > 0)
            {
                pickUpDelay--;
                return;
            }

            Player p1 = Game1.g.Player;
            // In co-op either player's VitalRec counts, but both cases pass the drop to the first
            // player's PickUpDrop.
            if (p1.VitalRec.Intersects(rec) || (Game1.g.coOpMode && Game1.g.Player2.VitalRec.Intersects(rec)))
            {
                p1.PickUpDrop(this);
                // Setting the timer sends the next Update into the fade branch, so the drop is
                // handed over only once.
                PickedUpTimer = 1;
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (!finished)
            {
                // Multiplying white by the timer fades the icon: at 0.5 it draws at half opacity.
                // Before pickup the factor is 1.
                s.Draw(tex, rec, Color.White * (PickedUpTimer > 0 ? PickedUpTimer : 1));
            }
        }
    }
}
