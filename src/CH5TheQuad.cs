/*
 * Builds the courtyard map: a readable statue, a janitor NPC and two exits, plus its per-frame
 * behaviour. The constructor sets the map size, platforms, bounds and portals, and LoadContent
 * later loads the layer textures and the statue's four text images. Each Update replays the
 * ambience, cycles the blink counter that DrawParallaxAndForeground reads, and counts toward the
 * janitor's dialogue, which a chapter flag lets fire only once.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class CH5TheQuad : MapClass
    {
        /// <summary>
        /// Held statically and exposed through the read-only properties below, so they can be read
        /// without an instance of this map.
        /// </summary>
        static Portal toMainLobby;
        static Portal toFarSide;

        /// <summary>
        /// Counts from 0 to 60 and then wraps, so one blink cycle lasts 61 updates.
        /// </summary>
        int blinkTimer = 0;
        /// <summary>
        /// Updates since the last reset, capped at 60; it gates the janitor dialogue.
        /// </summary>
        int timer;
        Texture2D middle, fore, cameraBlink, booth;
        NoteStand statue;
        List<Texture2D> statueText;

        public static Portal ToMainLobby
        {
            get { return toMainLobby; }
        }
        public static Portal ToFarSide
        {
            get { return toFarSide; }
        }

        public CH5TheQuad(List<Texture2D> bg, Game1 g, ref Player play)
            : base( bg, g, ref play)
        {
            mapWidth = 2000;
            mapHeight = 720;

            mapName = "The Quad 2";
            displayName = "The Quad";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;

            // Order matters: SetPortals places both doors on platforms[0], so the platforms must
            // exist first.
            AddPlatforms();
            AddBounds();
            SetPortals();

            statue = new NoteStand(902, 443, player, false, "", true, true, DarylHoldingSomethingMenu.HoldingThing.QuadStatue, 30, 0.01f);
            interactiveObjects.Add("2", statue);
            // Created empty here and filled in LoadContent.
            statueText = new List<Texture2D>();
            
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\School\\quadCh5"));
            middle = content.Load<Texture2D>("Maps\\School\\quadOverlay");
            fore = content.Load<Texture2D>("Maps\\School\\quadFore");

            cameraBlink = content.Load<Texture2D>("Maps\\School\\quadCameraBlink");

            // Cleared first so that loading again does not stack a second set of four lines.
            statueText.Clear();
            statueText.Add(content.Load<Texture2D>("Cutscenes/QuadStatueLines/line1"));
            statueText.Add(content.Load<Texture2D>("Cutscenes/QuadStatueLines/line2"));
            statueText.Add(content.Load<Texture2D>("Cutscenes/QuadStatueLines/line3"));
            statueText.Add(content.Load<Texture2D>("Cutscenes/QuadStatueLines/line4"));
            statue.SetTextToDraw(statueText);

            LoadNPC("The Janitor", null, "student_male", false);
        }

        public override void PlayAmbience()
        {
            Sound.StopAmbience("ambience_far_side");
            Sound.PlayAmbience("ambience_quad");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("The Janitor", null, "student_male", false);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void ResetMap()
        {
            base.ResetMap();
            // Restarts the delay but leaves the dialogue flag alone, so re-entering the map does
            // not repeat the janitor's lines.
            timer = 0;
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();

            blinkTimer++;
            if (blinkTimer > 60)
                blinkTimer = 0;

            // The check below runs after the increment, so the 60th update after a reset is the
            // one that queues the dialogue.
            if (timer < 60)
                timer++;
            if(timer >= 60 && !game.ChapterFive.ChapterBooleans["janitorQuadSpoke"])
            {
                // Set before queuing so both lines are added only once for the chapter.
                game.ChapterFive.ChapterBooleans["janitorQuadSpoke"] = true;
                Chapter.effectsManager.AddInGameDialogue("Kent just sprinted out of his office! Hey! You bastard, don't you run away from me! I'm gonna kick your ass! What's going on?!", "The Janitor", "Normal", 360);
                Chapter.effectsManager.AddInGameDialogue("Hohooo, that sonuvabitch outran my waxer and went into the Library! Goddammit, Daryl, get over here!", "The Janitor", "Normal", 300);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.Draw(middle, new Vector2(0, 0), Color.White);
            s.End();

            // The foreground uses a 1.05 factor, unlike the middle layer; the camera blink shares
            // this batch, so it moves with the foreground.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.05f, this, game));
            s.Draw(fore, new Vector2(37, 0), Color.White);

            // Drawn while blinkTimer is 0 through 29, which is 30 of every 61 updates.
            if (blinkTimer < 30)
                s.Draw(cameraBlink, new Vector2(1783, 253), Color.White);

            s.End();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toMainLobby = new Portal(10, platforms[0], mapName, Portal.DoorType.Door);
            toMainLobby.PortalNameYOffset = -90;
            toMainLobby.FButtonYOffset = -95;
            toFarSide = new Portal(1750, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each destination is read from the neighbouring map's static property at this call,
            // so it is whatever portal that map holds at that moment.
            portals.Add(toMainLobby, CH5MainLobby.ToTheQuad);
            portals.Add(toFarSide, CH5TheFarSide.ToTheQuad);
        }
    }
}
