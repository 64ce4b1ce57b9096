/*
 * The Haunted Bedroom: a floor and a room that warps for a moment whenever a boss teleports in it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// TeleportDistortRoom starts a camera shake and sets distortTimer. Update counts the timer
    /// down, and Draw lays a fading purple tint over the whole map while it runs.
    /// </summary>
    public class HauntedBedroom : MapClass
    {
        /// <summary>
        /// The number of frames of tint left. It is zero when the room is calm.
        /// </summary>
        int distortTimer;

        public HauntedBedroom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Haunted Bedroom";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.scrooge;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Literature\Haunted Bedroom\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // The timer stops at zero, so the tint stays off until the next teleport.
            if (distortTimer > 0)
                distortTimer--;
        }

        public override void SetPortals()
        {
            base.SetPortals();
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }

        /// <summary>
        /// Shakes the room and tints it for half a second.
        /// </summary>
        public void TeleportDistortRoom()
        {
            // Calling this again during the effect restarts it at the full 30 frames rather than
            // adding to it.
            distortTimer = 30;
            game.Camera.ShakeCamera(30, 4, false);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The alpha is timer / 60, so the tint starts at half strength (30 / 60 = 0.5) and
            // fades evenly to nothing over 30 updates. It is drawn after the base so it covers the
            // map.
            if (distortTimer > 0)
                s.Draw(Game1.whiteFilter, mapRec, Color.Purple * (distortTimer / 60f));
        }
    }
}
