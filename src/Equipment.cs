/*
 * Base of every wearable item (Weapon, Hat, Outfit, Accessory) and of the reward amounts (Money,
 * Experience, Karma): a name that keys the equipment tables, a description, an icon, the stats it
 * adds while worn, an optional equipment passive and the set it belongs to. Items are shared,
 * stateless templates. The set table gives the bonus a full set adds while it is worn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Holds only protected fields, exposed through read-only properties, so code outside the class
    /// hierarchy cannot change an item. CreateAllEquipment builds one instance per class.
    /// GetSetBonus builds a fresh, unregistered instance for a completed set.
    /// </summary>
    public class Equipment
    {
        /// <summary>
        /// name keys Game1.equipmentTextures and the CreateAllEquipment table, and GetSetBonus
        /// compares it to count distinct worn pieces.
        /// </summary>
        protected string name, description;
        protected Texture2D icon;
        /// <summary>
        /// Flat amounts added while the item is worn; any stat a subclass leaves unset is zero.
        /// </summary>
        protected int strength, defense, health;
        /// <summary>
        /// These stay at 0 unless a subclass sets them; set bonuses never set them.
        /// </summary>
        protected float moveSpeed, jumpHeight;
        /// <summary>
        /// The passive is held by name only and may be null; set bonuses copy theirs from the set
        /// table.
        /// </summary>
        protected string passive;
        /// <summary>
        /// This must equal a key of the sets table for the item to count toward a set bonus; null
        /// or unknown names never match.
        /// </summary>
        protected string setName;

        public string Name { get { return name; } }
        public string Description { get { return description; } }
        /// <summary>
        /// EnemyDrop takes its texture from Game1.equipmentTextures by Name, not from this Icon.
        /// </summary>
        public Texture2D Icon { get { return icon; } }
        public int Strength { get { return strength; } }
        public int Defense { get { return defense; } }
        public int Health { get { return health; } }
        public float MoveSpeed { get { return moveSpeed; } }
        public float JumpHeight { get { return jumpHeight; } }
        public string PassiveName { get { return passive; } }
        public string SetName { get { return setName; } }

        // Set name -> pieces needed, then the bonus strength, defense, health and passive.
        static Dictionary<string, (int pieces, int str, int def, int hp, string passive)> sets = new Dictionary<string, (int, int, int, int, string)>
        {
            { "Earthy", (4, 3, 3, 15, null) },
            { "Anubis", (3, 5, 5, 20, "Hell's Strength") },
            { "King Arthur", (4, 6, 6, 30, "Daryl in Shining Armor") },
            { "Mecha Daryl", (4, 8, 8, 40, "Mecha Daryl") },
            { "Time Knight", (4, 5, 5, 25, "Time Might") },
            { "Ancient Time Knight", (4, 9, 9, 45, "Time Might") },
            { "Asp", (4, 8, 8, 40, "Rock Suit") },
            { "Antivirus", (4, 8, 8, 40, "Immunity") },
            { "Glockenspiel", (4, 8, 8, 40, "Lord Glockendaryl") },
            { "Biker", (4, 3, 3, 15, "A Dash of Luck") },
            { "Robot", (4, 4, 4, 20, "Psychic Saws") },
            { "Troll", (3, 4, 4, 20, null) },
            { "Count Roger", (5, 6, 6, 30, "Legacy of Count Roger") },
            { "Corrupted H.A.M. M.E.L.T.", (4, 5, 5, 25, "Spinal Shock") },
            { "Maracas", (4, 3, 3, 15, "Good Fortune") },
            { "Bone", (4, 3, 3, 15, "Life in Death Plus") },
            { "Cactus", (2, 2, 2, 10, null) },
            { "Cardboard", (3, 1, 1, 5, null) },
            { "Pharaoh", (3, 3, 3, 15, null) },
            { "Virus", (2, 3, 3, 10, null) },
        };

        /// <summary>
        /// Leaves every field at its default: null strings and icon, zero stats. GetSetBonus uses
        /// it and then fills the fields directly.
        /// </summary>
        public Equipment()
        {
        }

        /// <summary>
        /// The bonus of the first set whose pieces the player wears in full, as one Equipment with
        /// the bonus stats and passive, or null when no set is complete.
        /// </summary>
        public static Equipment GetSetBonus(Player p)
        {
            // Both weapon slots and both accessory slots are gathered alongside hat and hoodie.
            // Empty slots are null and are skipped below.
            Equipment[] worn = { p.EquippedWeapon, p.SecondWeapon, p.EquippedHat, p.EquippedHoodie, p.EquippedAccessory, p.SecondAccessory };
            // Sets are tried in the dictionary's enumeration order, and the loop returns on the
            // first complete one. At most one set bonus is given even if two sets are complete at
            // once.
            foreach (KeyValuePair<string, (int pieces, int str, int def, int hp, string passive)> set in sets)
            {
                // Built fresh for each set, so counting for one set never carries into the next.
                List<string> pieces = new List<string>();
                foreach (Equipment e in worn)
                {
                    // Counts distinct piece names, so the same item in both weapon slots or both
                    // accessory slots counts once. For a set needing 2 pieces, item A in both
                    // weapon slots gives one name and no bonus. A plus a different piece B of that
                    // set gives two, and the bonus applies.
                    if (e != null && e.setName == set.Key && !pieces.Contains(e.name))
                        pieces.Add(e.name);
                }
                // This is at least, not exactly, the required number, so wearing more pieces than
                // the table asks for still qualifies.
                if (pieces.Count >= set.Value.pieces)
                {
                    // A new object is built on every call, separate from the shared templates. It
                    // has no icon, and its move speed and jump height stay zero.
                    Equipment bonus = new Equipment();
                    bonus.name = set.Key + " Set Bonus";
                    bonus.description = "Wear every piece of the " + set.Key + " set.";
                    // Keeping setName lets the bonus report which set produced it.
                    bonus.setName = set.Key;
                    // The values come straight from the set's row. For "Anubis", three distinct
                    // worn pieces give strength 5, defense 5, health 20 and the passive "Hell's
                    // Strength".
                    bonus.strength = set.Value.str;
                    bonus.defense = set.Value.def;
                    bonus.health = set.Value.hp;
                    // This can be null for sets that add only stats, such as "Earthy" or "Cactus".
                    bonus.passive = set.Value.passive;
                    return bonus;
                }
            }
            // Also reached when every slot is empty.
            return null;
        }

        /// <summary>
        /// Fills Game1.equipmentTextures with the icon of every equipment and reward name.
        /// </summary>
        public static void LoadEquipmentTextures(ContentManager content)
        {
            // Writes go through the indexer, so calling this again replaces existing icons rather
            // than throwing. Each content.Load throws if its asset is missing, which stops the
            // remaining icons from loading.
            Dictionary<string, Texture2D> t = Game1.equipmentTextures;
            // EnemyDrop looks icons up with Game1.equipmentTextures[e.Name], so each key here must
            // equal the Name that item's class sets, not its class name.
            t["AV Cart"] = content.Load<Texture2D>("Equipment\\AV Cart");
            t["Armor of Anapa"] = content.Load<Texture2D>("Equipment\\Armor of Anapa");
            t["Helmet of Anapa"] = content.Load<Texture2D>("Equipment\\Helmet of Anapa");
            t["Hellfire Staff"] = content.Load<Texture2D>("Equipment\\Hellfire Staff");
            t["Asp Headgear"] = content.Load<Texture2D>("Equipment\\Asp Headgear");
            t["Automatic First Aid"] = content.Load<Texture2D>("Equipment\\Automatic First Aid");
            t["Biker's Gloves"] = content.Load<Texture2D>("Equipment\\Biker's Gloves");
            t["Biker's Helmet"] = content.Load<Texture2D>("Equipment\\Biker's Helmet");
            t["Biker's Vest"] = content.Load<Texture2D>("Equipment\\Biker's Vest");
            t["Blazin' Hot Cactus Fists"] = content.Load<Texture2D>("Equipment\\Blazin' Hot Cactus Fists");
            t["Blood Scepter"] = content.Load<Texture2D>("Equipment\\Blood Scepter");
            t["Bone Cream"] = content.Load<Texture2D>("Equipment\\Bone Cream");
            t["Brainwash-O-Matic"] = content.Load<Texture2D>("Equipment\\Brainwash-O-Matic");
            t["Cactus Fists"] = content.Load<Texture2D>("Equipment\\Cactus Fists");
            t["Cactus Suit"] = content.Load<Texture2D>("Equipment\\Cactus Suit");
            t["Cape of Count Roger"] = content.Load<Texture2D>("Equipment\\Cape of Count Roger");
            t["Cardboard"] = content.Load<Texture2D>("Equipment\\Cardboard");
            t["Cardboard Hat"] = content.Load<Texture2D>("Equipment\\Cardboard Hat");
            t["Cardboard Sword"] = content.Load<Texture2D>("Equipment\\Cardboard Sword");
            t["Cat Claws"] = content.Load<Texture2D>("Equipment\\Cat Claws");
            t["Count Roger's Pants"] = content.Load<Texture2D>("Equipment\\Count Roger's Pants");
            t["Cowl of Count Roger"] = content.Load<Texture2D>("Equipment\\Cowl of Count Roger");
            t["Crest of Count Roger"] = content.Load<Texture2D>("Equipment\\Crest of Count Roger");
            t["Crowbar"] = content.Load<Texture2D>("Equipment\\Crowbar");
            t["Dandelion Mask"] = content.Load<Texture2D>("Equipment\\Dandelion Mask");
            t["Duffle Bag"] = content.Load<Texture2D>("Equipment\\Duffle Bag");
            t["Dumbell"] = content.Load<Texture2D>("Equipment\\Dumbell");
            t["Earthy Cuirass"] = content.Load<Texture2D>("Equipment\\Earthy Cuirass");
            t["Earthy Emblem"] = content.Load<Texture2D>("Equipment\\Earthy Emblem");
            t["Earthy Helm"] = content.Load<Texture2D>("Equipment\\Earthy Helm");
            t["Earthy Staff"] = content.Load<Texture2D>("Equipment\\Earthy Staff");
            t["Eighth of Butter"] = content.Load<Texture2D>("Equipment\\Eighth of Butter");
            t["Excalibur"] = content.Load<Texture2D>("Equipment\\Excalibur");
            t["Fake Ghost Suit"] = content.Load<Texture2D>("Equipment\\Fake Ghost Suit");
            t["Fire Pendant"] = content.Load<Texture2D>("Equipment\\Fire Pendant");
            t["Garlic Necklace"] = content.Load<Texture2D>("Equipment\\Garlic Necklace");
            t["Giant Science Gun"] = content.Load<Texture2D>("Equipment\\Giant Science Gun");
            t["Glockenspiel Cap"] = content.Load<Texture2D>("Equipment\\Glockenspiel Cap");
            t["Glockenspiel Mallets"] = content.Load<Texture2D>("Equipment\\Glockenspiel Mallets");
            t["Glockenspiel Tuning Fork"] = content.Load<Texture2D>("Equipment\\Glockenspiel Tuning Fork");
            t["Glockenspiel Vest"] = content.Load<Texture2D>("Equipment\\Glockenspiel Vest");
            t["Goblin Toe"] = content.Load<Texture2D>("Equipment\\Goblin Toe");
            t["Half Monster Torso"] = content.Load<Texture2D>("Equipment\\Half Monster Torso");
            t["Heart of Stone"] = content.Load<Texture2D>("Equipment\\Heart of Stone");
            t["Heat Seeking Headband"] = content.Load<Texture2D>("Equipment\\Heat Seeking Headband");
            // The key is "WFHS Honors Gloves", while the class in CreateAllEquipment is
            // HonorsGloves. Its Name has to match this key for an equipment drop of it to find an
            // icon.
            t["WFHS Honors Gloves"] = content.Load<Texture2D>("Equipment\\WFHS Honors Gloves");
            t["Ice Necklace"] = content.Load<Texture2D>("Equipment\\Ice Necklace");
            t["Jaw Handkerchief"] = content.Load<Texture2D>("Equipment\\Jaw Handkerchief");
            t["Just a Sword"] = content.Load<Texture2D>("Equipment\\Just a Sword");
            t["King Arthur's Breastplate"] = content.Load<Texture2D>("Equipment\\King Arthur's Breastplate");
            t["King Arthur's Helmet"] = content.Load<Texture2D>("Equipment\\King Arthur's Helmet");
            t["King Arthur's Jockstrap"] = content.Load<Texture2D>("Equipment\\King Arthur's Jockstrap");
            t["King Arthur's Sword"] = content.Load<Texture2D>("Equipment\\King Arthur's Sword");
            t["Knight's Helmet"] = content.Load<Texture2D>("Equipment\\Knight's Helmet");
            t["Lab Coat Plus"] = content.Load<Texture2D>("Equipment\\Lab Coat Plus");
            t["Mad Scientist Hair"] = content.Load<Texture2D>("Equipment\\Mad Scientist Hair");
            // "Dried Out Marker" pairs with the Marker class through its Name, not its class name.
            t["Dried Out Marker"] = content.Load<Texture2D>("Equipment\\Dried Out Marker");
            t["Mecha Daryl Head"] = content.Load<Texture2D>("Equipment\\Mecha Daryl Head");
            t["Mecha Daryl Torso"] = content.Load<Texture2D>("Equipment\\Mecha Daryl Torso");
            t["Mecha Power Fist"] = content.Load<Texture2D>("Equipment\\Mecha Power Fist");
            t["Miscellaneous Bone"] = content.Load<Texture2D>("Equipment\\Miscellaneous Bone");
            t["Monkey's Paw"] = content.Load<Texture2D>("Equipment\\Monkey's Paw");
            t["Mummy Head"] = content.Load<Texture2D>("Equipment\\Mummy Head");
            t["Napoleon's Hat"] = content.Load<Texture2D>("Equipment\\Napoleon's Hat");
            t["Neck Screws"] = content.Load<Texture2D>("Equipment\\Neck Screws");
            t["Nunchucks"] = content.Load<Texture2D>("Equipment\\Nunchucks");
            t["Omar's Friendship Bracelet"] = content.Load<Texture2D>("Equipment\\Omar's Friendship Bracelet");
            t["Outlet Hands"] = content.Load<Texture2D>("Equipment\\Outlet Hands");
            t["Personal Satellite Dish"] = content.Load<Texture2D>("Equipment\\Personal Satellite Dish");
            t["Pharaoh Hat"] = content.Load<Texture2D>("Equipment\\Pharaoh Hat");
            t["Pitchfork Crossbow"] = content.Load<Texture2D>("Equipment\\Pitchfork Crossbow");
            t["Powergurt"] = content.Load<Texture2D>("Equipment\\Powergurt");
            t["Punkin's Flower Patch"] = content.Load<Texture2D>("Equipment\\Punkin's Flower Patch");
            t["Quarter of Butter"] = content.Load<Texture2D>("Equipment\\Quarter of Butter");
            t["Riley's Bow"] = content.Load<Texture2D>("Equipment\\Riley's Bow");
            t["Robot Hands"] = content.Load<Texture2D>("Equipment\\Robot Hands");
            t["Robot Suit"] = content.Load<Texture2D>("Equipment\\Robot Suit");
            t["Royal Armor"] = content.Load<Texture2D>("Equipment\\Royal Armor");
            t["Sandstone Shield"] = content.Load<Texture2D>("Equipment\\Sandstone Shield");
            t["Scabbard"] = content.Load<Texture2D>("Equipment\\Scabbard");
            t["Scorpadillo Shell"] = content.Load<Texture2D>("Equipment\\Scorpadillo Shell");
            t["Shadow Hand"] = content.Load<Texture2D>("Equipment\\Shadow Hand");
            t["Shadow Kidney"] = content.Load<Texture2D>("Equipment\\Shadow Kidney");
            t["Shiv's Friendship Bracelet"] = content.Load<Texture2D>("Equipment\\Shiv's Friendship Bracelet");
            t["Skeleton"] = content.Load<Texture2D>("Equipment\\Skeleton");
            t["Skull"] = content.Load<Texture2D>("Equipment\\Skull");
            t["Slug Hat"] = content.Load<Texture2D>("Equipment\\Slug Hat");
            t["Snake Arms"] = content.Load<Texture2D>("Equipment\\Snake Arms");
            t["Space Fizz Guzzler"] = content.Load<Texture2D>("Equipment\\Space Fizz Guzzler");
            t["Space Helmet"] = content.Load<Texture2D>("Equipment\\Space Helmet");
            t["Stone Skin"] = content.Load<Texture2D>("Equipment\\Stone Skin");
            t["Super Weenie Hat"] = content.Load<Texture2D>("Equipment\\Super Weenie Hat");
            t["TV Head"] = content.Load<Texture2D>("Equipment\\TV Head");
            t["Theater Mask"] = content.Load<Texture2D>("Equipment\\Theater Mask");
            t["Theater Mask Suit"] = content.Load<Texture2D>("Equipment\\Theater Mask Suit");
            t["Time Knight Armor"] = content.Load<Texture2D>("Equipment\\Time Knight Armor");
            t["Ancient Time Knight Armor"] = content.Load<Texture2D>("Equipment\\Ancient Time Knight Armor");
            t["Time Knight Helm"] = content.Load<Texture2D>("Equipment\\Time Knight Helm");
            t["Ancient Time Knight Helm"] = content.Load<Texture2D>("Equipment\\Ancient Time Knight Helm");
            t["Time Knight Spear"] = content.Load<Texture2D>("Equipment\\Time Knight Spear");
            t["Ancient Time Knight Spear"] = content.Load<Texture2D>("Equipment\\Ancient Time Knight Spear");
            t["Time Knight's Hourglass"] = content.Load<Texture2D>("Equipment\\Time Knight's Hourglass");
            t["Ancient Time Knight's Hourglass"] = content.Load<Texture2D>("Equipment\\Ancient Time Knight's Hourglass");
            t["Troll Club"] = content.Load<Texture2D>("Equipment\\Troll Club");
            t["Troll Mask"] = content.Load<Texture2D>("Equipment\\Troll Mask");
            t["Troll Suit"] = content.Load<Texture2D>("Equipment\\Troll Suit");
            t["Twin Batons of Count Roger"] = content.Load<Texture2D>("Equipment\\Twin Batons of Count Roger");
            t["VCR"] = content.Load<Texture2D>("Equipment\\VCR");
            t["Virus Grabber"] = content.Load<Texture2D>("Equipment\\Virus Grabber");
            t["Virus Hat"] = content.Load<Texture2D>("Equipment\\Virus Hat");
            t["Water Jug"] = content.Load<Texture2D>("Equipment\\Water Jug");
            t["Weasel Fur Hat"] = content.Load<Texture2D>("Equipment\\Weasel Fur Hat");
            t["Wooden Stake"] = content.Load<Texture2D>("Equipment\\Wooden Stake");
            t["Trenchcoat"] = content.Load<Texture2D>("Equipment\\Trenchcoat");
            t["Trenchcoat Hood"] = content.Load<Texture2D>("Equipment\\Trenchcoat Hood");
            t["Tree Branch"] = content.Load<Texture2D>("Equipment\\Tree Branch");
            t["Tree Top"] = content.Load<Texture2D>("Equipment\\Tree Top");
            t["Tree Trunk"] = content.Load<Texture2D>("Equipment\\Tree Trunk");
            // Lunch Money, Textbook, Textbook Three Pack, Experience and Karma have icons here but
            // no class in CreateAllEquipment, so they are absent from that table.
            t["Lunch Money"] = content.Load<Texture2D>("Equipment\\Lunch Money");
            t["Textbook"] = content.Load<Texture2D>("Equipment\\Textbook");
            t["Textbook Three Pack"] = content.Load<Texture2D>("Equipment\\Textbook Three Pack");
            t["Experience"] = content.Load<Texture2D>("Equipment\\Experience");
            t["Karma"] = content.Load<Texture2D>("Equipment\\Karma");
        }

        /// <summary>
        /// One shared template of every equipment class, keyed by Name.
        /// </summary>
        public static Dictionary<string, Equipment> CreateAllEquipment()
        {
            // Add throws ArgumentException on a duplicate key, so two classes with equal Names
            // make the whole call fail. A class with a null Name throws ArgumentNullException.
            Dictionary<string, Equipment> all = new Dictionary<string, Equipment>();
            // Each class is constructed once here; since entries are keyed by Name, the order of
            // this list does not affect the result.
            foreach (Equipment e in new Equipment[] {
                new AVCart(),
                new AnubisArmor(),
                new AnubisHelmet(),
                new AnubisSpear(),
                new AspHeadgear(),
                new AutomaticFirstAid(),
                new BikersGloves(),
                new BikersHelmet(),
                new BikersVest(),
                new BlazinHotCactusFists(),
                new BloodScepter(),
                new BoneCream(),
                new BrainWashOMatic(),
                new CactusFists(),
                new CactusSuit(),
                new CapeOfCountRoger(),
                new Cardboard(),
                new CardboardHat(),
                new CardboardSword(),
                new CatClaws(),
                new CountRogersPants(),
                new CowlOfCountRoger(),
                new CrestOfCountRoger(),
                new CrowBar(),
                new DandelionMask(),
                new DuffleBag(),
                new Dumbell(),
                new EarthyCuirass(),
                new EarthyEmblem(),
                new EarthyHelm(),
                new EarthyStaff(),
                new EighthOfButter(),
                new Excalibur(),
                new FakeGhostSuit(),
                new FirePendant(),
                new GarlicNecklace(),
                new GiantScienceGun(),
                new GlockenspielCap(),
                new GlockenspielMallets(),
                new GlockenspielTuningFork(),
                new GlockenspielVest(),
                new GoblinToe(),
                new HalfMonsterTorso(),
                new HeartOfStone(),
                new HeatSeekingHeadband(),
                new HonorsGloves(),
                new IceNecklace(),
                new JawHandkerchief(),
                new JustASword(),
                new KingArthursBreastplate(),
                new KingArthursHelmet(),
                new KingArthursJockstrap(),
                new KingArthursSword(),
                new KnightsHelmet(),
                new LabCoatPlus(),
                new MadScientistHair(),
                new Marker(),
                new MechaDarylHead(),
                new MechaDarylTorso(),
                new MechaPowerFists(),
                new MiscBone(),
                new MonkeysPaw(),
                new MummyHead(),
                new NapoleonsHat(),
                new NeckScrews(),
                new Nunchucks(),
                new OmarFriendshipBracelet(),
                new OutletHands(),
                new PersonalSatelliteDish(),
                new PharaohHat(),
                new PitchforkCrossbow(),
                new Powergurt(),
                new PunkinsFlowerPatch(),
                new QuarterOfButter(),
                new RileysBow(),
                new RobotHands(),
                new RobotSuit(),
                new RoyalArmor(),
                new SandstoneShield(),
                new Scabbard(),
                new ScorpadilloShell(),
                new ShadowHand(),
                new ShadowKidney(),
                new ShivFriendshipBracelet(),
                new Skeleton(),
                new Skull(),
                new SlugHat(),
                new SnakeArms(),
                new SpaceFizzGuzzler(),
                new SpaceHelmet(),
                new StoneSkin(),
                new SuperWeenieHat(),
                new TVHead(),
                new TheaterMask(),
                new TheaterMaskSuit(),
                new TimeKnightArmor(),
                new TimeKnightArmorv2(),
                new TimeKnightHelm(),
                new TimeKnightHelmv2(),
                new TimeKnightSpearWeapon(),
                new TimeKnightSpearv2(),
                new TimeKnightsHourglass(),
                new TimeKnightsHourglassv2(),
                new TrollClub(),
                new TrollMask(),
                new TrollSuit(),
                new TwinBatonsOfCountRoger(),
                new VCR(),
                new VirusGrabber(),
                new VirusHat(),
                new WaterJug(),
                new WeaselFurHat(),
                new WoodenStake(),
                new Trenchcoat(),
                new TrenchcoatHood(),
                new TreeBranch(),
                new TreeTop(),
                new TreeTrunk(),
            })
                all.Add(e.Name, e);
            // Every call constructs all items anew, so templates from two calls are different
            // objects.
            return all;
        }

        public static int SetPieces(string set)
        {
            // The null check comes first because Dictionary.ContainsKey throws on a null key. An
            // item with no set, or with a set name not in the table, gives 0. SetPieces("Cactus")
            // is 2 and SetPieces("Anubis") is 3.
            return set != null && sets.ContainsKey(set) ? sets[set].pieces : 0;
        }
    }
}
