/*
 * A Chester Chest: standing at it and pressing interact opens it (unless it is locked, hidden or
 * imprisoned by a Rogue H.A.M. M.E.L.T.), plays the opening animation, hands its contents and
 * money to the player and shows what was inside in a pop-up box, after which it stays open and
 * empty. A mimic chest turns into a Mimic enemy instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TreasureChest
    {
        /// <summary>
        /// Width and Height are both the chest's on-screen size and the size of one frame in the
        /// sprite sheet. Frames 0 through OpenFrame run left to right, and FrameDelay and PopUpTime
        /// count Update calls.
        /// </summary>
        const int Width = 230, Height = 190, OpenFrame = 7, FrameDelay = 4, PopUpTime = 150;

        public string uniqueID;
        public bool canOpen = true;
        public bool isHidden;
        public bool isMimic;
        public bool dropKey;
        public bool dropCasserole;
        public bool facingRight;
        public bool popUpFinised;
        public WwiseSoundObject soundObject;

        Rectangle rec;
        Player player;
        float money;
        object contents;
        MapClass map;
        RogueHamMelt melt;
        bool opened, empty;
        int frame, frameTimer, popUpTimer;

        /// <summary>
        /// The setters are public, so outside code can mark the chest open or empty directly.
        /// Update then skips the animation.
        /// </summary>
        public bool Opened { get { return opened; } set { opened = value; } }
        public bool Empty { get { return empty; } set { empty = value; } }
        public Rectangle Rec { get { return rec; } }
        public int RecX { get { return rec.X; } }
        /// <summary>
        /// Setting RecY moves only the rectangle's top. The F-button rectangle follows it, since it
        /// is recomputed from rec on each call.
        /// </summary>
        public int RecY { get { return rec.Y; } set { rec.Y = value; } }

        /// <summary>
        /// y is the ground line the chest stands on.
        /// </summary>
        public TreasureChest(int x, int y, Player player, float money, object contents, MapClass map, bool facingRight = true)
        {
            // y is the bottom edge of the chest. For example, x = 400 and y = 505 give a rectangle
            // from (400, 315) to (630, 505).
            rec = new Rectangle(x, y - Height, Width, Height);
            this.player = player;
            this.money = money;
            this.contents = contents;
            this.map = map;
            this.facingRight = facingRight;
        }

        public void ImprisonChest(ref RogueHamMelt melt)
        {
            // Keeps a reference to the melt. The chest stays shut for as long as Imprisoned
            // reports the melt as unfinished.
            this.melt = melt;
        }

        bool Imprisoned()
        {
            // With no melt, or once the melt is Finished, the chest counts as free.
            return melt != null && !melt.Finished;
        }

        Rectangle FButtonRec()
        {
            // This 43-by-65 box is centred on the chest and sits 70 pixels above its top. It is
            // rebuilt each call and matched in fButtonRecs by value, so every add and remove
            // refers to the same rectangle as long as rec is unchanged.
            return new Rectangle(rec.Center.X - 21, rec.Y - 70, 43, 65);
        }

        bool CanBeOpenedNow()
        {
            // All five conditions must hold: openable, visible, not yet opened, not imprisoned,
            // and the player's VitalRec touching the chest.
            return canOpen && !isHidden && !opened && !Imprisoned() && player.VitalRec.Intersects(rec);
        }

        public void Update()
        {
            // The first Update only assigns a sound object. Later calls move that object to the
            // chest's centre.
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);

            // Open runs within this same Update, so the animation block below already counts down
            // on the frame the chest is opened.
            if (CanBeOpenedNow() && HelperMethods.InteractPressed())
                Open();

            // A mimic sets empty when it opens, so it skips this block entirely.
            if (opened && !empty)
            {
                // Frames advance one step every FrameDelay updates. Going from 0 to 7 takes 7 × 4
                // = 28 updates, counting the one that opened the chest.
                if (frame < OpenFrame)
                {
                    frameTimer--;
                    if (frameTimer <= 0)
                    {
                        frameTimer = FrameDelay;
                        frame++;
                        // This runs only on the step that reaches OpenFrame, so the contents and
                        // money are handed over once. Money contents and the money field both
                        // count: Money(50) inside plus money 20 gives 70.
                        if (frame == OpenFrame)
                        {
                            GiveContents(player, contents);
                            player.Money += money;
                            popUpTimer = PopUpTime;
                        }
                    }
                }
                else
                {
                    // The pop-up stays for PopUpTime = 150 more updates. The chest then becomes
                    // empty and stays shown on its last frame.
                    popUpTimer--;
                    if (popUpTimer <= 0)
                    {
                        popUpFinised = true;
                        empty = true;
                    }
                }
            }
        }

        void Open()
        {
            opened = true;
            // The F button is removed before any other step, so it disappears for both a normal
            // chest and a mimic.
            Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
            // A mimic gives no contents or money and plays no opening sound. It spawns a Mimic
            // enemy instead.
            if (isMimic)
            {
                Mimic mimic = new Mimic(new Vector2(rec.Center.X - 509, rec.Bottom - 683), "Mimic", Game1.g, ref player, map, dropKey, dropCasserole);
                map.AddEnemyToEnemyList(mimic);
                // isHidden makes Draw return early from now on, and empty keeps Update from
                // animating.
                empty = isHidden = popUpFinised = true;
                return;
            }
            Sound.PlaySoundEvent(soundObject, "object_chest_open");
            frame = 0;
            // frameTimer starts at the full delay, so frame 1 is reached on the fourth update
            // after opening.
            frameTimer = FrameDelay;
        }

        /// <summary>
        /// Hands a chest's or locker's contents to the player, dispatched by kind.
        /// </summary>
        public static void GiveContents(Player p, object contents)
        {
            // The checks run in order and stop at the first match. An EnemyDrop carrying equipment
            // is handled before the plain EnemyDrop case, so it goes to PickUpDrop, not AddLoot.
            // Contents that match none of the types, including null, give nothing.
            if (contents is Money)
                p.Money += (contents as Money).Amount;
            else if (contents is Experience)
                p.Experience += (contents as Experience).Amount;
            else if (contents is Karma)
                p.Karma += (contents as Karma).Amount;
            else if (contents is Weapon)
                p.AddEquipment(contents as Weapon, false, true);
            else if (contents is Hat)
                p.AddEquipment(contents as Hat, false, true);
            else if (contents is Outfit)
                p.AddEquipment(contents as Outfit, false, true);
            else if (contents is Accessory)
                p.AddEquipment(contents as Accessory, false, true);
            else if (contents is Collectible)
                (contents as Collectible).PickUpCollectible(true);
            else if (contents is StoryItem)
                p.AddStoryItemWithoutPopup((contents as StoryItem).Name, 1);
            else if (contents is EnemyDrop && (contents as EnemyDrop).equipment != null)
                p.PickUpDrop(contents as EnemyDrop);
            else if (contents is EnemyDrop)
                p.AddLoot((contents as EnemyDrop).Name, 1);
            else if (contents is LootForStudentLocker)
                p.AddLoot((contents as LootForStudentLocker).type, (contents as LootForStudentLocker).amount);
        }

        public static string ContentName(object contents)
        {
            // Names exist only for the kinds listed. Anything else returns null.
            if (contents is Equipment)
                return (contents as Equipment).Name;
            if (contents is Collectible)
                return (contents as Collectible).collecName;
            if (contents is StoryItem)
                return (contents as StoryItem).Name;
            if (contents is EnemyDrop)
                return (contents as EnemyDrop).Name;
            // A locker loot name gets its amount added, for example type "Ruby" and amount 3
            // become "Ruby x3".
            if (contents is LootForStudentLocker)
                return (contents as LootForStudentLocker).type + " x" + (contents as LootForStudentLocker).amount;
            // When this returns null, DrawPopUp draws no name line and skips the Money, Experience
            // and Karma suffix.
            return null;
        }

        public static Texture2D ContentIcon(object contents)
        {
            if (contents is Equipment)
                return (contents as Equipment).Icon;
            if (contents is Collectible)
                return (contents as Collectible).Icon;
            if (contents is StoryItem)
                return (contents as StoryItem).Icon;
            // A drop that carries equipment shows that item's icon. Other drops look up their
            // texture in EnemyDrop.allDrops by name.
            if (contents is EnemyDrop)
                return (contents as EnemyDrop).equipment != null ? (contents as EnemyDrop).equipment.Icon : EnemyDrop.allDrops[(contents as EnemyDrop).Name].texture;
            // The locker loot's type is used as the key into EnemyDrop.allDrops.
            if (contents is LootForStudentLocker)
                return EnemyDrop.allDrops[(contents as LootForStudentLocker).type].texture;
            return null;
        }

        static void LoadTextures()
        {
            // Loads the three textures whenever the sheet is null or equal to Game1.whiteFilter.
            // Since this is called on every Draw, the chest never draws with either of those in
            // place of the sheet.
            if (Game1.treasureChestSheet == null || Game1.treasureChestSheet == Game1.whiteFilter)
            {
                Game1.treasureChestSheet = Game1.g.Content.Load<Texture2D>("SpriteSheets\\Chest\\Chester Chest Sheet");
                Game1.treasureChestFlash = Game1.g.Content.Load<Texture2D>("SpriteSheets\\Chest\\treasureChestFlash");
                Game1.treasureChestBox = Game1.g.Content.Load<Texture2D>("SpriteSheets\\Chest\\treasureChestPopUp");
            }
        }

        public void Draw(SpriteBatch s)
        {
            // A hidden chest, including an opened mimic, takes down its F button on every draw and
            // draws nothing.
            if (isHidden)
            {
                Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
                return;
            }
            LoadTextures();

            // A closed chest shows frame 0, an empty one shows the final open frame, and a chest
            // in between shows its current animation frame.
            int drawFrame = !opened ? 0 : (empty ? OpenFrame : frame);
            if (opened && !empty && frame < OpenFrame)
            {
                // The flash fades in as the lid opens. Frame 0 gives alpha 0, and frame 3 gives 3
                // / 7 ≈ 0.43.
                float flashAlpha = (float)frame / OpenFrame;
                s.Draw(Game1.treasureChestFlash, new Rectangle(rec.Center.X - 200, rec.Center.Y - 200, 400, 400), Color.White * flashAlpha);
            }
            // The source rectangle picks frame drawFrame from a single row of the sheet. For
            // example, frame 2 starts at x = 460.
            s.Draw(Game1.treasureChestSheet, rec, new Rectangle(drawFrame * Width, 0, Width, Height), Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            // The melt's bubble is drawn whenever a melt is attached, even after the melt has
            // finished.
            if (melt != null)
                melt.DrawBubble(s, rec);

            Rectangle fRec = FButtonRec();
            // The F button is added only while the chest can be opened and removed at any other
            // time. The Contains check keeps it from being added twice.
            if (CanBeOpenedNow())
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                    Chapter.effectsManager.AddFButton(fRec);
            }
            else if (Chapter.effectsManager.fButtonRecs.Contains(fRec))
                Chapter.effectsManager.fButtonRecs.Remove(fRec);

            // The pop-up appears once the last frame is reached and lasts until Update marks the
            // chest empty.
            if (opened && !empty && frame >= OpenFrame)
                DrawPopUp(s);
        }

        void DrawPopUp(SpriteBatch s)
        {
            // The pop-up is fully opaque until its last 20 updates, then fades out. A timer of 10
            // gives alpha 0.5.
            float alpha = popUpTimer > 20 ? 1f : popUpTimer / 20f;
            Rectangle box = new Rectangle(rec.Center.X - 150, rec.Y - 170, 300, 160);
            s.Draw(Game1.treasureChestBox, box, Color.White * alpha);

            string name = ContentName(contents);
            Texture2D icon = ContentIcon(contents);
            int textY = box.Y + 15;
            if (icon != null)
            {
                s.Draw(icon, new Rectangle(box.Center.X - 35, textY, 70, 70), Color.White * alpha);
                textY += 75;
            }
            if (name != null)
            {
                // Money, Experience and Karma get their amount added to the name. Money uses N2
                // format, so 90 shows as "90.00".
                if (contents is Experience || contents is Karma || contents is Money)
                    name += " +" + (contents is Money ? (contents as Money).Amount.ToString("N2") : (contents is Experience ? (contents as Experience).Amount : (contents as Karma).Amount).ToString());
                Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, box.Center.X - Game1.CalibriBold_Small.MeasureString(name).X / 2, textY, Color.Black * alpha, Color.White * alpha);
                textY += 22;
            }
            // The chest's own money is shown on a separate line, and only when it is above zero.
            if (money > 0)
            {
                string moneyText = "$" + money.ToString("N2");
                Game1.OutlineFont(Game1.CalibriBold_Small, s, moneyText, 1, box.Center.X - Game1.CalibriBold_Small.MeasureString(moneyText).X / 2, textY, Color.Black * alpha, Color.White * alpha);
            }
        }
    }
}
