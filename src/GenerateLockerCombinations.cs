/*
 * The combination of every student locker in the school, one per owner, made once per run.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public static class GenerateLockerCombinations
    {
        public static Dictionary<string, string> allCombinations = Generate();

        static Dictionary<string, string> Generate()
        {
            Dictionary<string, string> combos = new Dictionary<string, string>();
            foreach (string owner in new string[] { "Abby", "Becca", "Chad", "Chelsea", "Danielle P", "Gabe", "I-73", "Igor", "Jesse", "Manager", "Paul", "Rob", "Storage", "T.K", "Tim", "Timrog'nadauth", "Tony", "Trenchcoat" })
                combos.Add(owner, Game1.randomNumberGen.Next(40) + "-" + Game1.randomNumberGen.Next(40) + "-" + Game1.randomNumberGen.Next(40));
            return combos;
        }
    }
}
