/*
 * The Axis of Historical Reality level: a floor across the room, the way back to the Stone Fort
 * Wasteland and, in chapter two, Mr. Robatto's history fight, whose end closes the chapter.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AxisOfHistoricalReality : MapClass
    {
        /// <summary>
        /// Static so StoneFortWasteland can name this door; each SetPortals call replaces it.
        /// </summary>
        public static Portal toWasteland;

        public AxisOfHistoricalReality(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1900;
            mapName = "Axis of Historical Reality";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            // AddNPCs runs before SetPortals, as in every map here.
            AddNPCs();
            SetPortals();

            // There is no music in this room.
            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Axis of Historical Reality\background"));

            // The boss is only set up in chapter two and only until defeatedRobatto is set; after
            // that, loading this room spawns no fight.
            if (game.chapterState == Game1.ChapterState.chapterTwo && !game.ChapterTwo.ChapterBooleans["defeatedRobatto"])
            {
                // The boss's content is loaded before the boss is constructed.
                EnemyContentLoader.MrRobattoBoss(content, 0);
                // It stands 1100 pixels along the floor, with its y set 309 pixels above the
                // platform top.
                RobattoBoss enemy = new RobattoBoss(new Vector2(1100, platforms[0].RecY - 309), "Mr. Robatto", game,
                    ref player, this, 0, RobattoBoss.FightState.history);
                // It faces left, toward the door at x 150 that the player comes in through.
                enemy.facingRight = false;
                enemy.SetHealthBarAtMax();
                // The boss is only handed to the chapter and BossFight switched on; it is not
                // added to this map's enemy list here.
                game.CurrentChapter.CurrentBoss = enemy;
                game.CurrentChapter.BossFight = true;
            }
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
            // The door stands 150 pixels along the first platform.
            toWasteland = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs with StoneFortWasteland.toAxis, so SetPortals must already have run on both
            // maps.
            portals.Add(toWasteland, StoneFortWasteland.toAxis);
        }
    }
}
