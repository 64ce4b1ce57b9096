/*
 * Runs one side-scrolling room whose exit door opens only after the player presses the three
 * randomly chosen correct switches out of six. LoadContent picks the visuals from two story flags,
 * rolls the correct switch indices and resets the switches each time the room is loaded. Update
 * then watches presses every frame. A wrong press shakes the camera, spawns a wave, locks every
 * switch and the way back until the room is empty of enemies. Once the three correct switches are
 * active, a story flag is set, the door slides up and both portals unlock. When the I73 flag is
 * on, Update instead keeps trying to place a single Death Drive.
 */
namespace CynoNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class ComputerScience102 : MapClass
    {
        /// <summary>
        /// Static so other rooms can link their own portals to this one in SetDestinationPortals;
        /// SetPortals replaces both objects each time it runs.
        /// </summary>
        public static Portal toComputerScience103;
        public static Portal toComputerScience101;

        /// <summary>
        /// Six switches added to the switches collection in order "1" to "6", so collection
        /// position i (0 to 5) is the index stored in correctSwitches.
        /// </summary>
        private WallSwitch switch1;
        private WallSwitch switch2;
        private WallSwitch switch3;
        private WallSwitch switch4;
        private WallSwitch switch5;
        private WallSwitch switch6;

        private Texture2D farBack;
        private Texture2D foreground;
        private Texture2D door;
        private Texture2D switchTexture;

        /// <summary>
        /// Vertical offset added to the door's draw position; 0 is closed, and it only decreases as
        /// the door rises.
        /// </summary>
        private int doorY;

        /// <summary>
        /// Zero-based positions into the switches collection; rebuilt on each LoadContent while the
        /// room is uncleared, left empty otherwise.
        /// </summary>
        private List<int> correctSwitches;
        /// <summary>
        /// Wave ids not yet used; RespawnGroundEnemies removes each one it picks, so each wave
        /// layout spawns at most once per construction of the room.
        /// </summary>
        private List<int> enemyNumSpawned;

        private SoundEmitter doorEmitter;

        public ComputerScience102(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // 3600 by 720 world units with vertical scrolling off, so the camera only follows
            // horizontally.
            mapHeight = 720;
            mapWidth = 3600;
            mapName = "Computer Science 102";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;

            this.yScroll = false;

            this.AddPlatforms();
            this.AddBounds();
            this.AddNPCs();

            this.SetPortals();

            // Ids 0, 1 and 2 map to the three wave layouts in RespawnGroundEnemies.
            this.enemyNumSpawned = new List<int> { 0, 1, 2 };

            // All six share y 254 and a 335 square; the x values set where each sits along the
            // room.
            this.switch1 = new WallSwitch(Game1.switchTexture, new Rectangle(506, 254, 335, 335), false);
            this.switch2 = new WallSwitch(Game1.switchTexture, new Rectangle(1029, 254, 335, 335), false);
            this.switch3 = new WallSwitch(Game1.switchTexture, new Rectangle(1259, 254, 335, 335), false);
            this.switch4 = new WallSwitch(Game1.switchTexture, new Rectangle(2146, 254, 335, 335), false);
            this.switch5 = new WallSwitch(Game1.switchTexture, new Rectangle(2643, 254, 335, 335), false);
            this.switch6 = new WallSwitch(Game1.switchTexture, new Rectangle(2881, 254, 335, 335), false);
            
            this.switches.Add("1", this.switch1);
            this.switches.Add("2", this.switch2);
            this.switches.Add("3", this.switch3);
            this.switches.Add("4", this.switch4);
            this.switches.Add("5", this.switch5);
            this.switches.Add("6", this.switch6);

            // Live counts per enemy key; the spawn loops compare against these, so enemies already
            // present count toward a wave's target.
            this.enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            this.enemyNamesAndNumberInMap.Add("Virus", 0);
            this.enemyNamesAndNumberInMap.Add("Troll", 0);

            this.enemyNamesAndNumberInMap.Add("Death Drive", 0);

            this.currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();           
            
            // Get Science textures
            if (game.ChapterThree.ChapterBooleans["turnedI73On"] && !game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                // Activated art is used only while I73 is turned on and not yet shut down; every
                // other combination gets the plain set.
                this.background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\backgroundActivated"));
                foreground = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\foregroundActivated");
                farBack = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\farBackActivated");
            }
            else
            {
                this.background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\background"));
                farBack = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\farBack");
                foreground = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\foreground");
            }
            
            this.switchTexture = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\switch");
            this.door = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\door");

            // Replaces the shared Game1.switchTexture given in the constructor with this room's
            // own switch art.
            foreach (KeyValuePair<string, Switch> switches in this.switches)
            {
                switches.Value.texture = switchTexture;
            }

            Sound.LoadZoneBank("science.bnk");

            // Cleared on every load, so an uncleared room gets a new answer each time it is
            // entered.
            this.correctSwitches = new List<int>();
            
                if (!game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
                {
                    do
                    {
                        // Draws until three distinct values are held; repeats are discarded, so
                        // the loop runs at least three times.
                        int randSwitch = Game1.randomNumberGen.Next(6);

                        if (!this.correctSwitches.Contains(randSwitch))
                        {
                            this.correctSwitches.Add(randSwitch);
                        }
                    }
                    while (this.correctSwitches.Count < 3);

                    // Resets every switch to unpressed so the new answer starts from a clean
                    // state.
                    foreach (KeyValuePair<string, Switch> switches in this.switches)
                    {
                        switches.Value.Active = false;
                    }
                }

                this.soundEmitters.Clear();
            this.SetUpSoundEmitter(ref doorEmitter, 1780, this.doorY, false);
            // A room cleared earlier shows the door fully raised at once instead of animating it
            // again.
            if (game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
            {
                doorY = -door.Height - 10;
            }

            // Re-armed on every load; Update turns it off once a Death Drive is present.
            spawnEnemies = true;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Loads the content for every enemy type this room can create before any spawn runs.
            EnemyContentLoader.VirusEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.TrollEnemy(content, false);

            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();

            EnemyContentLoader.DeathDriveEnemy(content);
        }

        public override void RespawnGroundEnemies()
        {
            // Runs the shared respawn first; the Death Drive branch then uses platformNum and
            // monsterX as they stand afterwards.
            base.RespawnGroundEnemies();
            
            if (game.ChapterThree.ChapterBooleans["turnedI73On"] && spawnEnemies)
            {
                // Spawns at most one Death Drive. If its box would overlap the player it is
                // discarded without being counted, so the next call tries again.
                if (this.enemyNamesAndNumberInMap["Death Drive"] < 1)
                {
                    DeathDrive driveThatCanDie = new DeathDrive(this.pos, "Death Drive", this.game, ref this.player, this, Enemy.EnemyLevel.basic, 4, null);
                    this.monsterY = this.platforms[platformNum].Rec.Y - driveThatCanDie.Rec.Height - 1;
                    driveThatCanDie.Position = new Vector2(this.monsterX, this.monsterY);
                    driveThatCanDie.Hostile = true;
                    Rectangle enemyRec = new Rectangle(driveThatCanDie.RecX, this.monsterY, driveThatCanDie.Rec.Width, driveThatCanDie.Rec.Height);

                    if (!enemyRec.Intersects(this.player.Rec))
                    {
                        this.AddEnemyToEnemyList(driveThatCanDie);
                        this.enemyNamesAndNumberInMap["Death Drive"]++;
                    }
                }
            }
            else
            {
                // Picks a random unused wave and removes it. For example, if id 1 is drawn, the
                // list becomes {0, 2}, and a later wrong press can only get wave 0 or 2.
                int chosenNum = this.enemyNumSpawned[Game1.randomNumberGen.Next(this.enemyNumSpawned.Count)];

                int numVirus = 0;
                int numMikeChip = 0;
                int numTroll = 0;
                this.enemyNumSpawned.Remove(chosenNum);
                switch (chosenNum)
                {
                    case 0:
                        numVirus = 3;
                        numMikeChip = 3;
                        break;
                    case 1:
                        numVirus = 2;
                        numMikeChip = 2;
                        break;
                    case 2:
                        numTroll = 1;
                        numMikeChip = 2;
                        break;
                }

                // Tops counts up to the wave target rather than adding a fixed number. With wave 1
                // (2 Viruses) and one Virus already alive, only one more is made.
                while (this.enemyNamesAndNumberInMap["Virus"] < numVirus)
                {
                    Virus virus = new Virus(this.pos, "Virus", this.game, ref this.player, this, Enemy.EnemyLevel.basic);
                    this.monsterY = this.platforms[0].Rec.Y - virus.Rec.Height - 1;
                    virus.Position = new Vector2(this.PickSpawnGate() - virus.Rec.Width / 2, this.monsterY);

                    // A coin flip: about half the Viruses start hostile, and the rest keep the
                    // class default.
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        virus.Hostile = true;
                    }

                    this.AddEnemyToEnemyList(virus);
                    this.enemyNamesAndNumberInMap["Virus"]++;
                }

                while (this.enemyNamesAndNumberInMap["Mike Chip"] < numMikeChip)
                {
                    MikeChip mikeChip = new MikeChip(this.pos, "Mike Chip", this.game, ref this.player, this, Enemy.EnemyLevel.basic);
                    this.monsterY = this.platforms[0].Rec.Y - mikeChip.Rec.Height - 1;
                    mikeChip.Position = new Vector2(this.PickSpawnGate() - mikeChip.Rec.Width / 2, this.monsterY);

                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        mikeChip.Hostile = true;
                    }

                    this.AddEnemyToEnemyList(mikeChip);
                    this.enemyNamesAndNumberInMap["Mike Chip"]++;
                }

                while (this.enemyNamesAndNumberInMap["Troll"] < numTroll)
                {
                    // Counted under the "Troll" key even though the enemy is created with the name
                    // "Field Troll".
                    Troll troll = new Troll(this.pos, "Field Troll", this.game, ref this.player , this, null, Enemy.EnemyLevel.medium, Enemy.EnemyLevel.eighteen);
                    this.monsterY = this.platforms[0].Rec.Y - troll.Rec.Height - 1;
                    troll.Position = new Vector2(this.PickSpawnGate() - troll.Rec.Width / 2, this.monsterY);

                    this.AddEnemyToEnemyList(troll);
                    this.enemyNamesAndNumberInMap["Troll"]++;
                }
            }            
        }

        /// <summary>
        /// Returns a random x inside one of three equally likely bands. Next's upper bound is
        /// exclusive, so band 0 gives 800 to 1079. The spawn loops subtract half the enemy's width
        /// to centre it on that x.
        /// </summary>
        public int PickSpawnGate()
        {
            int gate = 0;

            switch (Game1.randomNumberGen.Next(3))
            {
                case 0:
                    gate = Game1.randomNumberGen.Next(800, 1080);
                    break;
                case 1:
                    gate = Game1.randomNumberGen.Next(2420, 2700);
                    break;
                case 2:
                    gate = Game1.randomNumberGen.Next(3200, 3400);
                    break;
            }

            return gate;
        }

        public override void PlayAmbience()
        {
            // Stops the other loop before starting this one, so only the on or off ambience plays;
            // it runs every frame from Update.
            if (this.game.ChapterThree.ChapterBooleans["shutI73Down"] || !this.game.ChapterThree.ChapterBooleans["turnedI73On"])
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
            // Music is set to none in the constructor, so this plays the "none" track name with
            // the "_play" suffix.
            Sound.PlayTrack(this.currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void Update()
        {
            base.Update();
            this.PlayAmbience();
            this.PlayBackgroundMusic();

            // While I73 is on, this attempts the Death Drive spawn every frame until one is
            // placed.
            if (this.game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                if (this.spawnEnemies)
                {
                    this.RespawnGroundEnemies();
                }
            }

            // Ends the per-frame spawn attempts once a Death Drive is counted in the map.
            if (this.spawnEnemies)
            {
                if (this.enemyNamesAndNumberInMap["Death Drive"] >= 1)
                {
                    this.spawnEnemies = false;
                }
            }

            // Only switches that are not yet active and are currently usable are checked. The loop
            // index doubles as the switch id compared with correctSwitches.
            for (int i = 0; i < this.switches.Count; i++)
            {
                if (!this.switches.ElementAt(i).Value.Active && this.switches.ElementAt(i).Value.canUse)
                {
                    if (this.CheckSwitch(this.switches.ElementAt(i).Value))
                    {
                        // check if it is the correct one
                        if (!this.correctSwitches.Contains(i))
                        {
                            // A wrong press runs a wave spawn at once, blocks the exit back to the
                            // previous room, and disables every switch so nothing else can be
                            // pressed during the fight.
                            Sound.PlayGlobalSoundEvent("button_incorrect");
                            this.game.Camera.ShakeCamera(3, 10f, false);
                            this.RespawnGroundEnemies();
                            // This class turns the back portal on again only once the room is
                            // cleared.
                            toComputerScience101.IsUseable = false;
                            foreach (KeyValuePair<string, Switch> switches in this.switches)
                            {
                                switches.Value.canUse = false;
                            }
                        }
                        else
                        {
                            Sound.PlayGlobalSoundEvent("button_correct");
                        }

                        
                    }
                }
            }

            // Switches come back only after every enemy is gone. switch1 serves as the check
            // because all six are locked and unlocked together.
            if (this.enemiesInMap.Count == 0)
            {
                if (!this.switch1.canUse)
                {
                    if (!this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
                    {
                        foreach (KeyValuePair<string, Switch> switches in this.switches)
                        {
                            switches.Value.canUse = true;
                        }
                    }
                }
            }

            // All three chosen indices must be active. The order of the nested checks does not
            // matter, because each one only reads Active.
            if (!this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
            {
                if (this.switches.ElementAt(correctSwitches[0]).Value.Active)
                {
                    if (this.switches.ElementAt(correctSwitches[1]).Value.Active)
                    {
                        if (this.switches.ElementAt(correctSwitches[2]).Value.Active)
                        {
                            // The flag guards this block, so the door sound plays and the flag is
                            // set exactly once.
                            if (!this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
                            {
                                Sound.PlaySoundEvent(this.doorEmitter.soundObject, "comp_sci_door_open");
                                this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"] = true;
                            }
                        }
                    }
                }
            }
            
            if (this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
            {
                // Raises the door 3 units per frame, with a light shake, until it is 10 units past
                // its own height above the closed position. A 300-high door stops at -310 after
                // about 104 frames.
                if (this.doorY > -this.door.Height - 10)
                {
                    doorY -= 3;
                    this.game.Camera.ShakeCamera(1, 2f, false);
                }
            }

            if (this.game.ChapterThree.ChapterBooleans["clearedComputerScience104"])
            {
                // Runs once, because it makes the forward portal usable. It locks the switches for
                // good and opens both exits.
                if (!toComputerScience103.IsUseable)
                {
                    
                    foreach (KeyValuePair<string, Switch> switches in this.switches)
                    {
                        switches.Value.canUse = false;
                    }

                    toComputerScience103.IsUseable = true;
                    toComputerScience101.IsUseable = true;
                }
            }
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // The door is drawn after farBack and in this earlier pass, so the foreground drawn
            // later covers it as it slides up. Its x of 1710 puts it over the forward portal at
            // 1790.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(this.farBack, new Vector2(0, 0), Color.White);
            s.Draw(this.door, new Vector2(1710, 207 + this.doorY), Color.White);
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Drawn in the later pass, over the door and the switches.
            s.Draw(this.foreground, new Vector2(0, 0), Color.White);
            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Both portals sit on the first platform, at x 1790 behind the door and at x 30 on the
            // left edge.
            toComputerScience103 = new Portal(1790, this.platforms[0], "Computer Science 102", Portal.DoorType.none);
            toComputerScience101 = new Portal(30, this.platforms[0], "Computer Science 102", Portal.DoorType.none);

            // Keeps the forward portal closed until the door opens; Update is the only place in
            // this class that opens it.
            toComputerScience103.IsUseable = false;

            // Raises the back portal's button prompt and name label by 30.
            ComputerScience102.toComputerScience101.FButtonYOffset = -30;
            toComputerScience101.PortalNameYOffset = -30;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs each portal here with the matching static portal of the neighbouring room.
            // SetPortals must have run there and here first, or these fields are still unassigned.
            this.portals.Add(toComputerScience103, ComputerScience103.toComputerScience102);
            this.portals.Add(toComputerScience101, ComputerScience101.toComputerScience102);
        }
    }
}
