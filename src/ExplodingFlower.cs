/*
 * A flower that bursts when struck: it swells for a moment, then explodes, hurting the player and
 * the enemies next to it, and lies dead until it grows back after its regrow time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ExplodingFlower : InteractiveObject
    {
        public enum FlowerState { alive, exploding, dead }
        public FlowerState flowerState = FlowerState.alive;

        int regrowTime;
        int timer;
        /// <summary>
        /// Set once from the constructor position: a 400 square at x-140 that shares the flower's
        /// centre (x+60, y+60). It does not follow later changes to rec.
        /// </summary>
        Rectangle blastRec;

        public ExplodingFlower(Game1 g, int x, int y, bool fore, int regrowTime) : base(g, fore)
        {
            this.regrowTime = regrowTime;
            rec = new Rectangle(x, y, 120, 120);
            vitalRec = rec;
            blastRec = new Rectangle(x - 140, y - 140, 400, 400);
            health = maxHealth = 1;
        }

        /// <summary>
        /// Only an alive flower reacts, and the damage value is ignored. Turning off canBeHit and
        /// starting a 20-update fuse stop further hits from restarting it.
        /// </summary>
        public override void TakeHit(int damage = 1)
        {
            if (flowerState == FlowerState.alive)
            {
                flowerState = FlowerState.exploding;
                timer = 20;
                canBeHit = false;
            }
        }

        public override void Update()
        {
            base.Update();

            // timer is shared: it is the fuse while exploding and the regrow countdown while dead.
            // An alive flower leaves it alone.
            switch (flowerState)
            {
                case FlowerState.exploding:
                    timer--;
                    if (timer <= 0)
                        Explode();
                    break;
                case FlowerState.dead:
                    timer--;
                    if (timer <= 0)
                    {
                        // Restoring canBeHit and full health lets the next hit start the cycle
                        // again.
                        flowerState = FlowerState.alive;
                        canBeHit = true;
                        health = maxHealth;
                    }
                    break;
            }
        }

        void Explode()
        {
            flowerState = FlowerState.dead;
            health = 0;
            // A regrowTime of 1 or less makes the flower alive again on the very next Update.
            timer = regrowTime;
            Chapter.effectsManager.AddSmokePoof(blastRec, 2);
            game.Camera.ShakeCamera(10, 8, false);

            // The player is only hurt when not invincible. They are knocked away from the flower:
            // left if their centre is left of its centre, otherwise right.
            if (game.Player.CheckIfHit(blastRec) && game.Player.InvincibleTime <= 0)
            {
                game.Player.TakeDamage(20, 30, GameObject.DamageType.fire);
                game.Player.KnockPlayerBack(new Vector2(game.Player.VitalRec.Center.X < rec.Center.X ? -15 : 15, -10), 45);
            }

            // Every enemy in the current map whose vital rectangle overlaps the blast takes the
            // same 20 fire damage.
            foreach (Enemy e in game.CurrentChapter.CurrentMap.EnemiesInMap)
            {
                if (e.VitalRec.Intersects(blastRec))
                    e.TakeOtherDamage(20, GameObject.DamageType.fire);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // The arena loads the flower into the shared table; on a map it comes from the map's content.
            Texture2D tex = Game1.interactiveObjects["ExplodingFlower"];
            if (tex == Game1.whiteFilter)
                tex = MapClass.content.Load<Texture2D>("InteractiveObjects\\ExplodingFlower");
            // A dead flower draws nothing. While exploding, it grows by 20 - timer pixels on each
            // side and is tinted orange-red, so at timer 10 the 120 square becomes 140, and at
            // timer 1 it is 158.
            if (flowerState == FlowerState.alive)
                s.Draw(tex, rec, Color.White);
            else if (flowerState == FlowerState.exploding)
                s.Draw(tex, new Rectangle(rec.X - (20 - timer), rec.Y - (20 - timer), rec.Width + 2 * (20 - timer), rec.Height + 2 * (20 - timer)), Color.OrangeRed);
        }
    }
}
