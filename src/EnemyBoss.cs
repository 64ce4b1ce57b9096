/*
 * A boss that fights and falls like an enemy: it has the boss HUD and is hit through the boss
 * API, but when its health runs out it goes up in smoke, grants experience, drops money and
 * health and unlocks its bio. It stays in its boss slot, down, while the fight goes on with the
 * other boss: the scene that ends the fight clears the slots.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class EnemyBoss : Boss
    {
        public float moneyToDrop;
        public int maxHealthDrop;
        protected bool defeated;

        public EnemyBoss(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur)
            : base(pos, type, g, ref play, cur)
        {
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (IsDead() && !defeated)
            {
                Defeat();
            }
        }

        protected virtual void Defeat()
        {
            defeated = true;
            canBeHurt = false;
            StopSound();
            GrantExperience();
            int cents = (int)(moneyToDrop * 100);
            for (int i = 0; i < 5 && cents > 0; i++)
            {
                currentMap.MoneyDrops.Add(new MoneyDrop(vitalRec.Center.X, vitalRec.Center.Y, cents / 5 / 100f));
            }
            if (maxHealthDrop > 0)
            {
                currentMap.HealthDrops.Add(new HealthDrop(vitalRec.Center.X, vitalRec.Center.Y, maxHealthDrop));
            }
            Chapter.effectsManager.AddSmokePoof(new Rectangle(vitalRec.Center.X - 150, vitalRec.Center.Y - 150, 300, 300), 2);
            Sound.PlayRandomRegularPoof(soundObject);
            if (!player.AllMonsterBios.ContainsKey(name) || !player.AllMonsterBios[name])
            {
                player.UnlockEnemyBio(name, displayName ?? name, false);
            }

        }
    }
}
