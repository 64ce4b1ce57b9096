/*
 * Defines the tutorial quest about turning a textbook into SXP, with its dialogue, journal text,
 * textbook reward and single special condition. UpdateQuest gives the player a textbook the first
 * time it runs, and marks the quest complete once the convertedTextbook chapter flag is true.
 * RewardPlayer then records in chapter one's flags that the quest was finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Linq;

namespace CynoNix {
    public class OneMoreThing : Quest {
        /// <summary>
        /// story is passed straight to the base Quest and is not used here.
        /// </summary>
        public OneMoreThing(bool story) : base(story) {

            #region Non-completed dialogue (These get shown UNTIL the quest is complete.)

            // The brace tags such as {sxp}, {bold} and {normal} are part of the dialogue strings
            // and are kept exactly as written.
            questDialogue.Add("Hey there handsome, where have you been? I've been waiting here for you all morning, teehee.");
            questDialogue.Add("听 着 ！ 我 完 全 忘 记 了 昨 天 {bold}第 一 条 规 则 {normal}的 一 个 重 要 部 分 。 记 住 你 用 大 而 性 感 的 肌 肉 消 灭 的 所 有 那 些 卑 鄙 的 帽 子 ， 以 获 得 {sxp} 特 殊 经 验 值 {normal} ？ 这 有 其 他 很 多 方 式 去 获 取 ！ ");
            questDialogue.Add("事 实 上 ， 这 有 全 部 的 {bold}三 种 {normal} 方 式 在 地 下 城 中 获 得 {sxp}特 殊 经 验 值 {normal} 。 你 已 经 知 道 第 一 个 了 ： 得 到 所 有 毛 衣 和 摧 毁 帽 子 和 怪 物 *wink*。 每 次 你 打 败 一 个 敌 人 会 奖 励 你 和 他 给 你 常 规 经 验 值 一 样 多 的 {sxp}SXP {normal}。 ");
            questDialogue.Add("第 二 种 方 式 是 为 像 我 这 样 的 待 解 救 的 少 女 做 任 务 。 如 果 任 务 提 供 常 规 经 验 值 ， 那 就 意 味 着 你 会 得 到 同 等 数 量 的 {sxp}特 殊 经 验 值 {normal}， 就 像 殴 打 愚 蠢 又 卑 鄙 的 帽 子 一 样 ！ 小 可 爱 ， 我 知 道 你 很 擅 长 。 ");
            questDialogue.Add("嗯 … … 我 想 应 该 更 简 单 的 说 ， “ 只 要 你 获 得 了 常 规 的 经 验 值 ， 你 就 会 得 到 同 等 数 量 的 用 来 升 级 技 能 的 {sxp}特 殊 经 验 值 {normal}。 嘻 嘻 ， 太 好 了 ！ ");
            questDialogue.Add("但 是 这 里 还 有 第 三 种 方 法 ， 这 一 种 {italics}仅 仅 只 为 了 技 能 经 验 ！ ");
            questDialogue.Add("如 果 你 遇 到 了 任 务 发 放 者 ， 你 就 会 知 道 知 识 是 {bold}矮 人 和 德 鲁 伊 {normal} 的 第 二 大 法 则 。 所 以 关 于 这 个 的 方 式 ： 如 果 你 需 要 快 速 提 升 来 提 升 技 能 !你 可 以 用 知 识 交 换 {sxp}特 殊 经 验 值 {normal}！ 所 有 你 需 要 的 是 {textbook}教 科 书 {normal}和 储 物 柜 的 使 用 权 。 ");
            questDialogue.Add("这 样 吧 ， 我 会 给 你 一 个 我 的 老 的 教 科 书 试 试 。 只 要 去 你 的 储 物 柜 ， 把 这 个 老 旧 的 教 科 书 式 教 科 书 (教 科 书 )转 换 成 全 新 的 技 能 体 验 。 你 的 技 能 很 快 就 能 和 我 的 相 媲 美 了 … … *wink*");
            questDialogue.Add("继 续 ， 将 旧 的 粗 体 {textbook}教 科 书 {normal}转 换 为 {sxp} 特 殊 经 验 值 {normal}。 不 想 给 我 留 下 好 印 象 吗 ？ *wink*");

            #endregion

            #region Completed Dialogue - Gets shown once you COMPLETE the quest.

            // The second completed line talks about another textbook, which matches the Textbook
            // added to rewardObjects below.
            completedDialogue.Add("去 吧 ， 帅 哥 。 现 在 您 知 道 了 获 得 {sxp}特 殊 经 验 值 {normal}的 秘 密 。 记 住 ： 你 可 以 随 时 在 你 的 储 物 柜 中 交 易 {textbook}课 本 {normal}。 但 有 一 个 问 题 ： 如 果 你 的 水 平 更 高 ， 你 的 收 入 就 会 增 加 ！ 但 别 担 心 性 感 ， 这 所 学 校 里 满 是 {textbook}旧 课 本 {normal}所 以 没 必 要 把 它 们 藏 起 来 !");
            completedDialogue.Add("在 这 里 ， 我 将 再 给 你 一 本 {textbook}教 科 书 {normal}， 让 你 做 得 更 好 。 我 回 头 见 你 ， 小 可 爱 。 *wink*");

            #endregion


            #region Lazy things like quests page information and rewardObjects

            rewardObjects.Add(new Textbook(false));
            // UpdateQuest reuses this key string verbatim to tick the condition, so both must be
            // changed together.
            specialConditions.Add("Convert a textbook into SXP at your locker", false);

            #endregion

            npcName = "Skill Sorceress";
            questName = "One More Thing";
            taskForQuestsPage = "Convert a textbook to SXP";
            descriptionForJournal = "The girl from yesterday was waiting for you at your locker after you were kicked out of gym class. She continued her lesson from the day prior and handed over a textbook, saying you could exchange it for \"Skill Experience\". Doing so concluded your lessons with the young beauty... for now. *wink*";
        }

        public override void UpdateQuest() {
            base.UpdateQuest();

            // The flag is set before the pickup and is never cleared here, so the free textbook is
            // given only once, even if UpdateQuest is called again.
            if (Game1.g.ChapterOne.ChapterBooleans["givenSkillTextbook"] == false) {
                Game1.g.ChapterOne.ChapterBooleans["givenSkillTextbook"] = true;
                Textbook tb = new Textbook(false);
                // The new Textbook is collected at once through PickUpCollectible instead of being
                // placed on a map.
                tb.PickUpCollectible(false);

            }

            // Completion is read from the chapter flag on every call; this quest never sets
            // convertedTextbook itself.
            if (Game1.g.ChapterOne.ChapterBooleans["convertedTextbook"] == true) {
                completedQuest = true;
                specialConditions["Convert a textbook into SXP at your locker"] = true;
            }
        }
        public override void RewardPlayer() {
            base.RewardPlayer();
            // Set after base.RewardPlayer, so chapter one's flags record that the reward step ran.
            Game1.g.ChapterOne.ChapterBooleans["finishedConvertedTextbookQuest"] = true;
        }


    }
}
