/*
 * Backstage: a floor, the doors to the Vienna Waiting Room and back to the Stage, and the trap door
 * that the manager's scene reveals.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Backstage : MapClass
    {
        /// <summary>
        /// Static so TheStage can name this door.
        /// </summary>
        public static Portal toStage;
        static Portal toWaitingRoom;
        /// <summary>
        /// Other code can read this door through the property, but only SetPortals replaces it.
        /// </summary>
        public static Portal ToWaitingRoom { get { return toWaitingRoom; } }
        /// <summary>
        /// Public so other code can show the trap door; while it is true, Draw shows it.
        /// </summary>
        public bool trapDoorShowing;
        /// <summary>
        /// The trap door is loaded with the level, whether it is showing or not.
        /// </summary>
        Texture2D trapDoor;

        public Backstage(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2300;
            mapName = "Backstage";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            // AddNPCs runs before SetPortals, as in every map here.
            AddNPCs();
            SetPortals();

            // Uses the same artroom track as the Art Gallery.
            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Music\Backstage\background"));
            // The trap door is loaded whatever its flag says; Draw decides whether it is shown.
            trapDoor = content.Load<Texture2D>(@"Maps\Music\Backstage\trapDoor");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Waiting-room door at x 150 and stage door at x 2000, both on the first platform.
            toWaitingRoom = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toStage = new Portal(2000, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toWaitingRoom, ViennaWaitingRoom.toBackstage);
            // Both destinations are static fields on the other maps, so their SetPortals must
            // already have run.
            portals.Add(toStage, TheStage.toBackstage);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Drawn after base.Draw, so the trap door sits on top of what the base draws, 1400
            // pixels along and 20 pixels above the platform top.
            if (trapDoorShowing)
                s.Draw(trapDoor, new Vector2(1400, platforms[0].RecY - 20), Color.White);
        }
    }
}
