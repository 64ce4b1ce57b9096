/*
 * Runs a full-screen menu where the player picks one of four talismans to spend on the gate of the
 * map stored as "Realm of the Beta Boss". Each button's list index is the int value of a
 * BetaBossTalisman.TalismanType, and TimeKnight counts as the last index when the selection wraps.
 * LoadContent must run before Draw so that the box texture and button icons exist. Update moves
 * the selection with left and right; Enter spends one matching drop, activates the gate and closes
 * the menu. CloseMenu hands control back by setting the chapter state to Game.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BetaBossTalismanMenu
    {
        /// <summary>
        /// Ordered by TalismanType value, since every access indexes it with an (int) cast of that
        /// enum; the enum order therefore decides which icon appears in which position.
        /// </summary>
        List<Button> itemButtons;
        /// <summary>
        /// Ranges from 0 to the TimeKnight index; Update moves it and Draw tints that slot's box
        /// yellow.
        /// </summary>
        int selectedItemIndex;
        int hoveredItemIndex;
        Texture2D itemBoxes;
        Button backspaceButton;

        public BetaBossTalismanMenu() {
            itemButtons = new List<Button>();
            for (int i = 0; i < 4; i++)
            {
                // Four 98-pixel buttons in a row at x = 270, 470, 670 and 870, all at y = 300.
                itemButtons.Add(new Button(new Rectangle(270 + 200 * i, 300, 98, 98)));
            }
            backspaceButton = new Button(new Rectangle(1166, 7, 110, 18));
        }

        public void LoadContent()
        {
            BaseMenu.CreateContentManagerIfNull();
            itemBoxes = BaseMenu.content.Load<Texture2D>(@"Menus\Shop\Boxes");
            // A drop's name is the enum name plus " Talisman". Time Knight is spelled out because
            // the enum name TimeKnight has no space.
            itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].ButtonTexture = EnemyDrop.allDrops[BetaBossTalisman.TalismanType.Glockenspiel.ToString() + " Talisman"].texture;
            itemButtons[(int)BetaBossTalisman.TalismanType.Asp].ButtonTexture = EnemyDrop.allDrops[BetaBossTalisman.TalismanType.Asp.ToString() + " Talisman"].texture;
            itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].ButtonTexture = EnemyDrop.allDrops[BetaBossTalisman.TalismanType.Antivirus.ToString() + " Talisman"].texture;
            itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].ButtonTexture = EnemyDrop.allDrops["Time Knight Talisman"].texture;
        }

        public void UnloadContent()
        {
            BaseMenu.UnloadBaseContent();
        }

        /// <summary>
        /// Plays the click, returns the chapter to normal play and resets the selection to slot 0,
        /// so every reopening starts on the first talisman.
        /// </summary>
        public void CloseMenu()
        {
            Sound.PlayGlobalSoundEvent("ui_page_arrow_click");
            Game1.g.CurrentChapter.state = Chapter.GameState.Game;
            selectedItemIndex = 0;
            UnloadContent();
        }

        public void Update()
        {
            if (HelperMethods.Menu_BackPressed())
            {
                CloseMenu();
            }

            // Right wraps from the last slot back to 0, and left wraps from 0 to TimeKnight's
            // slot. Right is checked first, so it wins if both are pressed.
            if (HelperMethods.Menu_RightPressed(20))
            {
                selectedItemIndex++;
                if (selectedItemIndex > (int)BetaBossTalisman.TalismanType.TimeKnight)
                {
                    selectedItemIndex = 0;
                }
            }
            else if (HelperMethods.Menu_LeftPressed(20))
            {
                selectedItemIndex--;
                if (selectedItemIndex < 0)
                {
                    selectedItemIndex = (int)BetaBossTalisman.TalismanType.TimeKnight;
                }
            }

            // Enter only works when the selected talisman's "<name>Unlocked" flag in
            // betaBossManager is true and the player's EnemyDrops has an entry for that talisman.
            // Then one drop is removed, the matching gate token is activated and the menu closes;
            // otherwise only the not-available sound plays and nothing changes.
            if (HelperMethods.Menu_EnterPressed())
            {

                switch (selectedItemIndex)
                {
                    case (int)BetaBossTalisman.TalismanType.Glockenspiel:
                        if (Game1.g.betaBossManager.betaBossBooleans["GlockenspielUnlocked"] && Game1.g.Player.EnemyDrops.ContainsKey("Glockenspiel Talisman"))
                        {
                            Sound.PlayGlobalSoundEvent("ui_main_tab_click");
                            // The gate always belongs to the map stored under "Realm of the Beta
                            // Boss" in mapManager, whatever map is current; removing the drop,
                            // activating the gate and closing all happen in the same tick.
                            Game1.g.Player.RemoveDrops("Glockenspiel Talisman", 1);
                            (Game1.mapManager.maps["Realm of the Beta Boss"] as RealmofTheBetaBoss).betaBossGate.ActivateGate(BetaBossGate.TokenType.Glockenspiel);
                            CloseMenu();
                        }
                        else
                        {
                            Sound.PlayGlobalSoundEvent("popup_skill_not_available");
                        }
                        break;
                    case (int)BetaBossTalisman.TalismanType.Asp:
                        if (Game1.g.betaBossManager.betaBossBooleans["AspUnlocked"] && Game1.g.Player.EnemyDrops.ContainsKey("Asp Talisman"))
                        {
                            Sound.PlayGlobalSoundEvent("ui_main_tab_click");
                            Game1.g.Player.RemoveDrops("Asp Talisman", 1);
                            (Game1.mapManager.maps["Realm of the Beta Boss"] as RealmofTheBetaBoss).betaBossGate.ActivateGate(BetaBossGate.TokenType.Asp);
                            CloseMenu();
                        }
                        else
                        {
                            Sound.PlayGlobalSoundEvent("popup_skill_not_available");
                        }
                        break;
                    case (int)BetaBossTalisman.TalismanType.Antivirus:
                        if (Game1.g.betaBossManager.betaBossBooleans["AntivirusUnlocked"] && Game1.g.Player.EnemyDrops.ContainsKey("Antivirus Talisman"))
                        {
                            Sound.PlayGlobalSoundEvent("ui_main_tab_click");
                            Game1.g.Player.RemoveDrops("Antivirus Talisman", 1);
                            (Game1.mapManager.maps["Realm of the Beta Boss"] as RealmofTheBetaBoss).betaBossGate.ActivateGate(BetaBossGate.TokenType.Antivirus);
                            CloseMenu();
                        }
                        else
                        {
                            Sound.PlayGlobalSoundEvent("popup_skill_not_available");
                        }
                        break;
                    case (int)BetaBossTalisman.TalismanType.TimeKnight:
                        // This talisman's flag and drop keys contain a space, unlike its enum
                        // name.
                        if (Game1.g.betaBossManager.betaBossBooleans["Time KnightUnlocked"] && Game1.g.Player.EnemyDrops.ContainsKey("Time Knight Talisman"))
                        {
                            Sound.PlayGlobalSoundEvent("ui_main_tab_click");
                            Game1.g.Player.RemoveDrops("Time Knight Talisman", 1);
                            (Game1.mapManager.maps["Realm of the Beta Boss"] as RealmofTheBetaBoss).betaBossGate.ActivateGate(BetaBossGate.TokenType.TimeKnight);
                            CloseMenu();
                        }
                        else
                        {
                            Sound.PlayGlobalSoundEvent("popup_skill_not_available");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            // A nearly opaque backdrop covers the whole 1280 by 720 screen before the title is
            // drawn.
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack * 0.95f);
            s.DrawString(Game1.TWCondensedExtraBold_Medium, "Select a Reconstruction Talisman", new Vector2(380, 200), Color.White);
            for (int i = 0; i < itemButtons.Count; i++)
            {
                // Every slot gets a 131-pixel box placed 18 pixels left of and 16 pixels above its
                // button, so the 98-pixel icon sits inside it; the selected slot is tinted yellow
                // whether or not its talisman is unlocked.
                if(selectedItemIndex == i)
                {
                    s.Draw(itemBoxes, new Rectangle(itemButtons[i].ButtonRec.X - 18, itemButtons[i].ButtonRec.Y - 16, 131, 131), Color.Yellow);
                }
                else
                {
                    s.Draw(itemBoxes, new Rectangle(itemButtons[i].ButtonRec.X - 18, itemButtons[i].ButtonRec.Y - 16, 131, 131), Color.White);
                }
            }

            // A talisman whose Unlocked flag is false shows only its empty box. If it is unlocked
            // and held, the icon is drawn normally with its count; if it is unlocked but not held,
            // the button's Draw is called with 0.3f and a fixed "0" is shown.
            if (Game1.g.betaBossManager.betaBossBooleans["GlockenspielUnlocked"])
            {
                if (Game1.g.Player.EnemyDrops.ContainsKey("Glockenspiel Talisman"))
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].Draw(s);
                    // The count is scaled by 0.7 and right-aligned so that it ends 92 pixels right
                    // of the button's left edge. For example, a string 20 pixels wide at full size
                    // becomes 14 pixels wide and starts at X + 78.
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, Game1.g.Player.EnemyDrops["Glockenspiel Talisman"].ToString(), 2, itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].ButtonRec.X + 92 - (int)Game1.CalibriBold_Medium.MeasureString(Game1.g.Player.EnemyDrops["Glockenspiel Talisman"].ToString()).X * 0.7f,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
                else
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].Draw(s, 0.3f);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, "0", 2, itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].ButtonRec.X + 83,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Glockenspiel].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
            }
            if (Game1.g.betaBossManager.betaBossBooleans["AspUnlocked"])
            {
                if (Game1.g.Player.EnemyDrops.ContainsKey("Asp Talisman"))
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Asp].Draw(s);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, Game1.g.Player.EnemyDrops["Asp Talisman"].ToString(), 2, itemButtons[(int)BetaBossTalisman.TalismanType.Asp].ButtonRec.X + 92 - (int)Game1.CalibriBold_Medium.MeasureString(Game1.g.Player.EnemyDrops["Asp Talisman"].ToString()).X * 0.7f,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Asp].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
                else
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Asp].Draw(s, 0.3f);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, "0", 2, itemButtons[(int)BetaBossTalisman.TalismanType.Asp].ButtonRec.X + 83,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Asp].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
            }
            if (Game1.g.betaBossManager.betaBossBooleans["AntivirusUnlocked"])
            {
                if (Game1.g.Player.EnemyDrops.ContainsKey("Antivirus Talisman"))
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].Draw(s);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, Game1.g.Player.EnemyDrops["Antivirus Talisman"].ToString(), 2, itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].ButtonRec.X + 92 - (int)Game1.CalibriBold_Medium.MeasureString(Game1.g.Player.EnemyDrops["Antivirus Talisman"].ToString()).X * 0.7f,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
                else
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].Draw(s, 0.3f);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, "0", 2, itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].ButtonRec.X + 83,
                        itemButtons[(int)BetaBossTalisman.TalismanType.Antivirus].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
            }
            if (Game1.g.betaBossManager.betaBossBooleans["Time KnightUnlocked"])
            {
                if (Game1.g.Player.EnemyDrops.ContainsKey("Time Knight Talisman"))
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].Draw(s);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, Game1.g.Player.EnemyDrops["Time Knight Talisman"].ToString(), 2, itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].ButtonRec.X + 92 - (int)Game1.CalibriBold_Medium.MeasureString(Game1.g.Player.EnemyDrops["Time Knight Talisman"].ToString()).X * 0.7f,
                        itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
                else
                {
                    itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].Draw(s, 0.3f);
                    Game1.OutlineFont(Game1.CalibriBold_Medium, s, "0", 2, itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].ButtonRec.X + 83,
                        itemButtons[(int)BetaBossTalisman.TalismanType.TimeKnight].ButtonRec.Y + 73, Color.White, Color.Black, 0.7f);
                }
            }
            // The exit prompt is drawn last so that it sits above the backdrop and the slots.
            BaseMenu.DrawExitPrompt(s);
        }
    }
}
