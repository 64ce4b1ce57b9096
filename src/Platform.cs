/*
 * A rectangle the player, enemies and drops can stand on. A passable platform is a ledge that can be
 * jumped through from below; one that is not passable is a solid floor or wall. The four edge strips
 * are kept in step with the rectangle for collision checks, and the type picks the footstep sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Platform
    {
        public enum PlatformType { Room, Science, Stone, Cymbal_Open, Cymbal_Closed, Dirt, plains, Wood, Metal }

        protected Texture2D texture;
        protected Rectangle rec;
        protected Rectangle previousRec;
        protected bool passable;
        protected bool spawnOnTop;
        protected bool invisible;
        protected bool exists = true;
        public PlatformType type;
        public WwiseSoundObject soundObject;

        public Vector2 position;
        public bool enemyOnly;
        public bool projectilePassable;

        public Rectangle top, bottom, left, right;

        public Rectangle Rec { get { return rec; } set { rec = value; UpdateEdges(); } }
        public int RecX { get { return rec.X; } set { rec.X = value; UpdateEdges(); } }
        public int RecY { get { return rec.Y; } set { rec.Y = value; UpdateEdges(); } }
        public int RecWidth { get { return rec.Width; } set { rec.Width = value; UpdateEdges(); } }
        public int RecHeight { get { return rec.Height; } set { rec.Height = value; UpdateEdges(); } }
        public bool Passable { get { return passable; } set { passable = value; } }
        public bool Exists { get { return exists; } set { exists = value; } }

        /// <summary>
        /// How far the platform moves per update; riders are carried by it. Only moving platforms move.
        /// </summary>
        public virtual Vector2 Velocity { get { return Vector2.Zero; } }

        public Platform(Texture2D tex, Rectangle r, bool pass, bool spawn, bool invis, PlatformType platType, bool projectilePass = false)
        {
            texture = tex;
            rec = r;
            previousRec = r;
            passable = pass;
            spawnOnTop = spawn;
            invisible = invis;
            type = platType;
            projectilePassable = projectilePass;
            position = new Vector2(r.X, r.Y);
            UpdateEdges();
        }

        protected void UpdateEdges()
        {
            top = new Rectangle(rec.X, rec.Y, rec.Width, 10);
            bottom = new Rectangle(rec.X, rec.Y + rec.Height - 10, rec.Width, 10);
            left = new Rectangle(rec.X, rec.Y + 10, 10, rec.Height - 20);
            right = new Rectangle(rec.X + rec.Width - 10, rec.Y + 10, 10, rec.Height - 20);
        }

        /// <summary>
        /// A null coordinate keeps that axis where it is.
        /// </summary>
        public void SetPosition(int? x, int? y)
        {
            if (x != null)
                position.X = rec.X = (int)x;
            if (y != null)
                position.Y = rec.Y = (int)y;
            UpdateEdges();
        }

        public void IncrementPosition(int dx, int dy)
        {
            SetPosition(rec.X + dx, rec.Y + dy);
        }

        public virtual void Update()
        {
            previousRec = rec;
        }
    }
}
