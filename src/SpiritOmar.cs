/*
 * Equipment passive: Omar's ghost follows the player and rams enemies.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SpiritOmar : Passive
    {
        public SpiritOmar(Game1 g) : base(g)
        {
            name = "Spirit Omar";
        }

        ElfGhostFollower ghost;
        Texture2D sprite;

        /// <summary>
        /// The ghost appears beside the player and attacks at once.
        /// </summary>
        public override void LoadPassive()
        {
            base.LoadPassive();
            sprite = game.Content.Load<Texture2D>(@"SpriteSheets\Passives\Spirit Omar");
            ghost = new ElfGhostFollower(ElfGhostFollower.Type.omar, true);
            ghost.position = game.Player.Position;
            ghost.StartAttacking();
        }

        public override void Update()
        {
            ghost.Update();
            foreach (Enemy enemy in game.CurrentChapter.CurrentMap.EnemiesInMap)
            {
                ghost.CheckEnemyCollisions(enemy);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            ghost.DrawPassive(s, sprite);
        }
    }
}
