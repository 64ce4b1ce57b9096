/*
 * Runs a crafting screen as a three-state machine that the game drives once per frame through
 * Update and Draw: browsing a scrolling grid of recipes, confirming a purchase, and a timed
 * crafting animation. Recipes live in equipmentToCraft, keyed by display name but picked by
 * position, since the scrolling menu's selection index is turned into an entry through ElementAt.
 * Draw recomputes canCraftCurrentItem while it paints the selected recipe's cost and materials,
 * and Update reads that flag on the next frame before it accepts Enter. So a Draw must run between
 * updates before an item can be crafted. StartCrafting takes the money and materials at once, and
 * CraftEquipment hands over the item only when its timer runs out. LoadContent must run before the
 * first Draw, because it loads the textures and adds any recipes the story has unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix {
    public class CraftingMenu {
        /// <summary>
        /// Written by DrawRequiredMaterials every frame a recipe is selected, and read by Update
        /// and the prompt drawing. It is true only when the player has the money and every material
        /// the selected recipe needs.
        /// </summary>
        bool canCraftCurrentItem;
        Player player;
        Button nextShopPage;
        Button previousShopPage;
        Button craftButton;
        List<Button> itemButtons;
        List<Vector2> boxPositions;
        Texture2D background, itemBoxes, shopArrow, progress1, progress2, progress3, requiredBox, nextRow, previousRow, selectBox, buyPaper, rays;
        /// <summary>
        /// Angle in degrees for the spinning rays behind a finished item. Draw converts it to
        /// radians.
        /// </summary>
        float rayRotation;
        /// <summary>
        /// selectedItem is the recipe under the cursor and is re-read from the menu on each
        /// browsing update. equipBeingMade holds the recipe whose materials are already spent until
        /// CraftEquipment delivers it.
        /// </summary>
        CraftableEquipment selectedItem, hoveredItem, equipBeingMade;
        int selectedItemIndex, hoveredItemIndex;
        /// <summary>
        /// True while the compare button is held. In that mode Update skips menu navigation and
        /// Draw shows the comparison box instead of the control prompts.
        /// </summary>
        public bool comparingItems;
        /// <summary>
        /// The item being looked at plus up to two equipped items of the same kind to compare it
        /// against. Either equipped slot may be null.
        /// </summary>
        Equipment hoveredItemForCompare, compareEquipOne, compareEquipTwo;
        Button backspaceButton;
        /// <summary>
        /// Recipe table keyed by display name. Its enumeration order is the order the grid shows
        /// and the order ElementAt indexes.
        /// </summary>
        Dictionary<string, CraftableEquipment> equipmentToCraft;
        public State state;
        /// <summary>
        /// Counts updates while in the crafting state and is back at 0 at every other time. Draw's
        /// progress graphics key off it.
        /// </summary>
        int craftingTimer;
        ScrollingMenu craftableItemsMenu;

        /// <summary>
        /// Reads Game1.g.AllEquipment and Game1.g.Player, so both must exist before this menu is
        /// built. A missing "Tree Branch", "Tree Top" or "Tree Trunk" key makes the dictionary
        /// indexer throw.
        /// </summary>
        public CraftingMenu() {
            equipmentToCraft = new Dictionary<string, CraftableEquipment> { 
                { "Earthy Staff", new CraftableEquipment(40, new EarthyStaff(), new List<CraftingMaterial>{new CraftingMaterial(3, "Goblin Rocks"), new CraftingMaterial(2, "Lumber"), new CraftingMaterial(2, "Mortar"), new CraftingMaterial(1, Game1.g.AllEquipment["Tree Branch"])})},
                { "Earthy Helm", new CraftableEquipment(60, new EarthyHelm(), new List<CraftingMaterial>{new CraftingMaterial(10, "Goblin Rocks"), new CraftingMaterial(5, "Lumber"), new CraftingMaterial(1, Game1.g.AllEquipment["Tree Top"])})},
                { "Earthy Cuirass", new CraftableEquipment(60, new EarthyCuirass(), new List<CraftingMaterial>{new CraftingMaterial(8, "Goblin Rocks"), new CraftingMaterial(10, "Lumber"), new CraftingMaterial(1, Game1.g.AllEquipment["Tree Trunk"])})},
                { "Earthy Emblem", new CraftableEquipment(45, new EarthyEmblem(), new List<CraftingMaterial>{new CraftingMaterial(10, "Goblin Rocks")})}                
            };
            itemButtons = new List<Button>();
            boxPositions = new List<Vector2>();
            // Lays out eight buttons as a 2-column, 4-row grid: a % 2 picks the column and a / 2
            // the row. For example, a = 5 gives x = 1008 + 137 = 1145 and y = 135 + 254 = 389.
            for (int a = 0; a < 8; a++)
                itemButtons.Add(new Button(new Rectangle(1008 + 137 * (a % 2), 135 + 127 * (a / 2), 98, 98)));
            // Same grid as the buttons, shifted 43 pixels left and 42 pixels up. For example, a =
            // 0 gives (965, 93) against the button's (1008, 135).
            for (int a = 0; a < 8; a++)
                boxPositions.Add(new Vector2((float)(965 + 137 * (a % 2)), (float)(93 + 127 * (a / 2))));
            nextShopPage = new Button(new Rectangle(1011, 639, 232, 32));
            previousShopPage = new Button(new Rectangle(1011, 66, 232, 32));
            craftButton = new Button(new Rectangle(710, 533, 100, 50));
            backspaceButton = new Button(new Rectangle(1166, 7, 110, 18));
            player = Game1.g.Player;
            craftableItemsMenu = new ScrollingMenu(4, 2, false);
        }

        /// <summary>
        /// Adds each chapter's recipe set once its story flag is set. The ContainsKey check on that
        /// set's first name keeps the block from running again on later calls.
        /// </summary>
        public void CheckUnlockNewCrafts() {
            // Reads the flag through the indexer, so "unlockedAnubisGear" must already exist in
            // ChapterBooleans or the lookup throws.
            if (Game1.g.ChapterTwo.ChapterBooleans["unlockedAnubisGear"] == true && !equipmentToCraft.ContainsKey("Helmet of Anapa")) {
                // Copies every current recipe aside so the table can be rebuilt with the new
                // recipes first.
                Dictionary<string, CraftableEquipment> temp = new Dictionary<string,CraftableEquipment>();
                foreach (KeyValuePair<string, CraftableEquipment> pair in equipmentToCraft) {
                    if (temp.ContainsKey(pair.Key) != true) {
                        temp.Add(pair.Key, pair.Value);
                    }
                }
                // After Clear the new recipes are inserted ahead of the old ones. This puts the
                // newest unlocks at the front of the table's enumeration, and so at the top of the
                // grid.
                equipmentToCraft.Clear();
                equipmentToCraft.Add("Helmet of Anapa", 
                    new CraftableEquipment(150, new AnubisHelmet(), new List<CraftingMaterial> {new CraftingMaterial(3, "Essence of Anubis"), new CraftingMaterial(10, "Anubis Armor Shard")}));
                equipmentToCraft.Add("Armor of Anapa Anapa",
                    new CraftableEquipment(150, new AnubisArmor(), new List<CraftingMaterial> { new CraftingMaterial(3, "Essence of Anubis"), new CraftingMaterial(10, "Anubis Armor Shard") }));
                equipmentToCraft.Add("Hellfire Staff",
                    new CraftableEquipment(200, new AnubisSpear(), new List<CraftingMaterial> { new CraftingMaterial(5, "Essence of Anubis"), new CraftingMaterial(15, "Anubis Weapon Shard") }));
                // Re-adds the saved recipes behind the new ones. ContainsKey keeps a name that is
                // already present from being added twice, since Add would throw on a duplicate.
                foreach (KeyValuePair<string, CraftableEquipment> pair in temp) {
                    if (equipmentToCraft.ContainsKey(pair.Key) != true) {
                        equipmentToCraft.Add(pair.Key, pair.Value);
                    }
                }
            }
            // Same rebuild for the next chapter. If the Anubis block also ran in this call, the
            // four Arthur recipes end up in front of the three Anubis and four Earthy ones, giving
            // 11 entries.
            if (Game1.g.ChapterThree.ChapterBooleans["unlockedArthurGear"] == true && !equipmentToCraft.ContainsKey("King Arthur's Helmet")) {
                Dictionary<string, CraftableEquipment> temp = new Dictionary<string, CraftableEquipment>();
                foreach (KeyValuePair<string, CraftableEquipment> pair in equipmentToCraft) {
                    if (temp.ContainsKey(pair.Key) != true) {
                        temp.Add(pair.Key, pair.Value);
                    }
                }
                equipmentToCraft.Clear();
                // An equipment instance as a material is later matched by its Name through
                // AllEquipment, so each such item's name must be a key there.
                equipmentToCraft.Add("King Arthur's Helmet",
                    new CraftableEquipment(250, new KingArthursHelmet(), new List<CraftingMaterial> { new CraftingMaterial(8, "Steel Plate"), new CraftingMaterial(5, "Weird Leather"), new CraftingMaterial(1, "Topaz"), new CraftingMaterial(1, new KnightsHelmet()) }));
                equipmentToCraft.Add("King Arthur's Breastplate",
                    new CraftableEquipment(250, new KingArthursBreastplate(), new List<CraftingMaterial> { new CraftingMaterial(10, "Steel Plate"), new CraftingMaterial(5, "Weird Leather"), new CraftingMaterial(1, "Topaz"), new CraftingMaterial(1, new RoyalArmor()) }));
                equipmentToCraft.Add("King Arthur's Sword",
                    new CraftableEquipment(250, new KingArthursSword(), new List<CraftingMaterial> { new CraftingMaterial(15, "Steel Plate"), new CraftingMaterial(3, "Weird Leather"), new CraftingMaterial(1, "Ruby"), new CraftingMaterial(1, new JustASword()) }));
                equipmentToCraft.Add("King Arthur's Jockstrap",
                    new CraftableEquipment(250, new KingArthursJockstrap(), new List<CraftingMaterial> { new CraftingMaterial(1, "Steel Plate"), new CraftingMaterial(10, "Weird Leather"), new CraftingMaterial(15, "Wooden Rod"), new CraftingMaterial(1, new Scabbard()) }));

                foreach (KeyValuePair<string, CraftableEquipment> pair in temp) {
                    if (equipmentToCraft.ContainsKey(pair.Key) != true) {
                        equipmentToCraft.Add(pair.Key, pair.Value);
                    }
                }
            }
            // Last rebuild. With every unlock applied the table holds 15 recipes, with the Daryl
            // set first.
            if (Game1.g.ChapterFour.ChapterBooleans["unlockedDarylGear"] == true && !equipmentToCraft.ContainsKey("Mecha Daryl Head")) {
                Dictionary<string, CraftableEquipment> temp = new Dictionary<string, CraftableEquipment>();
                foreach (KeyValuePair<string, CraftableEquipment> pair in equipmentToCraft) {
                    if (temp.ContainsKey(pair.Key) != true) {
                        temp.Add(pair.Key, pair.Value);
                    }
                }
                equipmentToCraft.Clear();
                equipmentToCraft.Add("Mecha Daryl Head",
                    new CraftableEquipment(500, new MechaDarylHead(), new List<CraftingMaterial> { new CraftingMaterial(8, "Ion Drive"), new CraftingMaterial(5, "Jet Fuel"), new CraftingMaterial(1, "Diamond"), new CraftingMaterial(5, "Ass Feathers") }));
                equipmentToCraft.Add("Mecha Daryl Torso",
                    new CraftableEquipment(500, new MechaDarylTorso(), new List<CraftingMaterial> { new CraftingMaterial(5, "Ion Drive"), new CraftingMaterial(15, "Jet Fuel"), new CraftingMaterial(1, "Emerald"), new CraftingMaterial(15, "Power Core") }));
                equipmentToCraft.Add("Mecha Power Fist",
                    new CraftableEquipment(500, new MechaPowerFists(), new List<CraftingMaterial> { new CraftingMaterial(8, "Ion Drive"), new CraftingMaterial(5, "Jet Fuel"), new CraftingMaterial(2, "Sapphire"), new CraftingMaterial(1, new BlazinHotCactusFists()) }));
                equipmentToCraft.Add("Heat Seeking Headband",
                    new CraftableEquipment(500, new HeatSeekingHeadband(), new List<CraftingMaterial> { new CraftingMaterial(12, "Ion Drive"), new CraftingMaterial(10, "Jet Fuel"), new CraftingMaterial(1, "Ruby"), new CraftingMaterial(5, "Power Core") }));

                foreach (KeyValuePair<string, CraftableEquipment> pair in temp) {
                    if (equipmentToCraft.ContainsKey(pair.Key) != true) {
                        equipmentToCraft.Add(pair.Key, pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Must be called each time the menu opens, before Draw, because every texture Draw uses is
        /// loaded here.
        /// </summary>
        public void LoadContent() {
            BaseMenu.CreateContentManagerIfNull();
            // Runs on every open, so recipes unlocked since the last visit show up without
            // rebuilding the menu.
            CheckUnlockNewCrafts();
            Sound.LoadSoundBank("trenchcoat");
            itemBoxes = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\Boxes");
            nextRow = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\nextRow");
            previousRow = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\previousRow");
            selectBox = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\selectBox");
            shopArrow = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\shopArrow");
            buyPaper = BaseMenu.content.Load<Texture2D>("Menus\\Shop\\buyPaper");
            background = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\Background");
            rays = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\rays");
            progress1 = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\progress1");
            progress2 = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\progress2");
            progress3 = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\progress3");
            requiredBox = BaseMenu.content.Load<Texture2D>("Menus\\Crafting\\requiredBox");
            // Starts false so an Enter press on the first update cannot confirm a purchase before
            // Draw has checked the requirements.
            canCraftCurrentItem = false;
            Sound.PlayGlobalSoundEvent("ui_trenchcoat_open");
        }

        /// <summary>
        /// Releases the shared base content and this menu's sound bank. LoadContent must run again
        /// before the next Draw.
        /// </summary>
        public void UnloadContent() {
            BaseMenu.UnloadBaseContent();
            Sound.UnloadSoundBank("trenchcoat");
        }

        /// <summary>
        /// Advances the rays and then handles input for the current state only. Each state moves to
        /// the next through a key press or through StartCrafting and CraftEquipment.
        /// </summary>
        public void Update() {
            // The steps of 0.5 are exact in float, so after 720 updates the angle lands exactly on
            // 360 and the equality check resets it.
            rayRotation += 0.5f;
            if (rayRotation == 360) {
                rayRotation = 0;
            }
            if (state == State.browsing) {
                if (!comparingItems) {
                    // Passes the current recipe count every frame, so recipes added by
                    // CheckUnlockNewCrafts are covered without rebuilding the menu.
                    craftableItemsMenu.SetMaxRow(equipmentToCraft.Count);
                    craftableItemsMenu.Update();
                    // Back leaves the menu: it returns the chapter to gameplay, unloads content
                    // and resets the gamepad states.
                    if (HelperMethods.Menu_BackPressed()) {
                        Game1.g.CurrentChapter.state = Chapter.GameState.Game;
                        selectedItem = null;
                        this.state = State.browsing;
                        this.UnloadContent();
                        MyGamePad.ResetStates();
                        Sound.PlayGlobalSoundEvent("ui_general_back");
                        this.comparingItems = false;
                    }
                    // The grid can have more slots than recipes. For example, with 7 recipes an
                    // index of 7 leaves nothing selected, which hides the materials panel and the
                    // craft prompt.
                    if (equipmentToCraft.Count > craftableItemsMenu.totalSelectionIndex) {
                        selectedItem = equipmentToCraft.ElementAt(craftableItemsMenu.totalSelectionIndex).Value;
                        // Enter only opens the confirmation when the last Draw found the
                        // requirements met.
                        if (HelperMethods.Menu_EnterPressed()) {
                            if (selectedItem != null && canCraftCurrentItem == true) {
                                state = State.confirmBuy;
                            } 
                        }
                    } else {
                        selectedItem = null;
                    }
                    // Holding the compare button freezes navigation and loads the comparison slots
                    // for the selected item's kind.
                    if (CheckCompareButton()) {
                        if (this.selectedItem != null) {
                            if (selectedItem.equipment is Weapon) {
                                this.comparingItems = true;
                                // With two weapons equipped, slot one gets the equipped weapon and
                                // slot two the second one. With only a second weapon it moves into
                                // slot one and slot two stays null, so one weapon is never shown
                                // twice.
                                compareEquipOne = player.EquippedWeapon != null ? player.EquippedWeapon : player.SecondWeapon != null ? player.SecondWeapon : null;
                                compareEquipTwo = player.EquippedWeapon != null ? player.SecondWeapon != null ? player.SecondWeapon : null : null;
                                hoveredItemForCompare = selectedItem.equipment as Weapon;
                            }
                            else if (selectedItem.equipment is Hat) {
                                comparingItems = true;
                                compareEquipOne = player.EquippedHat != null ? player.EquippedHat : null;
                                compareEquipTwo = null;
                                hoveredItemForCompare = selectedItem.equipment as Hat;
                            }
                            else if (selectedItem.equipment is Outfit) {
                                comparingItems = true;
                                compareEquipOne = player.EquippedHoodie != null ? player.EquippedHoodie : null;
                                compareEquipTwo = null;
                                hoveredItemForCompare = selectedItem.equipment as Outfit;
                            }
                            else if (selectedItem.equipment is Accessory) {
                                comparingItems = true;
                                // Accessories follow the same two-slot rule as weapons, using
                                // EquippedAccessory and SecondAccessory.
                                compareEquipOne = player.EquippedAccessory != null ? player.EquippedAccessory : player.SecondAccessory != null ? player.SecondAccessory : null;
                                compareEquipTwo = player.EquippedAccessory != null ? player.SecondAccessory != null ? player.SecondAccessory : null : null;
                                hoveredItemForCompare = selectedItem.equipment as Accessory;
                            }
                        }
                    }
                } else {
                    // Comparing lasts only while the button is held. Releasing it returns to
                    // normal browsing on the next update.
                    if (CheckCompareButton() == false) {
                        comparingItems = false;
                    }
                }
            } else if(state == State.crafting){
                // Nothing else is handled during crafting, so Back and Enter are ignored until the
                // item is delivered.
                CraftEquipment();
            } else if (state == State.confirmBuy) {
                // Enter is checked again here because Draw keeps refreshing canCraftCurrentItem
                // while the confirmation is open.
                if (HelperMethods.Menu_EnterPressed()) {
                    if (selectedItem != null && canCraftCurrentItem == true) {
                        StartCrafting(selectedItem);
                        return;
                    }
                }
                if (HelperMethods.Menu_BackPressed()) {
                    state = State.browsing;
                }
            }
        }

        public void PlayChangePageSound() {
            Sound.PlayGlobalSoundEvent("ui_page_arrow_click");
        }

        /// <summary>
        /// The first player uses either Shift key or the gamepad's left trigger. Any other player
        /// type uses the second pad's right trigger.
        /// </summary>
        public bool CheckCompareButton() {
            if (Game1.g.Player is Player1) {
                if (HelperMethods.KeyDown(Keys.LeftShift) || HelperMethods.KeyDown(Keys.RightShift) || MyGamePad.LeftTriggerHeld()) {
                    return true;
                } 
            }
            else if (Player2MyGamePad.RightTriggerHeld()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spends everything up front and switches to the crafting state. The finished item is only
        /// added later by CraftEquipment.
        /// </summary>
        public void StartCrafting(CraftableEquipment eq) {
            // Clearing the selection hides the materials panel during the animation. The next
            // browsing update selects the item under the cursor again.
            this.selectedItem = null;
            this.hoveredItem = null;
            this.equipBeingMade = eq;
            // The cost is taken here, not when the item is delivered.
            player.Money -= eq.cost;
            Sound.PlayGlobalSoundEvent("ui_trenchcoat_buy");
            // A material is either a string naming an enemy drop or an Equipment instance, and
            // each kind is removed from a different store.
            for (int i = 0; i < eq.requiredMaterials.Count; i++) {
                //If its an enemy drop, remove the amount of them from the player
                if (eq.requiredMaterials[i].mat is string) {
                    string m = eq.requiredMaterials[i].mat as string;
                    player.RemoveDrops(m, eq.requiredMaterials[i].amount);
                }
                //If its an object, remove the amount of the object from the player
                else if (eq.requiredMaterials[i].mat is Equipment) {
                    // Equipment is removed one unit per pass, amount times. The subtype check
                    // picks which RemoveEquipment overload receives it.
                    for (int j = eq.requiredMaterials[i].amount; j > 0; j--) {
                        if (eq.requiredMaterials[i].mat is Weapon) {
                            Game1.g.Player.RemoveEquipment(eq.requiredMaterials[i].mat as Weapon, 1);
                        }
                        else if (eq.requiredMaterials[i].mat is Outfit) {
                            Game1.g.Player.RemoveEquipment(eq.requiredMaterials[i].mat as Outfit, 1);
                        }
                        else if (eq.requiredMaterials[i].mat is Accessory) {
                            Game1.g.Player.RemoveEquipment(eq.requiredMaterials[i].mat as Accessory, 1);
                        }
                        else if (eq.requiredMaterials[i].mat is Hat) {
                            Game1.g.Player.RemoveEquipment(eq.requiredMaterials[i].mat as Hat, 1);
                        }
                    }
                } 
            }
            this.state = State.crafting;
        }

        /// <summary>
        /// Called once per update in the crafting state. An anvil sound plays at 30, 60 and 90, and
        /// the item arrives once the count passes 160, on the 161st update.
        /// </summary>
        public void CraftEquipment() {
            craftingTimer++;
            if (craftingTimer == 30 || craftingTimer == 60 || craftingTimer == 90) {
                Sound.PlayGlobalSoundEvent("craft_anvil_clink");
            }
            // The timer goes back to 0 in the same step that clears equipBeingMade, so Draw's
            // progress blocks never read a null recipe.
            if (craftingTimer > 160) {
                craftingTimer = 0;
                this.state = State.browsing;
                player.AddEquipment(equipBeingMade.equipment);
                this.equipBeingMade = null;
            }
        }

        /// <summary>
        /// Draws back to front: the backdrop, the crafting progress, the money, the grid, the
        /// selected recipe's panels, then the prompts or comparison box, and the confirmation
        /// overlay last.
        /// </summary>
        public void Draw(SpriteBatch s) {
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * 0.8f);
            s.Draw(background, new Vector2(0, 0), Color.White);
            s.Draw(itemBoxes, new Vector2(224f, 371f), Color.White);
            // These blocks run only while the timer is above zero, which happens only while
            // equipBeingMade is set. The icon fades in at one-third and two-thirds opacity before
            // the rays appear.
            if (craftingTimer >= 90) {
                s.Draw(progress3, new Vector2(279, 533), Color.White);
                s.Draw(rays, new Rectangle(278, 425, rays.Width, rays.Height), null, Color.White, (float)(rayRotation * (Math.PI / 180)),
                    new Vector2((float)(rays.Width / 2), (float)(rays.Height / 2)), SpriteEffects.None, 0);
                s.Draw(equipBeingMade.equipment.Icon, (new Vector2(224, 371)) + (new Vector2(19, 19)), Color.White);
            }
            if (craftingTimer >= 30) {
                s.Draw(progress1, new Vector2(279, 533), Color.White);
                s.Draw(equipBeingMade.equipment.Icon, (new Vector2(224, 371)) + (new Vector2(19, 19)), Color.White * 0.33f);
            }
            if (craftingTimer >= 60) {
                s.Draw(progress2, new Vector2(279, 533), Color.White);
                s.Draw(equipBeingMade.equipment.Icon, (new Vector2(224, 371)) + (new Vector2(19, 19)), Color.White * 0.66f);
            }
            HelperMethods.DrawLargeHUDIcon(s, Game1.largeHUDIcons["money"], new Vector2(79, 58));
            // Shows the player's money rounded to two decimals.
            Game1.OutlineFont(Game1.CalibriBold_Small, s, ((float)Math.Round(player.Money, 2)).ToString("N2"), 1, 110, 52, Color.Black, Color.White, 1f);

            //Display the avaialbe equipment for shopping
            for (int a = 0; a < craftableItemsMenu.GetVisibleElementIndices().Count; a++) {
                // The menu reports which recipe indices are visible. a is the slot on screen, and
                // elementIndexToDraw is the position in the recipe table.
                int elementIndexToDraw = craftableItemsMenu.GetVisibleElementIndices()[a];
                // The visible slots use a 2-column grid. For example, slot 3 is at column 1, row
                // 1, so x = 990 + 122 = 1112 and y = 143 + 115 = 258.
                Vector2 imgPos = new Vector2(990 + 122 * (a % 2), 143 + (115 * (a / 2)));
                s.Draw(itemBoxes, imgPos + new Vector2(-19, -19), Color.White);
                //Draw the equipment icons
                if (equipmentToCraft.Count > craftableItemsMenu.GetVisibleElementIndices()[a])
                    s.Draw(equipmentToCraft.ElementAt(elementIndexToDraw).Value.equipment.Icon, imgPos, Color.White);
                // The highlight follows the selection's position on screen, not its position in
                // the full list.
                if (craftableItemsMenu.relativeSelectionIndex == a) {
                    s.Draw(selectBox, imgPos + new Vector2(-14, -15), null, Color.White);
                }
            }

            // The row arrows appear only when rows exist beyond the visible ones. Each is drawn
            // from the left 66 percent of its texture.
            if (!craftableItemsMenu.CanSeeTopItem()) {
                s.Draw(previousRow, new Vector2(971, 60), new Rectangle(0, 0, (int)((float)nextRow.Width * 0.66f), nextRow.Height), Color.White);
            }
            if (!craftableItemsMenu.CanSeeBottomItem()) {
                s.Draw(nextRow, new Vector2(970, 590), new Rectangle(0, 0, (int)((float)nextRow.Width * 0.66f), nextRow.Height), Color.White);
            }

            // Calling DrawRequiredMaterials here is what refreshes canCraftCurrentItem for the
            // next Update.
            if (selectedItem != null) {
                DrawRequiredMaterials(selectedItem, s);
                DrawBuyingItemSummary(s, selectedItem.equipment);
            }

            // The comparison box replaces the control prompts while the compare button is held.
            if (comparingItems) {
                Game1.g.DescriptionBoxManager.DrawEquipComparison(hoveredItemForCompare, compareEquipOne, compareEquipTwo);
            }
            else if (state == State.browsing) {
                //Back Instructions
                s.Draw(Game1.whiteFilter, new Rectangle(0, 664, 1280, 80), Color.Black * 0.65f);
                // Prompts match the current input device. The craft prompt appears only when the
                // requirements are met.
                if (Game1.gamePadConnected == true) {
                    int yOffset = 15;
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["leftAnalog"], new Rectangle(57, 653 + yOffset, 25, 25), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["rightAnalog"], new Rectangle(89, 653 + yOffset, 25, 25), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["pad"], new Rectangle(121, 653 + yOffset, 25, 25), Color.White, false);
                    s.DrawString(Game1.CalibriBold_Small, "(Change Selection)", new Vector2(163, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                    if (selectedItem != null) {
                        if (canCraftCurrentItem == true) {
                            HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(338, 653 + yOffset, 25, 25), Color.White, true);
                            s.DrawString(Game1.CalibriBold_Small, "(Craft Item)", new Vector2(373, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                        }
                    }
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["b"], new Rectangle(510, 653 + yOffset, 25, 25), Color.White, true);
                    s.DrawString(Game1.CalibriBold_Small, "(Back)", new Vector2(545, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                }
                else {
                    int yOffset = 15;
                    HelperMethods.DrawKeyboardButton(s, Keys.Up, new Rectangle(57, 653 + yOffset, 25, 25), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Keys.Down, new Rectangle(84, 653 + yOffset, 25, 25), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Keys.Left, new Rectangle(114, 653 + yOffset, 25, 25), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Keys.Right, new Rectangle(144, 653 + yOffset, 25, 25), Color.White);
                    s.DrawString(Game1.CalibriBold_Small, "(Changes Selection)", new Vector2(180, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                    if (selectedItem != null) {
                        if (this.canCraftCurrentItem == true) {
                            HelperMethods.DrawKeyboardButton(s, Keys.Enter, new Vector2(338, 653 + yOffset + 12), Color.White, 0.5f);
                            s.DrawString(Game1.CalibriBold_Small, "(Craft Item)", new Vector2(373, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                        }
                    }
                    HelperMethods.DrawKeyboardButton(s, Keys.Back, new Vector2(500, 653 + yOffset + 25), Color.White, 0.5f);
                    s.DrawString(Game1.CalibriBold_Small, "(Back)", new Vector2(545, 657 + yOffset), Color.White, 0, Vector2.Zero, 0.85f, SpriteEffects.None, 0);
                }
            }
            // The confirmation overlay dims everything already drawn and is only shown while
            // waiting for a buy or cancel press.
            if (state == State.confirmBuy) {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * 0.8f);
                s.Draw(buyPaper, new Vector2(369, 204), Color.White);
                s.DrawString(Game1.CalibriBold_Medium, "Craft for", new Vector2(540, 250), Color.Black, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
                HelperMethods.DrawLargeHUDIcon(s, Game1.largeHUDIcons["money"], new Vector2(653, 263));
                s.DrawString(Game1.CalibriBold_Medium, selectedItem.cost.ToString("N2") + " ?", new Vector2(673, 250), Color.Black, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
                s.Draw(selectedItem.equipment.Icon, new Vector2(607, 302), Color.White);
                // Centers the name on x = 642: half of the name's measured width at 0.6 scale is
                // subtracted from that point.
                s.DrawString(Game1.CalibriBold_Medium, selectedItem.equipment.Name,
                    new Vector2(640 + 2 - (Game1.CalibriBold_Medium.MeasureString(selectedItem.equipment.Name).X / 2 * 0.6f), 382), 
                    Color.Black, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                if (Game1.gamePadConnected) {
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Vector2(580, 449), null, Color.White, 0, new Vector2(50, 50), 0.3f, SpriteEffects.None, 0, true);
                }
                else {
                    HelperMethods.DrawKeyboardButton(s, Keys.Enter, new Vector2(590, 449), Color.White, 0.5f);
                }
                s.DrawString(Game1.CalibriBold_Medium, "BUY", new Vector2(506, 435), Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                if (Game1.gamePadConnected) {
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["b"], new Vector2(782, 449), null, Color.White, 0, new Vector2(50, 50), 0.3f, SpriteEffects.None, 0, true);
                }
                else {
                    HelperMethods.DrawKeyboardButton(s, Keys.Back, new Vector2(792, 461), Color.White, 0.5f);
                }
                s.DrawString(Game1.CalibriBold_Medium, "CANCEL", new Vector2(656, 435), Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Hands the item to the shared description box, which draws its details at a fixed spot.
        /// </summary>
        public void DrawBuyingItemSummary(SpriteBatch s, Equipment itemToDraw) {
            Game1.g.DescriptionBoxManager.DrawEquipDescriptions(itemToDraw, new Rectangle(425, 110, 0, 0), true, true, true, true);
        }

        /// <summary>
        /// Draws the money and material requirements and sets canCraftCurrentItem from them.
        /// Amounts the player lacks are drawn in red and met amounts in black.
        /// </summary>
        public void DrawRequiredMaterials(CraftableEquipment eq, SpriteBatch s) {
            // Despite the names, xPos supplies the vertical coordinate and baseYPos the horizontal
            // one in every call below.
            int xPos = 374;
            int baseYPos = 507;
            s.Draw(requiredBox, new Vector2(baseYPos - 20, xPos), Color.White);
            s.DrawString(Game1.CalibriBold_Small, "REQUIRED MATERIALS", 
                new Vector2(baseYPos + (requiredBox.Width / 2) - (Game1.CalibriBold_Small.MeasureString("REQUIRED MATERIALS").X / 2) + 2 - 20, xPos + 22), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            // Starts true, and any requirement that falls short turns it false for this frame.
            canCraftCurrentItem = true;
            // A cost of zero draws no money cell, and the money check is skipped.
            if (eq.cost > 0) {
                Color tempColor = Color.Red;
                if (player.Money >= eq.cost) {
                    tempColor = Color.Black;
                }
                else {
                    canCraftCurrentItem = false;
                }
                s.Draw(Game1.largeHUDIcons["money"], new Vector2(baseYPos + 10 + 39, xPos + 55 + 35), null, Color.White, 0, new Vector2(39, 35), 1, SpriteEffects.None, 0);
                s.DrawString(Game1.CalibriBold_Small, eq.cost.ToString("N2"), new Vector2(baseYPos + 80, xPos + 91), tempColor, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }

            // The money cell takes grid slot 0, so material a goes in slot a + 1 of a 3-wide grid.
            // For example, a = 2 gives slot 3, which is column 0 of the second row.
            for (int a = 0; a < eq.requiredMaterials.Count; a++) {
                int playerAmountOfMat = 0;
                Color textColor = Color.Red;
                if (eq.requiredMaterials[a].mat is string) {
                    string tempString = eq.requiredMaterials[a].mat as string;
                    // A drop the player has never collected counts as zero.
                    if (player.EnemyDrops.ContainsKey(tempString)) {
                        playerAmountOfMat = player.EnemyDrops[tempString];
                    }
                    if (playerAmountOfMat >= eq.requiredMaterials[a].amount) {
                        textColor = Color.Black;
                    }
                    else {
                        canCraftCurrentItem = false;
                    }
                    // The drop name must be a key in EnemyDrop.allDrops, or the texture lookup
                    // throws.
                    s.Draw(EnemyDrop.allDrops[tempString].texture, new Vector2(baseYPos + 10 + (((a + 1) % 3) * 138 + 35), xPos + 60 + (((a + 1) / 3) * 89 + 35)), null, Color.White, 0, new Vector2(35, 35), 0.9f, SpriteEffects.None, 0);
                    s.DrawString(Game1.CalibriBold_Small, playerAmountOfMat + "/" + eq.requiredMaterials[a].amount, new Vector2(baseYPos + 88 + ((a + 1) % 3) * 136, xPos + 91 + ((a + 1) / 3) * 79), textColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                }
                else if (eq.requiredMaterials[a].mat is Equipment) {
                    // Equipment materials are counted by name through the count method for their
                    // subtype.
                    Equipment tempMat = eq.requiredMaterials[a].mat as Equipment;
                    string tempName = tempMat.Name;
                    if (tempMat is Weapon) {
                        playerAmountOfMat = Game1.g.Player.GetNumberWeaponsOwned((tempMat as Weapon).Name);
                    }
                    else if (tempMat is Outfit) {
                        playerAmountOfMat = Game1.g.Player.GetNumberOutfitsOwned((tempMat as Outfit).Name);
                    }
                    else if (tempMat is Accessory) {
                        playerAmountOfMat = Game1.g.Player.GetNumberAccessoriesOwned((tempMat as Accessory).Name);
                    }
                    else if (tempMat is Hat) {
                        playerAmountOfMat = Game1.g.Player.GetNumberHatsOwned((tempMat as Hat).Name);
                    }
                    if (playerAmountOfMat >= eq.requiredMaterials[a].amount) {
                        textColor = Color.Black;
                    }
                    else {
                        canCraftCurrentItem = false;
                    }
                    // The icon comes from AllEquipment by name, so the material's Name must be a
                    // key there.
                    s.Draw(Game1.g.AllEquipment[tempName].Icon, new Vector2(baseYPos + 10 + ((((a + 1) % 3) * 136) + 35), xPos + 50 + ((((a + 1) / 3) * 89) + 35)), null, Color.White, 0, new Vector2(35, 35), 0.9f, SpriteEffects.None, 0);
                    s.DrawString(Game1.CalibriBold_Small, playerAmountOfMat + "/" + eq.requiredMaterials[a].amount, new Vector2(baseYPos + 88 + ((a + 1) % 3) * 136, xPos + 79 + ((a + 1) / 3) * 91), textColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Flow is browsing to confirmBuy on Enter, confirmBuy to crafting through StartCrafting or
        /// back on Back, and crafting to browsing when CraftEquipment finishes.
        /// </summary>
        public enum State {
            browsing, crafting, confirmBuy
        }

        /// <summary>
        /// One recipe: the money cost, the item the player receives, and the materials consumed.
        /// </summary>
        public class CraftableEquipment {
            public float cost;
            public Equipment equipment;
            /// <summary>
            /// Each material's mat is either a drop name string or an Equipment instance, and both
            /// StartCrafting and DrawRequiredMaterials branch on which one it is.
            /// </summary>
            public List<CraftingMaterial> requiredMaterials;

            public CraftableEquipment(float cost, Equipment equipment, List<CraftingMaterial> requiredMaterials) {
                this.cost = cost;
                this.equipment = equipment;
                this.requiredMaterials = requiredMaterials;
            }
        }
    }
}
