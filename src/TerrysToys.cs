/*
 * Defines one room map: the constructor sets a 1400 by 720 area with no vertical scrolling, builds
 * platforms, bounds, NPCs and the exit portal, and registers one story item under key "1".
 * LoadContent loads three art layers and the zone sound bank, then starts the vent drip emitter.
 * Each Update replays ambience and music and copies the item's pickup into the chapter flag
 * "foundFlarby". Drawing runs in two passes: a background pass with a parallax layer, and a
 * foreground pass.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TerrysToys : MapClass
    {
        /// <summary>
        /// Static so the linked room can reference this exit, and it is replaced each time
        /// SetPortals runs.
        /// </summary>
        public static Portal toBiology102;

        //story items
        Flarby flarby;

        //background assets
        Texture2D parallax;
        Texture2D foreground;

        //sfx
        SoundEmitter dripSound;

        public TerrysToys(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            //set up map details
            mapWidth= 1400;
            mapHeight = 720;
            mapName = "Terry's Toys";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            zoomLevel = 1.0f;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            // Must follow AddPlatforms, because the portal is placed on platforms[0].
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.none;

            flarby = new Flarby(700, 353);
            storyItems.Add("1", flarby);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
            // Clears the underwater state on exit so it is not carried into the next map.
            player.underwater = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\ToyAisle\\background"));
            parallax = content.Load<Texture2D>("Maps\\Science\\CH3\\ToyAisle\\parallax");
            foreground = content.Load<Texture2D>("Maps\\Science\\CH3\\ToyAisle\\foreground");


            Sound.LoadZoneBank("science.bnk");
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // The list is emptied first, so after this call it holds only the drip emitter.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref dripSound, 0, 360,false);
            Sound.PlaySoundEvent(dripSound.soundObject, "object_flarby_room_vent_drip_start");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_terrys_toys");
        }


        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(),false,"_play");
        }


        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // The flag is only ever set to true here, so it stays set once the item is picked up,
            // and the check skips rewriting it every frame.
            if (flarby.PickedUp && !game.ChapterThree.ChapterBooleans["foundFlarby"])
            {
                game.ChapterThree.ChapterBooleans["foundFlarby"] = true;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Puts the exit at x 50 on the first platform, with no door type.
            toBiology102 = new Portal(50, platforms[0], "Terry's Toys", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this exit with Biology102.toTerrysToys, which has to be set before this runs
            // or a null destination is stored.
            portals.Add(toBiology102, Biology102.toTerrysToys);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Deferred sorting draws in call order, so foreground interactive objects go down
            // first and the foreground image stretched over mapRec is drawn on top of them.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            foreach (KeyValuePair<string, InteractiveObject> k in interactiveObjects)
            {
                if (k.Value.Foreground)
                {
                    k.Value.Draw(s);
                }
            }

            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // The parallax layer sits at x 758 and uses a transform built with factor 0.2 instead
            // of the plain camera transform.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.2f,this,game));
            s.Draw(parallax, new Vector2(758, 0), Color.White);
            s.End();
        }
    }
}
