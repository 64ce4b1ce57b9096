/*
 * Runs a chapel map whose trap is driven by two chapter flags. Each Update checks whether the key
 * has been picked up; the first time it has, the gate drops, the exit portal is disabled, the
 * camera shakes and five ceiling cannons are added. The sixteen floor platforms then vanish in
 * outer pairs on a frame timer, and falling below a set height forces the player into the cellar
 * map. Once the cellar flag is set, the portal reopens and the gate rises again. The draw methods
 * read the same leftGateY offset and floorPlats list, so the visuals always follow the collision
 * state.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class TheChapel : MapClass
    {
        /// <summary>
        /// Static so the Room5 map can pair its own portal with this one; Update sets it unusable
        /// while the trap is active.
        /// </summary>
        public static Portal toRoom5;

        Texture2D backroundTexture;
        Texture2D leftGate;
        Texture2D floorGrade;
        Texture2D floorTile;
        Texture2D foreground;

        Texture2D torch;

        /// <summary>
        /// Solid collision block for the gate. Update repositions it every frame from leftGateY, so
        /// it blocks the way only while the gate is lowered.
        /// </summary>
        Platform gate;

        /// <summary>
        /// Vertical offset of the gate: 0 means lowered (closed), and -leftGate.Height means raised
        /// by its full height (open).
        /// </summary>
        int leftGateY;

        ButtonKeyCollectible buttonKey;

        /// <summary>
        /// The collapsing floor in left-to-right order. Each entry is also in the inherited
        /// platforms list and must be removed from both.
        /// </summary>
        List<Platform> floorPlats;

        /// <summary>
        /// Counts Update frames after the key is taken. It only advances while floor remains and
        /// the cellar flag is unset.
        /// </summary>
        int floorDisappearTimer;

        public TheChapel(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1990;
            mapWidth = 4096;
            mapName = "The Chapel";
            // With mapHeight 1990 the rectangle starts at Y = -910, so the mapRec.Y offsets below
            // are measured from that top edge; for example, the gate top is -910 + 392 = -518.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1080 + 360);
            zoomLevel = .9f;
            yScroll = true;

            // Order matters here. SetPortals anchors toRoom5 on platforms[0], which AddPlatforms
            // must fill first. The gate and floor are appended afterwards, so neither is ever
            // index 0.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            //Platforms
            gate = new Platform(Game1.whiteFilter, new Rectangle(2044, mapRec.Y + 392, 120, 500), false, false, false, Platform.PlatformType.Stone);
            platforms.Add(gate);

            //collectible
            buttonKey = new ButtonKeyCollectible(1066, mapRec.Y + 669);
            collectibles.Add("1", buttonKey);

            floorPlats = new List<Platform>();

            // Sixteen 100-wide platforms at X = 170 + 118i, so the last one spans 1940 to 2040,
            // just short of the gate at 2044. The count must stay even because Update removes two
            // at a time.
            for (int i = 0; i < 16; i++)
            {
                floorPlats.Add(new Platform(Game1.whiteFilter, new Rectangle(170 + 118 * i, -27, 100, 50), false, false, false, Platform.PlatformType.Room));
                platforms.Add(floorPlats[i]);
            }

            interactiveObjects.Add("1", new Barrel(game, 3464, mapRec.Y + 716, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.46f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("2", new Barrel(game, 3558, mapRec.Y + 716, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.46f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("3", new Barrel(game, 3511, mapRec.Y + 730, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 0.46f, false, Barrel.BarrelType.frankenBarrel, true));
            interactiveObjects.Add("4", new Barrel(game, 2844, mapRec.Y + 521, Game1.interactiveObjects["Barrel"], true, 5, new int[] { 3, 1 }, 1.96f, false, Barrel.BarrelType.armor, true));
              
            //torches --
            interactiveObjects.Add("5", new PyramidTorch(3671, mapRec.Y + 567, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("6", new PyramidTorch(3151, mapRec.Y + 567, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("7", new PyramidTorch(2630, mapRec.Y + 567, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("8", new PyramidTorch(1354, mapRec.Y + 567, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("9", new PyramidTorch(768, mapRec.Y + 567, PyramidTorch.FireColor.orange, true, 0.7f));
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("frankenstein.bnk");

            backroundTexture = content.Load<Texture2D>(@"Maps\Literature\Chapel\background");
            leftGate = content.Load<Texture2D>(@"Maps/Literature/Chapel/singleGate");
            foreground = content.Load<Texture2D>(@"Maps/Literature/Chapel/foreground");
            floorGrade = content.Load<Texture2D>(@"Maps/Literature/Chapel/floorGrade");
            floorTile = content.Load<Texture2D>(@"Maps/Literature/Chapel/floorTile");

            torch = content.Load<Texture2D>(@"Maps/Literature/FrankensteinsCastle/torch");

            // The gate starts fully raised; Update lowers it when the key is taken.
            leftGateY = -leftGate.Height;

            LoadNPC("Dr. Frankenstein", null, "student_male", false);
        
        }
        
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Dr. Frankenstein", null, "student_male", false);
        }


        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.MovingCannonEnemy(content);
        }

        /// <summary>
        /// Clears every enemy on each entry. The key-pickup block is guarded by a flag that stays
        /// set, so the cannons it added are not recreated after this.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

           enemiesInMap.Clear();

        }
        public override void Update()
        {
            base.Update();

            // Runs once: the flag is set at once, so later frames skip this block even though
            // PickedUp stays true.
            if (buttonKey.PickedUp && !game.ChapterThree.ChapterBooleans["buttonKeyPickedUp"])
            {
                game.ChapterThree.ChapterBooleans["buttonKeyPickedUp"] = true;

                leftGateY = 0;
                toRoom5.IsUseable = false;

                Sound.PlayGlobalSoundEvent("door_bars_close");

                game.Camera.ShakeCamera(5, 15, false);


                CeilingCannon c2 = new CeilingCannon(new Vector2(233, mapRec.Y + 233), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
                CeilingCannon c3 = new CeilingCannon(new Vector2(588, mapRec.Y + 233), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
                CeilingCannon c4 = new CeilingCannon(new Vector2(949, mapRec.Y + 233), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
                CeilingCannon c5 = new CeilingCannon(new Vector2(1306, mapRec.Y + 233), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
                CeilingCannon c6 = new CeilingCannon(new Vector2(1646, mapRec.Y + 233), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);

                // Spawn delays mirror outward from the middle cannon at X 949: the outer pair
                // waits 20, the next pair 40 and the centre one 60.
                c2.TimeBeforeSpawn = 20;
                c3.TimeBeforeSpawn = 40;
                c4.TimeBeforeSpawn = 60;
                c5.TimeBeforeSpawn = 40;
                c6.TimeBeforeSpawn = 20;

                AddEnemyToEnemyList(c2);
                AddEnemyToEnemyList(c3);
                AddEnemyToEnemyList(c4);
                AddEnemyToEnemyList(c5);
                AddEnemyToEnemyList(c6);

            }

            // Falling below Y 800 (the floor sits at -27) sends the player to the cellar. This
            // check runs every frame, whatever the flags are.
            if (player.VitalRecY > 800)
            {
                ForceToNewMap(new Portal(1080, mapRec.Y + 1300, "The Chapel", Portal.DoorType.none), TheCellar.fromChapel);
            }

            // After the fall the exit reopens and the gate is forced fully raised; because this
            // branch is taken, the floor collapse in the else branch stops.
            if (game.ChapterThree.ChapterBooleans["fellIntoCellar"])
            {
                toRoom5.IsUseable = true;
                if (leftGateY > -leftGate.Height)
                {
                    leftGateY = -leftGate.Height;
                }
            }
            else if (game.ChapterThree.ChapterBooleans["buttonKeyPickedUp"] && floorPlats.Count > 0)
            {
                floorDisappearTimer++;

                // No removal happens in the first 120 frames. After that, a pair goes whenever the
                // counter is a multiple of 180: at frames 180, 360 and so on, with the eighth and
                // last at 1440.
                if (floorDisappearTimer > 120)
                {
                    if (floorDisappearTimer % 180 == 0)
                    {
                        // Clears the player's platform reference before the platform is removed,
                        // so the player falls instead of staying attached to a platform that is no
                        // longer in the list.
                        if (player.CurrentPlat != null && player.CurrentPlat == floorPlats[0])
                        {
                            player.CurrentPlat = null;
                        }

                        platforms.Remove(floorPlats[0]);
                        floorPlats.RemoveAt(0);

                        // On the first step, 15 platforms remain after the front one is removed,
                        // so the last is index 14. The even starting count guarantees a last
                        // element exists here.
                        if (player.CurrentPlat != null && player.CurrentPlat == floorPlats[floorPlats.Count - 1])
                        {
                            player.CurrentPlat = null;
                        }

                        platforms.Remove(floorPlats[floorPlats.Count - 1]);
                        floorPlats.RemoveAt(floorPlats.Count - 1);

                        game.Camera.ShakeCamera(8, 10, false);
                        Sound.PlayGlobalSoundEvent("chapel_floor_remove");
                    }
                }
            }

           // Keeps the gate collider level with the drawn gate every frame; with leftGateY at 0
           // its top sits at mapRec.Y + 392.
           gate.SetPosition(null, mapRec.Y + 392 + leftGateY);
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Left of X 2050 (the gate's side), the camera Y offset decreases by 2 per frame until
            // it reaches -150; to the right it increases back to -100. Going from -100 to -150
            // takes 25 frames.
            if (player.VitalRec.X < 2050)
            {
                if (cameraOffset.Y > -150)
                {
                    cameraOffset.Y -= 2f;
                }
            }
            else
            {
                if (cameraOffset.Y < -100)
                {
                    cameraOffset.Y += 2f;
                }
            }

            SetCameraLockY(120);
            
        }

        public override void SetPortals()
        {
            base.SetPortals();

            toRoom5 = new Portal(3863, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Links the exit to Room5.toChapel. The link stays registered while Update toggles
            // IsUseable.
            portals.Add(toRoom5, Room5.toChapel);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Each torch sprite sits at a fixed offset from a PyramidTorch added in the
            // constructor: 16 to 17 pixels right and 85 down.
            s.Draw(torch, new Vector2(3687, mapRec.Y + 652), Color.White);

            s.Draw(torch, new Vector2(3167, mapRec.Y + 652), Color.White);

            s.Draw(torch, new Vector2(2647, mapRec.Y + 652), Color.White);

            s.Draw(torch, new Vector2(1371, mapRec.Y + 652), Color.White);

            s.Draw(torch, new Vector2(767 + 17, mapRec.Y + 652), Color.White);


            // Uses the same leftGateY as the collider, so the drawn gate and the blocking platform
            // move together. The texture is drawn at X 2104, 60 pixels right of the collider's
            // left edge.
            s.Draw(leftGate, new Vector2(2104, mapRec.Y + 392 + leftGateY), Color.White);

            if (floorPlats.Count > 0)
            {
                for (int i = 0; i < floorPlats.Count; i++)
                {
                    // Only the remaining platforms get a tile, drawn 11 pixels left of each at a
                    // fixed Y of mapRec.Y + 843, so tiles disappear as Update removes pairs.
                    s.Draw(floorTile, new Vector2(floorPlats[i].RecX - 11, mapRec.Y + 843), Color.White);
                }

            }

            if (floorPlats.Count > 0)
            {
                // Draws a region of the barrel sheet near the key's position, but only while any
                // floor remains.
                s.Draw(Game1.interactiveObjects["Barrel"], new Vector2(1056, mapRec.Y + 748), new Rectangle(0, 1590, 99, 120), Color.White);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(foreground, mapRec, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
           
            s.End();

        }


        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));

            s.Draw(backroundTexture, mapRec, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0);

            // The floor grade image shows only while all 16 platforms exist, so it disappears with
            // the first removal.
            if (floorPlats.Count == 16)
            {
            s.Draw(floorGrade, new Vector2(144, mapRec.Y + 893), Color.White);
            }

            s.End();
        }
    }
}
