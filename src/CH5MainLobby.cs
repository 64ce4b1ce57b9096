/*
 * Runs the lobby's boss-intro sequence from flags kept in the chapter's ChapterBooleans, so
 * progress survives leaving and re-entering the map. Walking to the left side and then back right
 * past x 1230 spawns an unhurtable cutscene boss and starts the intro dialogue. The dialogue is
 * advanced each frame until robattoSpawned is set. Picking up the card plays a one-time Janitor
 * line, and robattoDefeated unlocks all three doors. The portals are static so other maps can pair
 * their own doors with them once SetPortals has run.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix 
{
    public class CH5MainLobby : MapClass
    {
        /// <summary>
        /// Read by other maps when they build their door links, as CH5SouthHall does with
        /// ToSouthHall.
        /// </summary>
        public static Portal ToSouthHall {
            get { return toSouthHall; }
        }

        public static Portal ToTheQuad {
            get { return toTheQuad; }
        }

        private static Portal toTheQuad;
        private static Portal toSouthHall;
        public static Portal toMainOffice;

        public SoundEmitter tearSound;
        private LibraryCardCollectible libraryCard;
        private Dictionary<string, Texture2D> portal;
        private int portalFrameDelay = 5, portalFrame;
        private RobattoIntroDialogue robattoIntroDialogue;
        private RobattoBoss boss; 

        public CH5MainLobby(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight 				= 1360;
            mapWidth 				= 3325;
            mapName 				= "Main Lobby 2";
            displayName 			= "Main Lobby";
			zoomLevel 				= 0.9f;

            currentBackgroundMusic 	= Sound.MusicNames.none;

            // The map extends upward from the screen bottom: Y is -1360 + 1080 = -280, and
            // positions below are placed relative to that top.
            mapRec 					= new Rectangle(0, -mapHeight + 1080, mapWidth, 1000); 

            enemyAmount 			= 0;

            yScroll 				= true;
            AddPlatforms();
            AddBounds();
            AddNPCs();

            // SetPortals places doors on platforms[0], so AddPlatforms must run first.
            SetPortals();

            robattoIntroDialogue    = new RobattoIntroDialogue();

            // Placed relative to the map top: -280 + 660 gives Y 380.
            libraryCard             = new LibraryCardCollectible(1169, mapRec.Y + 660);
            // The card starts locked against pickup, and nothing in this map unlocks it.
            libraryCard.AbleToPickUp = false;
            collectibles.Add("1", libraryCard);

        }

        public override void ResetMap()
        {
            // Returns the card to locked and unpicked and replays the dialogue from its start, but
            // no chapter flags are cleared. If robattoDefeated is already true, Update reopens the
            // doors on the next frame.
            libraryCard.AbleToPickUp = false;
            libraryCard.pickedUp     = false;


            robattoIntroDialogue    = new RobattoIntroDialogue();

            toSouthHall.IsUseable   = false;
            toTheQuad.IsUseable     = false;
            toMainOffice.IsUseable = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/School/Lobby/backgroundCh5"));

            LoadNPC("Mr. Robatto", new List<string> { "Microwave" }, "", true);
            LoadNPC("The Janitor", null, null, true); 

        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();


            UnloadNPC("Mr. Robatto", new List<string> { "Microwave" }, "", true);
            UnloadNPC("The Janitor", null, null, true); 
        }
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_haunted_mansion_cellar");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.MrRobattoBoss(content, 2);
        }

        public override void Update()
        {
            base.Update();
            // Music and ambience are requested every frame. currentBackgroundMusic is none for
            // this map.
            PlayBackgroundMusic();
            PlayAmbience();

            // The trigger needs two steps in order: reach x <= 488, then pass x 1230. A player
            // entering by the Quad door at x 2095 is already past 1230 but triggers nothing until
            // the left side has been visited.
            if (!game.ChapterFive.ChapterBooleans["startedRobattoDialogue"])
            {
                if (player.PositionX <= 488)
                    game.ChapterFive.ChapterBooleans["reachedLeftSide"] = true;

                if (game.ChapterFive.ChapterBooleans["reachedLeftSide"] && player.PositionX > 1230)
                {
                    game.ChapterFive.ChapterBooleans["startedRobattoDialogue"] = true;
                    // Spawned 400 above the map top, at Y -680, in cutscene movement with its boss
                    // HUD hidden.
                    boss = new RobattoBoss(new Vector2(1200, mapRec.Y - 400), "Mr. Robatto", game, ref player, game.CurrentChapter.CurrentMap, 0, RobattoBoss.FightState.ch5)
                    {
                        displayName = "Robatto-Tron",
                        movementState = RobattoBoss.Movestate.cutsceneSpam,
                        bossHudEnabled = false
                    };
                    game.CurrentChapter.CurrentBoss = boss;
                    // The boss has 1 health and cannot be hurt, and nothing in this map changes
                    // either value.
                    game.CurrentChapter.CurrentBoss.health = 1;
                    game.CurrentChapter.CurrentBoss.CanBeHurt = false;
                    game.CurrentChapter.BossFight = true;

                }
            }
            else if (!game.ChapterFive.ChapterBooleans["robattoSpawned"])
            {
                // The dialogue runs only between the start of the encounter and robattoSpawned
                // being set.
                robattoIntroDialogue.Update();
            }

            // pickedUpCard makes this line play once per chapter, even though ResetMap clears the
            // card's pickup state.
            if (libraryCard.PickedUp && !game.ChapterFive.ChapterBooleans["pickedUpCard"])
            {
               Chapter.effectsManager.AddInGameDialogue("What the hell was that explosion? You alright, Daryl? C'mon, meet me in the Library! I'm waitin' for you.", "The Janitor", "Normal", 300);
                game.ChapterFive.ChapterBooleans["pickedUpCard"] = true;
            }


            // This is checked every frame, so the doors stay open for as long as the flag holds.
            if (game.ChapterFive.ChapterBooleans["robattoDefeated"])
            {
                toSouthHall.IsUseable = true;
                toTheQuad.IsUseable = true;
                toMainOffice.IsUseable = true; 
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Keeps the camera at a fixed vertical position even though yScroll is on.
            SetCameraLockY(310f);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Each door is placed by its x position along the floor platform. The offsets lift the
            // F prompt and the name label to suit the door art.
            toSouthHall = new Portal(620, platforms[0], mapName, Portal.DoorType.Door);
			toSouthHall.FButtonYOffset = -90;
			toSouthHall.PortalNameYOffset = -90;
            toSouthHall.IsUseable = false;

            toTheQuad = new Portal(2095, platforms[0], mapName, Portal.DoorType.Door);
			toTheQuad.FButtonYOffset = -105;
			toTheQuad.PortalNameYOffset = -105;
            toTheQuad.IsUseable = false;

            toMainOffice = new Portal(3060, platforms[0], mapName, Portal.DoorType.Door);
            toMainOffice.IsUseable = false;
        }
		
		public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Uses the other maps' static portals, so their SetPortals must already have run.
            portals.Add(toTheQuad, CH5TheQuad.ToMainLobby);
            portals.Add(toMainOffice, MainOffice.toLobby);
            portals.Add(toSouthHall, CH5SouthHall.ToMainLobby);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
        }
    }
}
