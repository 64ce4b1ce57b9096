/*
 * The Princess' Room, inside a locker: the way up to the Janitor's Closet, the tear to the South
 * Hall, her hairbrush (the Hair of Gold) and the princess's machine. Three levers work it: one
 * raises or drops the bars of her cage, one runs the conveyor belt and one opens the time portal
 * at the belt's end. The belt carries the bomb or the ship towards the portal; MoveBomb and
 * MoveShip return how far it got.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class PrincessLockerRoom : MapClass
    {
        public static Portal toSouthHall;
        static Portal toJanitor;
        public static Portal ToJanitor { get { return toJanitor; } }
        public enum LeverType { belt, bars, portal }

        public bool beltActive, barsActive;
        bool portalActive;
        Dictionary<LeverType, Rectangle> levers;
        Rectangle bars;
        float bombX, shipX;
        bool bombMoving, shipMoving;
        const int beltStart = 500, portalX = 1295;
        Texture2D lever, bomb, ship, barsTexture, portalTexture;

        public PrincessLockerRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2600;
            mapName = "Princess' Room";
            mapRec = new Rectangle(0, -322, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            levers = new Dictionary<LeverType, Rectangle>()
            {
                { LeverType.bars, new Rectangle(1500, platforms[0].RecY - 150, 80, 150) },
                { LeverType.belt, new Rectangle(1700, platforms[0].RecY - 150, 80, 150) },
                { LeverType.portal, new Rectangle(1900, platforms[0].RecY - 150, 80, 150) }
            };
            bars = new Rectangle(350, mapRec.Y, 600, platforms[0].RecY - mapRec.Y);
            ResetAnimationStates();
            storyItems.Add("1", new HairOfGoldItem(1100, platforms[0].RecY - 70));

            currentBackgroundMusic = Sound.MusicNames.princessroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Vents\Princess' Room\background"));
            lever = content.Load<Texture2D>(@"Maps\Vents\Princess' Room\lever");
            bomb = content.Load<Texture2D>(@"Maps\Vents\Princess' Room\bomb");
            ship = content.Load<Texture2D>(@"Maps\Vents\Princess' Room\ship");
            barsTexture = content.Load<Texture2D>(@"Maps\Vents\Princess' Room\bars");
            portalTexture = content.Load<Texture2D>(@"Maps\Vents\Princess' Room\portal");
            LoadNPC("The Princess");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("The Princess");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // In chapter one, from the Hair of Gold's delivery until the Janitor is beaten, the
            // way up leads into his closet set up as the boxing ring.
            portals[toJanitor] = game.chapterState == Game1.ChapterState.chapterOne && game.ChapterOne.ChapterBooleans["finishedHairOfGoldQuest"]
                && !game.ChapterOne.ChapterBooleans["janitorCutscenePlayed"] ? BoxingRing.toPrincess : JanitorCloset.ToPrincess;
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toSouthHall = new Portal(2450, platforms[0], mapName, Portal.DoorType.Tear);
            toJanitor = new Portal(2200, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toSouthHall, CH5SouthHall.toPrincessRoom);
            portals.Add(toJanitor, JanitorCloset.ToPrincess);
        }

        /// <summary>
        /// True on the frame the player pulls the lever of that type; the pull flips what it works.
        /// </summary>
        public bool PullLever(LeverType type)
        {
            Rectangle fRec = new Rectangle(levers[type].Center.X - 21, levers[type].Y - 70, 43, 65);

            if (!player.VitalRec.Intersects(levers[type]))
            {
                Chapter.effectsManager.fButtonRecs.Remove(fRec);
                return false;
            }

            if (!Chapter.effectsManager.fButtonRecs.Contains(fRec))
                Chapter.effectsManager.AddFButton(fRec);

            if (!HelperMethods.InteractPressed())
                return false;

            Chapter.effectsManager.fButtonRecs.Remove(fRec);
            switch (type)
            {
                case LeverType.bars:
                    TurnBarsOnOff(barsActive);
                    break;
                case LeverType.belt:
                    TurnBeltOnOff(!beltActive);
                    break;
                case LeverType.portal:
                    portalActive = !portalActive;
                    break;
            }
            return true;
        }

        /// <summary>
        /// barsActive means the bars in front of the princess are raised; turning them on drops them.
        /// </summary>
        public void TurnBarsOnOff(bool on)
        {
            barsActive = !on;
        }

        public void TurnBeltOnOff(bool on)
        {
            beltActive = on;
        }

        public bool PortalActivated()
        {
            return portalActive;
        }

        /// <summary>
        /// Moves the bomb along while the belt runs and returns its x; it stops at the portal.
        /// </summary>
        public int MoveBomb()
        {
            bombMoving = true;
            if (beltActive && bombX < portalX)
                bombX += 3;
            return (int)bombX;
        }

        public int MoveShip()
        {
            shipMoving = true;
            if (beltActive && shipX < portalX)
                shipX += 3;
            return (int)shipX;
        }

        /// <summary>
        /// Puts the bomb and the ship back at the start of the belt and shuts the portal.
        /// </summary>
        public void ResetAnimationStates()
        {
            bombX = shipX = beltStart;
            bombMoving = shipMoving = false;
            portalActive = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            foreach (Rectangle r in levers.Values)
                s.Draw(lever, r, Color.White);
            if (!barsActive)
                s.Draw(barsTexture, bars, Color.White);
            if (portalActive)
                s.Draw(portalTexture, new Rectangle(portalX, platforms[0].RecY - 300, 200, 300), Color.White);
            if (bombMoving)
                s.Draw(bomb, new Rectangle((int)bombX, platforms[0].RecY - 150, 150, 150), Color.White);
            if (shipMoving)
                s.Draw(ship, new Rectangle((int)shipX, platforms[0].RecY - 150, 250, 150), Color.White);
        }
    }
}
