/*
 * Defines the shaft the player falls through: a tall map whose bottom edge sits at y 1080, holding
 * a captor creature and the photo it imprisons. Each Update caps fall speed and snaps the camera
 * during fast falls on the right side. Once the player's vital rectangle passes y 800, Update
 * forces a move to HistorysFloor's fromTheNothing portal. UpdateMapAnimations drives a timer that
 * DrawBackgroundAndParallax reads to flip between two background frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Steamworks;

namespace CynoNix
{
    internal class TheNothing : MapClass
    {
        public TheNothing(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 3671;
            mapWidth = 2162;
            mapName = "The Nothing";
            // Y is 1080 - 3671 = -2591, so the map extends upward from y 1080 and its top edge is
            // at -2591.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight);
            enemyAmount = 5;
            yScroll = true;
            zoomLevel = 0.9f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;

            // Placed relative to mapRec.Y, so it ends up at -2591 + 1429 = -1162. It is kept in a
            // field because the photo below is tied to it.
            hammelt = new RogueHamMelt(608, mapRec.Y + 1429, player, false, new List<string>(), 5,
                Skill.SkillTag.Utility,
                Skill.SkillTier.Great, true, true);
            interactiveObjects.Add("1", hammelt);

            photo = new PrincessPhoto(442, mapRec.Y + 1521);
            // Imprison takes the creature by reference, so the creature has to be constructed
            // before this call.
            photo.Imprison(ref hammelt);

            collectibles.Add("1", photo);
        }

        public static Portal fromBattlefield;

        private int backgroundTimer;
        private Texture2D back1;
        private Texture2D back2;
        private PrincessPhoto photo;
        private RogueHamMelt hammelt;

        public override void LoadContent()
        {
            base.LoadContent();

            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\TheNothing\\background1");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\TheNothing\\background2");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack($"{currentBackgroundMusic}", false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_pit_falling");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // During a fast fall (speed over 23) right of x 1100, the camera center is set
            // straight to its target each frame.
            if (player.VelocityY > 23 && player.VitalRecX > 1100)
            {
                game.Camera.Center = game.Camera.centerTarget;
            }

            // Clamps downward speed to 24 per update, however long the fall lasts.
            if (player.VelocityY > 24)
            {
                player.VelocityY = 24;
            }

            // The map ends at y 1080, so this threshold lies 280 pixels above the bottom. Crossing
            // it hands the player to HistorysFloor at its fromTheNothing portal.
            if (player.VitalRecY > 800)
            {
                ForceToNewMap(new Portal(600, 800, "The Nothing", Portal.DoorType.none), HistorysFloor.fromTheNothing);
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Counts 0 to 10 and wraps. Values 0–4 show back1 and 5–10 show back2, so the two
            // frames last 5 and 6 ticks.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Sits at x 1460 on the map's top edge, y -2591.
            fromBattlefield = new Portal(1460, mapRec.Y, mapName, Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(transformMatrix: camera.Transform);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(transformMatrix: camera.Transform);

            if (backgroundTimer < 5)
            {
                // Both frames are drawn at the map's top-left at their own texture size.
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back2, new Vector2(0, mapRec.Y), Color.White);
            }

            s.End();
        }
    }
}
