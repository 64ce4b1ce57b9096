/*
 * What the two elf-ghost equipment passives share: the ghost of the passive's name follows the player
 * and attacks the enemies of the map.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ElfGhostPassive : Passive
    {
        readonly ElfGhostFollower.Type type;

        public ElfGhostPassive(Game1 g, string passiveName, ElfGhostFollower.Type ghostType) : base(g)
        {
            name = passiveName;
            type = ghostType;
        }

        ElfGhostFollower ghost;
        Texture2D sprite;

        /// <summary>
        /// The ghost appears beside the player and attacks at once.
        /// </summary>
        public override void LoadPassive()
        {
            base.LoadPassive();
            sprite = game.Content.Load<Texture2D>(@"SpriteSheets\Passives\" + name);
            ghost = new ElfGhostFollower(type, true);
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
