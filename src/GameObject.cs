/*
 * Shared base of everything that has a place in a map: the player, enemies, bosses and sound
 * emitters. Holds the position, the drawn rectangle and the vital (hit) rectangle, the fire
 * settings BurnManager reads, and whether the camera follows it vertically. A bare GameObject
 * serves cutscenes as a camera target moved through PositionX/PositionY.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class GameObject
    {
        public enum DamageType { normal, fire }

        public Vector2 position;
        public Rectangle rec;
        public Rectangle vitalRec;
        /// <summary>
        /// The camera follows this object vertically only while it is set.
        /// </summary>
        public bool yScroll;

        public bool immuneToFire, immuneToPoison;
        /// <summary>
        /// BurnManager multiplies a burn's damage by fireDamageMultiplier and its time between
        /// ticks by fireTickReduction.
        /// </summary>
        public float fireDamageMultiplier = 1f;
        public float fireTickReduction = 1f;

        public GameObject()
        {
        }

        public Vector2 Position { get { return position; } set { position = value; } }
        public float PositionX { get { return position.X; } set { position.X = value; } }
        public float PositionY { get { return position.Y; } set { position.Y = value; } }

        public Rectangle Rec { get { return rec; } set { rec = value; } }
        public int RecX { get { return rec.X; } set { rec.X = value; } }
        public int RecY { get { return rec.Y; } set { rec.Y = value; } }

        public Rectangle VitalRec { get { return vitalRec; } set { vitalRec = value; } }
        public int VitalRecX { get { return vitalRec.X; } }
        public int VitalRecY { get { return vitalRec.Y; } }
        public int VitalRecWidth { get { return vitalRec.Width; } }
        public int VitalRecHeight { get { return vitalRec.Height; } }

        public bool YScroll { get { return yScroll; } set { yScroll = value; } }

        /// <summary>
        /// Moves the rectangle to the position; callers set PositionX/PositionY and then call this.
        /// </summary>
        public virtual void UpdatePosition()
        {
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
        }

        public virtual void Update()
        {
        }

        public virtual void StopSound()
        {
        }
    }
}
