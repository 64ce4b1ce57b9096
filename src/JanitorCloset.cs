/*
 * The Janitor's Closet: the door back to the East Hall (the art hall), the way down to the
 * Princess' Room, the can of Book Spray Alan asks for, and a burst of confetti that the
 * celebration scene sets off.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class JanitorCloset : MapClass
    {
        /// <summary>
        /// Static so that other code can reach these doors: JanitorCutscene lands the player on
        /// ToArtHall when chapter two starts. Each call to SetPortals replaces both doors.
        /// </summary>
        static Portal toArtHall, toPrincess;
        public static Portal ToArtHall { get { return toArtHall; } }
        public static Portal ToPrincess { get { return toPrincess; } }
        List<ConfettiPiece> confetti;
        Texture2D confettiSprite;

        public JanitorCloset(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2300;
            mapName = "Janitor's Closet";
            mapRec = new Rectangle(0, -22, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // The Book Spray goes at x 1000 and is raised by the height of Game1.emptyBox, so it
            // rests on top of platforms[0]. AddPlatforms must therefore have run before this line.
            storyItems.Add("1", new BookSpray(1000, platforms[0].RecY - Game1.emptyBox.Height));

            // Sixty pieces are made once and then reused. TriggerConfetti only resets them with
            // Setup, so a second burst restarts the same pieces rather than adding new ones.
            confetti = new List<ConfettiPiece>();
            for (int i = 0; i < 60; i++)
                confetti.Add(new ConfettiPiece());

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Janitor's Closet\background"));
            confettiSprite = content.Load<Texture2D>(@"Maps\School\Janitor's Closet\confetti");
            LoadNPC("The Janitor");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("The Janitor");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Update and Draw go through all sixty pieces every frame, whether or not a burst has
            // been triggered.
            foreach (ConfettiPiece piece in confetti)
                piece.Update();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Both doors stand on platforms[0], at x 150 and x 2000 of the 2300-wide room.
            toArtHall = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toPrincess = new Portal(2000, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each key is one of this room's doors and its value is the door it leads to. The
            // EastHall and PrincessLockerRoom portals are read at this point, so those maps must
            // already have built them.
            portals.Add(toArtHall, EastHall.toJanitorCloset);
            portals.Add(toPrincess, PrincessLockerRoom.ToJanitor);
        }

        /// <summary>
        /// Drops every confetti piece from a random spot above the view; each falls to the floor.
        /// </summary>
        public void TriggerConfetti()
        {
            // Next excludes its upper bound. So x falls in 0 to 2299 across the room, and y lies
            // from 0 to 399 px above mapRec.Y, which gives -22 down to -421. The middle argument
            // is 2 to 5, and the floor is platforms[0].RecY.
            foreach (ConfettiPiece piece in confetti)
                piece.Setup(new Vector2(Game1.randomNumberGen.Next(0, mapWidth), mapRec.Y - Game1.randomNumberGen.Next(0, 400)), Game1.randomNumberGen.Next(2, 6), platforms[0].RecY);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Confetti is drawn after base.Draw, so it appears on top of the room.
            foreach (ConfettiPiece piece in confetti)
                piece.Draw(s, confettiSprite);
        }
    }
}
