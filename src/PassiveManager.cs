/*
 * Builds two shared, name-keyed tables of passive abilities: one for abilities tied to social rank
 * and one for abilities tied to equipment. Each passive is constructed with the game instance and
 * added under its own Name. All the work happens in the constructor, and there are no lookup or
 * update methods, so other code reads the public static dictionaries directly. Because the
 * dictionaries are static but assigned in an instance constructor, they stay null until the first
 * PassiveManager is created, and each later construction replaces both with fresh instances.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class PassiveManager
    {
        /// <summary>
        /// Static, so every caller shares one table no matter which PassiveManager instance filled
        /// it. Keys are each passive's Name, so a lookup must use that exact, case-sensitive
        /// string; an unknown key read through the indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, Passive> equipmentPassives;
        /// <summary>
        /// Same sharing and keying rules as the equipment table, but for passives granted through
        /// social rank.
        /// </summary>
        public static Dictionary<string, Passive> socialRankPassives;

        /// <summary>
        /// Every passive gets the same g at construction and nothing else is passed in.
        /// Registration is the only other work done here.
        /// </summary>
        public PassiveManager(Game1 g)
        {
            // New dictionaries are made on every construction, so a second PassiveManager discards
            // every passive object registered by the first, along with any state those objects
            // held. Code that kept a reference to an old dictionary goes on seeing the old
            // objects.
            equipmentPassives = new Dictionary<string, Passive>();
            socialRankPassives = new Dictionary<string, Passive> ();

            // Dictionary.Add throws ArgumentException on a repeated key, so every social-rank
            // passive must report a Name no other entry in this table uses. A clash stops the
            // constructor part-way and leaves the static tables partly filled, because they were
            // assigned above before any Add ran.
            Friends friends = new Friends(g);
            socialRankPassives.Add(friends.Name, friends);
            DoubleJump doubleJump = new DoubleJump(g);
            socialRankPassives.Add(doubleJump.Name, doubleJump);
            MagicMagnet magicMagnet = new MagicMagnet(g);
            socialRankPassives.Add(magicMagnet.Name, magicMagnet);
            EnhancedVitamins enhancedVitamins = new EnhancedVitamins(g);
            socialRankPassives.Add(enhancedVitamins.Name, enhancedVitamins);
            RadicalReader radicalReader = new RadicalReader(g);
            socialRankPassives.Add(radicalReader.Name, radicalReader);

            GettinLucky gettingLucky = new GettinLucky(g);
            socialRankPassives.Add(gettingLucky.Name, gettingLucky);

            // Grouping and blank lines in this block have no effect on lookups. Entries are found
            // by Name, not by position, and enumeration order is not part of Dictionary's
            // contract.
            ProfitableVandalism profitableVandalisim = new ProfitableVandalism(g);
            socialRankPassives.Add(profitableVandalisim.Name, profitableVandalisim);
            PublicServant publicServant = new PublicServant(g);
            socialRankPassives.Add(publicServant.Name, publicServant);
            LoyalConsumer loyalConsumer = new LoyalConsumer(g);
            socialRankPassives.Add(loyalConsumer.Name, loyalConsumer);
            SecondSkin secondSkin = new SecondSkin(g);
            socialRankPassives.Add(secondSkin.Name, secondSkin);
            ExperienceBoost experienceBoost = new ExperienceBoost(g);
            socialRankPassives.Add(experienceBoost.Name, experienceBoost);
            IntrovertsPreservation introvertsPreservation = new IntrovertsPreservation(g);
            socialRankPassives.Add(introvertsPreservation.Name, introvertsPreservation);
            BackToBasics backToBasics = new BackToBasics(g);
            socialRankPassives.Add(backToBasics.Name, backToBasics);
            MadSkills madSkills = new MadSkills(g);
            socialRankPassives.Add(madSkills.Name, madSkills);
            BloodSucker bloodSucker = new BloodSucker(g);
            socialRankPassives.Add(bloodSucker.Name, bloodSucker);
            NerdRage nerdRage = new NerdRage(g);
            socialRankPassives.Add(nerdRage.Name, nerdRage);
            Eyyyyyy eyyyyyy = new Eyyyyyy(g);
            socialRankPassives.Add(eyyyyyy.Name, eyyyyyy);

            // Equipment passives go into the second table. A Name may appear here and in the
            // social-rank table without a clash, since each Dictionary checks uniqueness only
            // among its own keys, but the same ArgumentException rule holds within this table.
            SawGhost sawGhost = new SawGhost(g);
            equipmentPassives.Add(sawGhost.Name, sawGhost);
            CurseOfCountRoger curseOfCountRoger = new CurseOfCountRoger(g);
            equipmentPassives.Add(curseOfCountRoger.Name, curseOfCountRoger);
            BlessingOfCountRoger blessingOfCountRoger = new BlessingOfCountRoger(g);
            equipmentPassives.Add(blessingOfCountRoger.Name, blessingOfCountRoger);
            ABitofLuck aBitofLuck = new ABitofLuck(g);
            equipmentPassives.Add(aBitofLuck.Name, aBitofLuck);
            ADashOfLuck aDashOfLuck = new ADashOfLuck(g);
            equipmentPassives.Add(aDashOfLuck.Name, aDashOfLuck);
            AHandfulOfLuck aHandfulOfLuck = new AHandfulOfLuck(g);
            equipmentPassives.Add(aHandfulOfLuck.Name, aHandfulOfLuck);
            ALottaLuck aLottaLuck = new ALottaLuck(g);
            equipmentPassives.Add(aLottaLuck.Name, aLottaLuck);
            AvianAggression avianAggression = new AvianAggression(g);
            equipmentPassives.Add(avianAggression.Name, avianAggression);
            GoodFortune goodFortune = new GoodFortune(g);
            equipmentPassives.Add(goodFortune.Name, goodFortune);
            PlusFiveExperience plusFiveExperience = new PlusFiveExperience(g);
            equipmentPassives.Add(plusFiveExperience.Name, plusFiveExperience);
            ShieldOfDesperation shieldOfDesperation = new ShieldOfDesperation(g);
            equipmentPassives.Add(shieldOfDesperation.Name, shieldOfDesperation);
            SwordOfDesperation swordOfDesperation = new SwordOfDesperation(g);
            equipmentPassives.Add(swordOfDesperation.Name, swordOfDesperation);
            ImpairedVision impairedVision = new ImpairedVision(g);
            equipmentPassives.Add(impairedVision.Name, impairedVision);
            AutomatedHealing automatedHealing = new AutomatedHealing(g);
            equipmentPassives.Add(automatedHealing.Name, automatedHealing);
            IceShield iceShield = new IceShield(g);
            equipmentPassives.Add(iceShield.Name, iceShield);
            HellsStrength hellsStrength = new HellsStrength(g);
            equipmentPassives.Add(hellsStrength.Name, hellsStrength);
            LifeInDeath lifeInDeath = new LifeInDeath(g);
            equipmentPassives.Add(lifeInDeath.Name, lifeInDeath);
            SantasRevenge santasRevenge = new SantasRevenge(g);
            equipmentPassives.Add(santasRevenge.Name, santasRevenge);
            // Each passive follows the same two-step pattern: construct with g, then Add under the
            // object's own Name. The key therefore always matches the instance's Name, however the
            // local variable is spelled.
            LordGlockendaryl lordGlockendaryl = new LordGlockendaryl(g);
            equipmentPassives.Add(lordGlockendaryl.Name, lordGlockendaryl);
            RockSuit rockSuit = new RockSuit(g);
            equipmentPassives.Add(rockSuit.Name, rockSuit);
            SpiritOmar spiritOmar = new SpiritOmar(g);
            equipmentPassives.Add(spiritOmar.Name, spiritOmar);
            SpiritShiv spiritShiv = new SpiritShiv(g);
            equipmentPassives.Add(spiritShiv.Name, spiritShiv);
            SpiritOfTheScorpadillo spiritOfTheScorpadillo = new SpiritOfTheScorpadillo(g);
            equipmentPassives.Add(spiritOfTheScorpadillo.Name, spiritOfTheScorpadillo);
            SmallDiscount smallDiscount = new SmallDiscount(g);
            equipmentPassives.Add(smallDiscount.Name, smallDiscount);
            LargeDiscount largeDiscount = new LargeDiscount(g);
            equipmentPassives.Add(largeDiscount.Name, largeDiscount);
            WrathOfCountRoger wrathOfCountRoger = new WrathOfCountRoger(g);
            equipmentPassives.Add(wrathOfCountRoger.Name, wrathOfCountRoger);
            DarylInShiningArmor darylInShiningArmor = new DarylInShiningArmor(g);
            equipmentPassives.Add(darylInShiningArmor.Name, darylInShiningArmor);
            SwordOfLegend swordOfLegend = new SwordOfLegend(g);
            equipmentPassives.Add(swordOfLegend.Name, swordOfLegend);
            PsychicSaws psychicSaws = new PsychicSaws(g);
            equipmentPassives.Add(psychicSaws.Name, psychicSaws);
            SpinalShock spinalShock = new SpinalShock(g);
            equipmentPassives.Add(spinalShock.Name, spinalShock);
            FireBeGone fireBeGone = new FireBeGone(g);
            equipmentPassives.Add(fireBeGone.Name, fireBeGone);
            PoisonBeGone poisonBeGone = new PoisonBeGone(g);
            equipmentPassives.Add(poisonBeGone.Name, poisonBeGone);
            MechaDaryl mechaDaryl = new MechaDaryl(g);
            equipmentPassives.Add(mechaDaryl.Name, mechaDaryl);
            MrLevelsEXPBoost mrLevelsEXPBoost = new MrLevelsEXPBoost(g);
            equipmentPassives.Add(mrLevelsEXPBoost.Name, mrLevelsEXPBoost);
            LegacyOfCountRoger legacyOfCountRoger = new LegacyOfCountRoger(g);
            equipmentPassives.Add(legacyOfCountRoger.Name, legacyOfCountRoger);
            NapoleonicTaunts napoleonicTaunts = new NapoleonicTaunts(g);
            equipmentPassives.Add(napoleonicTaunts.Name, napoleonicTaunts);
            GrabbyFingers grabbyFingers = new GrabbyFingers(g);
            equipmentPassives.Add(grabbyFingers.Name, grabbyFingers);
            EZBaker eZBaker = new EZBaker(g);
            equipmentPassives.Add(eZBaker.Name, eZBaker);
            Immunity immunity = new Immunity(g);
            equipmentPassives.Add(immunity.Name, immunity);
            TimeMight timeMight = new TimeMight(g);
            equipmentPassives.Add(timeMight.Name, timeMight);
            HistorysBreath historysBreath = new HistorysBreath(g);
            equipmentPassives.Add(historysBreath.Name, historysBreath);
            ShieldOfTime shieldOfTime = new ShieldOfTime(g);
            equipmentPassives.Add(shieldOfTime.Name, shieldOfTime);
            HourglassOfTime hourglassOfTime = new HourglassOfTime(g);
            equipmentPassives.Add(hourglassOfTime.Name, hourglassOfTime);
            UnfixedBugVirusHat unfixedBugVirusHat = new UnfixedBugVirusHat(g);
            equipmentPassives.Add(unfixedBugVirusHat.Name, unfixedBugVirusHat);
            LifeInDeathPlus lifeInDeathPlus = new LifeInDeathPlus(g);
            equipmentPassives.Add(lifeInDeathPlus.Name, lifeInDeathPlus);
            ConcentrateAndAttackAgain concentrateAndAttackAgain = new ConcentrateAndAttackAgain(g);
            equipmentPassives.Add(concentrateAndAttackAgain.Name, concentrateAndAttackAgain);
            ExperienceBoostMax experienceBoostMax = new ExperienceBoostMax(g);
            equipmentPassives.Add(experienceBoostMax.Name, experienceBoostMax);
            DarylCanTalk darylCanTalk = new DarylCanTalk(g);
            equipmentPassives.Add(darylCanTalk.Name, darylCanTalk);
            SummonBrownies summonWyverns = new SummonBrownies(g);
            equipmentPassives.Add(summonWyverns.Name, summonWyverns);
            UnlockAllSkills unlockAllSkills = new UnlockAllSkills(g);
            equipmentPassives.Add(unlockAllSkills.Name, unlockAllSkills);
            // To add another equipment passive, append one more construct-and-Add pair with a Name
            // unused in this table. No other registration step exists in this class.
            InfiniteLivesPassive infiniteLives = new InfiniteLivesPassive(g);
            equipmentPassives.Add(infiniteLives.Name, infiniteLives);
        }
    }   
}
