/*
 * Runs a hallway whose chest starts a fight behind closed exits. Opening the chest spawns two
 * hostile trolls, shakes the camera and disables the two ordinary exits until the enemy list is
 * empty. Progress is kept in two chapter flags, trollHallSummoned and trollHallCleared, not in the
 * room, so the fight happens at most once and later visits find the exits open. A third door leads
 * to the treasure room behind a lock tied to a Silver Key, and Draw puts bars on screen while the
 * exits are unusable. The doors are public statics so neighbouring rooms can pair with them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class TrollHall : MapClass
    {
        public static Portal toRoom5;
        public static Portal toTreasureRoom;
        public static Portal tosmallRoom;

        Texture2D door;
        Texture2D treasureDoor;
        Texture2D foreground;

        Texture2D doorBars;

        DoorLock doorLock;
        TreasureChest chest;
        float doorAlpha = 1f;
        public TrollHall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1260;
            mapWidth = 4096;
            mapName = "Troll Hall";
            displayName = "Quarantined Hallway";
            // Y is -1260 + 1080 = -180 and the height is 980, so the room spans Y -180 to 800;
            // yScroll is on for this taller map.
            mapRec = new Rectangle(0,-mapHeight + 1080, mapWidth, 980);
            zoomLevel = .9f;
            enemyAmount = 0;
            yScroll = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
            // Y works out to -180 + 689 + 190 = 699. Update reads this chest's Opened state, so
            // the chest is kept in a field as well as in treasureChests.
            chest = new TreasureChest(1905, mapRec.Y + 689 + 190,player, 250, new JustASword(),this);         
            treasureChests.Add("1", chest);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(MapClass.content.Load<Texture2D>("Maps\\Literature\\TrollHall\\background"));
            
            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            foreground = content.Load<Texture2D>("Maps\\Literature\\TrollHall\\foreground");
            doorBars = content.Load<Texture2D>("Maps\\Literature\\TrollHall\\Door Bars");
        }
        public override void LoadEnemyData()
        {     
            base.LoadEnemyData();
            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.TrollEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Both flags must still be false. The summoned flag stops a second pair from spawning
            // on the next frame while the chest stays opened, and the cleared flag stops a respawn
            // after the fight is won.
            if(chest.Opened && !game.ChapterThree.ChapterBooleans["trollHallCleared"] && !game.ChapterThree.ChapterBooleans["trollHallSummoned"])
            {
                // Y is -180 + 363 = 183. The second troll starts at X -102, left of the map's left
                // edge, so the two trolls come in from opposite ends.
                Troll troll = new Troll(new Vector2(3274, mapRec.Y + 363 ), "Field Troll", game,ref player, this, null, Enemy.EnemyLevel.thirty, Enemy.EnemyLevel.thirty);
                Troll trollTwo = new Troll(new Vector2(-102 , mapRec.Y + 363), "Field Troll", game, ref player, this, null, Enemy.EnemyLevel.thirty, Enemy.EnemyLevel.thirty);
                // Both trolls appear without the smoke puff and are already hostile.
                troll.SpawnWithPoof = false;
                trollTwo.SpawnWithPoof = false;
                
                troll.Hostile = true;
                trollTwo.Hostile = true;
                this.AddEnemyToEnemyList(troll);
                this.AddEnemyToEnemyList(trollTwo);
                game.ChapterThree.ChapterBooleans["trollHallSummoned"] = true;
                Sound.PlayGlobalSoundEvent("door_bars_close");
                game.Camera.ShakeCamera(5, 15f);
            }
            // This check runs in the same update as the spawn, so the exits close at once; the
            // treasure room door is never disabled here.
            if (game.ChapterThree.ChapterBooleans["trollHallSummoned"] && !game.ChapterThree.ChapterBooleans["trollHallCleared"])
            {
                toRoom5.IsUseable = false;
                tosmallRoom.IsUseable = false;
                // Once the trolls are gone, the flag is set and the method returns. The exits
                // reopen on the next update through the else branch, not in this one.
                if (enemiesInMap.Count == 0)
                {
                    game.Camera.ShakeCamera(5, 15f);
                    Sound.PlayGlobalSoundEvent("door_bars_open");
                
                    game.ChapterThree.ChapterBooleans["trollHallCleared"] = true;
                    return;
                }
            }else if (game.ChapterThree.ChapterBooleans["trollHallCleared"])
            {
                toRoom5.IsUseable = true;
                tosmallRoom.IsUseable = true;
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

        }

        
        public override void SetPortals()
        {
            base.SetPortals();
            doorLock = new DoorLock("Silver Key");
            doorLocks.Add("1", doorLock);
            // doorLock is built and registered under "1" before the treasure portal, which takes
            // it by ref; the other two doors have no lock.
            toRoom5 = new Portal(350, platforms[0], "Troll Hall", Portal.DoorType.Door);
            toTreasureRoom = new Portal(3120, platforms[0], "Troll Hall", ref doorLock, Portal.DoorType.Door);
            tosmallRoom = new Portal(3433, platforms[0], "Troll Hall", Portal.DoorType.Door);
           

        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This door pairs with SmallRoomTwo.toHallway here, and SmallRoomTwo makes the reverse
            // pair, so both ends have to be kept in step.
            portals.Add(toRoom5, Room5.toTrollHall);
            portals.Add(toTreasureRoom, TrollHallTreasureRoom.toTrollHall);
            portals.Add(tosmallRoom, SmallRoomTwo.toHallway);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The treasure door art is drawn for toTreasureRoom. The bars follow each portal's
            // IsUseable, which Update sets, and both bars sit at Y -180 + 503 = 323.
            DrawTreasurePortal(s, treasureDoor, toTreasureRoom);
            if (!tosmallRoom.IsUseable)
            {
                s.Draw(doorBars, new Vector2(383, mapRec.Y + 503), Color.White);
            }
            if (!toRoom5.IsUseable)
            {
                s.Draw(doorBars, new Vector2(3467, mapRec.Y + 503), Color.White);
            }

        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.End();
        }
    }
}
