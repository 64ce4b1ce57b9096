/*
 * Runs a room whose organ puzzle turns the player's platform changes into a note history and
 * checks that history against a fixed order. Update records each new key the player lands on,
 * plays and stops the key notes, and works out which note images are lit from the history. Once
 * the chapter flag is set, Update slides the cover open over 120 updates and then enables the
 * upper portal. Draw reads the lit flags, per-key press offsets and cover offset that Update
 * leaves behind, and it also sets lit flags for pressed keys, so Update must run between draws to
 * reset them. Two torches animate in UpdateMapAnimations and get looping sound emitters on the
 * first Update after entering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class MusicalTrialOne : MapClass
    {
        /// <summary>
        /// Static so neighbouring rooms can pair them with their own portals in
        /// SetDestinationPortals; each new instance replaces them.
        /// </summary>
        public static Portal toWaitingRoom;
        public static Portal toTrial2;
        Texture2D a, b, c, d, e, f, g, door, organForeground;
        Texture2D foreground;
        Texture2D aColor, bColor, cColor, dColor, eColor, fColor, gColor;
        Texture2D aNote, bNote, cNote, dNote, eNote, fNote, gNote;
        Texture2D candles;
        Platform aKey, bKey, cKey, dKey, eKey, fKey, gKey, doorPlat;

        /// <summary>
        /// The platform the player stood on in the previous Update, or null while airborne. A key
        /// counts as pressed only when the current platform differs from it, and StopKeySounds
        /// reads it to know which note to silence.
        /// </summary>
        Platform previousPlatform;
        /// <summary>
        /// keys and keyOffsets share indices in the order B, A, G, C, D, E, F. Draw reads
        /// keyOffsets by those fixed indices, so reordering keys changes which key image sinks.
        /// </summary>
        List<Platform> keys;
        List<int> keyOffsets;
        /// <summary>
        /// Press history with the newest key at index 0 and at most seven entries; the correct
        /// history, oldest to newest, is F, G, E, A, D, C, B.
        /// </summary>
        List <Platform> orderSteppedOn;

        /// <summary>
        /// Recomputed every Update from the history, and also set by Draw for pressed keys or a
        /// solved puzzle.
        /// </summary>
        bool aNoteLit, bNoteLit, cNoteLit, dNoteLit, eNoteLit, fNoteLit, gNoteLit;

        Dictionary<string, Texture2D> fireTextures;

        /// <summary>
        /// Vertical shift of the cover and the F key: 0 while closed, moving to -360 in steps of 3
        /// once solved, or set straight to -360 on load when the puzzle is already solved.
        /// </summary>
        int coverOffset;

        /// <summary>
        /// Cleared on each room entry so the next Update rebuilds the torch emitters once.
        /// </summary>
        bool playingTorchSound;

        /// <summary>
        /// A struct, so list entries must be copied out, changed and written back.
        /// </summary>
        struct TorchFire
        {
            public int frame;
            public int frameDelay;
        }
        List<TorchFire> torches;

        SoundEmitter candleSound1;
        SoundEmitter candleSound2;

        public MusicalTrialOne(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1480;
            mapWidth = 1994;
            mapName = "Musical Trial One";
            // With mapHeight 1480 the top edge sits at 1080 - 1480 = -400, and the drawing code
            // offsets every room image by this Y.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 1120);
            zoomLevel = .9f;
            enemyAmount = 3;
            yScroll = true;
            // Platforms must exist before SetPortals, because the waiting-room portal is placed on
            // platforms[0]; the keys are added afterwards, so index 0 is never a key.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            //Music piano
            keys = new List<Platform>();
            // All key platforms sit at Y 400, spaced about 165 to 170 apart; the puzzle compares
            // only their identity, never their position.
            bKey = new Platform(Game1.whiteFilter, new Rectangle(1300, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            aKey = new Platform(Game1.whiteFilter, new Rectangle(1130, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            gKey = new Platform(Game1.whiteFilter, new Rectangle(960, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            cKey = new Platform(Game1.whiteFilter, new Rectangle(300, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            dKey = new Platform(Game1.whiteFilter, new Rectangle(465, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            eKey = new Platform(Game1.whiteFilter, new Rectangle(630, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            fKey = new Platform(Game1.whiteFilter, new Rectangle(800, 400, 100, 50), true, false, false, Platform.PlatformType.Room);
            // Stands over the opened cover, at nearly the same spot as fKey (X 810 against 800, 31
            // pixels higher). It is added to platforms only after the puzzle is solved, when fKey
            // is removed.
            doorPlat = new Platform(Game1.whiteFilter, new Rectangle(810, 369, 100, 50), true, false, false, Platform.PlatformType.Room);
            platforms.Add(bKey);
            platforms.Add(aKey);
            platforms.Add(gKey);
            platforms.Add(cKey);
            platforms.Add(dKey);
            platforms.Add(eKey);
            platforms.Add(fKey);
            keys.Add(bKey);
            keys.Add(aKey);
            keys.Add(gKey);
            keys.Add(cKey);
            keys.Add(dKey);
            keys.Add(eKey);
            keys.Add(fKey);
            // One press offset per entry of keys: 0 at rest and 30 while the player stands on that
            // key.
            keyOffsets = new List<int>() { 0, 0, 0, 0, 0, 0, 0};
            //Add fire
            torches = new List<TorchFire>();
            // The second torch starts one frame ahead and with a longer first delay, so the two
            // flames start out of step.
            TorchFire t1 = new TorchFire(), t2 = new TorchFire();
            t1.frameDelay = 3;
            t2.frameDelay = 5;
            t2.frame = 1;
            torches.Add(t1);
            torches.Add(t2);

            orderSteppedOn = new List<Platform>();

            cameraOffset = new Vector2(0, -100);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The torch event loaded here is unloaded again in UnloadNPCContent.
            Sound.LoadZoneBank("music_wing.bnk");
            Sound.LoadSoundEvents(new string[] { "object_torch_play" });
            background.Add(content.Load<Texture2D>(@"Maps\Music\Trial 1\background"));
            door = content.Load<Texture2D>(@"Maps\Music\Trial 1\door");

            foreground = content.Load<Texture2D>(@"Maps\Music\Trial 1\foreground");
            organForeground = content.Load<Texture2D>(@"Maps\Music\Trial 1\organForeground");

            candles = content.Load<Texture2D>(@"Maps\Music\Trial 1\candles");

            a = content.Load<Texture2D>(@"Maps\Music\Trial 1\a");
            b = content.Load<Texture2D>(@"Maps\Music\Trial 1\b");
            c = content.Load<Texture2D>(@"Maps\Music\Trial 1\c");
            d = content.Load<Texture2D>(@"Maps\Music\Trial 1\d");
            e = content.Load<Texture2D>(@"Maps\Music\Trial 1\e");
            f = content.Load<Texture2D>(@"Maps\Music\Trial 1\f");
            g = content.Load<Texture2D>(@"Maps\Music\Trial 1\g");

            aNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\aNote");
            bNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\bNote");
            cNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\cNote");
            dNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\dNote");
            eNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\eNote");
            fNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\fNote");
            gNote = content.Load<Texture2D>(@"Maps\Music\Trial 1\gNote");

            aColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\aColor");
            bColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\bColor");
            cColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\cColor");
            dColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\dColor");
            eColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\eColor");
            fColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\fColor");
            gColor = content.Load<Texture2D>(@"Maps\Music\Trial 1\gColor");

            fireTextures = ContentLoader.LoadContent(content, @"Maps\History\CentralFort\Fire");
            
            // Re-entering a solved room jumps the cover straight to open, so Update skips the
            // sliding and shaking and only enables the portal.
            if (game.ChapterOne.ChapterBooleans["trialOneSolved"])
            {
                coverOffset = -360;
            }
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Makes the next Update rebuild the torch emitters and restart their sound.
            playingTorchSound = false;
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Sound.UnloadSoundEvents(new string[] { "object_torch_play" });
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SergeantCymbalEnemy(content);
            EnemyContentLoader.MaracasHermanosEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // Uses pos, platformNum and monsterX as they stand after the base call; the enemy is
            // placed 10 pixels above that platform's top and waits 200 before spawning.
            Enemy monster = new MaracasHermanos(pos, "Maracas Hermanos", game, ref player, this, Enemy.EnemyLevel.basic);
            monsterY = platforms[platformNum].Rec.Y - monster.Rec.Height - 10;
            monster.Position = new Vector2(monsterX, monsterY);
            monster.TimeBeforeSpawn = 200;
            monster.UpdateRectangles();
            Rectangle monsterRec = new Rectangle(monster.VitalRecX, monsterY, monster.VitalRec.Width, monster.VitalRec.Height);
            // A spawn whose vital box would overlap the player's is dropped, not moved.
            if (!monsterRec.Intersects(player.VitalRec))
            {
                monster.UpdateRectangles();
                AddEnemyToEnemyList(monster);
            }
        }

        public override void Update()
        {
            base.Update();
            if (!playingTorchSound)
            {
                // The emitter list is rebuilt from empty, so candleSound1 lands at index 0 and
                // candleSound2 at index 1, which the indexed Update and play calls below rely on.
                soundEmitters.Clear();
                if (!soundEmitters.Contains(candleSound1))
                {
                    candleSound1 = new SoundEmitter(180, mapRec.Y + 598);
                    soundEmitters.Add(candleSound1);
                }
                soundEmitters[0].Update();
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_torch_play");
                if (!soundEmitters.Contains(candleSound2))
                {
                    candleSound2 = new SoundEmitter(1470, mapRec.Y + 598);
                    soundEmitters.Add(candleSound2);
                }
                soundEmitters[1].Update();
                Sound.PlaySoundEvent(soundEmitters[1].soundObject, "object_torch_play");
                playingTorchSound = true;
            }
            // The flag is set in the press loop further down, so the cover starts moving on the
            // Update after the winning press.
            if (game.ChapterOne.ChapterBooleans["trialOneSolved"])
            {
                if (coverOffset > -360)
                {
                    // 360 / 3 gives 120 updates of light shake before the cover reaches -360.
                    coverOffset -= 3;
                    game.Camera.ShakeCamera(1, 1f);
                    // Clamps any overshoot and gives one stronger shake when the cover stops.
                    if (coverOffset <= -360)
                    {
                        coverOffset = -360;

                        game.Camera.ShakeCamera(2, 10);
                    }
                }
                else
                {
                    // The upper portal opens only after the cover has fully stopped, never while
                    // it is still sliding.
                    if (!toTrial2.IsUseable)

                        toTrial2.IsUseable = true;
                }
                // The Contains checks make this swap of fKey for doorPlat a no-op on every Update
                // after the first.
                if (platforms.Contains(fKey))
                {
                    platforms.Remove(fKey);
                }
                if (!platforms.Contains(doorPlat))
                {
                    platforms.Add(doorPlat);
                }
            }

            // Number of pixels a pressed key image sinks in Draw.
            int offset = 30;

            for (int i = 0; i < keys.Count; i++)
            {
                if (player.CurrentPlat == keys[i])
                {
                    // A press is a change of platform, so standing on a key records it once. A
                    // frame with no platform sets previousPlatform to null, so landing again on
                    // the same key counts as a new press.
                    if (previousPlatform == null || previousPlatform != player.CurrentPlat)
                    {
                        // Must run before previousPlatform is overwritten at the end of Update, so
                        // that it silences the key being left.
                        StopKeySounds();
                        if (keys[i] == aKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_a_play");
                        }
                        if (keys[i] == bKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_b_play");
                        }
                        if (keys[i] == cKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_c_play");
                        }
                        if (keys[i] == dKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_d_play");
                        }
                        if (keys[i] == eKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_e_play");
                        }
                        if (keys[i] == fKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_f_play");
                        }
                        if (keys[i] == gKey)
                        {
                            Sound.PlayGlobalSoundEvent("object_giant_piano_g_play");
                        }
                        // Newest first. When an eighth press arrives, the oldest one, at index 7,
                        // is dropped, so the list always holds the last seven presses.
                        orderSteppedOn.Insert(0, keys[i]);
                        if (orderSteppedOn.Count > 7)
                        {
                            orderSteppedOn.RemoveAt(7);
                        }
                        //Check to see if the order is correct when all 7 are stepped on
                        if (orderSteppedOn.Count == 7 && !game.ChapterOne.ChapterBooleans["trialOneSolved"])
                        {
                            // Index 6 is the oldest press, so the winning sequence in time order
                            // is F, G, E, A, D, C, B. For example, pressing F, G, E, A, D, C, B
                            // leaves the list reading B, C, D, A, E, G, F.
                            if (orderSteppedOn[6] == fKey && orderSteppedOn[5] == gKey && orderSteppedOn[4] == eKey && orderSteppedOn[3] == aKey && orderSteppedOn[2] == dKey && orderSteppedOn[1] == cKey && orderSteppedOn[0] == bKey)
                            {
                                game.ChapterOne.ChapterBooleans["trialOneSolved"] = true;
                                Sound.PlayGlobalSoundEvent("object_giant_piano_door_open");
                            }
                        }
                    }
                    keyOffsets[i] = offset;
                }
                else if (keyOffsets[i] != 0)
                {
                    keyOffsets[i] = 0;
                }
            }
            // Moving into the air or onto the door platform silences the last key; on the null
            // frame previousPlatform still holds that key when StopKeySounds reads it.
            if (player.CurrentPlat == null || player.CurrentPlat == doorPlat)
            {
                StopKeySounds();
            }
            // Must come after the StopKeySounds calls, which read the old value.
            previousPlatform = player.CurrentPlat;
            // The lit flags are reset on every Update without touching the history, then relit
            // below from the oldest press forward.
            ClearKeys(false);
            // Walks the history from its oldest end. Each matching step of F, G, E, A, D, C, B
            // lights one more note, and the first mismatch clears the whole history, so a wrong
            // press restarts the sequence from F. Example: presses F, G, C leave the list as C, G,
            // F; F and G match, but C is not E, so everything is cleared.
            if (orderSteppedOn.Count > 0 && orderSteppedOn[orderSteppedOn.Count - 1] == fKey)
            {
                fNoteLit = true;
                if (orderSteppedOn.Count > 1 && orderSteppedOn[orderSteppedOn.Count - 2] == gKey)
                {
                    gNoteLit = true;
                    if (orderSteppedOn.Count > 2 && orderSteppedOn[orderSteppedOn.Count - 3] == eKey)
                    {
                        eNoteLit = true;
                        if (orderSteppedOn.Count > 3 && orderSteppedOn[orderSteppedOn.Count - 4] == aKey)
                        {
                            aNoteLit = true;
                            if (orderSteppedOn.Count > 4 && orderSteppedOn[orderSteppedOn.Count - 5] == dKey)
                            {
                                dNoteLit = true;
                                if (orderSteppedOn.Count > 5 && orderSteppedOn[orderSteppedOn.Count - 6] == cKey)
                                {
                                    cNoteLit = true;
                                    if (orderSteppedOn.Count > 6 && orderSteppedOn[orderSteppedOn.Count - 7] == bKey)
                                    {
                                        bNoteLit = true;
                                    }
                                    else if (orderSteppedOn.Count > 6)
                                    {
                                        ClearKeys(true);
                                    }
                                }
                                else if (orderSteppedOn.Count > 5)
                                {
                                    ClearKeys(true);
                                }
                            }
                            else if (orderSteppedOn.Count > 4)
                            {
                                ClearKeys(true);
                            }
                        }
                        else if (orderSteppedOn.Count > 3)
                        {
                            ClearKeys(true);
                        }
                    }
                    else if (orderSteppedOn.Count > 2)
                    {
                        ClearKeys(true);
                    }
                }
                else if (orderSteppedOn.Count > 1)
                {
                    ClearKeys(true);
                }
            }
            else
            {
                // Any history whose oldest press is not F is cleared at once, so only F can start
                // a sequence; on an empty history this just clears the flags again.
                ClearKeys(true);
            }
        }

        /// <summary>
        /// Plays the stop event for the key held in previousPlatform, and does nothing when it is
        /// null or not a key.
        /// </summary>
        public void StopKeySounds()
        {
            if (previousPlatform == aKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_a_stop");
            }
            if (previousPlatform == bKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_b_stop");
            }
            if (previousPlatform == cKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_c_stop");
            }
            if (previousPlatform == dKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_d_stop");
            }
            if (previousPlatform == eKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_e_stop");
            }
            if (previousPlatform == fKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_f_stop");
            }
            if (previousPlatform == gKey)
            {
                Sound.PlayGlobalSoundEvent("object_giant_piano_g_stop");
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            for (int i = 0; i < torches.Count; i++)
            {
                // Copied out of the list because TorchFire is a struct; the change sticks only
                // once it is written back below.
                TorchFire currentFire = torches[i];
                currentFire.frameDelay--;
                // After the first delay, each frame lasts 5 updates and the frames loop 0, 1, 2.
                if (currentFire.frameDelay <= 0)
                {
                    currentFire.frameDelay = 5;
                    currentFire.frame++;
                    if (currentFire.frame >= 3)
                    {
                        currentFire.frame = 0;
                    }
                }
                torches[i] = currentFire;
            }
            // These camera vertical limits are applied again on every animation update.
            SetCameraLockY(306);
            SetCameraTopLockY(61);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Starts unusable; Update enables it once the cover is fully open.
            toTrial2 = new Portal(770, 230, "Musical Trial One", Portal.DoorType.none);
            // Depends on AddPlatforms having run first, so that platforms[0] exists.
            toWaitingRoom = new Portal(1800, platforms[0], "Musical Trial One", Portal.DoorType.none);
            toTrial2.PortalRecY = 120;
            toTrial2.IsUseable = false;
        }

        /// <summary>
        /// With false, only the lit flags are reset and the history is kept; with true, the history
        /// is emptied as well.
        /// </summary>
        public void ClearKeys(bool clearSteppedOn = true)
        {
            if (clearSteppedOn)
            {
                orderSteppedOn.Clear();
            }
            aNoteLit = false; bNoteLit = false; cNoteLit = false; dNoteLit = false; eNoteLit = false; fNoteLit = false; gNoteLit = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // A solved room shows every note whatever the history holds.
            if(game.ChapterOne.ChapterBooleans["trialOneSolved"])
            {
                aNoteLit = true;
                bNoteLit = true;
                cNoteLit = true;
                dNoteLit = true;
                eNoteLit = true;
                fNoteLit = true;
                gNoteLit = true;
            }
            #region keys
            // A key shows its coloured image while pressed or while its note is lit, and being
            // pressed also lights its note for this draw. Every key is drawn at the same origin,
            // so each key's place on screen comes from its texture; coloured and plain images use
            // different origins (242, 697 against 259, 718).
            if (keyOffsets[0] > 0 || bNoteLit)
            {
                //B
                s.Draw(bColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[0]), Color.White);
                bNoteLit = true;
            }
            else
            {
                //B
                s.Draw(b, new Vector2(259, mapRec.Y + 718 + keyOffsets[0]), Color.White);
            }
            if (keyOffsets[1] > 0 || aNoteLit)
            {
                //A
                s.Draw(aColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[1]), Color.White);
                aNoteLit = true;
            }
            else
            {
                //A
                s.Draw(a, new Vector2(259, mapRec.Y + 718 + keyOffsets[1]), Color.White);
            }
            if (keyOffsets[2] > 0 || gNoteLit)
            {
                //G
                s.Draw(gColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[2]), Color.White);
                gNoteLit = true;
            }
            else
            {
                //G
                s.Draw(g, new Vector2(259, mapRec.Y + 718 + keyOffsets[2]), Color.White);
            }
            if (keyOffsets[3] > 0 || cNoteLit)
            {
                //C
                s.Draw(cColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[3]), Color.White);
                cNoteLit = true;
            }
            else
            {
                //C
                s.Draw(c, new Vector2(259, mapRec.Y + 718 + keyOffsets[3]), Color.White);
            }
            if (keyOffsets[4] > 0 || dNoteLit)
            {
                //D
                s.Draw(dColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[4]), Color.White);
                dNoteLit = true;
            }
            else
            {
                //D
                s.Draw(d, new Vector2(259, mapRec.Y + 718 + keyOffsets[4]), Color.White);
            }
            if (keyOffsets[5] > 0 || eNoteLit)
            {
                //E
                s.Draw(eColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[5]), Color.White);
                eNoteLit = true;
            }
            else
            {
                //E
                s.Draw(e, new Vector2(259, mapRec.Y + 718 + keyOffsets[5]), Color.White);
            }
            // The F key alone also follows coverOffset so it rises with the cover; the plain
            // image's shift is capped at -360.
            if (keyOffsets[6] > 0 || fNoteLit)
            {
                //F
                s.Draw(fColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[6] + coverOffset), Color.White);
                fNoteLit = true;
            }
            else
            {
                //F
                s.Draw(f, new Vector2(259, mapRec.Y + 718 + keyOffsets[6] + (coverOffset < -360 ? -360 : coverOffset)), Color.White);
            }
            #endregion
            #region notes
            // All note images share one origin (G sits one pixel to the right), so lit notes
            // overlay one another in this order.
            if (aNoteLit)
            {
                //A note
                s.Draw(aNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (bNoteLit)
            {
                //B note
                s.Draw(bNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (cNoteLit)
            {
                //C Note
                s.Draw(cNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (dNoteLit)
            {
                //D Note
                s.Draw(dNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (eNoteLit)
            {
                //E Note
                s.Draw(eNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (fNoteLit)
            {
                //F note
                s.Draw(fNote, new Vector2(518, mapRec.Y + 494), Color.White);
            }
            if (gNoteLit)
            {
                //G note
                s.Draw(gNote, new Vector2(519, mapRec.Y + 494), Color.White);
            }
            #endregion
            // Draws the bottom (-coverOffset + 50) rows of the cover texture with their lower edge
            // fixed at mapRec.Y + 886, so the cover grows upward as coverOffset falls. At -3 it
            // shows 53 rows starting at mapRec.Y + 833; at -360 it shows 410 rows from mapRec.Y +
            // 476. The texture must be at least 410 rows tall for the source rectangle to stay
            // inside it.
            if (coverOffset < 0)
            {
                //Idk, 777 worked for the x
                s.Draw(door, new Rectangle(777, mapRec.Y + 476 + (410 - Math.Abs(coverOffset)) - 50, door.Width, -coverOffset + 50), new Rectangle(0, (door.Height + coverOffset) - 50, door.Width, -coverOffset + 50), Color.White);
                // The F key is drawn again after the cover so it stays in front of it while both
                // move.
                if (keyOffsets[6] > 0 || fNoteLit)
                {
                    //F
                    s.Draw(fColor, new Vector2(242, mapRec.Y + 697 + keyOffsets[6] + (coverOffset < -360 ? -360 : coverOffset)), Color.White);
                    fNoteLit = true;
                }
                else
                {
                    //F
                    s.Draw(f, new Vector2(259, mapRec.Y + 718 + keyOffsets[6] + (coverOffset < -360 ? -360 : coverOffset)), Color.White);
                }
            }
            
            // Drawn after the keys and the cover, so it lies over them.
            s.Draw(organForeground, new Vector2(247, mapRec.Y + 852), Color.White);
            s.Draw(candles, new Vector2(103, mapRec.Y + 568), Color.White);
            //Torches
            s.Draw(fireTextures.ElementAt(torches[0].frame).Value, new Vector2(187, mapRec.Y + 598), Color.White);
            // Each torch's frame picks a fire texture by its position in the dictionary's
            // enumeration, so the dictionary needs at least three entries.
            s.Draw(fireTextures.ElementAt(torches[1].frame).Value, new Vector2(1473, mapRec.Y + 548), Color.White);

            
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Links each exit to the matching portal in the neighbouring room.
            portals.Add(toWaitingRoom, ViennaWaitingRoom.toTrial1);
            portals.Add(toTrial2, MusicalTrialTwo.toTrial1);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Drawn in its own batch with the camera transform, after the base pass, so the
            // foreground covers everything drawn in Draw.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.End();
        }
    }
}
