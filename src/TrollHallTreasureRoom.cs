/*
 * Sets up a 1280 by 720 treasure room entered from the troll hallway's locked door. When enemy
 * data loads, it spawns one hostile troll unless the chapter flag clearedTrollTreasure is set.
 * Once the troll is gone, Update sets that flag and puffs smoke over three hidden chests holding
 * troll gear, and from then on it keeps the chests visible. Because the flag lives in the chapter
 * and not in the room, the fight and the smoke happen once, and later visits show the chests at
 * once. Two wrapping textures scroll diagonally at different speeds behind the room.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class TrollHallTreasureRoom : MapClass
    {
        public static Portal toTrollHall;
        /// <summary>
        /// This is set when the troll spawns. Update needs it so that an empty enemy list before
        /// any spawn is not taken as a win, and it stops a second spawn if LoadEnemyData runs again
        /// on this instance.
        /// </summary>
        bool spawnedTroll;
        Texture2D parallax1;
        Texture2D parallax2;

        /// <summary>
        /// These are the scroll offsets: each drops by 1.5 per update and is used as a
        /// source-rectangle corner in DrawBackgroundAndParallax.
        /// </summary>
        float posX;
        float posY;

        TreasureChest one;
        TreasureChest two;
        TreasureChest three;
        public TrollHallTreasureRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 1280;
            mapHeight = 720;
            mapName = "Troll Hall Treasure Room";
            displayName = "Treasure Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;
            zoomLevel = 1;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();


            // Y is 0 + 455 + 190 = 645 for all three chests. They start hidden, and Update unhides
            // them.
            one = new TreasureChest(457, mapRec.Y + 455 + 190, player,0, new TrollMask(), this) { isHidden = true };
            two = new TreasureChest(727, mapRec.Y + 455 + 190, player,0, new TrollSuit(), this) { isHidden = true };
            three = new TreasureChest(1027, mapRec.Y + 455 + 190, player,0, new TrollClub(), this) { isHidden = true };
            treasureChests.Add("1", one);
            treasureChests.Add("2", two);
            treasureChests.Add("3", three);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(MapClass.content.Load<Texture2D>("Maps\\TreasureRoom\\background"));
            parallax1 = content.Load<Texture2D>("Maps\\TreasureRoom\\parallax");
            parallax2 = content.Load<Texture2D>("Maps\\TreasureRoom\\parallax2");

        }
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.TrollEnemy(content);
            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();

            if (!game.ChapterThree.ChapterBooleans["clearedTrollTreasure"] && !spawnedTroll)
            {
                spawnedTroll = true;
                // The troll is placed at X 600, 557 pixels above the top of the first platform.
                // Its goblinSpitAmmo is set to 3, and it appears already hostile, without a smoke
                // puff.
                Troll troll = new Troll(new Vector2(600, platforms[0].RecY - 557), "Field Troll", game, ref player, this, null,Enemy.EnemyLevel.thirty,Enemy.EnemyLevel.thirty);
                troll.goblinSpitAmmo = 3;
                troll.Hostile = true;

                troll.SpawnWithPoof = false;
                this.AddEnemyToEnemyList(troll);
            }

            
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayAmbience()
        {

        }

        public override void PlayBackgroundMusic()
        {

        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // The single & evaluates every operand, but the result is the same as with &&. The
            // test is true only when the troll was spawned, none remain and the flag is not yet
            // set, so this block runs once.
            if(spawnedTroll && enemiesInMap.Count == 0 &! game.ChapterThree.ChapterBooleans["clearedTrollTreasure"])
            {
                game.ChapterThree.ChapterBooleans["clearedTrollTreasure"] = true;
                // Each puff is 300 by 300, starting 150 left of the chest's center and 130 above
                // it, so it reaches 170 below the center. Each puff uses its chest's own sound
                // object.
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(one.Rec.Center.X - 150, one.Rec.Center.Y - 130, 300, 300), 2, true, one.soundObject);
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(two.Rec.Center.X - 150, two.Rec.Center.Y - 130, 300, 300), 2, true, two.soundObject);
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(three.Rec.Center.X - 150, three.Rec.Center.Y - 130, 300, 300), 2, true, three.soundObject);
            }

            // This is checked every update, so on a later visit, with the flag already set, the
            // chests show from the first update.
            if (game.ChapterThree.ChapterBooleans["clearedTrollTreasure"])
            {
                one.isHidden = false;
                two.isHidden = false;
                three.isHidden = false;
            }

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            posX -= 1.5f;
            posY -= 1.5f;
        }

        
        public override void SetPortals()
        {
            base.SetPortals();
            // This door uses DoorType.none, unlike the hallway doors, and pairs with
            // TrollHall.toTreasureRoom, the locked door.
            toTrollHall = new Portal(175, platforms[0], "Troll Hall Treasure Room", Portal.DoorType.none);

          

        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTrollHall, TrollHall.toTreasureRoom);
            
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            // LinearWrap lets the source rectangle run past the texture's edges and tiles it, so
            // the falling posX and posY scroll the texture without end. Both layers use the 0.4
            // camera factor.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.4f,this,game));

            // (int)posX/2 casts first and then halves with integer division, so this layer moves
            // half as fast: after 100 updates posX is -150, giving -75 here and -150 for
            // parallax1. This layer is drawn before parallax1, so parallax1 lies on top.
            s.Draw(parallax2, new Vector2(0, 0), new Rectangle((int)posX/2, (int)posY/2, MapWidth, MapHeight), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.4f,this,game));
            s.Draw(parallax1, new Vector2(0, 0), new Rectangle((int)posX, (int)posY, MapWidth, MapHeight), Color.White);
           
            s.End();
        }
    }
}
