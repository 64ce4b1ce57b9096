/*
 * A student's locker in the halls: with its owner's combination in the notebook, interacting
 * with it switches the chapter to BreakingLocker, where the combination is dialled, the door
 * opens and its contents go to the player. Once emptied it stays open.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Owner is lockerName with "'s Locker" removed, and that name is the key into the notebook's
    /// combo page. OpenLocker stores the locker in the static openingLocker and switches the
    /// chapter to BreakingLocker. From then on the chapter drives the static UpdateOpeningLocker
    /// and DrawOpeningLocker. A confirm, back or interact press after the door opens clears
    /// openingLocker and sets the chapter back to Game.
    /// </summary>
    public class StudentLocker
    {
        public enum LockerState { closed, opening, open }

        /// <summary>
        /// The locker being opened while the chapter is in BreakingLocker.
        /// </summary>
        public static StudentLocker openingLocker;

        /// <summary>
        /// This is how many UpdateOpeningLocker calls the dialling lasts before the door opens.
        /// </summary>
        const int DialTime = 90;

        public bool isHidden;
        public string uniqueID;
        public LockerState state = LockerState.closed;

        Player player;
        Game1 game;
        Rectangle rec;
        List<object> contents;
        string lockerName, owner;
        Texture2D texture;
        List<bool> takenContents;
        int timer;
        /// <summary>
        /// This is refilled when the door opens with only the contents handed out at that moment,
        /// so the screen lists what was new.
        /// </summary>
        List<object> shownContents = new List<object>();

        /// <summary>
        /// One flag per content: whether the player has taken it.
        /// </summary>
        public List<bool> TakenContents { get { return takenContents; } set { takenContents = value; } }

        public StudentLocker(Player p, Game1 g, Rectangle rec, List<object> contents, string lockerName, Texture2D tex)
        {
            player = p;
            game = g;
            this.rec = rec;
            this.contents = contents;
            this.lockerName = lockerName;
            owner = lockerName.Replace("'s Locker", "");
            texture = tex;
            // It starts with one false flag per content in the same order, so index i of
            // takenContents matches contents[i].
            takenContents = contents.ConvertAll(c => false);
        }

        public void UpdateContentsOnLoad()
        {
            // A locker is open only if it has at least one content and all of them are taken. An
            // empty contents list stays closed and opens onto "It's empty.".
            state = contents.Count > 0 && takenContents.TrueForAll(t => t) ? LockerState.open : LockerState.closed;
        }

        Rectangle FButtonRec()
        {
            return new Rectangle(rec.Center.X - 21, rec.Y - 70, 43, 65);
        }

        bool NearPlayer()
        {
            // Only a visible, closed locker counts as near, so an opening or open locker shows no
            // prompt and ignores interact.
            return !isHidden && state == LockerState.closed && player.VitalRec.Intersects(rec);
        }

        public void OpenLocker()
        {
            Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
            openingLocker = this;
            state = LockerState.opening;
            timer = DialTime;
            game.CurrentChapter.state = Chapter.GameState.BreakingLocker;
            Sound.PlayGlobalSoundEvent("ui_inventory_open");
        }

        public void Update()
        {
            if (NearPlayer() && HelperMethods.InteractPressed())
            {
                if (game.Notebook.ComboPage.LockerCombos.ContainsKey(owner))
                    OpenLocker();
                else
                    Chapter.effectsManager.AddActionText("You don't know the combination to " + lockerName + ".", 120);
            }
        }

        /// <summary>
        /// Drives the opening screen; called by the chapter while it is in BreakingLocker.
        /// </summary>
        public static void UpdateOpeningLocker()
        {
            StudentLocker l = openingLocker;
            if (l == null)
                return;

            if (l.state == LockerState.opening)
            {
                // timer starts at 90, so the door opens on the 90th call, and the contents are
                // handed out in that same call.
                l.timer--;
                if (l.timer <= 0)
                {
                    l.state = LockerState.open;
                    Sound.PlayGlobalSoundEvent("object_chest_open");
                    l.shownContents.Clear();
                    for (int i = 0; i < l.contents.Count; i++)
                    {
                        // Contents whose flag is already set, for example after loading, are not
                        // given again.
                        if (l.takenContents[i])
                            continue;
                        TreasureChest.GiveContents(l.player, l.contents[i]);
                        l.shownContents.Add(l.contents[i]);
                        l.takenContents[i] = true;
                    }
                }
            }
            else if (HelperMethods.Menu_EnterPressed() || HelperMethods.Menu_BackPressed() || HelperMethods.InteractPressed())
            {
                openingLocker = null;
                MyGamePad.ResetStates();
                l.game.CurrentChapter.state = Chapter.GameState.Game;
            }
        }

        /// <summary>
        /// Draws the opening screen in the chapter's screen-space batch.
        /// </summary>
        public static void DrawOpeningLocker(SpriteBatch s)
        {
            StudentLocker l = openingLocker;
            if (l == null)
                return;

            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Game1.backgroundBlack * 0.7f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, l.lockerName, 2, 640 - Game1.TWCondensedExtraBold_Medium.MeasureString(l.lockerName).X / 2, 120, Color.Black, Color.White);

            if (l.state == LockerState.opening)
            {
                // If the notebook has no combination for the owner, the empty string makes
                // Substring take zero characters.
                string combo = l.game.Notebook.ComboPage.LockerCombos.ContainsKey(l.owner) ? l.game.Notebook.ComboPage.LockerCombos[l.owner] : "";
                // For a 6-character combination at timer 45, 6 times 0.5 gives 3, plus 1 shows 4
                // characters. Min keeps the count within the length.
                int shown = (int)(combo.Length * (1 - (float)l.timer / DialTime)) + 1;
                string text = "Dialing " + combo.Substring(0, System.Math.Min(shown, combo.Length));
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, text, 2, 640 - Game1.TWCondensedExtraBold_Medium.MeasureString(text).X / 2, 320, Color.Black, Color.White);
                return;
            }

            string header = l.shownContents.Count > 0 ? "You found:" : "It's empty.";
            Game1.OutlineFont(Game1.CalibriBold_Medium, s, header, 2, 640 - Game1.CalibriBold_Medium.MeasureString(header).X / 2, 220, Color.Black, Color.White);
            // The row is centred on 640 with each item 120 wide, so three items start at x 460.
            int x = 640 - l.shownContents.Count * 120 / 2;
            foreach (object o in l.shownContents)
            {
                Texture2D icon = TreasureChest.ContentIcon(o);
                // Money is labelled with its amount in N2 format. A null icon or name is simply
                // not drawn.
                string name = o is Money ? "$" + (o as Money).Amount.ToString("N2") : TreasureChest.ContentName(o);
                if (icon != null)
                    s.Draw(icon, new Rectangle(x + 25, 280, 70, 70), Color.White);
                if (name != null)
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, x + 60 - Game1.CalibriBold_Small.MeasureString(name).X / 2, 360, Color.Black, Color.White);
                x += 120;
            }
            s.Draw(Game1.enterButton, new Vector2(640 - Game1.enterButton.Width / 2, 470), Color.White);
        }

        public void Draw(SpriteBatch s)
        {
            if (isHidden)
                return;

            // Gray marks a locker that is opening or open.
            if (texture != null)
                s.Draw(texture, rec, state == LockerState.closed ? Color.White : Color.Gray);

            Rectangle fRec = FButtonRec();
            if (NearPlayer())
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                    Chapter.effectsManager.AddFButton(fRec);
            }
            else if (Chapter.effectsManager.fButtonRecs.Contains(fRec))
                Chapter.effectsManager.fButtonRecs.Remove(fRec);
        }
    }
}
