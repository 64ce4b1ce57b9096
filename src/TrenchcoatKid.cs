/*
 * A trenchcoat seller. After his dialogue has been read through he opens his shop in the same
 * dialogue box, as long as he can shop and is not sold out: Up and Down pick an item, Enter buys
 * it when the player has the money, Back closes the shop. Items that sell out stay listed as sold
 * out; once every such item is gone the kid is SoldOut and only talks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TrenchcoatKid : NPC
    {
        List<ItemForSale> itemsOnSale;
        public bool canShop = true;
        bool soldOut;
        bool shopping;
        int selectedItem;

        public List<ItemForSale> ItemsOnSale { get { return itemsOnSale; } }
        public bool SoldOut { get { return soldOut; } set { soldOut = value; } }

        public TrenchcoatKid(Texture2D sprite, List<string> d, int x, int y, Player play, Game1 g, string mName, List<ItemForSale> toSell, string barkBank = "student_male")
            : base(sprite, d, new Rectangle(x, y, 516, 388), play, g.Font, g, mName, "Trenchcoat Employee", false, barkBank)
        {
            itemsOnSale = toSell;
        }

        /// <summary>
        /// The price to this player: the discount passives he owns take their share off.
        /// </summary>
        float Price(ItemForSale item)
        {
            float price = item.cost;
            if (player.CheckHasPassive("Loyal Consumer")) price *= 0.9f;
            if (player.CheckHasPassive("Small Discount")) price *= 0.95f;
            if (player.CheckHasPassive("Large Discount")) price *= 0.85f;
            return (float)Math.Round(price, 2);
        }

        /// <summary>
        /// Puts every item back in stock.
        /// </summary>
        public void RestockItemsForSale()
        {
            foreach (ItemForSale item in itemsOnSale)
                item.soldOut = false;
            soldOut = false;
        }

        public override void UpdateInteraction()
        {
            if (!shopping)
            {
                base.UpdateInteraction();
                // The last line closes the conversation; the shop opens in its place.
                if (!talking && canShop && !soldOut && itemsOnSale.Count > 0)
                    OpenShop();
                return;
            }

            if (HelperMethods.Menu_UpPressed())
                selectedItem = (selectedItem + itemsOnSale.Count - 1) % itemsOnSale.Count;
            if (HelperMethods.Menu_DownPressed())
                selectedItem = (selectedItem + 1) % itemsOnSale.Count;

            if (HelperMethods.Menu_EnterPressed())
            {
                ItemForSale item = itemsOnSale[selectedItem];
                if (!item.soldOut && player.Money >= Price(item))
                {
                    player.Money -= Price(item);
                    item.Purchase(player);
                    Sound.PlayGlobalSoundEvent("ui_trenchcoat_buy");
                    if (item.canSellOut)
                        item.soldOut = true;
                    soldOut = itemsOnSale.TrueForAll(i => i.soldOut);
                    if (soldOut)
                        CloseShop();
                }
            }
            else if (HelperMethods.Menu_BackPressed())
            {
                CloseShop();
            }
        }

        void OpenShop()
        {
            Sound.LoadSoundBank("trenchcoat");
            Sound.PlayGlobalSoundEvent("ui_trenchcoat_open");
            shopping = true;
            talking = true;
            selectedItem = 0;
            game.CurrentChapter.TalkingToNPC = true;
            MyGamePad.ResetStates();
        }

        void CloseShop()
        {
            shopping = false;
            talking = false;
            game.CurrentChapter.TalkingToNPC = false;
            MyGamePad.ResetStates();
            Sound.UnloadSoundBank("trenchcoat");
        }

        public override void DrawDialogue(SpriteBatch s, bool topOfScreen = false)
        {
            if (!shopping)
            {
                base.DrawDialogue(s, topOfScreen);
                return;
            }

            HelperMethods.DrawDialogueBox(s);
            HelperMethods.DrawDialogueName(s, displayName);
            Vector2 pos = HelperMethods.dialoguePosition;
            for (int i = 0; i < itemsOnSale.Count; i++)
            {
                ItemForSale item = itemsOnSale[i];
                Color color = i == selectedItem ? Color.Yellow : Color.White;
                if (item.soldOut)
                    color = Color.Gray;
                float y = pos.Y + i * 36;
                if (item.Icon != null)
                    s.Draw(item.Icon, new Rectangle((int)pos.X, (int)y, 32, 32), item.soldOut ? Color.Gray : Color.White);
                string line = item.Name + "   $" + Price(item).ToString("N2") + (item.soldOut ? "   SOLD OUT" : "");
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, line, 1, pos.X + 40, y, Color.Black, color, 1f);
            }
            ItemForSale selected = itemsOnSale[selectedItem];
            if (selected.Description != null)
                Game1.OutlineFont(Game1.CalibriBold_Small, s, Game1.WrapText(Game1.CalibriBold_Small, selected.Description, 420, 1f), 1, pos.X + 440, pos.Y, Color.Black, Color.White, 1f);
            Game1.OutlineFont(Game1.CalibriBold_Small, s, "$" + player.Money.ToString("N2"), 1, pos.X + 440, pos.Y + 110, Color.Black, Color.LightGreen, 1f);
        }
    }
}
