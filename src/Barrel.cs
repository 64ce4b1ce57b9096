/*
 * Breakable furniture and containers (barrels, candelabras, suits of armor, science jars, pyramid
 * urns, ...), all drawn from one sheet with a row per type. When its health runs out it vanishes
 * in a puff of smoke and drops its health, money and loot, once per save: a barrel broken before
 * the last load comes back whole but drops nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Barrel : BreakableObject
    {
        public enum BarrelType { frankenBarrel, candelabra, armor, table, chair, scienceSphere, scienceSphereOrange, cube, cubeOrange, greenBacteria, redBacteria, microchip, ScienceBarrel, ScienceJar, ScienceTube, ScienceFlask, note1, note2, note3, pyramidUrn, pyramidPitcher, pyramidBirdJar, floatingTV, slug }

        const int CellSize = 126;
        public BarrelType barrelType;
        public bool previouslyDestroyed;

        public Barrel(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, int[] healthDrops, float money, bool fore, BarrelType type, bool flag = false)
            : base(g, x, y, s, pass, hlth, healthDrops[0], money, fore)
        {
            minHealthDrop = System.Math.Min(healthDrops[0], healthDrops[1]);
            maxHealthDrop = System.Math.Max(healthDrops[0], healthDrops[1]);
            SetType(x, y, type);
        }

        public Barrel(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, int healthDrop, float money, bool fore, BarrelType type)
            : base(g, x, y, s, pass, hlth, healthDrop, money, fore)
        {
            SetType(x, y, type);
        }

        public Barrel(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, string content, float money, bool fore, BarrelType type)
            : base(g, x, y, s, pass, hlth, content, money, fore)
        {
            SetType(x, y, type);
        }

        void SetType(int x, int y, BarrelType type)
        {
            barrelType = type;
            rec = new Rectangle(x, y, CellSize, CellSize);
            vitalRec = rec;
            hitType = type == BarrelType.pyramidUrn || type == BarrelType.pyramidPitcher || type == BarrelType.pyramidBirdJar ? HitType.stoneSmall : HitType.metal;
        }

        public override Rectangle GetSourceRec()
        {
            return new Rectangle(0, (int)barrelType * CellSize, CellSize, CellSize);
        }

        public override void Update()
        {
            base.Update();
            if (health <= 0 && !finished)
            {
                finished = true;
                Chapter.effectsManager.AddSmokePoof(rec, 2);
                if (!previouslyDestroyed)
                    DropStuff();
                previouslyDestroyed = true;
            }
        }

        public virtual void DropStuff()
        {
            DropHealth();
            DropMoney();
            if (!string.IsNullOrEmpty(enemyDrop))
                game.CurrentChapter.CurrentMap.Drops.Add(new EnemyDrop(enemyDrop, new Rectangle(rec.Center.X, rec.Center.Y, 50, 50)));
        }
    }
}
