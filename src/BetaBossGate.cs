/*
 * Runs a stationary gate made of a vacuum sprite beside a portal. While active, the portal plays a
 * numbered texture sequence; while idle, it shows a static sheet. The finished flag is the shared
 * state: true means idle, which lets the player open the talisman menu from inside vacuumVitalRec.
 * ActivateGate clears the flag, records the talisman token, shakes the camera and starts loop
 * sounds; DeactivateGate sets it back and stops them. Every sound call depends on the soundObject
 * that Update assigns lazily once the gate is visible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class BetaBossGate : InteractiveObject
    {
        /// <summary>
        /// frame picks one of the 379-pixel cells of the vacuum sheet and gateFrame one of the
        /// portal textures. Update advances both only while finished is false.
        /// </summary>
        int frame = 0, frameDelay = 5;
        int gateFrame = 0, gateDelay = 5;
        public Texture2D gateSheet;
        public Dictionary<string, Texture2D> portal;
        public TokenType tokenType;

        Rectangle vacuumRec;
        Rectangle fRec;
        Rectangle vacuumVitalRec;
        bool drawFRec;

        public BetaBossGate(Game1 g, int x, int y, TokenType type, bool facingRight = true) : base(g, false)
        {
            // For x = 1000, y = 200: rec is (1000, 200, 544, 510), vacuumRec is (870, 310, 379,
            // 282) and vacuumVitalRec is (907, 350, 56, 282). finished starts true, so a new gate
            // is idle and can be used.
            rec = new Rectangle(x, y, 544, 510);
            vacuumRec = new Rectangle(rec.X - 130, rec.Y + 110, 379, 282);
            finished = true;
            vacuumVitalRec = new Rectangle(vacuumRec.X + 37, vacuumRec.Y + 40, 56, vacuumRec.Height);
        }

        public override void StopSound()
        {
            base.StopSound();

            if (soundObject != null)
            {
                Sound.PlaySoundEvent(soundObject, "object_ghost_sucker_loop_stop");
                Sound.PlaySoundEvent(soundObject, "beta_boss_portal_stop");
            }
        }

        public void ActivateGate(TokenType t)
        {
            tokenType = t;
            frame = 0;
            frameDelay = 0;
            gateFrame = 0;
            gateDelay = 0;
            finished = false;
            game.Camera.ShakeCamera(5, 6, false);

            // soundObject is assigned only in Update, so activating the gate before its first
            // visible Update plays none of these sounds.
            if (soundObject != null)
            {
                Sound.PlaySoundEvent(soundObject, "object_ghost_sucker_loop_start");
                Sound.PlaySoundEvent(soundObject, "beta_boss_engine_activate");
                Sound.PlaySoundEvent(soundObject, "beta_boss_portal_start");
            }
        }

        public void DeactivateGate()
        {
            // The frame counters are not reset here, so the idle vacuum keeps drawing the cell it
            // stopped on.
            finished = true;
            StopSound();
        }

        public override void Update()
        {
            if (!isHidden)
            {
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y, 0);
                }

                if (!finished)
                {
                    HelperMethods.UpdateAnimation(ref frameDelay, 3, ref frame, 2);
                    HelperMethods.UpdateAnimation(ref gateDelay, 2, ref gateFrame, 53);
                }

                // Interaction needs the gate to be idle and the player to stand in the
                // 56-pixel-wide strip without jumping, attack-jumping, ducking or attacking. The
                // menu's content is loaded before the chapter switches to the menu state.
                if (Game1.g.Player.VitalRec.Intersects(vacuumVitalRec) && finished && HelperMethods.InteractPressed() &&
                    Game1.g.Player.playerState != Player.PlayerState.jumping && Game1.g.Player.playerState != Player.PlayerState.attackJumping &&
                    !Game1.g.Player.Ducking &&
                    Game1.g.Player.playerState != Player.PlayerState.attacking)
                {
                    game.betaBossManager.betaBossTalismanMenu.LoadContent();
                    game.CurrentChapter.state = Chapter.GameState.betaBossTalismanMenu;
                }
            }

            // base.Update runs even while the gate is hidden.
            base.Update();
        }

        public override void Draw(SpriteBatch s)
        {
            if(!isHidden)
            {
                if (sprite != Game1.whiteFilter)
                {
                    s.Draw(sprite, vacuumRec, new Rectangle(379 * frame, 0, 379, 282), Color.White);
                    if (!finished)
                        s.Draw(portal["Gate" + (gateFrame + 1)], rec, Color.White);
                    else
                        s.Draw(gateSheet, rec, Color.White);

                    // With vacuumVitalRec.X = 907, the prompt's X is 907 + 28 - 26 = 909, giving a
                    // 43-pixel box near the strip's centre.
                    Rectangle fButtonRec = new Rectangle(vacuumVitalRec.X + vacuumVitalRec.Width / 2 - 21 - 5, vacuumRec.Y + 60, 43, 65);
                    Vector2 itemIconPosition = new Vector2(vacuumRec.X + 28, vacuumRec.Y + 57);

                    // The icon shifts by a pixel or two to follow the vacuum cell: offsets from
                    // vacuumRec's corner are (28, 57), (31, 56) and (29, 57) for frames 0, 1 and
                    // 2.
                    if (frame == 1)
                        itemIconPosition = new Vector2(vacuumRec.X + 31, vacuumRec.Y + 56);

                    if (frame == 2)
                        itemIconPosition = new Vector2(vacuumRec.X + 29, vacuumRec.Y + 57);

                    if (!finished)
                    {
                        // Other tokens build the key from the enum name, so Asp gives "Asp
                        // Talisman"; TimeKnight needs its spaced key written out.
                        if (tokenType == TokenType.TimeKnight)
                            s.Draw(Game1.storyItemIcons["Time Knight Talisman"],
                                itemIconPosition,
                                Color.White);
                        else
                            s.Draw(Game1.storyItemIcons[tokenType + " Talisman"], 
                                itemIconPosition, 
                                Color.White);
                    }
                    // Rectangle compares by value, so the Contains check keeps the same prompt
                    // from being added again every frame. The else branch removes it once the
                    // player leaves the strip or the gate becomes active.
                    if (Game1.g.Player.VitalRec.Intersects(vacuumVitalRec) && finished)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(fButtonRec))
                        {
                            Chapter.effectsManager.AddFButton(fButtonRec);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(fButtonRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(fButtonRec);
                        }
                    }
                }
            }
        }

        public enum TokenType
        {
            Glockenspiel,
            Asp,
            Antivirus,
            TimeKnight
        }
    }
}
