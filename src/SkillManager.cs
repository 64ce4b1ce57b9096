/*
 * Knows every skill in the game: loads the skill icons, keeps the placeholders and loaded-flags for
 * the animation sheets that each skill loads when it is equipped, and holds AllSkills, one
 * instance of every skill by name, in the order the skill encyclopedia shows them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SkillManager
    {
        public Dictionary<string, Texture2D> icons;
        public Dictionary<string, Texture2D> animations;
        /// <summary>
        /// Per skill name, "P1Loaded"/"P2Loaded": whether that player's sheet is loaded into
        /// Game1.skillAnimations.
        /// </summary>
        public Dictionary<string, Dictionary<string, bool>> contentLoaded;

        static readonly Dictionary<string, Func<Texture2D, Player, Texture2D, Skill>> skillConstructors = new Dictionary<string, Func<Texture2D, Player, Texture2D, Skill>>()
        {
            { "Super Combo Deluxe", (a, p, i) => new SuperCombo(a, p, i) },
            { "Super Dash", (a, p, i) => new SuperDash(a, p, i) },
            { "Super Knock Up", (a, p, i) => new SuperKnockUp(a, p, i) },
            { "Super Smash", (a, p, i) => new SuperSmash(a, p, i) },
            { "Super Grab", (a, p, i) => new SuperGrab(a, p, i) },
            { "Quick Retort", (a, p, i) => new QuickRetort(a, p, i) },
            { "Shocking Statements CH.1", (a, p, i) => new ShockingStatement(a, p, i) },
            { "Shocking Statements CH.2", (a, p, i) => new ShockingStatementCh2(a, p, i) },
            { "Shocking Statements CH.3", (a, p, i) => new ShockingStatementsCh3(a, p, i) },
            { "Combustible Confutation CH.1", (a, p, i) => new CombustibleConfutationCH1(a, p, i) },
            { "Combustible Confutation CH.2", (a, p, i) => new CombustibleConfutationCH2(a, p, i) },
            { "Combustible Confutation CH.3", (a, p, i) => new CombustibleConfutationCH3(a, p, i) },
            { "Discuss Differences", (a, p, i) => new DiscussDifferences(a, p, i) },
            { "Cutting Corners", (a, p, i) => new CuttingCorners(a, p, i) },
            { "Fowl Mouth", (a, p, i) => new FowlMouth(a, p, i) },
            { "Mopping Up", (a, p, i) => new MoppingUp(a, p, i) },
            { "Sharp Comments", (a, p, i) => new SharpComments(a, p, i) },
            { "Crushing Realization", (a, p, i) => new CrushingRealization(a, p, i) },
            { "Sliding By", (a, p, i) => new SlidingBy(a, p, i) },
            { "Drill Down", (a, p, i) => new DrillDown(a, p, i) },
            { "Jump to Conclusions", (a, p, i) => new JumpToConclusions(a, p, i) },
            { "Catching Lies", (a, p, i) => new CatchingLies(a, p, i) },
            { "Debate Dissimilarities", (a, p, i) => new DebateDissimilarities(a, p, i) },
            { "Faux Pow", (a, p, i) => new FauxPow(a, p, i) },
            { "Healthy Sacrifices", (a, p, i) => new HealthySacrifices(a, p, i) },
            { "Keep Healthy", (a, p, i) => new KeepHealthy(a, p, i) },
            { "Reaching Out", (a, p, i) => new ReachingOut(a, p, i) },
            { "Ride the Tide", (a, p, i) => new RideTheTide(a, p, i) },
            { "Sharpen The Saw", (a, p, i) => new SharpenTheSaw(a, p, i) },
            { "Toxic Behavior", (a, p, i) => new ToxicBehavior(a, p, i) },
            { "What's Yours is Mine", (a, p, i) => new WhatsYoursIsMine(a, p, i) },
            { "What Goes Around", (a, p, i) => new WhatGoesAround(a, p, i) },
            { "Cast Your Doubts", (a, p, i) => new CastYourDoubts(a, p, i) },
            { "Copycat", (a, p, i) => new Copycat(a, p, i) },
            { "Droppin' Bombs", (a, p, i) => new DroppinBombs(a, p, i) },
            { "Lash Out", (a, p, i) => new LashOut(a, p, i) },
            { "Lightning Wit", (a, p, i) => new LightningWit(a, p, i) },
            { "Reap What You Sow", (a, p, i) => new ReapWhatYouSow(a, p, i) },
            { "Reckless Abandon", (a, p, i) => new RecklessAbandon(a, p, i) },
            { "Sinking Feeling", (a, p, i) => new SinkingFeeling(a, p, i) },
            { "Steel Yourself", (a, p, i) => new SteelYourself(a, p, i) },
            { "Chaotic Confutation", (a, p, i) => new ChaoticConfutation(a, p, i) },
            { "Love at First Sight", (a, p, i) => new LoveAtFirstSight(a, p, i) },
            { "Multifaceted Approach", (a, p, i) => new MultifacetedApproach(a, p, i) },
            { "Penetrating Gaze", (a, p, i) => new PenetratingGaze(a, p, i) },
            { "Startling Statements", (a, p, i) => new StartlingStatements(a, p, i) },
            { "Take a Breather", (a, p, i) => new TakeABreather(a, p, i) },
            { "Self Destruct", (a, p, i) => new SelfDestruct(a, p, i) },
        };

        static Dictionary<string, Skill> allSkills;
        static Player allSkillsOwner;

        /// <summary>
        /// One instance of every skill, owned by the current Game1.g.Player. It is built on first
        /// use and built again once the game has a new Player (a new game or a reset), so learned
        /// ranks never carry over.
        /// </summary>
        public static Dictionary<string, Skill> AllSkills
        {
            get
            {
                if (allSkills == null || allSkillsOwner != Game1.g.Player)
                {
                    allSkillsOwner = Game1.g.Player;
                    allSkills = new Dictionary<string, Skill>();
                    foreach (KeyValuePair<string, Func<Texture2D, Player, Texture2D, Skill>> skill in skillConstructors)
                    {
                        allSkills.Add(skill.Key, skill.Value(Game1.g.SkillManager.animations[skill.Key], allSkillsOwner, Game1.g.SkillManager.icons[skill.Key]));
                    }
                }
                return allSkills;
            }
        }

        public SkillManager(Game1 g)
        {
            icons = new Dictionary<string, Texture2D>();
            animations = new Dictionary<string, Texture2D>();
            contentLoaded = new Dictionary<string, Dictionary<string, bool>>();
            // A new game (or a reset) gets fresh skills on first use.
            allSkills = null;

            foreach (string name in skillConstructors.Keys)
            {
                icons.Add(name, g.Content.Load<Texture2D>(@"SkillIcons\" + FileName(name)));
                // The sheets themselves are loaded by each skill's LoadContent when it is equipped.
                animations.Add(name, Game1.whiteFilter);
                Game1.skillAnimations[name] = Game1.whiteFilter;
                Game1.skillAnimations[name + " P2"] = Game1.whiteFilter;
                contentLoaded.Add(name, new Dictionary<string, bool>() { { "P1Loaded", false }, { "P2Loaded", false } });
            }
        }

        /// <summary>
        /// Content path of a skill's animation sheet; the higher art tiers add " 2", " 3", " 4".
        /// </summary>
        public static string SheetPath(string skillName)
        {
            return @"SpriteSheets\Skills\" + FileName(skillName);
        }

        static string FileName(string skillName)
        {
            return skillName.Replace("'", "").Replace(".", "");
        }
    }
}
