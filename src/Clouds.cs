/*
 * Scrolls a band of cloud textures to the left and wraps them so the sky stays filled. The
 * constructor sums the section widths and, when looping, appends a copy of every section shifted
 * right by that total. Update then moves each section left by speed and returns any section that
 * passes the left limit to the right edge.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Clouds
    {
        List<CloudSection> sections;
        int speed;
        int leftmostPoint;
        int rightmostPoint;
        int totalWidth = 0;
        bool movingLeft = true;
        bool looping = true;

        public Clouds(List<CloudSection> sections, bool movingLeft, int speed, int leftmostPoint, int rightmostPoint, bool looping = true)
        {
            this.sections = sections;
            this.movingLeft = movingLeft;
            this.speed = speed;
            this.leftmostPoint = leftmostPoint;
            this.rightmostPoint = rightmostPoint;
            this.looping = looping;

            for (int i = 0; i < sections.Count; i++)
            {
                totalWidth += sections[i].tex.Width;
            }

            if (looping == true)
            {
                List<CloudSection> moreSections = new List<CloudSection>();

                for (int i = 0; i < sections.Count; i++)
                {
                    moreSections.Add(new CloudSection(sections[i].tex, new Vector2(sections[i].pos.X + totalWidth, sections[i].pos.Y)));
                }

                // AddRange changes the list the caller passed in, because the field holds the same
                // reference.
                sections.AddRange(moreSections);
            }
        }

        public void Update()
        {
            for (int i = 0; i < sections.Count; i++)
            {
                sections[i].pos.X -= speed;
                // A section is reset once it is a full totalWidth past leftmostPoint. For example,
                // with leftmostPoint 0 and totalWidth 2000, a section jumps to rightmostPoint when
                // it reaches x -2000.
                if (sections[i].pos.X <= leftmostPoint - totalWidth)
                {
                    sections[i].pos.X = rightmostPoint;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            for (int i = 0; i < sections.Count; i++)
            {
                s.Draw(sections[i].tex, sections[i].pos, Color.White);
            }
        }

        /// <summary>
        /// CloudSection is a class, so sections[i].pos.X can be changed in place through the list.
        /// </summary>
        public class CloudSection
        {
            public Vector2 pos;
            public Texture2D tex;
            public CloudSection(Texture2D t, Vector2 p)
            {
                pos = p;
                tex = t;
            }
        }
    }
}
