/*
 * A switch on the map that the player turns on with the interact key (the map's CheckSwitch does
 * that). A timed switch turns itself off again after its active time has run out. Whether it is on
 * is saved with the map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Switch
    {
        protected Rectangle rec;
        public Texture2D texture;
        protected bool active;
        protected int maxTimeActive;
        protected int timeActive;
        protected bool timedSwitch;

        public string uniqueID;
        public bool canUse = true;
        public WwiseSoundObject soundObject;

        public Rectangle Rec { get { return rec; } }

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                timeActive = 0;
            }
        }

        public Switch(Texture2D tex, Rectangle r)
        {
            texture = tex;
            rec = r;
        }

        public Switch(Texture2D tex, Rectangle r, int activeTime) : this(tex, r)
        {
            maxTimeActive = activeTime;
            timedSwitch = true;
        }

        public virtual void Update()
        {
            if (timedSwitch && active)
            {
                timeActive++;
                if (timeActive >= maxTimeActive)
                    Active = false;
            }
        }

        public virtual Rectangle GetSourceRectangle()
        {
            return new Rectangle(0, 0, texture.Width, texture.Height);
        }

        public virtual void Draw(SpriteBatch s)
        {
            s.Draw(texture, rec, GetSourceRectangle(), Color.White);
        }
    }
}
