/*
 * A fixed 1400-by-720 room that never scrolls vertically is built in the constructor, which fills
 * it with three chests at floor height, two orange torches and one portal. The overridden hooks
 * each run the base version first, then add pyramid sound, the room's background texture and two
 * enemy kinds, capped at three ground and two flying. The portal sits in a static field so the
 * neighbouring chamber can pair with it. SetPortals must run before SetDestinationPortals, or the
 * pair would hold a null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class SmallTreasureRoom : MapClass
    {
        /// <summary>
        /// Static so another room can link to it, and replaced each time any instance runs
        /// SetPortals.
        /// </summary>
        public static Portal ToDarkenedChamber { get { return toDarkenedChamber; } }


        private static Portal toDarkenedChamber;

        private Texture2D foreground;

        public SmallTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1400;

            mapName = "Small Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            // Equals the three ground and two flying caps that the respawn methods enforce.
            enemyAmount = 5;
            yScroll = false;

            // AddPlatforms must come before SetPortals, which reads platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            treasureChests.Add("1", new TreasureChest(300, 610, player,
                50, new BloodScepter(),
                this, true));
            treasureChests.Add("2", new TreasureChest(900, 610, player,
                50, new Textbook(),
                this, false));
            treasureChests.Add("3", new TreasureChest(1200, 610, player,
                50, new EnemyDrop("Sapphire", Rectangle.Empty),
                this, false));

            interactiveObjects.Add("1", new PyramidTorch(349, 185, PyramidTorch.FireColor.orange, true, 1));
            interactiveObjects.Add("2", new PyramidTorch(878, 185, PyramidTorch.FireColor.orange, true, 1));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("pyramid.bnk");
            // Added after the base load, so it follows whatever textures the base already put in
            // the list.
            background.Add(MapClass.content.Load<Texture2D>("Maps\\History\\Pyramid\\SmallTreasureRoom\\" +
                "background"));
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SexySaguaroEnemy(content);
            EnemyContentLoader.BurnieBuzzardEnemy(content);

        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // At most one enemy is made per call, so the count climbs toward three over repeated
            // calls.
            if (enemyNamesAndNumberInMap["Sexy Saguaro"] < 3)
            {
                SexySaguaro monster = new SexySaguaro(pos, "Sexy Saguaro", game, ref player, this,
                    Enemy.EnemyLevel.basic);
                // Puts the enemy's bottom 10 pixels above the chosen platform's top: a 100-high
                // enemy on a platform at y 630 gets y 520.
                monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 10;
                monster.Position = new Vector2(monsterX, monsterY);
                monster.TimeBeforeSpawn = 30;
                Rectangle monsterRec = new Rectangle((int)monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);


                // A spawn that would overlap the player is dropped without a retry in this call,
                // and the count only rises when the enemy is actually added.
                if (!monsterRec.Intersects(player.Rec))
                {
                    monster.UpdateRectangles();
                    enemyNamesAndNumberInMap["Sexy Saguaro"]++;
                    AddEnemyToEnemyList(monster);
                }
            }
        }

        public override void RespawnFlyingEnemies(Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);
            // Like the ground respawn, this adds at most one buzzard per call, up to two.
            if (enemyNamesAndNumberInMap["Burnie Buzzard"] < 2)
            {
                BurnieBuzzard monster = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player,
                    this, mapRec, Enemy.EnemyLevel.basic);
                Rectangle monsterRec = new Rectangle((int)monster.RecX, monsterY, monster.Rec.Width, monster.Rec.Height);


                if (!monsterRec.Intersects(player.Rec))
                {
                    enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                    AddEnemyToEnemyList(monster);
                }
            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_treasure_room");
        }
        public override void Update()
        {
            base.Update();
            // Music and ambience are requested on every update, after the base update.
            PlayBackgroundMusic();
            PlayAmbience();

        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Placed at x 584 on the first platform and tagged with this room's name.
            toDarkenedChamber = new Portal(584, platforms[0], "Small Treasure Room");
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // DarkenedChamber's static portal must already be set, or this entry pairs with null.
            portals.Add(toDarkenedChamber, DarkenedChamber.ToSmallTreasureRoom);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.End();
        }

        /// <summary>
        /// Left empty without calling base, so the base background-and-parallax drawing never runs
        /// for this room.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
        }

    }
}
