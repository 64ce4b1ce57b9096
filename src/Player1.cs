/*
 * The first player: reads the keyboard bindings in Controls together with the first gamepad
 * (MyGamePad).
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Player1 : Player
    {
        public Player1(Texture2D sprite, SpriteFont font, Game1 g) : base(sprite, font, g)
        {
        }

        /// <summary>
        /// Each input is the OR of a keyboard binding and a gamepad check, so either device alone
        /// is enough.
        /// </summary>
        protected override bool MoveLeftHeld() { return HelperMethods.KeyDown(Controls.left.key) || MyGamePad.MoveLeftPressed(); }
        protected override bool MoveRightHeld() { return HelperMethods.KeyDown(Controls.right.key) || MyGamePad.MoveRightPressed(); }
        protected override bool JumpHeld() { return HelperMethods.KeyDown(Controls.jump.key) || MyGamePad.JumpButton(); }
        protected override bool DuckHeld() { return HelperMethods.KeyDown(Controls.duck.key) || MyGamePad.DuckPressed(); }

        protected override bool SprintHeld()
        {
            // Sprint has two keyboard bindings plus the gamepad's left trigger, and any one of the
            // three counts.
            return HelperMethods.KeyDown(Controls.sprint.key) || HelperMethods.KeyDown(Controls.sprintAlt.key) || MyGamePad.LeftTriggerHeld();
        }

        protected override bool SkillPressed(int slot)
        {
            // Slots 0 to 2 map to the first three skills, and every other slot falls to the
            // fourth: slot 3, slot 7 and slot -1 all read fourthSkill.
            switch (slot)
            {
                // Skill and skill-set inputs call KeyPressed, unlike the held movement and sprint
                // checks above, which call KeyDown.
                case 0: return HelperMethods.KeyPressed(Controls.firstSkill.key) || MyGamePad.FirstSkillPressed();
                case 1: return HelperMethods.KeyPressed(Controls.secondSkill.key) || MyGamePad.SecondSkillPressed();
                case 2: return HelperMethods.KeyPressed(Controls.thirdSkill.key) || MyGamePad.ThirdSkillPressed();
                default: return HelperMethods.KeyPressed(Controls.fourthSkill.key) || MyGamePad.FourthSkillPressed();
            }
        }

        protected override bool SwitchSkillSetPressed()
        {
            return HelperMethods.KeyPressed(Controls.swapSkillSet.key) || MyGamePad.SwitchSkillSetPressed();
        }
    }
}
