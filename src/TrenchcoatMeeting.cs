/*
 * Builds a wide vent level whose only event is a run of lines spoken as the player moves right.
 * The constructor sets the map size and calls the setup steps in order, then pairs each x
 * threshold in dialogueFlags with the line at the same index in dialogue. Update checks the
 * player's x against the next threshold and moves dialougeState on by one for each line shown.
 * LoadContent fills three background slices and three foreground slices, and
 * DrawParallaxAndForeground lays the foreground slices end to end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class TrenchcoatMeeting : MapClass
    {
        /// <summary>
        /// Public static; SetDestinationPortals maps it to UpperVentsV.toTrenchcoatMeeting, and
        /// each SetPortals call replaces it.
        /// </summary>
        public static Portal toUpperVentsV;

        private Texture2D foreground;
        private Texture2D foreground2;
        private Texture2D foreground3;

        /// <summary>
        /// Index of the next line to show; it starts at 0 and stops at 6, the length of both lists.
        /// </summary>
        private int dialougeState;
        /// <summary>
        /// Player x thresholds in ascending order, matched by index to dialogue, so both lists must
        /// stay the same length.
        /// </summary>
        private List<int> dialogueFlags;
        private List<string> dialogue;

        public TrenchcoatMeeting(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 9038;
            mapName = "Trenchcoat Meeting";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            // AddPlatforms must run before SetPortals, which reads platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.none;
            dialogueFlags = new List<int> { 200, 1700, 3100, 4500, 5900, 7000 };
            dialogue = new List<string> { "Is it almost ready?", "This is going to be momentous. One for the history books.",
                "Oh, shh, shh! Look! Quiet, here he comes!", "Everyone get ready... he's almost here.", "...", "SURPRISE!!!!" };
        }

        public override void PlayBackgroundMusic()
        {
            base.PlayBackgroundMusic();
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.Trenchcoat(content);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\background"));
            background.Add(content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\background2"));
            background.Add(content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\background3"));
            foreground = content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\foreground");
            foreground2 = content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\foreground2");
            foreground3 = content.Load<Texture2D>("Maps\\Vents\\TrenchcoatMeeting\\foreground3");

            Sound.LoadZoneBank("vents.bnk");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            if(dialougeState < 6 && player.PositionX >= dialogueFlags[dialougeState])
            {
                // Clears the current line so the new one replaces it.
                Chapter.effectsManager.ClearDialogue();
                Chapter.effectsManager.AddInGameDialogue(dialogue[dialougeState], "Trenchcoat Employee", "Normal", 180);
                dialougeState++;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toUpperVentsV = new Portal(50, platforms[0], "Trenchcoat Meeting", Portal.DoorType.none);
            toUpperVentsV.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toUpperVentsV, UpperVentsV.toTrenchcoatMeeting);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Each slice starts at the sum of the widths before it, so widths of 4000 and 3000 put
            // foreground3 at x=7000; every slice is 720 tall, matching mapHeight.
            s.Draw(foreground, new Rectangle(0, 0, foreground.Width, 720), Color.White);
            s.Draw(foreground2, new Rectangle(foreground.Width, 0, foreground2.Width, 720), Color.White);
            s.Draw(foreground3, new Rectangle(foreground.Width + foreground2.Width, 0, foreground3.Width, 720), Color.White);
            s.End();
        }
    }
}
