/*
 * A goblin hut on the battlefield. Standing, it sends out a goblin or a bomblin every few seconds
 * while the player is near (at most two of its own at a time), if it is a spawning hut. Skills
 * wear its health down; a hut built with no health cannot be broken. A broken hut burns, drops its
 * money and spawns nothing more until it is Reset.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class GoblinHut : InteractiveObject
    {
        Enemy.EnemyLevel level;
        bool spawnsGoblins;
        float money;
        int spawnTimer = 300;
        List<Enemy> spawned = new List<Enemy>();

        public GoblinHut(Game1 g, int x, int y, Texture2D tex, int health, float money, bool fore, Enemy.EnemyLevel lv = Enemy.EnemyLevel.basic, bool spawnsGoblins = false)
            : base(g, fore)
        {
            sprite = tex;
            rec = new Rectangle(x, y, 400, 350);
            vitalRec = rec;
            this.health = maxHealth = health;
            this.money = money;
            level = lv;
            this.spawnsGoblins = spawnsGoblins;
            canBeHit = health > 0;
            hitType = HitType.stoneLarge;
        }

        public override void Update()
        {
            base.Update();
            vitalRec = rec;

            if (finished || !spawnsGoblins)
                return;

            spawned.RemoveAll(e => e.dead);
            spawnTimer--;
            if (spawnTimer <= 0)
            {
                spawnTimer = 300;
                if (spawned.Count < 2 && System.Math.Abs(game.Player.VitalRec.Center.X - rec.Center.X) < 1500)
                    SpawnGoblin();
            }
        }

        void SpawnGoblin()
        {
            Player player = game.Player;
            MapClass map = game.CurrentChapter.CurrentMap;
            Vector2 door = new Vector2(rec.Center.X - 100, rec.Bottom - 250);
            Enemy e = Game1.randomNumberGen.Next(3) == 0
                ? (Enemy)new Bomblin(door, "Bomblin", game, ref player, map, level)
                : new Goblin(door, "Goblin", game, ref player, map, level);
            e.PositionY = rec.Bottom - e.Rec.Height;
            e.UpdateRectangles();
            e.Hostile = true;
            spawned.Add(e);
            map.AddEnemyToEnemyList(e);
        }

        public override void TakeHit(int damage = 1)
        {
            if (finished || !canBeHit)
                return;

            base.TakeHit(damage);
            if (health <= 0)
            {
                finished = true;
                Sound.PlaySoundEvent(soundObject, "object_goblin_hut_destroy");
                Sound.PlaySoundEvent(soundObject, "object_goblin_hut_fire_loop_start");
                Chapter.effectsManager.AddSmokePoof(rec, 2);
                if (money > 0)
                    game.CurrentChapter.CurrentMap.MoneyDrops.Add(new MoneyDrop(rec.Center.X, rec.Center.Y, money));
            }
            else
                Sound.PlaySoundEvent(soundObject, "object_goblin_hut_damage");
        }

        /// <summary>
        /// Stands the hut up again, whole and with its full health.
        /// </summary>
        public void Reset()
        {
            if (finished)
                Sound.PlaySoundEvent(soundObject, "object_goblin_hut_fire_loop_stop");
            finished = false;
            health = maxHealth;
            spawnTimer = 300;
        }

        public override void Draw(SpriteBatch s)
        {
            if (isHidden)
                return;
            s.Draw(sprite, rec, null, finished ? Color.DimGray : Color.White, 0, Vector2.Zero,
                facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }
    }
}
