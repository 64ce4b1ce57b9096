/*
 * Ends the Karin fight with a scripted time-travel sequence, run as states 0 to 6 of Play. First
 * the boss is teleported to a spot beside the player and must settle into standing. Karin and the
 * Janitor talk, and the map's time-travel animations play in three stages. The player is then
 * moved to a fixed spot with the fight marked won, and the Janitor and then The Princess speak.
 * All three speakers are the one shared randomNPC, renamed between states. The map must be an
 * AxisOfScience, and the boss must be a ScienceGuardian until state 4 clears it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix {
  /// <summary>
  /// KARIN THE HONOR STUDENT, THE ROBATTO WARS, BATTLE AXIS (for Science Axis)
  /// </summary>
  class DefeatingKarinScene : Cutscene {
    private NPC randomNPC;

    /// <summary>
    /// Counts dialogue steps in state 1: step 1 switches to the Janitor's lines, and step 2 moves
    /// on to state 2.
    /// </summary>
    private int talkingState;
    private int specialTimer;
    // to make sure nothing goes wrong, we're going to let the Guardian be the only one who yanks us around/teleports
    private Rectangle teleportRec;

    public DefeatingKarinScene(Game1 g, Camera cam, Player player) : base(g, cam, player) {
      allowedToSkip = true;
    }

    /// <summary>
    /// Jumps to the outcome of states 4 and 6. The player is placed at (324, 417) facing right and
    /// the camera snaps there. defeatedKarin is set and the boss fight and its boss are cleared.
    /// The fight music stops and the map's music becomes none. It relies on randomNPC having been
    /// set in state 0.
    /// </summary>
    public override void SkipCutscene() {
      state = 0;
      timer = 0;
      randomNPC.ClearDialogue();
      // Reset because state 6 gives the shared NPC the Crazed face.
      randomNPC.CurrentDialogueFace = "Normal";
      game.CurrentChapter.state = Chapter.GameState.Game;
      player.Position = new Vector2(324, 417);
      player.UpdatePosition();
      player.FacingRight = true;
      player.playerState = Player.PlayerState.standing;
      game.Camera.SetCenterInstantly(player);

      game.ChapterFour.ChapterBooleans[Chapter.ChapterBooleanNames.defeatedKarin.ToString()] = true;
      game.CurrentChapter.BossFight = false;
      game.CurrentChapter.CurrentBoss = null;
      Sound.StopTrack(Sound.MusicNames.robattofight.ToString(), false);
      (game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.none;
      UnloadContent();
    }

    public override void LoadContent() {
      base.LoadContent();
      game.CurrentChapter.CurrentMap.LoadNPC("The Janitor");
      // The Princess is loaded with her two Crazed faces because state 6 shows her with the Crazed
      // face.
      game.CurrentChapter.CurrentMap.LoadNPC("The Princess", new List<string> { "Crazed", "Crazed 2" });
      Sound.LoadSoundEvents(new string[] { Sound.SoundEvents.karin_time_travel_defeat.ToString() });
    }

    public override void UnloadContent() {
      base.UnloadContent();
      game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor");
      game.CurrentChapter.CurrentMap.UnloadNPC("The Princess", new List<string> { "Crazed", "Crazed 2" });
      Sound.UnloadSoundEvents(new string[] { Sound.SoundEvents.karin_time_travel_defeat.ToString() });
    }

    public override void Play() {
      base.Play();
      Chapter.effectsManager.Update();
      // Floating is skipped in state 0, where CutsceneTeleport moves the boss instead. The null
      // test matters from state 4 on, after CurrentBoss is cleared.
      if (state > 0 && game.CurrentChapter.CurrentBoss != null && game.CurrentChapter.CurrentBoss is ScienceGuardian)
        (game.CurrentChapter.CurrentBoss as ScienceGuardian).CutsceneFloat();
      switch (state) {
        default:
          break;
        case 0:
          // On its first frame state 0 also works out teleportRec, a zero-size spot at the boss's
          // current RecY. A player centre x under 1000 puts it 100 to the right, otherwise 700 to
          // the left. For example, centre 600 gives x 700, and centre 1400 also gives x 700.
          if (firstFrameOfTheState) {
            LoadContent();
            randomNPC = game.SideQuestManager.randomNPC;
            randomNPC.Name = "Karin";
            randomNPC.displayName = "Karin";
            randomNPC.ClearDialogue();
            randomNPC.Dialogue.Add("Give it up, Daryl. You're only stalling the inevitable. You don't stand a chance against the power of an Honor Student when it is wielded properly!");
            randomNPC.Dialogue.Add("I'm not gonna roll over and die like Jonny, and I'm no pushover like Monica. I can do this all day!");
            // Karin's lines show from now on but advance only from state 1, because state 0 never
            // calls UpdateInteraction.
            randomNPC.Talking = true;
            Game1.g.Player.UnlockCharacterBio("Karin");

            // figure out the teleport spot that puts us on the other side of the boss
            if (player.VitalRec.Center.X < 1000)
              teleportRec = new Rectangle(player.VitalRec.Center.X + 100, game.CurrentChapter.CurrentBoss.RecY, 0, 0);
            else
              teleportRec = new Rectangle(player.VitalRec.Center.X - 700, game.CurrentChapter.CurrentBoss.RecY, 0, 0);
            // The synopsis gets this account on the first frame of state 0.
            game.ChapterFour.Synopsis += "Since you were in the Science Room anyway, you decided you would try and fight Karin the Honor Student. You dropped by the Axis and found her almost immediately. Not wanting to waste any time, you proceeded to exchange blows. It was in the middle of this fight that you realized three things:\n\n1. That you had already tried this once before. \n2. That she had also, for all intents and purposes, murdered you, and... \n3. That there was no actual way you could win.\n\nCursing the severe head trauma that had caused these things to slip your mind, you racked your damaged brains for some means of escape, or at the very least, buy youself some time. It was then that you realized you had already purchased time, and were now - in fact - the master of all time. You laughed maniacally at your newfound power and commanded the forces of time to come to your aid." +
              "\n\nIn a flash of clock-shaped light, the Science Axis disappeared and was magically replaced by an empty crater, and your powerful foe laid in a vanquished heap on the floor. Another Axis down! You brushed yourself off and headed out to deliver the Time Orb to The Princess.";
          }
          (game.CurrentChapter.CurrentBoss as ScienceGuardian).CutsceneTeleport(teleportRec);
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          // The scene waits here until the ScienceGuardian reports idle after the
          // CutsceneTeleport calls above. Only then does the fight music stop and the map's music
          // become none.
          if ((game.CurrentChapter.CurrentBoss as ScienceGuardian).movementState == ScienceGuardian.Movestate.idle) {
            state++;
            timer = 0;
            Sound.StopTrack(Sound.MusicNames.robattofight.ToString(), true);
            (game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.none;
          }
          player.CutsceneUpdate();
          break;
        case 1:
          if (firstFrameOfTheState) {
            // The player turns toward the boss once, after the teleport has placed it.
            player.FaceObject(game.CurrentChapter.CurrentBoss.VitalRec);
          }
          player.CutsceneUpdate();
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();
          if (specialTimer > 0)
            specialTimer--;

          // When Karin's lines end, step 1 hands the same NPC to the Janitor. When his lines end,
          // step 2 moves to state 2.
          if (!randomNPC.Talking && specialTimer <= 0) {
            randomNPC.ClearDialogue();
            talkingState++;
            if (talkingState == 1) {
              randomNPC.Name = "The Janitor";
              randomNPC.displayName = "The Janitor";
              randomNPC.Dialogue.Add("Yeah, she's gonna murder you, kid. Sorry it's all gotta end like this.");
              randomNPC.Dialogue.Add("除 非 … … 你 去 使 用 那 个 时 空 之 球 ！ 没 错 ！ 你 只 要 穿 越 到 未 来 就 行 了 ， 到 一 个 你 {italics}已 经 {normal}把 她 打 败 的 未 来 去 。 那 样 问 题 就 解 决 了 ！ ");
              randomNPC.Talking = true;
            }
            if (talkingState == 2) {
              state++;
              timer = 0;
            }
          }
          break;
        case 2:
          if (firstFrameOfTheState) {
            player.playerState = Player.PlayerState.relaxedStanding;
            randomNPC.Name = "Karin";
            randomNPC.displayName = "Karin";
            randomNPC.ClearDialogue();
            randomNPC.Dialogue.Add("...That literally will not work. It's the stupidest idea I've ev--");
            randomNPC.Talking = true;
            // The defeat sound starts together with Karin's line.
            Sound.PlayGlobalSoundEvent(Sound.SoundEvents.karin_time_travel_defeat.ToString());
          }
          player.CutsceneUpdate();
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          // Karin's line is cut off by the animation: once the map's timeTravelDarylFrame passes
          // 19, her dialogue is cleared every frame. No UpdateInteraction call is made in this
          // state, so the player cannot page through it.
          if ((game.CurrentChapter.CurrentMap as AxisOfScience).timeTravelDarylFrame > 19)
            randomNPC.ClearDialogue();
          // UpdateTimeTravelDaryl returns true when its animation is done, and that moves on to
          // state 3. The list is cleared here so that state 5, which adds lines without clearing,
          // starts from empty.
          if ((game.CurrentChapter.CurrentMap as AxisOfScience).UpdateTimeTravelDaryl()) {
            randomNPC.ClearDialogue();
            state++;
            timer = 0;
          }
          break;
        case 3:
          // The guardian's sound and the Axis itself are stopped once, before the appearing
          // animation.
          if (firstFrameOfTheState) {
            (game.CurrentChapter.CurrentBoss as ScienceGuardian).StopSound();
            (game.CurrentChapter.CurrentMap as AxisOfScience).StopAxis();
          }
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          if ((game.CurrentChapter.CurrentMap as AxisOfScience).UpdateTimeTravelAppear()) {
            state++;
            timer = 0;
          }
          break;
        case 4:
          // While the disappearing animation runs, the player is moved to (324, 417) facing right,
          // the camera snaps there and the win is recorded. CurrentBoss becomes null here, which
          // is why Play and Draw both null-check it afterwards.
          if (firstFrameOfTheState) {
            player.Position = new Vector2(324, 417);
            player.UpdatePosition();
            player.FacingRight = true;
            game.Camera.SetCenterInstantly(player);
            player.playerState = Player.PlayerState.relaxedStanding;

            game.ChapterFour.ChapterBooleans[Chapter.ChapterBooleanNames.defeatedKarin.ToString()] = true;
            game.CurrentChapter.BossFight = false;
            game.CurrentChapter.CurrentBoss = null;
          }
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          if ((game.CurrentChapter.CurrentMap as AxisOfScience).UpdateTimeTravelDisappear()) {
            state++;
            timer = 0;
          }
          break;
        case 5:
          if (firstFrameOfTheState) {
            randomNPC.Name = "The Janitor";
            randomNPC.displayName = "The Janitor";
            randomNPC.Dialogue.Add("...");
            randomNPC.Dialogue.Add("... ...");
            randomNPC.Dialogue.Add("YEAAAAAHHHHHHHH!!!");
            randomNPC.Dialogue.Add("WAS I RIGHT OR WAS I RIGHT, EH?! You did it! Two down! Two to GO! HA-HAAA!! GOT'M! WOOOOOO!");
            randomNPC.Talking = true;
          }
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          if (!randomNPC.Talking) {
            state++;
            timer = 0;
          }
          break;
        case 6:
          if (firstFrameOfTheState) {
            // randomNPC is read again from SideQuestManager and voiced as The Princess, using the
            // Crazed face loaded in LoadContent.
            randomNPC = game.SideQuestManager.randomNPC;
            randomNPC.Name = "The Princess";
            randomNPC.displayName = "The Princess";
            randomNPC.CurrentDialogueFace = "Crazed";
            randomNPC.ClearDialogue();
            randomNPC.Dialogue.Add("See, I told you Daryl wouldn't get hurt. I don't know why you feel the need to argue with me all the time.");
            randomNPC.Dialogue.Add("Now stop wrestling with nerds and bring me the Time Orb so I can blow up the past.");
            randomNPC.Talking = true;
          }
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          // The end sets the face back to Normal so the shared NPC does not keep the Crazed face.
          // It then returns control to the game and unloads the scene's NPCs and sound.
          if (!randomNPC.Talking) {
            state = 0;
            timer = 0;
            randomNPC.ClearDialogue();
            randomNPC.CurrentDialogueFace = "Normal";
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            UnloadContent();
          }
          break;
      }
    }

    /// <summary>
    /// Draws the camera-space world (map, NPCs, poofs, the boss while it exists, player), then the
    /// foreground. From state 2 on, a second camera-space batch draws the map's time-travel effects
    /// over the world. Last comes the screen-space batch with dialogue and, from state 2 on, the
    /// clock.
    /// </summary>
    public override void Draw(SpriteBatch s) {
      base.Draw(s);
      switch (state) {
        default:
          break;
        case 0:
          break;
        case 1:
          break;
        case 2:
          break;
      }
      game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
      s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
      game.CurrentChapter.CurrentMap.Draw(s);
      game.CurrentChapter.DrawNPC(s);
      Chapter.effectsManager.DrawPoofs(s);
      if (game.CurrentChapter.CurrentBoss != null)
        game.CurrentChapter.CurrentBoss.Draw(s);
      player.Draw(s);
      s.End();
      game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
      s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
      if (state >= 2) {
        (game.CurrentChapter.CurrentMap as AxisOfScience).DrawTimeTravel(s, game.Camera);
      }
      s.End();

      s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
      if (randomNPC != null && randomNPC.Talking)
        randomNPC.DrawDialogue(s, false);
      if (state >= 2) {
        (game.CurrentChapter.CurrentMap as AxisOfScience).DrawClock(s, game.Camera);
      }
      s.End();
    }

  }

}
