/*
 * Loads each enemy's and boss's art into Game1.EnemySpriteSheets (or the boss's own texture
 * table) and prepares its sound events. Maps call the loaders their enemies need when entered;
 * UnloadEnemySoundBanks releases every prepared event again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Every member is static, so the whole game shares one loadedEvents list and one target table.
    /// Loaders write textures straight into Game1.g.EnemySpriteSheets or into a boss class's own
    /// field, and nothing here removes them again. Only sound events are tracked and released.
    /// Calling a loader twice asks the ContentManager for the same assets, which returns its cached
    /// copy for an asset name it has already loaded, and records that loader's sound events a
    /// second time.
    /// </summary>
    public static class EnemyContentLoader
    {
        /// <summary>
        /// Holds one entry per LoadEvents call: the very array that was passed to
        /// Sound.LoadSoundEvents, so unloading can hand back exactly the same names and count.
        /// Arrays are never merged or deduplicated, so an event that two loaders both request sits
        /// in two entries.
        /// </summary>
        static List<string[]> loadedEvents = new List<string[]>();

        /// <summary>
        /// Read through Game1.g on every access rather than cached, so writes land in whichever
        /// table the current Game1 instance holds at the time of the call.
        /// </summary>
        static Dictionary<string, Texture2D> sheets { get { return Game1.g.EnemySpriteSheets; } }

        /// <summary>
        /// Copies a loaded texture table into the shared sheets one entry at a time. It uses the
        /// indexer instead of Add, so a key that is already present is overwritten rather than
        /// throwing. The last loader to write a key decides which texture it holds.
        /// </summary>
        static void AddAll(Dictionary<string, Texture2D> textures)
        {
            foreach (KeyValuePair<string, Texture2D> t in textures)
            {
                sheets[t.Key] = t.Value;
            }
        }

        /// <summary>
        /// params lets each loader list its event names inline. One string array is built per call,
        /// and that array is both what the sound system receives and what gets recorded.
        /// </summary>
        static void LoadEvents(params string[] events)
        {
            // The count is taken from the array length and passed as a ushort, so it always
            // matches the names given. For LoadEvents("benny_jump", "benny_land") the call
            // receives that two-name array and 2.
            Sound.LoadSoundEvents(events, (ushort)events.Length);
            // The array is recorded only after the load call returns. If LoadSoundEvents throws,
            // the array is not kept and will not be unloaded later.
            loadedEvents.Add(events);
        }

        /// <summary>
        /// Releases the sounds of every loader called since the last release, whichever map asked
        /// for them. Textures stay in EnemySpriteSheets.
        /// </summary>
        public static void UnloadEnemySoundBanks()
        {
            // Walks the recorded arrays in call order and passes each back with its own length. An
            // event requested by two loaders, such as "virus_zap" from both VirusEnemy and
            // NegaVirusEnemy, goes to UnloadSoundEvents once for each time it was loaded.
            foreach (string[] events in loadedEvents)
            {
                Sound.UnloadSoundEvents(events, (ushort)events.Length);
            }
            // Emptying the list makes a second call with no new loads do nothing, instead of
            // unloading the same arrays again.
            loadedEvents.Clear();
        }

        public static void AnubisCommanderEnemy(ContentManager content)
        {
            // Loads art only. The Anubis sound events, including the commander's summon and
            // attack, come from SharedAnubisSounds, which has to be called as well.
            sheets["Commander Anubis"] = content.Load<Texture2D>(@"EnemySprites\Commander Anubis");
        }

        public static void AnubisWarriorEnemy(ContentManager content)
        {
            sheets["Anubis Warrior"] = content.Load<Texture2D>(@"EnemySprites\Anubis Warrior");
        }

        /// <summary>
        /// The Asp; the beta-boss version has the same art.
        /// </summary>
        public static void AspBossContent(ContentManager content, bool betaBoss)
        {
            // The Asp's frames go into AspBoss.aspTextures, not the shared enemy table, so nothing
            // in EnemySpriteSheets changes. A repeat call replaces that whole table.
            AspBoss.aspTextures = ContentLoader.LoadContent(content, @"Bosses\Asp");
            LoadEvents("asp_die", "asp_die_retreat", "asp_collapse", "asp_melee", "asp_collapsed_loop", "asp_collapse_retreat", "asp_spit", "asp_melee_slam", "asp_spit_wind_up", "asp_ball_bounce", "asp_spit_hit", "cannon_acid_hit", "asp_ball_pop", "asp_ball_shoot");
        }

        public static void BatEnemy(ContentManager content)
        {
            // The key written here is the one a lookup in EnemySpriteSheets must use. The bat
            // prepares no sound events.
            sheets["Vent Bat"] = content.Load<Texture2D>(@"EnemySprites\Vent Bat");
        }

        public static void BennyBeaker(ContentManager content)
        {
            sheets["Benny Beaker"] = content.Load<Texture2D>(@"EnemySprites\Benny Beaker");
            // The jump and landing events are prepared together and recorded as one entry, so they
            // are also released together.
            LoadEvents("benny_jump", "benny_land");
        }

        public static void BomblinEnemy(ContentManager content)
        {
            // Loads only the sheet; this loader prepares no sound events.
            sheets["Bomblin"] = content.Load<Texture2D>(@"EnemySprites\Bomblin");
        }

        public static void BurnieBuzzardEnemy(ContentManager content)
        {
            sheets["Burnie Buzzard"] = content.Load<Texture2D>(@"EnemySprites\Burnie Buzzard");
            LoadEvents("buzzard_drop");
        }

        public static void CaptainSaxEnemy(ContentManager content)
        {
            sheets["Captain Sax"] = content.Load<Texture2D>(@"EnemySprites\Captain Sax");
            // The boombox has its own sheet under "Boombox", stored beside Captain Sax's. Both
            // writes happen on every call.
            sheets["Boombox"] = content.Load<Texture2D>(@"EnemySprites\Boombox");
            // All five events, the music start and stop included, form one recorded entry and are
            // released together.
            LoadEvents("captain_sax_music_play", "captain_sax_boombox_down", "captain_sax_boombox_up", "captain_sax_blast", "captain_sax_music_stop");
        }

        /// <summary>
        /// Castle Creep, whose frames are keyed by animation name and frame.
        /// </summary>
        public static void CitizenEnemy(ContentManager content)
        {
            // Castle Creep's frames are merged key by key into the shared table through AddAll, so
            // each frame becomes its own EnemySpriteSheets entry rather than one sheet.
            AddAll(ContentLoader.LoadContent(content, @"EnemySprites\Castle Creep"));
            // The two "lit_smash_attack" events are also requested by LitGuardian. When both
            // loaders run, each records them and each copy is unloaded.
            LoadEvents("lit_smash_attack_exit", "lit_smash_attack_enter", "creep_take_hit_effective", "creep_take_hit_soft", "creep_startle", "creep_swing", "creep_teleport", "creep_jump", "creep_smash_land", "creep_land");
        }

        /// <summary>
        /// The Janitor and his Cleaner glove.
        /// </summary>
        public static void Cleaner(ContentManager content)
        {
            // The Janitor's table replaces JanitorBoss.textures as a whole; the shared enemy table
            // is left alone.
            JanitorBoss.textures = ContentLoader.LoadContent(content, @"Bosses\Janitor");
            LoadEvents("janitor_stun_stop", "janitor_hitting_daryl_taunt", "janitor_attack_cleaner_windup_start", "janitor_attack_warning", "janitor_attack_jab", "janitor_attack_cross", "janitor_attack_cleaner_punch", "janitor_attack_cleaner_self_hit", "janitor_stun_start", "janitor_blocking_ribs", "janitor_blocking", "janitor_mid_fight_taunt");
        }

        public static void CommanderGoblinEnemy(ContentManager content)
        {
            // Commander Goblin loads no sounds itself; its summon and attack events are among
            // those SharedGoblinSounds prepares.
            sheets["Commander Goblin"] = content.Load<Texture2D>(@"EnemySprites\Commander Goblin");
        }

        public static void Crow(ContentManager content)
        {
            // Scarecrow also writes this asset under the same key, so loading both leaves one
            // cached texture under "Crow".
            sheets["Crow"] = content.Load<Texture2D>(@"EnemySprites\Crow");
        }

        public static void DeathDriveEnemy(ContentManager content)
        {
            sheets["Death Drive"] = content.Load<Texture2D>(@"EnemySprites\Death Drive");
            // Death Drive's orb loops are loaded as separate start and end events for the small
            // and the large orb, all in one recorded entry.
            LoadEvents("dd_orb_spawn", "dd_attack_start", "dd_attack_end", "dd_orb_loop_small_start", "dd_orb_loop_large_start", "dd_orb_loop_large_end", "dd_orb_split", "dd_orb_loop_small_end");
        }

        /// <summary>
        /// The smaller boss bars used while two bosses fight at once.
        /// </summary>
        public static void DualBossHUD(ContentManager content)
        {
            // These HUD textures are stored in the enemy sprite table too, under "DualBossHUD" and
            // "DualBossHealthBar", and stay there like any enemy sheet.
            sheets["DualBossHUD"] = content.Load<Texture2D>(@"HUD\DualBossHUD");
            sheets["DualBossHealthBar"] = content.Load<Texture2D>(@"HUD\DualBossHealthBar");
        }

        public static void EatballEnemy(ContentManager content)
        {
            sheets["Eatball"] = content.Load<Texture2D>(@"EnemySprites\Eatball");
            LoadEvents("eatball_chomp");
        }

        public static void EerieElfEnemy(ContentManager content)
        {
            sheets["Eerie Elf"] = content.Load<Texture2D>(@"EnemySprites\Eerie Elf");
            // The fireball gets its own sheet under "Blue Fireball" next to the elf's.
            sheets["Blue Fireball"] = content.Load<Texture2D>(@"EnemySprites\Blue Fireball");
            LoadEvents("elf_fireball");
        }

        public static void ErlTheFlask(ContentManager content)
        {
            sheets["Erl The Flask"] = content.Load<Texture2D>(@"EnemySprites\Erl The Flask");
            LoadEvents("erl_throw");
        }

        public static void FieldGoblinEnemy(ContentManager content)
        {
            // Art only; field goblin sounds come from SharedGoblinSounds.
            sheets["Field Goblin"] = content.Load<Texture2D>(@"EnemySprites\Field Goblin");
        }

        public static void FlufflesBandit(ContentManager content)
        {
            // Art only; the bandit's dash and steal events come from SharedRatSounds.
            sheets["Fluffles the Bandit"] = content.Load<Texture2D>(@"EnemySprites\Fluffles the Bandit");
        }

        public static void FlufflesRat(ContentManager content)
        {
            // Art only; the bite and hit events come from SharedRatSounds.
            sheets["Fluffles the Rat"] = content.Load<Texture2D>(@"EnemySprites\Fluffles the Rat");
        }

        public static void FrankenbatEnemy(ContentManager content)
        {
            sheets["Frankenbat"] = content.Load<Texture2D>(@"EnemySprites\Frankenbat");
            // Frankenbat's bomb fuse has separate start and stop events, both recorded in this one
            // entry.
            LoadEvents("frankenbat_flap", "frankenbat_panic_start", "frankenbat_panic_end", "frankenbat_poop", "frankenbat_bomb_fuse", "frankenbat_bomb_bounce", "frankenbat_bomb_fuse_stop", "frankenbat_bomb_explode");
        }

        public static void Frog(ContentManager content)
        {
            sheets["Future Frog"] = content.Load<Texture2D>(@"EnemySprites\Future Frog");
            LoadEvents("frog_melee");
        }

        public static void FuriousFerocactusEnemy(ContentManager content)
        {
            sheets["Furious Ferocactus"] = content.Load<Texture2D>(@"EnemySprites\Furious Ferocactus");
            LoadEvents("ferocactus_roll");
        }

        public static void GoblinEnemy(ContentManager content)
        {
            // Art only; none of the goblin loaders prepare sounds, which all come from
            // SharedGoblinSounds.
            sheets["Goblin"] = content.Load<Texture2D>(@"EnemySprites\Goblin");
        }

        /// <summary>
        /// The goblin mortar crew of the battlefield.
        /// </summary>
        public static void GoblinMortarEnemy(ContentManager content)
        {
            // Art only, like the other goblin loaders; the bomb throw event is loaded by
            // SharedGoblinSounds.
            sheets["Goblin Mortar"] = content.Load<Texture2D>(@"EnemySprites\Goblin Mortar");
        }

        /// <summary>
        /// The two words of Gorilla Tim's title card.
        /// </summary>
        public static void GorillaTimBoss(ContentManager content)
        {
            // "Name1" and "Name2" are generic keys in the shared table, so any other write to the
            // same keys would replace this title card.
            sheets["Name1"] = content.Load<Texture2D>(@"Bosses\Gorilla Tim\Name1");
            sheets["Name2"] = content.Load<Texture2D>(@"Bosses\Gorilla Tim\Name2");
        }

        public static void HammeltEnemy(ContentManager content)
        {
            // The key keeps the dots and spaces of the asset name exactly, so lookups must match
            // it character for character.
            sheets["Corrupted H.A.M. M.E.L.T"] = content.Load<Texture2D>(@"EnemySprites\Corrupted H.A.M. M.E.L.T");
            LoadEvents("bot_attack_windup", "bot_attack_start", "bot_attack_end");
        }

        public static void HauntedNutcrackerEnemy(ContentManager content)
        {
            sheets["Haunted Nutcracker"] = content.Load<Texture2D>(@"EnemySprites\Haunted Nutcracker");
            LoadEvents("nutcracker_shoot", "nutcracker_bite");
        }

        public static void LitGuardian(ContentManager content)
        {
            sheets["Literature Guardian"] = content.Load<Texture2D>(@"EnemySprites\Literature Guardian");
            // The Guardian has a second sheet under "Literature Guardian Face".
            sheets["Literature Guardian Face"] = content.Load<Texture2D>(@"EnemySprites\Literature Guardian Face");
            // Shares the two "lit_smash_attack" events with CitizenEnemy, so loading both records
            // them twice.
            LoadEvents("lit_guardian_taunt", "lit_smash_attack_exit", "lit_guardian_swing", "lit_smash_attack_enter", "lit_guardian_smash_land");
        }

        public static void LocustEnemy(ContentManager content)
        {
            sheets["Locust"] = content.Load<Texture2D>(@"EnemySprites\Locust");
        }

        public static void MamaBoard(ContentManager content)
        {
            // Stored under "Antivirus Ultimate", which is the key lookups need rather than the
            // loader's name.
            sheets["Antivirus Ultimate"] = content.Load<Texture2D>(@"EnemySprites\Antivirus Ultimate");
            LoadEvents("antivirus_enter_map", "antivirus_laugh_stop", "antivirus_summon_enemies", "antivirus_summon_wall", "antivirus_summon_saws", "antivirus_laugh_play", "antivirus_death", "antivirus_damage");
        }

        public static void MaracasHermanosEnemy(ContentManager content)
        {
            sheets["Maracas Hermanos"] = content.Load<Texture2D>(@"EnemySprites\Maracas Hermanos");
            LoadEvents("maracas_attack");
        }

        public static void MikeChipEnemy(ContentManager content)
        {
            sheets["Mike Chip"] = content.Load<Texture2D>(@"EnemySprites\Mike Chip");
            LoadEvents("mike_chip_stand_glitch", "mike_chip_attack_start", "mike_chip_attack_end");
        }

        public static void MimicEnemy(ContentManager content)
        {
            sheets["Mimic"] = content.Load<Texture2D>(@"EnemySprites\Mimic");
            // Chester's frames are loaded as a table and merged into the shared sheets beside the
            // single "Mimic" sheet. Any key they share with an existing entry is replaced.
            AddAll(ContentLoader.LoadContent(content, @"EnemySprites\Chester"));
        }

        public static void MovingCannonEnemy(ContentManager content)
        {
            // The cannon writes six sheets: two for its ground and ceiling forms and four for what
            // it fires and leaves behind.
            sheets["Ground Defense System"] = content.Load<Texture2D>(@"EnemySprites\Ground Defense System");
            sheets["Ceiling Defense System"] = content.Load<Texture2D>(@"EnemySprites\Ceiling Defense System");
            sheets["bomb pill"] = content.Load<Texture2D>(@"EnemySprites\bomb pill");
            sheets["flash glob"] = content.Load<Texture2D>(@"EnemySprites\flash glob");
            // PogoTheMouseEnemy writes "poison puddle" from the same asset, so whichever loader
            // runs second gets the ContentManager's cached texture.
            sheets["poison puddle"] = content.Load<Texture2D>(@"EnemySprites\poison puddle");
            sheets["spit"] = content.Load<Texture2D>(@"EnemySprites\spit");
            LoadEvents("cannon_ready", "cannon_move", "cannon_move_stop", "cannon_shoot");
        }

        /// <summary>
        /// Mr. Robatto; fight (0 to 2) is which of his three fights it is.
        /// </summary>
        public static void MrRobattoBoss(ContentManager content, int fight)
        {
            // Mr. Robatto's frames replace RobattoBoss.animationTextures as a whole; the shared
            // table is untouched.
            RobattoBoss.animationTextures = ContentLoader.LoadContent(content, @"Bosses\Mr. Robatto");
            // The list includes general names such as "movement_footstep" and "movement_land", so
            // they are released along with the rest when the banks are unloaded.
            LoadEvents("robatto_explode", "robatto_die", "hallpass_hit_ground", "robatto_retreat", "robatto_jump", "robatto_air_throw", "robatto_flying_kick", "daryl_slam", "strangle_loop_end", "robatto_grab_hit", "strangle_loop_start", "robatto_kick", "robatto_take_hit_effective", "robatto_take_hit_soft", "robatto_tornado", "robatt_change_pose", "robatto_punch", "robatto_glove_attack", "robatto_dive", "robatto_grab", "movement_footstep", "robatto_collapse", "robatto_roll", "movement_land", "glove_spawn");
        }

        public static void MummyEnemy(ContentManager content)
        {
            sheets["Mummy"] = content.Load<Texture2D>(@"EnemySprites\Mummy");
            LoadEvents("mummy_attack");
        }

        public static void NegaVirusEnemy(ContentManager content)
        {
            sheets["Nega-Virus"] = content.Load<Texture2D>(@"EnemySprites\Nega-Virus");
            // VirusEnemy requests the same two events; loading both records them twice, and both
            // copies are unloaded.
            LoadEvents("virus_zap", "virus_melee");
        }

        public static void NurseGoblinEnemy(ContentManager content)
        {
            // Art only; the nurse's heal event is in SharedGoblinSounds.
            sheets["Nurse Goblin"] = content.Load<Texture2D>(@"EnemySprites\Nurse Goblin");
        }

        public static void PharaohBatEnemy(ContentManager content)
        {
            sheets["Pharaoh Bat"] = content.Load<Texture2D>(@"EnemySprites\Pharaoh Bat");
            LoadEvents("egyptian_bat_projectile_shoot", "bat_shriek");
        }

        public static void PogoTheMouseEnemy(ContentManager content)
        {
            sheets["Pogo the Mouse"] = content.Load<Texture2D>(@"EnemySprites\Pogo the Mouse");
            // Same key and asset as the puddle in MovingCannonEnemy, so both loaders leave the
            // same texture under it.
            sheets["poison puddle"] = content.Load<Texture2D>(@"EnemySprites\poison puddle");
            LoadEvents("pogo_jump_normal", "pogo_attack_land", "pogo_land_normal", "pogo_attack_jump", "pogo_attack_fall");
        }

        public static void PrincessPhaseOne(ContentManager content)
        {
            // Phase one's frames are merged into the shared table. If phase two later merges a
            // frame under the same key, that key keeps phase two's texture.
            AddAll(ContentLoader.LoadContent(content, @"Bosses\Princess Phase One"));
            LoadEvents("princess_crown_push", "princess_crown_death");
        }

        public static void PrincessPhaseTwo(ContentManager content)
        {
            // Merged over whatever is already there, overwriting any matching phase-one keys.
            AddAll(ContentLoader.LoadContent(content, @"Bosses\Princess Phase Two"));
            LoadEvents("princess_teleport_enter", "princess_laugh_start", "princess_laugh_stop", "princess_teleport_out", "princess_dash_wind_up", "princess_dash_start", "princess_dash_end_fast", "princess_dash_end_normal", "princess_summon_start", "princess_hammer_wind_up", "princess_hammer_start", "princess_hammer_end_fast", "princess_hammer_end_normal", "princess_piano_wind_up", "princess_piano_fall_start", "princess_ax_attack_", "teleport_in", "teleport_out", "princess_piano_smash", "princess_projectile_start", "princess_laser_strike");
        }

        public static void Scarecrow(ContentManager content)
        {
            sheets["Scarecrow"] = content.Load<Texture2D>(@"EnemySprites\Scarecrow");
            // Scarecrow loads the crow sheet itself, so Crow does not also need to be called for
            // it.
            sheets["Crow"] = content.Load<Texture2D>(@"EnemySprites\Crow");
            LoadEvents("scarecrow_caw", "scarecrow_attack");
        }

        public static void ScienceGuard(ContentManager content)
        {
            // The frames come from the "Bosses\Karin" folder and are merged into the shared table.
            AddAll(ContentLoader.LoadContent(content, @"Bosses\Karin"));
            LoadEvents("karin_tp_out", "karin_tp_in", "karin_float_start", "karin_bomb_start", "karin_bomb_explode");
        }

        public static void ScorpadilloEnemy(ContentManager content)
        {
            sheets["Scorpadillo"] = content.Load<Texture2D>(@"EnemySprites\Scorpadillo");
            LoadEvents("scorpadillo_unfurl", "scorpadillo_attack", "scorpadillo_hit_armor_layer");
        }

        public static void SergeantCymbalEnemy(ContentManager content)
        {
            sheets["Sergeant Cymbal"] = content.Load<Texture2D>(@"EnemySprites\Sergeant Cymbal");
            // Both cymbal loaders write "Magic Cymbal" from the same asset; with both loaded, the
            // key holds the one cached texture.
            sheets["Magic Cymbal"] = content.Load<Texture2D>(@"EnemySprites\Magic Cymbal");
            // These are the same three events SireCymbalEnemy loads. Each loader records its own
            // copy, and both are released on unload.
            LoadEvents("cymbal_crash", "cymbal_summon", "magic_cymbal_drop");
        }

        public static void SexySaguaroEnemy(ContentManager content)
        {
            sheets["Sexy Saguaro"] = content.Load<Texture2D>(@"EnemySprites\Sexy Saguaro");
            LoadEvents("saguaro_attack");
        }

        public static void SireCymbalEnemy(ContentManager content)
        {
            sheets["Sire Cymbal"] = content.Load<Texture2D>(@"EnemySprites\Sire Cymbal");
            // Same sheet and events as SergeantCymbalEnemy; see the note there about duplicate
            // records.
            sheets["Magic Cymbal"] = content.Load<Texture2D>(@"EnemySprites\Magic Cymbal");
            LoadEvents("cymbal_crash", "cymbal_summon", "magic_cymbal_drop");
        }

        public static void SkyPatrollEnemy(ContentManager content)
        {
            sheets["Sky Patroll"] = content.Load<Texture2D>(@"EnemySprites\Sky Patroll");
            // The Jetpack Troll frames come as a table and are merged into the shared sheets next
            // to "Sky Patroll".
            AddAll(ContentLoader.LoadContent(content, @"EnemySprites\Jetpack Troll"));
            LoadEvents("troll_fart", "patroll_spit", "patroll_melee", "patroll_summon", "patroll_missile_stuck");
        }

        public static void SlayDoughEnemy(ContentManager content)
        {
            sheets["Slay Dough"] = content.Load<Texture2D>(@"EnemySprites\Slay Dough");
            LoadEvents("slay_dough_attack");
        }

        public static void SoldierGoblinEnemy(ContentManager content)
        {
            sheets["Goblin Soldier"] = content.Load<Texture2D>(@"EnemySprites\Goblin Soldier");
        }

        public static void SpookyPresentEnemy(ContentManager content)
        {
            sheets["Spooky Present"] = content.Load<Texture2D>(@"EnemySprites\Spooky Present");
            LoadEvents("present_open");
        }

        public static void SuperEli(ContentManager content)
        {
            // Super Eli's frames are merged into the shared table, as Karin's and the Princess's
            // are.
            AddAll(ContentLoader.LoadContent(content, @"Bosses\Super Eli"));
            LoadEvents("super_heal", "eli_super_heal", "super_smash_use_air", "super_dash_use", "super_knock_up_use", "super_smash_use_ground", "eli_taunt", "super_grab_use", "super_grab_throw", "super_grab_slam", "super_combo_use", "eli_flinch");
        }

        public static void TextbookBat(ContentManager content)
        {
            sheets["Textbook Bat"] = content.Load<Texture2D>(@"EnemySprites\Textbook Bat");
        }

        public static void TimeKnightBoss(ContentManager content)
        {
            // The Time Knight frames are merged first, and the troll check below then runs against
            // a table that already includes them.
            AddAll(ContentLoader.LoadContent(content, @"Bosses\Time Knight"));
            // The chariot's troll, for fights where no troll was loaded.
            if (!sheets.ContainsKey("Field Troll"))
            {
                // Only reached when no "Field Troll" entry exists. If TrollEnemy already stored
                // the field troll's art under that key, this fight keeps that art instead of the
                // chariot troll.
                sheets["Field Troll"] = content.Load<Texture2D>(@"EnemySprites\Chariot Troll");
            }
            // "troll_walk" is loaded here and not by TrollEnemy, so that sound depends on this
            // loader.
            LoadEvents("tk_taunt", "tk_leap", "tk_land", "tk_melee", "tk_summon_spears", "tk_knockback_long", "tk_walk", "tk_laugh", "tk_collapse", "tk_boombox_play", "troll_walk", "tk_knockback_short", "tk_phase_one_random", "tk_activate_shield", "tk_deactivate_shield", "tk_chariot_leap");
        }

        public static void TreeEntEnemy(ContentManager content)
        {
            sheets["Tree Ent"] = content.Load<Texture2D>(@"EnemySprites\Tree Ent");
            LoadEvents("tree_ent_slam");
        }

        public static void Trenchcoat(ContentManager content)
        {
            sheets["Trenchcoat"] = content.Load<Texture2D>(@"EnemySprites\Trenchcoat");
        }

        public static void TrenchcoatLeader(ContentManager content)
        {
            sheets["Trenchcoat Leader"] = content.Load<Texture2D>(@"EnemySprites\Trenchcoat Leader");
        }

        /// <summary>
        /// The field troll; chariotTroll loads the troll that pulls the Time Knight's chariot instead.
        /// </summary>
        public static void TrollEnemy(ContentManager content, bool chariotTroll = false)
        {
            // Both branches write the same "Field Troll" key, so the field and chariot arts cannot
            // be held at once; the later call wins.
            if (chariotTroll)
            {
                sheets["Field Troll"] = content.Load<Texture2D>(@"EnemySprites\Chariot Troll");
            }
            else
            {
                sheets["Field Troll"] = content.Load<Texture2D>(@"EnemySprites\Field Troll");
            }
            // Recorded on every call, whichever art was chosen.
            LoadEvents("troll_attack", "troll_spit");
        }

        /// <summary>
        /// Sounds every kind of goblin shares.
        /// </summary>
        public static void SharedGoblinSounds()
        {
            // The only goblin sound loader: none of the goblin art loaders prepare events, so this
            // covers attack, hit, heal, summon and bomb events for all of them. It takes no
            // ContentManager because it loads no textures.
            LoadEvents("goblin_attack_end", "goblin_attack", "goblin_hit", "goblin_nurse_heal", "goblin_commander_summon", "goblin_commander_attack", "goblin_bomb_throw");
        }

        /// <summary>
        /// Sounds the Anubis warriors and commanders share.
        /// </summary>
        public static void SharedAnubisSounds(ContentManager content)
        {
            // Covers the warrior's attack and hit and the commander's summon and attack; neither
            // Anubis art loader prepares sounds.
            LoadEvents("anubis_attack", "anubis_hit", "anubis_commander_summon", "anubis_commander_attack");
        }

        /// <summary>
        /// Sounds both Fluffles share.
        /// </summary>
        public static void SharedRatSounds(ContentManager content)
        {
            // Covers the rat's bite and hit and the bandit's dash and steal; neither Fluffles art
            // loader prepares sounds.
            LoadEvents("rat_bite", "rat_hit", "rat_bandit_dash", "rat_bandit_steal");
        }

        /// <summary>
        /// Sounds the trenchcoat mob shares.
        /// </summary>
        public static void SharedTrenchcoatSounds(ContentManager content)
        {
            // Neither Trenchcoat art loader prepares sounds, so these two events come only from
            // here.
            LoadEvents("trenchcoat_leap_attack", "trenchcoat_kick");
        }

        public static void TubaGhostEnemy(ContentManager content)
        {
            sheets["Tuba Ghost"] = content.Load<Texture2D>(@"EnemySprites\Tuba Ghost");
            LoadEvents("tuba_blast");
        }

        public static void VileMummyEnemy(ContentManager content)
        {
            sheets["Vile Mummy"] = content.Load<Texture2D>(@"EnemySprites\Vile Mummy");
            LoadEvents("mummy_spit");
        }

        public static void VirusEnemy(ContentManager content)
        {
            sheets["Virus"] = content.Load<Texture2D>(@"EnemySprites\Virus");
            // Same pair as NegaVirusEnemy; with both loaded, the events are recorded and unloaded
            // twice.
            LoadEvents("virus_zap", "virus_melee");
        }

        public static void XylophoneEnemy(ContentManager content)
        {
            sheets["Lord Glockenspiel"] = content.Load<Texture2D>(@"EnemySprites\Lord Glockenspiel");
            LoadEvents("xylophone_barrage", "xylophone_shoot", "xylophone_dollar_explode");
        }
    }
}
