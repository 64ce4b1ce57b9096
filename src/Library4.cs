using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix {
    public class LibraryFour : MapClass {
        public static Portal toElisOffice, fromBoss;

        Texture2D farBack, fore, parallax, parallax2, parallax3, flash;
        int lightTime;
        int flickAmount;
        int maxFlick;
        bool lightOn;

        Dictionary<String, Texture2D> princess;
        private int princessFrame;
        private int princessDelay = 120;
        private bool drawPrincess = true;

        public LibraryFour(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play) {
            mapWidth = 4096;
            mapHeight = 720;
            mapName = "Library Four";
            displayName = "The Library";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0; //no enemies

            AddPlatforms();
            AddBounds();
            SetPortals();
        }

        public override void LoadContent() {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Library4\background"));

            parallax = content.Load<Texture2D>(@"Maps\School\Library2\parallax");
            parallax2 = content.Load<Texture2D>(@"Maps\School\Library2\parallax2");
            parallax3 = content.Load<Texture2D>(@"Maps\School\Library2\parallax3");
            fore = content.Load<Texture2D>(@"Maps\School\Library4\foreground");
            farBack = content.Load<Texture2D>(@"Maps\School\Library4\farBack");
            flash = content.Load<Texture2D>(@"Maps\School\Library4\flash");

            princess = ContentLoader.LoadContent(content, @"Maps\School\Library4\Post Battle");
            
            LoadNPC("The Janitor", null, "student_male");

        
            Sound.LoadSoundEvents(new String[] { "princess_human_teleport" });
        }


        public override void PlayAmbience() {
            Sound.PlayAmbience("ambience_elis_office");
        }

        public override void UnloadContent() {
            base.UnloadContent();
        }

        public override void UnloadNPCContent() {
            base.UnloadNPCContent();
            UnloadNPC("The Janitor", null, "student_male");
            Sound.UnloadSoundEvents(new String[] { "princess_human_teleport" });
        }

        public override void Update() {
            base.Update();
            PlayAmbience();
           
        }

        public override void UpdateMapAnimations() {
            base.UpdateMapAnimations();

            lightTime--;
            if (lightTime <= 0) {
                lightOn = !lightOn;
                lightTime = Game1.randomNumberGen.Next(4, 7);
                flickAmount++;
                if (flickAmount >= maxFlick) {
                    lightOn = false;
                    flickAmount = 0;
                    maxFlick = Game1.randomNumberGen.Next(2, 6);
                    lightTime = Game1.randomNumberGen.Next(60, 300);
                }
            }
        }

        public bool UpdatePrincess() {
            if (HelperMethods.UpdateAnimation(ref princessDelay, 5, ref princessFrame, 13)) {
                drawPrincess = false;

                return true;
            }
            else {
                if (princessFrame == 2) {
                    Sound.PlayGlobalSoundEvent("princess_human_teleport");
                }
                if (princessFrame == 11 && princessDelay == 4) {
                    game.Camera.ShakeCamera(8, 8f);
                }
                return false;
            }
        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);



            if (drawPrincess) {
                s.Draw(princess["postBattle" + princessFrame], new Vector2(1091, 397), Color.White);
            }

        }

            public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera) {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.GetTransform(1, this, game));

            s.Draw(fore, new Vector2(0, 0), Color.White);

            s.End();

        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera) {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                (camera.GetTransform(1, this, game)));

            s.Draw(farBack, new Rectangle(0, 0, mapWidth, 720), Color.White);

            if (lightOn) {
                s.Draw(flash, new Vector2(275, 248), Color.White);
            }

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                (camera.GetTransform(.4f, this, game)));

            s.Draw(parallax3, new Vector2(112, 0), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                (camera.GetTransform(.6f, this, game)));

            s.Draw(parallax2, new Vector2(366, 0), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                (camera.GetTransform(.7f, this, game)));

            s.Draw(parallax, new Vector2(263, 0), Color.White);
            s.End();

        }

        public override void SetPortals() {
            base.SetPortals();
            toElisOffice = new Portal(mapWidth - 200, platforms[0], mapName, Portal.DoorType.none);
            fromBoss = new Portal(738, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals() {
            base.SetDestinationPortals();
            portals.Add(toElisOffice, ElisOffice.toLibraryFour);
        }
    }

    class PrincessDamageEffect {
        int frame;

        int frameDelay = 5;
        Vector2 pos;

        public bool facingRight;
        public bool finished;

        public PrincessDamageEffect(Vector2 pos, bool faceRight) {
            this.facingRight = !faceRight;
            this.pos = pos;

            if (!faceRight) {
                this.pos.X -= 450;
            }
        }

        public void Update() {
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref frame, 2)) {
                finished = true;
            }
        }

        public void Draw(SpriteBatch s) {
            if (!finished) {
                s.Draw(Game1.g.EnemySpriteSheets["damage" + frame], pos, null, Color.White, 0, Vector2.Zero,
                  1, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }

    }
}
