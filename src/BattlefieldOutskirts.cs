/*
 * The Battlefield Outskirts, where the bomb lands when it is sent into the past. The bomb scene
 * loads and frees this level's art itself, through LoadAssets and UnloadAssets, while it shows the
 * level from the Princess' Room.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BattlefieldOutskirts : MapClass
    {
        public BattlefieldOutskirts(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // mapRec starts at y -652, so the 1340-tall level runs from y -652 to y 688. yScroll
            // is on so the view can follow the player up and down it.
            mapHeight = 1340;
            mapWidth = 4000;
            mapName = "Battlefield Outskirts";
            mapRec = new Rectangle(0, -652, mapWidth, mapHeight);
            zoomLevel = 0.75f;
            enemyAmount = 0;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.battlefield_phase_1;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // LoadAssets clears the list before adding the art, so this call and a later one from
            // the bomb scene leave only one background.
            LoadAssets();
            // Any NPC loaded here must also be unloaded in UnloadNPCContent with the same
            // arguments.
            LoadNPC("French Soldier", null, "student_male", false);
            LoadNPC("Private Brian", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // These calls mirror the two LoadNPC calls in LoadContent.
            UnloadNPC("French Soldier", null, "student_male", false);
            UnloadNPC("Private Brian", null, "student_male", false);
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
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }

        public void LoadAssets()
        {
            // Clearing first drops whatever was already in the list, so repeated loads never stack
            // copies.
            background.Clear();
            background.Add(content.Load<Texture2D>(@"Maps\History\Battlefield Outskirts\background"));
        }

        public void UnloadAssets()
        {
            // Only the list is emptied. No call is made on content, so this just stops the level
            // from holding the texture.
            background.Clear();
        }
    }
}
