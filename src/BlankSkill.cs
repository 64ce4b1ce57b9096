/*
 * Adds nothing to the base skill beyond giving it the name Blank.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    // Just a blank skill. 
    public class BlankSkill : Skill
    {


        public BlankSkill()
        {
            name = "Blank";
        }
    }
}
