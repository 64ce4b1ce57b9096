/*
 * Runs the roulette room. Update cycles through the symbols, and the interact key stops the cycle
 * on one of them: a monster symbol calls RespawnGroundEnemies and halts the cycle until the room
 * is empty, while the door symbol raises one more of four gates and halves the cycle period.
 * Progress lives in the ChapterThree flags simulationRoomActivated, clearedSimulationLab,
 * turnedI73On and shutI73Down, which every method reads to pick textures, sounds and prompts. The
 * first press only starts the machine. After four gates, a power button sets turnedI73On, which
 * spins the fans, switches ambience and backgrounds, and keeps the gates raised on later loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    class ProbabilitySimulationLab : MapClass
    {
        /// <summary>
        /// Static, so every instance shares this one exit; Update locks it whenever enemiesInMap is
        /// non-empty, so the player can't leave mid-fight.
        /// </summary>
        public static Portal toComputerScience104;

        /// <summary>
        /// Frames left before the roulette moves to the next symbol; counted down only while
        /// rouletteActive is true.
        /// </summary>
        private int optionsTimer;
        /// <summary>
        /// Roulette period in frames. Each door hit halves it with integer division (60, 30, 15,
        /// 7), but the reset value is clamped to 10–60, so the last round spins every 10 frames
        /// rather than 7.
        /// </summary>
        private int maxOptionsTimer = 60;
        private List<String> options;
        /// <summary>
        /// Starts as options[0] to match currentOptionsIndex 0; Update and Draw both switch on
        /// these exact strings.
        /// </summary>
        private String currentOption = "Virus";
        /// <summary>
        /// The first Update with no enemies sets this true, so the roulette cycles unseen even
        /// before the machine is activated; it turns false only when a monster symbol is chosen.
        /// </summary>
        private bool rouletteActive = false;
        private int currentOptionsIndex;
        /// <summary>
        /// Prompt rectangles are kept in fields so the same value can be found and removed from the
        /// effects manager's list on later frames.
        /// </summary>
        private Rectangle frec;
        private Rectangle powerFRec;

        /// <summary>
        /// Number of gates raised, 0 to 4; gate n rises while doorState is above n-1, and reaching
        /// 4 sets clearedSimulationLab.
        /// </summary>
        private int doorState = 0;
        private Rectangle rouletteButtonRec;
        private Rectangle powerButtonRec;

        private Texture2D farBackOn, farBackOff;
        private Texture2D virusChoice, gearChoice, bigGearChoice, doorChoice;
        private Texture2D door1, door2;
        private Texture2D fan;
        private Texture2D fanActivated;
        private Texture2D buttonIdle;
        private Texture2D buttonActive;
        private Texture2D backgroundActivated;
        private Texture2D farBackOnActivated;
        /// <summary>
        /// Gate offsets move from 0 up to -350 in steps of 5, which takes 70 frames per gate.
        /// </summary>
        private int door1Y = 0, door2Y = 0, door3Y = 0, door4Y = 0;
        private float fanRotation = 0;
        /// <summary>
        /// Nonzero while the screen activation animation plays; it is set to 60 on the first press,
        /// but it is only compared with zero and reset to 0, never counted down.
        /// </summary>
        private int probabilitySimulationLabStartTimer = 0;

        /// <summary>
        /// Delay counters and frame indexes for the activation animation (6 frames) and the idle
        /// screen animation (3 frames), both advanced through HelperMethods.UpdateAnimation.
        /// </summary>
        private int screenActivateDelay = 5, screenActivateFrame = 0;
        private int screenDelay = 5, screenFrame = 0;
        private Dictionary<String, Texture2D> screenIdle;
        private Dictionary<String, Texture2D> screenIdleActivated;
        private Dictionary<String, Texture2D> screenActivate;


        /// <summary>
        /// The fan emitters sit at the centers of the drawn fans, and the door emitter sits at the
        /// power button's corner.
        /// </summary>
        private SoundEmitter fanLeft, fanRight;
        private SoundEmitter doorEmitter;

        //key
        private RogueHamMelt evilMelt;
        private SilverKey key;

        public ProbabilitySimulationLab(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1800;
            mapName = "Probability Simulation Lab";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // All three counters start at zero because RespawnGroundEnemies tops each type up to
            // its cap by comparing against these entries.
            enemyNamesAndNumberInMap.Add("Virus", 0);
            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            optionsTimer = maxOptionsTimer;
            options = new List<string>() { "Virus", "Gear", "Gearhead", "Door" };

            // Both zones are 100 by 300; the prompt appears near them, but a press needs the
            // player's VitalRec to overlap them.
            rouletteButtonRec = new Rectangle(845, 300, 100, 300);
            powerButtonRec = new Rectangle(1185, 200, 100, 300);

            currentBackgroundMusic = Sound.MusicNames.none;

            //melt
            evilMelt = new RogueHamMelt(1468, 65, player, false, new List<string>(), 4, Skill.SkillTag.Range, Skill.SkillTier.Good, true, true);
            // The captive faces left and is registered under the same dictionary key "1" that the
            // key uses in collectibles.
            evilMelt.facingRight = false;
            interactiveObjects.Add("1", evilMelt);

            //key
            key = new SilverKey(1675, 301);
            // Ties the key to the captive before the key is added to collectibles.
            key.Imprison(ref evilMelt);
            collectibles.Add("1", key);

        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\background"));
            farBackOff = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\backgroundOff");
            farBackOn = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\backgroundOn");
            farBackOnActivated = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\backgroundOnActivated");
            backgroundActivated = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\backgroundActivated");
            virusChoice = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\enemy1");
            gearChoice = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\enemy2");
            bigGearChoice = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\enemy3");
            doorChoice = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\door");
            door1 = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\door1");
            door2 = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\door2");
            fan = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\fan");
            fanActivated = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\fanActivated");
            buttonIdle = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\buttonIdle");
            buttonActive = content.Load<Texture2D>(@"Maps\Science\CH3\ProbabilitySimulationLab\buttonActive");

            screenIdle = ContentLoader.LoadContent(content, @"Maps\Science\CH3\ProbabilitySimulationLab\screen idle");
            screenIdleActivated = ContentLoader.LoadContent(content, @"Maps\Science\CH3\ProbabilitySimulationLab\screen idle activated");
            screenActivate = ContentLoader.LoadContent(content, @"Maps\Science\CH3\ProbabilitySimulationLab\screen activate");
            
            Sound.LoadZoneBank("science.bnk");

            // On re-entry after activation the start timer is cleared, so the activation animation
            // doesn't replay and the roulette prompt is available at once.
            if (game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
            {
                probabilitySimulationLabStartTimer = 0;
            }

            // Emptied before the three emitters are set up again, so each load starts with no
            // emitters left from before.
            soundEmitters.Clear();

            SetUpSoundEmitter(ref doorEmitter, 1185, 200, false);
            // Fan emitters use the same centers the fans are drawn around: top-left 60,422 or
            // 1581,422 plus half the fan size.
            SetUpSoundEmitter(ref fanRight, 1581 + fan.Width / 2, 422 + fan.Height / 2, false);
            SetUpSoundEmitter(ref fanLeft, 60 + fan.Width / 2, 422 + fan.Height / 2, false);
            // Fans run only while the machine is on and not shut down; PlayAmbience,
            // UpdateMapAnimations and the draw methods use the same test.
            if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                Sound.PlaySoundEvent(fanRight.soundObject, "object_vent_fan_play");
                Sound.PlaySoundEvent(fanLeft.soundObject, "object_vent_fan_play");
            }

            // Once the machine has been turned on, the gates load fully raised even if it was
            // later shut down, because doorState starts at 0 on a new instance and would not raise
            // them.
            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                door1Y = -350;
                door2Y = -350;
                door3Y = -350;
                door4Y = -350;
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.VirusEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
        }

        /// <summary>
        /// Fills the room with the enemy type for currentOption: Virus and Gear top up to 3,
        /// Gearhead to 1, and Door spawns nothing. Each pass calls the base method, then reads pos,
        /// monsterX and platformNum and places the enemy's bottom one pixel above that platform's
        /// top. Any candidate whose rectangle overlaps the player is dropped. The counter rises
        /// only when an enemy is kept, so the loop retries until the cap is met.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            if (currentOption == "Virus")
            {
                while (enemyNamesAndNumberInMap["Virus"] < 3)
                {
                    base.RespawnGroundEnemies();

                    Virus temp = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - temp.Rec.Height - 1;
                    temp.Position = new Vector2(monsterX, monsterY);
                    temp.TimeBeforeSpawn = 20;
                    Rectangle tempRec = new Rectangle(temp.RecX, monsterY, temp.Rec.Width, temp.Rec.Height);
                    // A coin flip makes about half the viruses start hostile.
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        temp.Hostile = true;
                    }
                    if (!tempRec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(temp);
                        enemyNamesAndNumberInMap["Virus"]++;
                    }
                }
            }
            if (currentOption == "Gear")
            {
                while (enemyNamesAndNumberInMap["Mike Chip"] < 3)
                {
                    base.RespawnGroundEnemies();

                    MikeChip temp = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - temp.Rec.Height - 1;
                    temp.Position = new Vector2(monsterX, monsterY);
                    temp.TimeBeforeSpawn = 20;
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        temp.Hostile = true;
                    }
                    Rectangle tempRec = new Rectangle(temp.RecX, monsterY, temp.Rec.Width, temp.Rec.Height);
                    if (!tempRec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(temp);
                        enemyNamesAndNumberInMap["Mike Chip"]++;
                    }
                }
            }
            if (currentOption == "Gearhead")
            {
                while (enemyNamesAndNumberInMap["Death Drive"] < 1)
                {
                    base.RespawnGroundEnemies();

                    // Only one Death Drive is spawned, and unlike the smaller enemies it is always
                    // hostile.
                    DeathDrive temp = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 3, null);
                    monsterY = platforms[platformNum].Rec.Y - temp.Rec.Height - 1;
                    temp.Position = new Vector2(monsterX, monsterY);
                    temp.TimeBeforeSpawn = 20;
                    temp.Hostile = true;
                    Rectangle tempRec = new Rectangle(temp.RecX, monsterY, temp.Rec.Width, temp.Rec.Height);
                    if (!tempRec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(temp);
                        enemyNamesAndNumberInMap["Death Drive"]++;
                    }
                }
            }
        }

        public override void PlayAmbience()
        {
            //play maps ambience
            if (game.ChapterThree.ChapterBooleans["shutI73Down"] || !game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                Sound.StopAmbience("ambience_comp_sci_on_001");
                Sound.PlayAmbience("ambience_comp_sci_off");
            }
            else
            {
                Sound.StopAmbience("ambience_comp_sci_off");
                Sound.PlayAmbience("ambience_comp_sci_on_001");
            }
        }

        public override void PlayBackgroundMusic()
        {
            // currentBackgroundMusic is set to none in the constructor, so that enum name is the
            // track name passed here.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // Example: after the second door hit doorState is 2, so gates one and two climb 5
            // pixels per frame until they reach -350.
            if (doorState > 0 && door1Y > -350)
            {
                door1Y -= 5;
            }
            if (doorState > 1 && door2Y > -350)
            {
                door2Y -= 5;
            }
            if (doorState > 2 && door3Y > -350)
            {
                door3Y -= 5;
            }
            if (doorState > 3 && door4Y > -350)
            {
                door4Y -= 5;
            }
            // The exit is locked for as long as any enemy remains, including the ones a wrong
            // roulette stop spawns.
            if (enemiesInMap.Count > 0)
            {
                toComputerScience104.IsUseable = false;
            }
            else
            {
                toComputerScience104.IsUseable = true;
            }

            if (game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
            {
                // UpdateAnimation steps the 6-frame activation animation; when it returns true,
                // the timer is zeroed, which ends the full-screen animation in Draw and unlocks
                // the roulette prompt.
                if (probabilitySimulationLabStartTimer > 0 && HelperMethods.UpdateAnimation(ref screenActivateDelay, 5, ref screenActivateFrame, 6))
                {
                    probabilitySimulationLabStartTimer = 0;
                }
            }

            if (!game.ChapterThree.ChapterBooleans["clearedSimulationLab"])
            {
                if (rouletteActive)
                {
                    optionsTimer--;
                    // When the countdown ends, the index wraps from 3 back to 0, giving the order
                    // Virus, Gear, Gearhead, Door, Virus.
                    if (optionsTimer <= 0)
                    {
                        optionsTimer = maxOptionsTimer;
                        // The clamp only affects the reset value, keeping the period between 10
                        // and 60 after maxOptionsTimer drops below 10. A halving takes effect at
                        // the next reset, not on the symbol already counting down.
                        optionsTimer = HelperMethods.Clamp(optionsTimer, 10, 60);
                        currentOptionsIndex++;
                        if (currentOptionsIndex > 3)
                        {
                            currentOptionsIndex = 0;
                        }
                        currentOption = options[currentOptionsIndex];
                    }

                    // Prompt and input are blocked while the activation animation runs, that is,
                    // while the room is activated and the timer is above zero.
                    if (probabilitySimulationLabStartTimer <= 0 || !game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
                    {
                        // The prompt is a 43 by 65 box centered on the button: 845 + 50 - 21 = 874
                        // across and 300 + 100 = 400 down.
                        frec = new Rectangle(rouletteButtonRec.X + rouletteButtonRec.Width / 2 - 21, rouletteButtonRec.Y + 100, 43, 65);
                        // The prompt shows within 100 pixels horizontally of the button's center,
                        // while a press needs actual overlap with the button.
                        if (Math.Abs(player.VitalRec.Center.X - rouletteButtonRec.Center.X) < 100)
                        {
                            // The Contains check keeps the prompt from being added again every
                            // frame.
                            if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                            {
                                Chapter.effectsManager.AddFButton(frec);
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(frec);
                            }
                        }

                        if (HelperMethods.InteractPressed())
                        {
                            if (player.VitalRec.Intersects(rouletteButtonRec))
                            {
                                // rouletteActive is always true inside this branch, so this test
                                // only separates the very first press, which starts the machine,
                                // from presses that stop the roulette.
                                if (game.ChapterThree.ChapterBooleans["simulationRoomActivated"] && rouletteActive)
                                {
                                    switch (currentOption)
                                    {
                                        // A monster symbol spawns its enemies and halts the
                                        // roulette; the else branch below restarts it once
                                        // enemiesInMap is empty.
                                        case "Gear":
                                        case "Gearhead":
                                        case "Virus":
                                            RespawnGroundEnemies();
                                            rouletteActive = false;
                                            Sound.PlayGlobalSoundEvent("button_incorrect");
                                            break;
                                        case "Door":
                                            Sound.PlayGlobalSoundEvent("button_correct");
                                            Sound.PlaySoundEvent(doorEmitter.soundObject, "prob_lab_door_open");
                                            // Each door hit raises one more gate and doubles the
                                            // spin speed. The fourth hit sets
                                            // clearedSimulationLab, which moves Update to the
                                            // power button branch from the next frame.
                                            doorState++;
                                            maxOptionsTimer /= 2;
                                            if (doorState >= 4)
                                            {
                                                game.ChapterThree.ChapterBooleans["clearedSimulationLab"] = true;
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    Sound.PlayGlobalSoundEvent("roulette_machine_started");
                                    game.ChapterThree.ChapterBooleans["simulationRoomActivated"] = true;
                                    // Acts only as a flag that the activation animation is
                                    // running; the animation check above clears it.
                                    probabilitySimulationLabStartTimer = 60;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // While the roulette is halted its prompt is removed, and the roulette
                    // restarts once every spawned enemy is gone.
                    if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(frec);
                    }
                    if (enemiesInMap.Count == 0)
                    {
                        rouletteActive = true;
                    }
                }
            }
            else
            {
                // After clearing, the power button is offered whenever the machine is off,
                // including after a shutdown.
                if (game.ChapterThree.ChapterBooleans["shutI73Down"] || !game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(frec);
                    }
                    // Same prompt layout as the roulette button: 1185 + 50 - 21 = 1214 across and
                    // 300 down.
                    powerFRec = new Rectangle(powerButtonRec.X + powerButtonRec.Width / 2 - 21, powerButtonRec.Y + 100, 43, 65);
                    if (Math.Abs(player.VitalRec.Center.X - powerButtonRec.Center.X) < 100)
                    {
                        if (!Chapter.effectsManager.fButtonRecs.Contains(powerFRec))
                        {
                            Chapter.effectsManager.AddFButton(powerFRec);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(powerFRec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(powerFRec);
                        }
                    }

                    if (HelperMethods.InteractPressed())
                    {
                        if (player.VitalRec.Intersects(powerButtonRec))
                        {
                            // The fans are started here because LoadContent starts them only on
                            // load. Setting turnedI73On switches ambience, backgrounds and fan
                            // animation on the following frames, and it keeps this branch from
                            // running again unless shutI73Down is set.
                            game.Camera.ShakeCamera(10, 10, false);
                            Sound.PlayGlobalSoundEvent("i73_turned_on");
                            Sound.PlaySoundEvent(fanRight.soundObject, "object_vent_fan_play");
                            Sound.PlaySoundEvent(fanLeft.soundObject, "object_vent_fan_play");
                            game.ChapterThree.ChapterBooleans["turnedI73On"] = true;
                            if (Chapter.effectsManager.fButtonRecs.Contains(powerFRec))
                            {
                                Chapter.effectsManager.fButtonRecs.Remove(powerFRec);
                            }
                        }
                    }
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            if (game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
            {
                // Once the room is activated, the idle screen loops through 3 frames with a delay
                // of 5; both idle texture sets share screenFrame.
                HelperMethods.UpdateAnimation(ref screenDelay, 5, ref screenFrame, 3);
            }

            if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                // At 12 degrees per frame a full turn takes 30 frames, and because 12 divides 360
                // evenly the reset lands exactly on 360. While the power is off the angle stays
                // where it stopped.
                fanRotation += 12;
                if (fanRotation >= 360)
                {
                    fanRotation = 0;
                }
            }
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The far background follows the power state, and the gates are drawn over it in this
            // same pass.
            if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                s.Draw(farBackOnActivated, new Vector2(0, 0), Color.White);
            }
            else
            {
                s.Draw(farBackOff, new Vector2(0, 0), Color.White);
            }

            // The gates share x 1160 and alternate two textures. The fourth gate is drawn first
            // and the first gate last, so lower-numbered gates overlap higher ones. When fully
            // raised, a gate's top sits at 330 - 350 = -20.
            s.Draw(door2, new Vector2(1160, 330 + door4Y), Color.White);
            s.Draw(door1, new Vector2(1160, 330 + door3Y), Color.White);
            s.Draw(door2, new Vector2(1160, 330 + door2Y), Color.White);
            s.Draw(door1, new Vector2(1160, 330 + door1Y), Color.White);
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // Nothing is added on top of the base layers; the batch is opened and closed empty.
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                // Replaces the first background entry with the powered version once the machine is
                // on.
                if (background[0] != backgroundActivated)
                {
                    background[0] = backgroundActivated;
                }
            }
            base.Draw(s);

            // While the activation animation runs, it covers the whole map rectangle and no idle
            // screen is drawn; the frame key is "ScreenActivate" plus the current frame index.
            if (probabilitySimulationLabStartTimer > 0)
            {
                s.Draw(screenActivate["ScreenActivate" + screenActivateFrame],
                    mapRec, Color.White);
            }
            else
            {
                // Powered idle frames take priority over plain idle frames; before activation no
                // screen overlay is drawn.
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    s.Draw(screenIdleActivated["ScreenIdleAct" + screenFrame], new Vector2(692, 112),
                        Color.White);
                }
                else if (game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
                {
                    s.Draw(screenIdle["ScreenIdle" + screenFrame], new Vector2(692, 112), 
                        Color.White);
                }
            }

            // The symbol is shown only between the end of activation and clearing. It stays
            // visible while the roulette is halted, so the player sees which symbol spawned the
            // enemies.
            if (!game.ChapterThree.ChapterBooleans["clearedSimulationLab"] && game.ChapterThree.ChapterBooleans["simulationRoomActivated"] && probabilitySimulationLabStartTimer <= 0)
            {
                switch (currentOption)
                {
                    case "Virus":
                        s.Draw(virusChoice, new Vector2(759, 222), Color.White);
                        break;
                    case "Gear":
                        s.Draw(gearChoice, new Vector2(759, 222), Color.White);
                        break;
                    case "Gearhead":
                        s.Draw(bigGearChoice, new Vector2(759, 222), Color.White);
                        break;
                    case "Door":
                        s.Draw(doorChoice, new Vector2(759, 222), Color.White);
                        break;
                }
            }

            // The button looks active while a press can start the machine or stop the spin, and
            // idle while the roulette waits for the room to be cleared.
            if (rouletteActive || !game.ChapterThree.ChapterBooleans["simulationRoomActivated"])
            {
                s.Draw(buttonActive, new Vector2(841, 468), Color.White);
            }
            else
            {
                s.Draw(buttonIdle, new Vector2(841, 468), Color.White);
            }

            if (!game.ChapterThree.ChapterBooleans["shutI73Down"] && game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                // Each fan is drawn at its top-left plus half its size, with the origin at its
                // center, so it turns in place over the spot an unrotated sprite at 60,422 or
                // 1581,422 would cover. Both textures use the idle fan's size for this.
                s.Draw(fanActivated, new Vector2(60 + fan.Width / 2, 422 + fan.Height / 2)
                    , null, Color.White, MathHelper.ToRadians(fanRotation), new Vector2(fan.Width / 2, fan.Height / 2), 1f, SpriteEffects.None, 0f);
                s.Draw(fanActivated, new Vector2(1581 + fan.Width / 2, 422 + fan.Height / 2)
                    , null, Color.White, MathHelper.ToRadians(fanRotation), new Vector2(fan.Width / 2, fan.Height / 2), 1f, SpriteEffects.None, 0f);
            }
            else
            {
                // Unpowered fans keep the last rotation angle the powered ones reached.
                s.Draw(fan, new Vector2(60 + fan.Width / 2, 422 + fan.Height / 2)
                    , null, Color.White, MathHelper.ToRadians(fanRotation), new Vector2(fan.Width / 2, fan.Height / 2), 1f, SpriteEffects.None, 0f);
                s.Draw(fan, new Vector2(1581 + fan.Width / 2, 422 + fan.Height / 2)
                    , null, Color.White, MathHelper.ToRadians(fanRotation), new Vector2(fan.Width / 2, fan.Height / 2), 1f, SpriteEffects.None, 0f);
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The exit stands at x 350 on the first platform, and Update toggles its IsUseable.
            toComputerScience104 = new Portal(350, platforms[0], "Probability Simulation Lab", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Linked to ComputerScience103's static portal back to this room, so the pair connects
            // the two maps.
            portals.Add(toComputerScience104, ComputerScience103.toProbabilitySimulationLab);
        }
    }
}
