/*
 * A two-condition quest from The Janitor whose dialogue mixes plain lines with lines that carry
 * {map} and {normal} markers. Neither condition nor completedQuest is set in this class, so
 * progress is left to base.UpdateQuest or other code. RewardPlayer takes one Wrench out of the
 * story items after the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AWrenchAndAMachine : Quest
    {
        public AWrenchAndAMachine(bool story) : base(story) //do not forget to pass in the bool value into base to have it set to whatever you define in newgameqword.
        {
            questDialogue.Add("达 里 尔 ， 我 不 知 道 刚 刚 发 生 了 什 么 ， 但 是 {map}楼 上 的 {normal}文 学 室 开 了 。 ");
            questDialogue.Add("I couldn't find the key so I just broke the lock off the door for ya.");
            questDialogue.Add("It's time to find out what these Axis Machines do and why Kent needs them.");
            questDialogue.Add("达 里 尔 ， 文 学 室 在 {map}楼 上 {normal}。 被 砍 开 了 。 ");

            // Two separate conditions, both starting false; code that marks them must use this
            // exact text as the key.
            specialConditions.Add("Investigate the Literature Room", false);
            specialConditions.Add("Find a Wrench for The Princess", false);
            taskForQuestsPage = "Obtain a wrench for The Princess and investigate the Literature Room for The Janitor.";
            questName = "A Wrench and a Machine";
            npcName = "The Janitor";

            descriptionForJournal = "The Janitor and the Princess both agreed that you must go to the Literature Room. They disagreed, however, on whether or not you should be going to investigate the Axis or to bring the Princess a wrench to complete her hydrogen bomb.";
        }

        //add additional stuff that you want the quest to do here. This is only called if the quest is added to the player's mission log.
        public override void UpdateQuest()
        {
            base.UpdateQuest(); //called first, keep this for the completedquest bool to work as intended.

            //do additional quest logic here if needed.
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            // Removes exactly one Wrench after the base reward, however completion was reached.
            Game1.g.Player.RemoveStoryItem("Wrench", 1);

            //do additional reward logic here if needed.
        }
    }
}
