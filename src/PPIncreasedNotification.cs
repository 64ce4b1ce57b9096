/*
 * Animates a social rank progress bar after points are gained. Each frame, Update advances a point
 * counter toward the lower of the end amount and the level goal, and eases the bar width toward
 * that fraction of the full bar. Draw shows the two ranks, the running karma total and the cropped
 * bar until Update sets finished. Update sets it at once when the goal is reached, or after 120
 * settled frames when the gain stops short of the goal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    // This instance class is created when someone gains Social Rank Karma, and denotes a level up and how much
    // karma was gained to do it. 
    public class PPIncreasedNotification : Notification
    {
        /// <summary>
        /// Full pixel width of the bar texture; every other width here is a fraction of it.
        /// </summary>
        int originalBarWidth;
        int targetWidth;
        /// <summary>
        /// Counts frames in which the bar rests at its target after the end amount is reached.
        /// </summary>
        int finishedTimer;
        float addToWidth;
        float barWidth;
        int startingPP;
        int endingPP;
        int currentPP;
        int goalPPForLevel;
        int timer;


        string currentPlayerRank;
        string nextRank;

        // The starting value of this player's karma when PP was gained (ex: 90/1000)
        int socialRankKarmaStart;

        // The goal value of karma for this social rank level. This is what karma progression bar shoots 
        // towards, and also denotes the end of this social rank level.  
        int socialRankKarmaGoal;


        /// <summary>
        /// Starts the bar already filled to startPP over goalPPForLevel, so with a 200-pixel bar,
        /// 250 of 1000 gives 50 pixels. The shown ranks are one and two above the passed rank, so
        /// rank 0 shows 1 and 2.
        /// </summary>
        public PPIncreasedNotification(int startPP, int endPP, int goalPPForLevel, int currentPlayerRank, 
            int socialRankKarmaStart, int socialRankKarmaGoal)
        {
            originalBarWidth = Game1.ppBar.Width;
            startingPP = startPP;
            endingPP = endPP;
            currentPP = startingPP;
            this.goalPPForLevel = goalPPForLevel;
            nextRank = (currentPlayerRank + 2).ToString();
            this.currentPlayerRank = (currentPlayerRank + 1).ToString();
            barWidth = originalBarWidth * ((float)startPP / (float)goalPPForLevel);
            this.socialRankKarmaStart = socialRankKarmaStart;
            this.socialRankKarmaGoal = socialRankKarmaGoal;
        }


        public override void Update()
        {
            // timer counts every frame and paces the point counter. The bar then closes 8% of its
            // remaining gap per frame, so a 20-pixel gap shrinks to 18.4 after one frame.
            timer++;
            // Increase the current PP every 8 frames
            if (timer % 8 == 0 && currentPP < goalPPForLevel && currentPP < endingPP)
            {
                currentPP++;
            }
            // Get the target width for the bar 
            targetWidth = (int)(originalBarWidth * ((float)currentPP / (float)goalPPForLevel));
            // Shoot the bar towards the target width. 
            barWidth += (targetWidth - barWidth) * .08f;

            // If the bar is close enough to the target and we are ready to level up, definitely do so. 
            if ((targetWidth - barWidth) * .1f < .07f)
            {
                // The check is signed, so it also holds once the bar is at or past its target. Any
                // gap under 0.7 pixels snaps the width exactly, and because points rise only every
                // 8 frames, the bar settles between steps.
                barWidth = targetWidth;
                // Reaching the level goal ends the notification at once; stopping short at endPP
                // holds the bar for 120 settled frames first.
                if (currentPP >= goalPPForLevel)
                {
                    finished = true;
                }
                else if (currentPP >= endingPP)
                {
                    finishedTimer++;
                    if (finishedTimer >= 120)
                    {
                        finished = true;
                    }
                }

            }
        }


        public override void Draw(SpriteBatch s)
        {
            // The karma total adds the two ints before any string is joined, so a start of 90 plus
            // 5 gained shows 95 over the goal. The current rank is right-aligned to x 526 and the
            // total is centred on x 639, each measured at its drawn scale.
            if (!finished)
            {
                // Draw the current and next Social Rank. the .7 is the scale this is currently drawn at. Y values are icky. 
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, currentPlayerRank, 1, 
                    526 - (Game1.CalibriBold_Medium.MeasureString(currentPlayerRank).X * .7f), 85, 
                    Color.Black, Color.White, .7f);
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, nextRank, 1, 754, 85,
                    Color.Black, Color.White, .7f);
                // Draw the ___ / _____ karma text. 
                Game1.OutlineFont(Game1.CalibriBold_Small, s, socialRankKarmaStart + currentPP + " / " + socialRankKarmaGoal, 
                                                                1, 639 - (Game1.CalibriBold_Small.MeasureString(
                                                                socialRankKarmaStart + currentPP + " / " + socialRankKarmaGoal).X * .9f) / 2, 109,
                                                                Color.Black, Color.White, .9f);

                // Draw the line and bar that represents Karma. 
                s.Draw(Game1.ppBox, new Vector2(529, 52), Color.White);
                // Both rectangles use barWidth, so the texture is cropped from the left rather
                // than stretched.
                s.Draw(Game1.ppBar, new Rectangle(539, 91, (int)barWidth, Game1.ppBar.Height), 
                    new Rectangle(0, 0, (int)barWidth, Game1.ppBar.Height), Color.White);
            }
        }
    }
}
