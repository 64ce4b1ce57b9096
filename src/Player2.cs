/*
 * The co-op second player, driven only by the second gamepad (Player2MyGamePad).
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Player2 : Player
    {
        public Player2(Texture2D sprite, SpriteFont font, Game1 g) : base(sprite, font, g)
        {
        }

        protected override bool MoveLeftHeld() { return Player2MyGamePad.MoveLeftPressed(); }
        protected override bool MoveRightHeld() { return Player2MyGamePad.MoveRightPressed(); }
        protected override bool JumpHeld() { return Player2MyGamePad.JumpButton(); }
        protected override bool DuckHeld() { return Player2MyGamePad.DuckPressed(); }
        protected override bool SprintHeld() { return Player2MyGamePad.currentState.Triggers.Left > .1f; }

        protected override bool SkillPressed(int slot)
        {
            switch (slot)
            {
                case 0: return Player2MyGamePad.FirstSkillPressed();
                case 1: return Player2MyGamePad.SecondSkillPressed();
                case 2: return Player2MyGamePad.ThirdSkillPressed();
                default: return Player2MyGamePad.FourthSkillPressed();
            }
        }

        protected override bool SwitchSkillSetPressed() { return Player2MyGamePad.SwitchSkillSetPressed(); }

        /// <summary>
        /// Puts him on the first player's floor, 100 to the side of him that faces the map's
        /// middle, so he never lands in the wall beside a door at the map's edge.
        /// </summary>
        public void StandBeside(Player p)
        {
            int side = p.VitalRec.Center.X < game.CurrentChapter.CurrentMap.mapRec.Center.X ? 1 : -1;
            PositionX = p.PositionX + side * 100;
            PositionY = p.PositionY;
            FacingRight = p.FacingRight;
            ResetStatus();
            UpdatePosition();
        }
    }
}
