/*
 * Links two pads so the player can press interact near either one and be moved to the other.
 * Update works as a small state machine. It stays idle until the player stands by an enabled pad
 * and presses interact. A 60-tick leave phase then hides and locks the player and ends by moving
 * them beside the other pad. An arrival phase waits for the camera to catch up before releasing
 * the player, and a 120-tick cooldown follows. nearPlayer reports which pad the player is at, and
 * Draw uses it to add or remove each pad's interact prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.Xml.Linq;
using Steamworks;

namespace CynoNix
{
    //Oil Rig Teleporter
    public class Teleporter : InteractiveObject
    {
        Player player;
        Vector2 pos1;
        Vector2 pos2;

        /// <summary>
        /// Trigger area of the second pad, built the same way as the inherited rec of the first
        /// pad.
        /// </summary>
        Rectangle rec2;

        public bool showFButton = true;
        /// <summary>
        /// Ticks before either pad can be used again; it only counts down while no teleport is in
        /// progress.
        /// </summary>
        int cooldown = 0;
        int arriveTimer = 0;
        int leaveTimer = 0;

        public bool teleporting = false;
        /// <summary>
        /// Which pad started the current teleport, 1 or 2; it picks the destination, so 1 sends the
        /// player to the second pad.
        /// </summary>
        int teleporterActivatedNum = 0;

        /// <summary>
        /// Per-pad switches that both block activation and hide that pad's sprite and prompt.
        /// </summary>
        public bool canUse1 = true;
        public bool canUse2 = true;


        public Teleporter(Vector2 pos1, Vector2 pos2, Player p, bool foreground = false)
            : base(Game1.g, foreground)
        {
            this.pos1 = pos1;
            this.pos2 = pos2;
            // Each trigger box is 150 by 100 with its bottom edge at the given Y, so a pad at
            // (500, 800) covers x 500 to 650 and y 700 to 800.
            rec = new Rectangle((int)pos1.X, (int)pos1.Y - 100, 150, 100);
            rec2 = new Rectangle((int)pos2.X, (int)pos2.Y - 100, 150, 100);
            player = p;
        }

        public override void Update()
        {
            if (teleporting)
            {
                //Animation Stuff
                frameTimer--;
                // Nine frames, 0 to 8, each shown for 7 ticks; both pads read the same frameState,
                // so they animate together.
                if (frameTimer <= 0)
                {
                    frameTimer = 7;
                    frameState++;
                    if (frameState > 8)
                    {
                        frameState = 0;
                    }
                }






                // Reapplied every tick of the teleport so the player stays hidden, unable to jump
                // and protected until arrival ends.
                player.StunDaryl(1, true); //Make player invincible
                player.CanJump = false;
                player.InvincibleTime = 10;
                player.Alpha = 0;
                float cameraPlayerDistance = Vector2.Distance(game.Camera.center, player.Position);
                if (leaveTimer > 0)
                {
                    leaveTimer--;
                    // Fires once, 60 ticks after activation; the player is placed 200 left of and
                    // 400 above the other pad's position, and the cooldown is set here.
                    if (leaveTimer == 0) //About to teleport to destination
                    {
                        if (teleporterActivatedNum == 1)
                        {
                            cooldown = 120;
                            player.PositionX = pos2.X - 200;
                            player.PositionY = pos2.Y - 400;
                            player.UpdatePosition();
                        }
                        else
                        {
                            cooldown = 120;
                            player.PositionX = pos1.X - 200;
                            player.PositionY = pos1.Y - 400;
                            player.UpdatePosition();
                        }
                    }
                }
                else
                {
                    // The 30-tick arrival countdown starts only once the camera center is within
                    // 350 of the player, so the release comes after the view has moved to the
                    // destination.
                    if (cameraPlayerDistance < 350 && arriveTimer == 0)
                    {
                        arriveTimer = 30;
                    }
                    else if (arriveTimer > 0)
                    {
                        arriveTimer--;
                        // The countdown finishes on the value 1, so the player is released about
                        // 29 ticks after it starts and arriveTimer is left at 0 for the next use.
                        if (arriveTimer == 1)
                        {
                            frameState = 0;
                            frameTimer = 7;

                            arriveTimer = 0;
                            teleporting = false;
                            player.CanJump = true;
                            player.Alpha = 0;
                            player.playerState = Player.PlayerState.standing;
                            player.IsStunned =false;
                        }
                    }
                }
            }
            else if (cooldown <= 0)
            {
                // Both pads need the player standing on a platform; pad 1 also requires the player
                // not to be attacking or stunned.
                if (nearPlayer() == 1 && //Player near teleporter 1
                    canUse1 && 
                    this.player.CurrentPlat != null && 
                    player.playerState != Player.PlayerState.attacking && 
                    !this.player.IsStunned)
                {
                    if (HelperMethods.InteractPressed())
                    {
                        teleporting = true;
                        leaveTimer = 60;
                        // Teleport to end location

                        teleporterActivatedNum = 1;
                    }
                }
                else if (nearPlayer() == 2 && //Player near teleporter 2
                    canUse2 &&
                    this.player.CurrentPlat != null &&
                    HelperMethods.InteractPressed())
                {
                    teleporting = true;
                    leaveTimer = 60;
                    teleporterActivatedNum = 2;
                }
            } else
            {
                cooldown--;
            }
        }

        public int nearPlayer()
        {
            // Compares the centers of the player's vital box and each trigger box by absolute
            // offset; for example, a 120 horizontal and 60 vertical gap is within the limits of
            // 175 and 100 and counts as near.
            Point location = new Point(Math.Abs(player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(player.VitalRec.Center.Y - this.rec.Center.Y));
            Point location2 = new Point(Math.Abs(player.VitalRec.Center.X - this.rec2.Center.X), Math.Abs(player.VitalRec.Center.Y - this.rec2.Center.Y));

            // Pad 1 is checked first, so a player near both pads gets 1.
            if (location.X < 175 && location.Y < 100)
            {
                return 1;
            }
            else if (location2.X < 175 && location2.Y < 100)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        public override Rectangle GetSourceRec()
        {
            if (teleporting)
            {
                // Frames are 167 wide in one row; while teleporting, frameState picks frames 0 to
                // 8, otherwise frame 9 at x 1503 is the idle image.
                return new Rectangle(167 * frameState, 0, 167, 220);
            } else
            {
                return new Rectangle(167 * 9, 0, 167, 220);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (canUse1)
            {
                // The 167 by 220 image is drawn 15 left of and 80 above the trigger box, so it
                // overhangs the 150 by 100 area.
                s.Draw(sprite, new Rectangle(rec.X - 15, rec.Y - 80, 167, 220), GetSourceRec(), Color.White);
            }
            if (canUse2)
            {
                s.Draw(sprite, new Rectangle(rec2.X - 15, rec2.Y - 80, 167, 220), GetSourceRec(), Color.White);
            }

            // Prompt boxes are 43 wide and centered over each pad: 150 / 2 - 21 = 54, so a pad at
            // x 500 puts its prompt at x 554, 100 above the box.
            Rectangle fButtonLocation = new Rectangle(rec.X + ((rec.Width / 2) - 21), rec.Y - 100, 43, 65);
            Rectangle fButtonLocation2 = new Rectangle(rec2.X + ((rec2.Width / 2) - 21), rec2.Y + -100, 43, 65);
            if (nearPlayer() == 1 && cooldown <= 0 && canUse1) // Player near teleporter 1
            {
                // The list is checked first so the rectangle is added only once, although Draw
                // runs every frame.
                if (showFButton && !Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonLocation))
                {
                    Chapter.effectsManager.AddForeroundFButton(fButtonLocation);
                }
            }
            else
            {
                // Away from the pad, during cooldown or while the pad is disabled, the matching
                // prompt rectangle is taken out of the list.
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonLocation))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonLocation);
                }
            }

            if (nearPlayer() == 2 && cooldown <= 0 && canUse2) // Player near teleporter 2
            {
                if (showFButton && !Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonLocation2))
                {
                    Chapter.effectsManager.AddForeroundFButton(fButtonLocation2);
                }
            }
            else
            {
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonLocation2))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonLocation2);
                }
            }
        }
    }
}
