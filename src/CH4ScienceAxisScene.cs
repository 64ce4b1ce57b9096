/*
 * Opens the Karin boss fight in the Science Axis. It fades in, lets Karin speak, has the Janitor
 * speak, then switches the map's music to the fight track and returns control to the game. One
 * shared NPC object from SideQuestManager voices both characters, with its Name and displayName
 * rewritten between states. The Janitor's NPC is loaded into the map for the scene's duration. The
 * current map must be an AxisOfScience, and while a ScienceGuardian boss exists it is made to
 * float every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
  /// <summary>
  /// KARIN THE HONOR STUDENT, THE ROBATTO WARS, BATTLE AXIS (for Science Axis)
  /// </summary>
  class CH4ScienceAxisScene : Cutscene
  {
    NPC randomNPC;
    public CH4ScienceAxisScene(Game1 g, Camera cam, Player player) : base(g, cam, player) {
      allowedToSkip = true;
    }

    /// <summary>
    /// Applies the same ending as state 2 at once. It needs randomNPC, which is set only on state
    /// 0's first frame. The map must be an AxisOfScience, or the as-cast gives null and the music
    /// assignment throws.
    /// </summary>
    public override void SkipCutscene()
    {
      Sound.StopTrack(Sound.MusicNames.robatto_intro.ToString(), true);
      (game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.robattofight;
      game.CurrentChapter.CurrentMap.PlayBackgroundMusic();

      state = 0;
      timer = 0;
      randomNPC.ClearDialogue();
      game.CurrentChapter.state = Chapter.GameState.Game;
      // leavingMapTimer goes one past maxMapFadeTime and enteringMap is cleared, the same pair of
      // settings used at the natural end.
      game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
      player.playerState = Player.PlayerState.standing;
      game.CurrentChapter.CurrentMap.enteringMap = false;
      UnloadContent();
    }

    public override void LoadContent()
    {
      base.LoadContent();
      // Loaded because randomNPC takes the Janitor's name in state 2.
      game.CurrentChapter.CurrentMap.LoadNPC("The Janitor");
    }

    public override void UnloadContent()
    {
      base.UnloadContent();
      game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor");
    }

    public override void Play()
    {
      base.Play();
      // The boss floats through every state of this scene. The type test keeps any other boss type
      // out of the cast.
      if(game.CurrentChapter.CurrentBoss != null && game.CurrentChapter.CurrentBoss is ScienceGuardian)
        (game.CurrentChapter.CurrentBoss as ScienceGuardian).CutsceneFloat();
      switch (state)
      {
        default:
          break;
        case 0:
          if (firstFrameOfTheState)
          {
            LoadContent();
            player.FacingRight = true;
            // randomNPC is a shared object, so the renames here and in state 2 change whatever NPC
            // SideQuestManager holds.
            randomNPC = game.SideQuestManager.randomNPC;
            randomNPC.Name = "Karin";
            randomNPC.displayName = "Karin";
            randomNPC.ClearDialogue();
            Sound.PlayTrack(Sound.MusicNames.robatto_intro.ToString(), true, "_play");
            randomNPC.Dialogue.Add("There you are, Daryl. I knew you'd come crawling back one of these days. I've been looking forward to finishing what I began.");
            randomNPC.Dialogue.Add("And without the Vice Principal to get in my way, I don't have to hold back this time.");
          }
          // Karin's lines are held back until timer reaches 60, while FadeIn is already running
          // below.
          if (timer == 60)
            randomNPC.Talking = true;

          player.CutsceneUpdate();
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();
          
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          FadeIn();
          break;
        case 1:
          player.CutsceneUpdate();
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();
          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

          // The intro track keeps playing through this state; the fight music starts only when
          // state 2 ends.
          if (!randomNPC.Talking)
          {
            state++;
            timer = 0;
          }
          break;
        case 2:
          if (firstFrameOfTheState)
          {
            randomNPC.displayName = "The Janitor";
            randomNPC.Name = "The Janitor";
            randomNPC.ClearDialogue();
            randomNPC.Dialogue.Add("You're gonna be okay, Daryl! Just remember your trainin' and use The Cleaner. And if that don't work... uh. I'm sure those ghost kids will come back.");
            randomNPC.Talking = true;
          }

          player.CutsceneUpdate();
          if (randomNPC.Talking)
            randomNPC.UpdateInteraction();

          camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
          if (!randomNPC.Talking)
          {
            Sound.StopTrack(Sound.MusicNames.robatto_intro.ToString(), true); // make sounds dissapper without other sudden sounds
            (game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.robattofight;
            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
          }
          break;
      }
    }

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
      if(game.CurrentChapter.CurrentBoss != null)
        game.CurrentChapter.CurrentBoss.Draw(s);
      if (game.CurrentChapter.SecondBoss != null)
        game.CurrentChapter.SecondBoss.Draw(s);
      player.Draw(s);
      s.End();
      game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
      s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
      if (randomNPC != null && randomNPC.Talking)
        randomNPC.DrawDialogue(s, false);
      // The fade overlay is drawn only in state 0, the same state that calls FadeIn.
      if (state == 0)
        DrawFade(s);
      s.End();
    }

  }
}
