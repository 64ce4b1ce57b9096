/*
 * A skill (or a social-rank passive) lying on a map: touching it teaches the player that skill,
 * or gives the passive, with the learned-skill notification.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Its texture is the passive's story-item picture or the skill's icon, drawn over the shared
    /// spinning ray.
    /// </summary>
    public class CollectibleSkill : Collectible
    {
        Game1 game;
        bool isPassive;

        /// <summary>
        /// The name is looked up in Game1.storyItems for a passive, or in SkillManager.icons for a
        /// skill, before the body runs, so an unknown name throws there.
        /// </summary>
        public CollectibleSkill(int x, int y, string skillName, Game1 g, bool isPassive = false)
            : base(isPassive ? Game1.storyItems[skillName] : g.SkillManager.icons[skillName], x, y)
        {
            game = g;
            this.isPassive = isPassive;
            collecName = skillName;
            description = isPassive ? "A passive ability: " + skillName + "." : "A new skill: " + skillName + ".";
            icon = textureOnMap;
            // Replaces the texture-sized rectangle from the base, so the icon is drawn at 70 by 70
            // and that box is what the player must touch.
            rec = new Rectangle(x, y, 70, 70);
        }

        public override void Update()
        {
            base.Update();
            // base.Update may pick the item up this frame; UpdateRayAndBob then returns at once,
            // so a taken item stops turning and bobbing.
            UpdateRayAndBob();
        }

        public override void PickUpCollectible(bool silent = false)
        {
            base.PickUpCollectible(silent);
            if (isPassive)
            {
                // A passive goes through AddPassive. A skill is added only when it is not already
                // learned, so a second pickup, such as through a CollectibleForSale purchase, adds
                // no duplicate.
                player.AddPassive(PassiveManager.socialRankPassives[collecName]);
            }
            else if (!player.LearnedSkills.Contains(SkillManager.AllSkills[collecName]))
                player.LearnedSkills.Add(SkillManager.AllSkills[collecName]);

            // The notification follows the silent flag like the pickup sound, and passives use the
            // same learned-skill notification.
            if (!silent)
                Chapter.effectsManager.notificationQueue.Enqueue(new LearnedSkillNotification(false, collecName));
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && ableToPickUp)
                DrawWithRay(s, textureOnMap, rayRotation);
            // The melt's bubble is drawn whenever a melt is attached, even after pickup, as in the
            // base Draw.
            if (hamMelt != null)
                hamMelt.DrawBubble(s, rec);
        }
    }
}
