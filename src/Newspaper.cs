/*
 * Places a newspaper in the level that the player can walk up to and read. Each Update checks
 * whether the player is close enough; if so, an interact prompt is allowed, and pressing interact
 * while the player is in the normal state opens the shared reading screen for this paper's type.
 * Draw paints the paper unless it is marked invisible, and adds or removes a prompt rectangle
 * above it in the effects manager. The prompt depends on the same closeness test and flags as
 * Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class Newspaper : InteractiveObject
    {
        private Player player;
        private int cooldown = 0;
        private string noteText;
        /// <summary>
        /// invisible hides only the paper's sprite; the prompt and reading still work.
        /// </summary>
        public bool invisible = false;
        public bool showFButton = true;
        public bool canBeViewed = true;

        private DarylHoldingSomethingMenu.HoldingThing newspaperType;

        private Rectangle fRec;

        public Newspaper(int x, int y, Player p, bool foreground, DarylHoldingSomethingMenu.HoldingThing newspaperType, bool faceRight = true) : base(Game1.g, false)
        {
            rec = new Rectangle(x, y, 132, 37);
            player = p;
            this.newspaperType = newspaperType;
        }

        public override void Update()
        {
            if (!isHidden)
            {
                // showFButton is only set while the paper is shown; when it is hidden, the flag
                // keeps its last value.
                if (cooldown <= 0 && nearPlayer() && canBeViewed)
                {
                    showFButton = true;
                    if(HelperMethods.InteractPressed() && player.playerState == Player.PlayerState.normal)
                    {
                        Sound.PlayGlobalSoundEvent("ui_inventory_open");

                        // The reading screen is fully set up before the chapter state changes:
                        // note type, player, loaded content and no exit action.
                        Game1.darylHoldingSomethingScreen.SetNoteType(newspaperType);
                        Game1.darylHoldingSomethingScreen.currentPlayer = player;
                        Game1.darylHoldingSomethingScreen.LoadContent();
                        Game1.darylHoldingSomethingScreen.SetMenuExitAction(null);
                        game.CurrentChapter.state = Chapter.GameState.darylHoldingSomething;
                    }
                }
                else
                {
                    showFButton = false;
                }
            }
        }

        public bool nearPlayer()
        {
            // The horizontal distance is measured between the two centres, but the vertical
            // distance is from the player's centre to the paper's top edge.
            Point distFromPlayer = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Y));
            // Both limits are strict. For example, a player 59 pixels to the side and 99 pixels
            // above the paper's top edge is near, but 60 to the side is not.
            if (distFromPlayer.X < 60 && distFromPlayer.Y < 100)
            {
                    return true;
            }
            return false;
        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                if (invisible == false)
                {
                    s.Draw(Game1.interactiveObjects["Newspaper"], rec, Color.White);
                }

                // The prompt is 43 by 65 and centred over the paper, with its bottom edge 15
                // pixels above the paper's top.
                fRec = new Rectangle(rec.X + (rec.Width / 2) - 21, rec.Y - 80, 43, 65);

                if (nearPlayer() && showFButton && canBeViewed)
                {
                    // The Contains check keeps the same rectangle from being added again on every
                    // frame it stays in range.
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    {
                        Chapter.effectsManager.AddForeroundFButton(fRec);
                    }
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                    }
                }
            }
        }
    }
}
