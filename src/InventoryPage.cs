/*
 * The notebook's inventory page: the six gear slots (two weapons, hat, outfit, two accessories)
 * with the owned items of the chosen slot's kind, the player's story items and loot, the stats,
 * and the passive overlay. Equipping takes the item out of the owned lists and puts what it
 * replaces back; the player's stats, passives and set bonus follow at once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class InventoryPage
    {
        /// <summary>
        /// Rows 0 to 5 are the gear slots and rows 6 and 7 the story and loot rows, so row serves
        /// as a slot index whenever it is below SlotCount; Columns sets the grid width for both
        /// navigation and CellRec.
        /// </summary>
        const int SlotCount = 6, StoryRow = 6, LootRow = 7, Columns = 6;
        /// <summary>
        /// Indexed by row: the first six names match slots 0 to 5, then StoryRow and LootRow.
        /// </summary>
        static readonly string[] rowNames = { "Weapon", "Weapon", "Hat", "Outfit", "Accessory", "Accessory", "Story Items", "Loot" };

        Game1 game;
        Player player;
        public bool showingPassives;
        /// <summary>
        /// row is the highlighted line of the left list, gridIndex the chosen cell, and inGrid says
        /// which of the two takes input.
        /// </summary>
        int row, gridIndex;
        bool inGrid;

        public InventoryPage(Game1 g)
        {
            game = g;
        }

        /// <summary>
        /// Resets the cursor and closes the overlay each time the page opens, and fixes which
        /// player the page shows.
        /// </summary>
        public void Open(Player p)
        {
            player = p;
            row = 0;
            gridIndex = 0;
            inGrid = false;
            showingPassives = false;
        }

        /// <summary>
        /// Until Open or EquipItem sets a player, the page works on the first player.
        /// </summary>
        Player Owner { get { return player ?? game.Player; } }

        Equipment GetSlot(int slot)
        {
            Player p = Owner;
            switch (slot)
            {
                case 0: return p.EquippedWeapon;
                case 1: return p.SecondWeapon;
                case 2: return p.EquippedHat;
                case 3: return p.EquippedHoodie;
                case 4: return p.EquippedAccessory;
                // The default branch covers slot 5 and any other number.
                default: return p.SecondAccessory;
            }
        }

        void SetSlot(int slot, Equipment e)
        {
            Player p = Owner;
            switch (slot)
            {
                // The as-casts store null when the item is not of the slot's kind, so an item of
                // the wrong kind leaves the slot empty.
                case 0: p.EquippedWeapon = e as Weapon; break;
                case 1: p.SecondWeapon = e as Weapon; break;
                case 2: p.EquippedHat = e as Hat; break;
                case 3: p.EquippedHoodie = e as Outfit; break;
                case 4: p.EquippedAccessory = e as Accessory; break;
                default: p.SecondAccessory = e as Accessory; break;
            }
        }

        /// <summary>
        /// Both weapon slots share one owned list, and every slot above 3 reads the accessory list.
        /// </summary>
        List<KeyValuePair<string, Player.EquipmentStack>> OwnedFor(int slot)
        {
            Player p = Owner;
            if (slot <= 1) return p.OwnedWeapons;
            if (slot == 2) return p.OwnedHats;
            if (slot == 3) return p.OwnedHoodies;
            return p.OwnedAccessories;
        }

        /// <summary>
        /// Finds the stack by name in the owned list for the item's kind and returns its amount, or
        /// 0 when no stack matches.
        /// </summary>
        int NumberOwned(Equipment e)
        {
            foreach (KeyValuePair<string, Player.EquipmentStack> stack in OwnedFor(SlotFor(e)))
                if (stack.Key == e.Name)
                    return stack.Value.amount;
            return 0;
        }

        /// <summary>
        /// Weapons and accessories map to the first slot of their pair; any equipment that is not a
        /// weapon, hat or outfit counts as an accessory.
        /// </summary>
        static int SlotFor(Equipment e)
        {
            if (e is Weapon) return 0;
            if (e is Hat) return 2;
            if (e is Outfit) return 3;
            return 4;
        }

        /// <summary>
        /// Wears the item in the given slot. An owned copy leaves the owned list; the item it
        /// replaces goes back there. A weapon that cannot be held twice is not worn in both slots.
        /// </summary>
        void EquipToSlot(Equipment e, int slot)
        {
            // other is the partner slot of a pair (0 with 1, 4 with 5), or -1 for the hat and
            // outfit slots, which skips the check below.
            int other = slot == 0 ? 1 : slot == 1 ? 0 : slot == 4 ? 5 : slot == 5 ? 4 : -1;
            // Only weapons are checked here; two accessories with the same name can be worn
            // together.
            if (e is Weapon && !(e as Weapon).CanHoldTwo && other >= 0 && GetSlot(other) != null && GetSlot(other).Name == e.Name)
                return;

            Equipment old = GetSlot(slot);
            if (old != null)
                Owner.AddEquipment(old, true, true);
            // When no copy is owned, the item is worn without taking anything from the owned
            // lists.
            if (NumberOwned(e) > 0)
                Owner.RemoveEquipment(e, 1);
            SetSlot(slot, e);
            // Stats are recalculated after every change, so the totals follow the new gear at
            // once.
            Owner.UpdateStats();
        }

        void Unequip(int slot)
        {
            Equipment old = GetSlot(slot);
            if (old == null)
                return;
            Owner.AddEquipment(old, true, true);
            SetSlot(slot, null);
            Owner.UpdateStats();
        }

        /// <summary>
        /// Wears the item in its kind's slot (on the first player, as battle training does);
        /// weapons and accessories take the first free of their two slots. Null is ignored.
        /// </summary>
        public void EquipItem(Equipment e)
        {
            if (e == null)
                return;
            player = game.Player;
            int slot = SlotFor(e);
            // A hat stays in slot 2; a weapon moves to slot 1 only when slot 0 is full and slot 1
            // empty, and with both full it replaces slot 0.
            if ((slot == 0 || slot == 4) && GetSlot(slot) != null && GetSlot(slot + 1) == null)
                slot++;
            EquipToSlot(e, slot);
        }

        /// <summary>
        /// Empties every slot of the first player; their own gear goes back to the owned lists when
        /// returnToOwned, while loaned gear (battle training) just vanishes.
        /// </summary>
        public void UnequipAllEquipment(bool returnToOwned)
        {
            // This also sets the page's player, so later Owner calls use the first player until
            // Open picks another.
            player = game.Player;
            for (int i = 0; i < SlotCount; i++)
            {
                if (GetSlot(i) != null && returnToOwned)
                    Owner.AddEquipment(GetSlot(i), true, true);
                // Every slot is cleared either way; only the return to the owned lists depends on
                // the flag.
                SetSlot(i, null);
            }
            Owner.UpdateStats();
        }

        public void UpdatePassive()
        {
            if (HelperMethods.KeyPressed(Keys.P) || MyGamePad.ButtonPressed(Controls.GamePadButtons.y))
            {
                // P or the gamepad Y button toggles the overlay; Back can only close it.
                showingPassives = !showingPassives;
                Sound.PlayGlobalSoundEvent("ui_page_arrow_click");
            }
            else if (showingPassives && HelperMethods.Menu_BackPressed())
                showingPassives = false;
        }

        public void DrawPassives(SpriteBatch s)
        {
            if (!showingPassives)
                return;
            List<Passive> passives = Owner.OwnedPassives;
            // The box grows by 30 pixels per passive below an 80-pixel header, so three passives
            // give a height of 170.
            Rectangle box = new Rectangle(390, 120, 500, 80 + passives.Count * 30);
            s.Draw(Game1.whiteFilter, box, Color.Black * 0.9f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "PASSIVES", 2, box.X + 20, box.Y + 15, Color.Black, Color.White);
            if (passives.Count == 0)
                s.DrawString(Game1.CalibriBold_Small, "No passives yet.", new Vector2(box.X + 20, box.Y + 60), Color.Gray);
            for (int i = 0; i < passives.Count; i++)
                s.DrawString(Game1.CalibriBold_Small, passives[i].Name, new Vector2(box.X + 20, box.Y + 60 + i * 30), Color.White);
        }

        /// <summary>
        /// The entries of the grid for the current row: owned gear (with the worn item first), or
        /// story item and loot names.
        /// </summary>
        List<object> GridEntries()
        {
            List<object> entries = new List<object>();
            if (row == StoryRow)
                foreach (string name in Owner.StoryItems.Keys) entries.Add(name);
            else if (row == LootRow)
                foreach (string name in Owner.EnemyDrops.Keys) entries.Add(name);
            else
            {
                // The worn item is put first, and Update and Draw rely on this when they treat
                // index 0 as the worn one.
                if (GetSlot(row) != null)
                    entries.Add(GetSlot(row));
                foreach (KeyValuePair<string, Player.EquipmentStack> stack in OwnedFor(row))
                    entries.Add(stack.Value.equipment);
            }
            return entries;
        }

        /// <summary>
        /// Returns true when Back was pressed on the slot list, which closes the notebook.
        /// </summary>
        public bool Update()
        {
            UpdatePassive();
            // While the overlay is open, all other input is ignored and the notebook stays open.
            if (showingPassives)
                return false;

            if (!inGrid)
            {
                if (HelperMethods.Menu_UpPressed() && row > 0) row--;
                if (HelperMethods.Menu_DownPressed() && row < LootRow) row++;
                // Enter or Right moves into the grid, but only when the row has entries.
                if ((HelperMethods.Menu_EnterPressed() || HelperMethods.Menu_RightPressed()) && GridEntries().Count > 0)
                {
                    inGrid = true;
                    gridIndex = 0;
                }
                return HelperMethods.Menu_BackPressed();
            }

            List<object> entries = GridEntries();
            // Leaves the grid when Back is pressed or when the row has become empty.
            if (HelperMethods.Menu_BackPressed() || entries.Count == 0)
            {
                inGrid = false;
                return false;
            }
            // With 8 entries in rows of 6: Right from 5 goes on to 6, Left at 6 stops because 6 %
            // 6 is 0, and Down from 3 stays put because 9 is not below 8.
            if (HelperMethods.Menu_LeftPressed() && gridIndex % Columns > 0) gridIndex--;
            if (HelperMethods.Menu_RightPressed() && gridIndex < entries.Count - 1) gridIndex++;
            if (HelperMethods.Menu_UpPressed() && gridIndex >= Columns) gridIndex -= Columns;
            if (HelperMethods.Menu_DownPressed() && gridIndex + Columns < entries.Count) gridIndex += Columns;
            // Keeps the index inside the list if the list has become shorter than the selection.
            gridIndex = System.Math.Min(gridIndex, entries.Count - 1);

            // Enter only equips on gear rows; on the story and loot rows it does nothing.
            if (HelperMethods.Menu_EnterPressed() && row < SlotCount)
            {
                Equipment e = entries[gridIndex] as Equipment;
                // Choosing the worn item at index 0 takes it off; any other entry is worn in this
                // row's slot.
                if (e == GetSlot(row) && gridIndex == 0)
                    Unequip(row);
                else
                    EquipToSlot(e, row);
                Sound.PlayGlobalSoundEvent("ui_equip_clothes");
                // The cursor returns to the first cell because the list has just changed.
                gridIndex = 0;
            }
            return false;
        }

        Rectangle CellRec(int i)
        {
            // Cells are 90 pixels wide with a 15-pixel gap; index 7 sits in column 1 of the second
            // row, at 665, 255.
            return new Rectangle(560 + (i % Columns) * 105, 150 + (i / Columns) * 105, 90, 90);
        }

        public void Draw(SpriteBatch s)
        {
            Player p = Owner;
            for (int i = 0; i <= LootRow; i++)
            {
                Vector2 pos = new Vector2(80, 130 + i * 52);
                // The chosen row is gold while the grid has input and yellow while the slot list
                // has it.
                Color color = i == row ? (inGrid ? Color.Gold : Color.Yellow) : Color.White;
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, rowNames[i], 1, pos.X, pos.Y, Color.Black, color, 0.7f);
                if (i < SlotCount)
                {
                    Equipment e = GetSlot(i);
                    if (e != null)
                    {
                        s.Draw(e.Icon, new Rectangle((int)pos.X + 150, (int)pos.Y - 4, 40, 40), Color.White);
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, e.Name, 1, pos.X + 200, pos.Y + 4, Color.Black, color);
                    }
                }
            }

            // Money is rounded to two places and shown in the N2 format, which adds group
            // separators.
            string[] stats = { "Level " + p.Level, "Health " + p.totalMaxHealth, "Strength " + p.totalStrength, "Defense " + p.totalDefense,
                "Money $" + System.Math.Round(p.Money, 2).ToString("N2"), "Textbooks " + p.Textbooks, "SXP " + p.SkillExperience };
            // Stats run in two columns 200 pixels apart and rows 26 pixels apart, so the seven
            // entries fill four rows, with the last one in the left column.
            for (int i = 0; i < stats.Length; i++)
                s.DrawString(Game1.CalibriBold_Small, stats[i], new Vector2(80 + (i % 2) * 200, 560 + (i / 2) * 26), Color.Black);
            s.DrawString(Game1.CalibriBold_Small, (Game1.gamePadConnected ? "Y" : "P") + ": Passives", new Vector2(80, 670), Color.Black);

            List<object> entries = GridEntries();
            for (int i = 0; i < entries.Count; i++)
            {
                Rectangle cell = CellRec(i);
                s.Draw(Game1.whiteFilter, cell, Color.Black * 0.3f);
                if (entries[i] is Equipment)
                {
                    Equipment e = entries[i] as Equipment;
                    s.Draw(e.Icon, cell, Color.White);
                    // The worn item gets an E mark; other gear shows a count only when more than
                    // one copy is owned.
                    if (row < SlotCount && i == 0 && e == GetSlot(row))
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, "E", 1, cell.X + 4, cell.Y, Color.Black, Color.Gold);
                    else if (NumberOwned(e) > 1)
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, "x" + NumberOwned(e), 1, cell.Right - 30, cell.Bottom - 24, Color.Black, Color.White);
                }
                else
                {
                    string name = entries[i] as string;
                    // The names come from the keys of this same dictionary, so the count lookup
                    // below always finds them.
                    Dictionary<string, int> counts = row == StoryRow ? p.StoryItems : p.EnemyDrops;
                    Texture2D icon = row == StoryRow ? (Game1.storyItemIcons.ContainsKey(name) ? Game1.storyItemIcons[name] : null)
                        : (EnemyDrop.allDrops.ContainsKey(name) ? EnemyDrop.allDrops[name].texture : null);
                    // An item with no known icon still shows its cell and count.
                    if (icon != null)
                        s.Draw(icon, cell, Color.White);
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, "x" + counts[name], 1, cell.Right - 30, cell.Bottom - 24, Color.Black, Color.White);
                }
            }

            // Skips the highlight when gridIndex lies outside the list, as it does when the list
            // is empty.
            if (inGrid && gridIndex < entries.Count)
            {
                Rectangle cell = CellRec(gridIndex);
                // Only a top and a bottom bar are drawn around the chosen cell.
                s.Draw(Game1.whiteFilter, new Rectangle(cell.X - 3, cell.Y - 3, cell.Width + 6, 3), Color.Gold);
                s.Draw(Game1.whiteFilter, new Rectangle(cell.X - 3, cell.Bottom, cell.Width + 6, 3), Color.Gold);
                if (entries[gridIndex] is Equipment)
                    game.DescriptionBoxManager.DrawEquipDescriptions(entries[gridIndex] as Equipment, cell, true, false, true, true);
                else if (row == StoryRow)
                    game.DescriptionBoxManager.DrawStoryItemDescriptions(entries[gridIndex] as string, cell, true);
                else
                    game.DescriptionBoxManager.DrawLootDescriptions(entries[gridIndex] as string, cell, true);
            }

            // The overlay is drawn last, so it covers the rest of the page.
            DrawPassives(s);
        }
    }
}
