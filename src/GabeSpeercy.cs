/*
 * Gabe is a talking NPC whose portrait changes once his locker is open. His interaction first
 * checks whether the player can open that locker. When the player is close and presses interact, a
 * known combination plus the active locker side quest opens the South Hall locker instead of
 * starting dialogue. Otherwise the usual talk setup runs and Game1.spokeThisFrame is set, so no
 * other NPC reacts to the same press.
 */
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix {
    class GabeSpeercy : NPC {

        public GabeSpeercy(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male") {
        }

        public override Rectangle GetSourceRectangle(int frame) {

            if (game.ChapterFour.ChapterBooleans["gabeLockerOpened"]) {
                currentDialogueFace = "Unknown";
                return new Rectangle(518, 0, 518, 398);
            }

            else { // Default is Normal
                currentDialogueFace = "Normal";
                return new Rectangle(0, 0, 518, 398);
            }
        }

        public override void CheckInteraction() {
            // Each axis is measured separately between centres, so the range is a box 140 wide and
            // 300 tall around Gabe, not a circle.
            Point distance = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
            if (distance.X < 70 && distance.Y < 150) {
                if (HelperMethods.InteractPressed() && !Game1.spokeThisFrame && player.CurrentPlat != null && canTalk == true){

                    // All three conditions must hold. If the locker is already open, no
                    // combination is stored under "Gabe", or the quest is inactive, the press
                    // falls through to normal dialogue.
                    if (game.ChapterFour.ChapterBooleans["gabeLockerOpened"] == false && Game1.g.Notebook.ComboPage.LockerCombos.ContainsKey("Gabe") && game.CurrentQuests.Contains(game.SideQuestManager.lockerLoser) == true) {
                        SouthHall southMap = Game1.mapManager.maps["South Hall"] as SouthHall;
                        southMap.gabesLocker.OpenLocker();
                        // Clearing both prompt lists removes every queued F button, not only
                        // Gabe's.
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();
                        Chapter.effectsManager.fButtonRecs.Clear();
                    }
                    else {
                        // Comparing against CompletedDialogue makes the switch happen once, so the
                        // scroll and dialogue position are not reset on every later talk.
                        if (quest != null && quest.CompletedQuest == true && questDialogue != quest.CompletedDialogue) {
                            HelperMethods.ResetScrollDialogue();
                            dialogueState = 0;
                            questDialogue = quest.CompletedDialogue;
                        }
                        MyGamePad.ResetStates();
                        game.CurrentChapter.TalkingToNPC = true;
                        talking = true;
                        player.Sprinting = false;
                        Sound.PlayGlobalSoundEvent("ui_general_text_scroll_play");

                        if (canTurn == true) {
                            FacePlayer();
                        }

                        if (game.CurrentChapter.state == Chapter.GameState.Game) {
                            if (Sound.nPCBarksOn && barkDelay <= 0) {
                                PlayBark("_greet");
                            }
                        }
                        Game1.spokeThisFrame = true;

                    }

                }
                // The prompt shows whenever the player is in range, whether or not a press
                // happened.
                drawFButton = true;
            }
            else {
                drawFButton = false;
            }

        }
    }
}
