/*
 * The Gym Lobby level, the D&D Quest Hall: a floor across the room, the Keeper of the Quests and the
 * Weapons Master, and the ways to the Bathroom and The Far Side. fromGym is a spot other code moves
 * the player to.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class GymLobby : MapClass
    {
        public static Portal fromGym, toBathroom, toFarSide;

        public GymLobby(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 3200;
            mapName = "Gym Lobby";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Gym Lobby\background"));
            LoadNPC("Weapons Master", null, "student_male", false);
            LoadNPC("Keeper of the Quests", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Weapons Master", null, "student_male", false);
            UnloadNPC("Keeper of the Quests", null, "student_male", false);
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
            fromGym = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
            toBathroom = new Portal(1300, platforms[0], mapName, Portal.DoorType.Door);
            toFarSide = new Portal(3000, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toFarSide, TheFarSide.toGymLobby);
        }
    }
}
