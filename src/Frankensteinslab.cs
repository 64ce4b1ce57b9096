/*
 * Builds a laboratory map: the constructor sizes it and places platforms, portals, two torches and
 * a treasure chest tied to an enemy, and LoadContent loads its textures. The shared chapter flag
 * "foundWrench" drives the rest. Pressing interact while overlapping frankRec sets the flag and
 * grants the wrench story item; Update then waits about 60 updates before moving frankX right by 3
 * per update until it reaches mapWidth. The Axis portal is usable only once frankX reaches 2150.
 * Draw picks the figure's sprite from the same flag and keeps a single foreground F-button prompt
 * while the player can interact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FrankensteinsLab : MapClass
    {
        /// <summary>
        /// Static so other maps can pair their portals with these, as SetDestinationPortals does
        /// here with FrankensteinsCastle.toLab and the others.
        /// </summary>
        public static Portal toFrankensteinsCastle;
        public static Portal toTower;
        public static Portal toAxis;

        private Texture2D foreground;
        private Texture2D frank;
        private Texture2D frankWrench;

        private Texture2D torch;
        /// <summary>
        /// Counts updates after the flag is set, before the figure starts moving; it is never
        /// reset.
        /// </summary>
        private int frankTimer;

        /// <summary>
        /// Starts below 2150, so the Axis portal begins blocked.
        /// </summary>
        private float frankX = 1927;

        /// <summary>
        /// fRec is rebuilt with the same values on every Draw; Rectangle compares by value, so
        /// Contains and Remove still find the earlier copy.
        /// </summary>
        private Rectangle fRec, frankRec;

        RogueHamMelt evilMelt;
        TreasureChest chest;

        public FrankensteinsLab(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1720;
            mapWidth = 2448;
            mapName = "Frankenstein's Lab";
            // With mapHeight 1720, Y is -1720 + 1080 = -640; every other Y position in this map is
            // offset from mapRec.Y.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1440);
            zoomLevel = .9f;
            enemyAmount = 0;
            yScroll = true;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            
            // The interaction area stays fixed even as frankX changes; it only matters before the
            // flag is set.
            frankRec = new Rectangle(2167, mapRec.Y + 945, 176, 353);

            interactiveObjects.Add("1", new PyramidTorch(610, mapRec.Y + 132, PyramidTorch.FireColor.orange, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(518, mapRec.Y + 812, PyramidTorch.FireColor.orange, true, .7f));

            evilMelt = new RogueHamMelt(1613, mapRec.Y + 329, player, false, new List<string>(), 5, Skill.SkillTag.Stun, Skill.SkillTier.Great, true, true);
            evilMelt.facingRight = false;
            interactiveObjects.Add("3", evilMelt);

            chest = new TreasureChest(1762, mapRec.Y + 454 + 190, player, 0, new NeckScrews(), this, false);
            // Passes the same evilMelt instance that was added to interactiveObjects.
            chest.ImprisonChest(ref evilMelt);
            treasureChests.Add("1", chest);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            background.Add(content.Load<Texture2D>(@"Maps\Literature\FrankensteinsLab\background"));
            foreground = content.Load<Texture2D>(@"Maps\Literature\FrankensteinsLab\foreground");
            frankWrench = content.Load<Texture2D>(@"Maps\Literature\FrankensteinsLab\frankWrench");
            frank = content.Load<Texture2D>(@"Maps\Literature\FrankensteinsLab\frank");
            torch = content.Load<Texture2D>(@"Maps/Literature/FrankensteinsCastle/torch");

            // If the wrench was already taken, the figure starts at mapWidth (2448), past the 2150
            // threshold, so the Axis portal is open at once.
            if (game.ChapterThree.ChapterBooleans["foundWrench"])
                frankX = mapWidth;
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
        }

        public override void PlayAmbience()
        {
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // Example: the timer increments until it passes 60, then frankX goes 1927, 1930, ...
            // and reaches 2152 after 75 moves (opening the portal), then stops at 2449 after 174
            // moves, slightly beyond mapWidth.
            if (game.ChapterThree.ChapterBooleans["foundWrench"] && frankX < mapWidth)
            {
                if (frankTimer > 60)
                    frankX += 3f;
                else
                    frankTimer++;
            }
            // Requiring the flag to be false makes the wrench a one-time reward.
            if (player.VitalRec.Intersects(frankRec) && game.ChapterThree.ChapterBooleans["foundWrench"] == false && HelperMethods.InteractPressed())
            {
                game.ChapterThree.ChapterBooleans["foundWrench"] = true;
                Sound.PlayGlobalSoundEvent("frankenstein_move");
                player.AddStoryItem("Wrench", "a wrench", 1);
            }

            // Re-evaluated on every update, so the portal opens as the figure walks past 2150.
            if (frankX < 2150)
                toAxis.IsUseable = false;
            else
                toAxis.IsUseable = true;
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toTower = new Portal(767, mapRec.Y + 380, "Frankenstein's Lab", Portal.DoorType.none);
            toFrankensteinsCastle = new Portal(762, mapRec.Y + 1310, "Frankenstein's Lab", Portal.DoorType.none);
            toAxis = new Portal(2165, mapRec.Y + 1310, "Frankenstein's Lab", Portal.DoorType.none);

            toTower.PortalRecY = -433;
            toFrankensteinsCastle.PortalRecY = 449;
            toFrankensteinsCastle.FButtonYOffset = -30;
            toFrankensteinsCastle.PortalNameYOffset= -30;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toLab);
            portals.Add(toTower, TheTower.toLab);
            portals.Add(toAxis, AxisOfLiterature.toFrankensteinsLab);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            s.Draw(torch, new Vector2(626, mapRec.Y + 215), Color.White);
            s.Draw(torch, new Vector2(534, mapRec.Y + 896), Color.White);

            if (game.ChapterThree.ChapterBooleans["foundWrench"])
                s.Draw(frank, new Vector2(frankX, mapRec.Y + 943), Color.White);
            else
                s.Draw(frankWrench, new Vector2(frankX, mapRec.Y + 943), Color.White);


            fRec = new Rectangle(2235, mapRec.Y + 863, 43, 65);

            // The prompt is added only if absent, so it is not duplicated each frame, and is
            // removed once the player leaves or the wrench is taken.
            if (player.VitalRec.Intersects(frankRec) && !game.ChapterThree.ChapterBooleans["foundWrench"])
            {
                if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    Chapter.effectsManager.AddForeroundFButton(fRec);
            }
            else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
            {
                Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // The foreground is drawn in its own batch, with the camera transform, after the base
            // layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            s.End();
        }
    }
}
