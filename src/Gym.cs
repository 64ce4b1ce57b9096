/*
 * Sets up the gymnasium level: a 3500 by 1260 map with vertical scrolling, no enemies, one exit
 * portal, the gym background texture and two named NPCs. It also restarts its music track on every
 * update. The constructor fills in platforms, bounds, NPCs and portals before LoadContent adds the
 * textures. Both draw overrides open and close an empty sprite batch with the camera transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using CynoNix;

namespace CynoNix
{
    public class Gym : MapClass
    {
        #region portals
        public static Portal toGymLobby;
        #endregion
        #region private textures
        private Texture2D foreground;
        private Texture2D parallax;
        #endregion

        public Gym(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            #region variables
            mapHeight = 1260;
            mapWidth = 3500;
            mapName = "Gymnasium";
            // The playable rectangle starts 210 px above zero and is 900 px tall, which is less
            // than mapHeight.
            mapRec = new Rectangle(0, -210, mapWidth, 900);
            enemyAmount = 0;
            yScroll = true;
            #endregion
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.bloodonthecourt;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\School\\Gym"));

            // The same NPC names and sprite sheet must be passed to UnloadNPC below so that
            // content loaded here is released.
            LoadNPC("Weapons Master", null, "student_male", false);
            LoadNPC("Keeper of the Quests", null, "student_male", false);
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Weapons Master", null, "student_male", false);
            UnloadNPC("Keeper of the Quests", null, "student_male", false);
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
            // The track is asked to play on every update call, not just once when the map is
            // entered.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The portal sits at x 1100 on the first platform, so AddPlatforms must run before
            // SetPortals, as in the constructor.
            toGymLobby = new Portal(1100, platforms[0], "Gymnasium", Portal.DoorType.none);
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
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
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null,
            null, null, camera.Transform);
            s.End();

        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null,
            null, null, camera.GetTransform(0.93f, this, game));
            s.End();
        }
    }
}
