/*
 * Base of every scripted scene. The chapter calls Play once per update and Draw once per frame
 * while it is in the Cutscene state. Play advances timer and reports the first frame of each state;
 * subclasses switch on state and end the scene by handing the chapter back to Game. A skippable
 * scene ends through SkipCutscene when the player holds Back (or B on the pad). FadeIn and FadeOut
 * drive the fade overlay that DrawFade and DrawFadeWhite draw, and move on to the next state when
 * done.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Cutscene
    {
        /// <summary>
        /// Shared by all scenes; only one scene plays at a time, so UnloadContent frees whatever
        /// the current scene loaded.
        /// </summary>
        public static ContentManager content;

        protected Game1 game;
        protected Camera camera;
        protected Player player;

        protected int state;
        protected int timer;
        protected bool firstFrameOfTheState;
        protected bool allowedToSkip;

        int lastState = -1;
        /// <summary>
        /// Frames the skip input has been held; the skip happens at skipHoldTime.
        /// </summary>
        int skipHeldTimer;
        const int skipHoldTime = 60;
        /// <summary>
        /// After a skip, state is parked on this value for the rest of that update so the
        /// subclass's switch does nothing; the value SkipCutscene left is put back on the next
        /// Play or Draw.
        /// </summary>
        const int skippedState = int.MinValue;
        int stateAfterSkip;

        /// <summary>
        /// Alpha of the fade overlay: FadeIn takes it from 1 down to 0, FadeOut from 0 up to 1.
        /// </summary>
        protected float alpha;

        /// <summary>
        /// The scene's own lines, shown by DrawDialogue without a speaker (a voice off screen).
        /// </summary>
        protected List<string> dialogue = new List<string>();
        protected int dialogueState;
        public int DialogueState { get { return dialogueState; } set { dialogueState = value; } }

        public Cutscene(Game1 g, Camera cam, Player p)
        {
            game = g;
            camera = cam;
            player = p;
        }

        public virtual void LoadContent()
        {
            if (content == null)
                content = new ContentManager(game.Services, "Content");
        }

        public virtual void UnloadContent()
        {
            if (content != null)
                content.Unload();
        }

        public virtual void SkipCutscene()
        {
            skipHeldTimer = 0;
            Chapter.effectsManager.ClearDialogue();
            MyGamePad.ResetStates();
        }

        public virtual void Play()
        {
            if (state == skippedState)
                state = stateAfterSkip;

            firstFrameOfTheState = state != lastState || timer == 0;
            if (firstFrameOfTheState)
                lastState = state;
            timer++;

            if (allowedToSkip && !firstFrameOfTheState)
            {
                if (HelperMethods.KeyDown(Keys.Back) || MyGamePad.currentState.Buttons.B == ButtonState.Pressed)
                    skipHeldTimer++;
                else
                    skipHeldTimer = 0;

                if (skipHeldTimer >= skipHoldTime)
                {
                    SkipCutscene();
                    stateAfterSkip = state;
                    lastState = state;
                    state = skippedState;
                }
            }
        }

        public virtual void Draw(SpriteBatch s)
        {
            if (state == skippedState)
                state = stateAfterSkip;
        }

        /// <summary>
        /// Called every frame of a state: fades in from black over the given number of frames,
        /// then moves on to the next state.
        /// </summary>
        protected void FadeIn(float frames = 120)
        {
            if (firstFrameOfTheState)
                alpha = 1;
            alpha -= 1f / frames;
            if (alpha <= 0)
            {
                alpha = 0;
                state++;
                timer = 0;
            }
        }

        /// <summary>
        /// Called every frame of a state: fades out to black over the given number of frames,
        /// then moves on to the next state.
        /// </summary>
        protected void FadeOut(float frames = 120)
        {
            if (firstFrameOfTheState)
                alpha = 0;
            alpha += 1f / frames;
            if (alpha >= 1)
            {
                alpha = 1;
                state++;
                timer = 0;
            }
        }

        /// <summary>
        /// Draws the fade overlay. startAlpha is its alpha on a state's first frame: 1 when the
        /// state fades in from black, 0 when it fades out to black.
        /// </summary>
        protected void DrawFade(SpriteBatch s, float startAlpha = 1)
        {
            if (firstFrameOfTheState)
                alpha = startAlpha;
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * alpha);
        }

        protected void DrawFadeWhite(SpriteBatch s, float startAlpha = 1)
        {
            if (firstFrameOfTheState)
                alpha = startAlpha;
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White * alpha);
        }

        /// <summary>
        /// Draws the scene's current line in the dialogue box, scrolling it in.
        /// </summary>
        protected void DrawDialogue(SpriteBatch s, bool topOfScreen)
        {
            if (dialogueState >= dialogue.Count)
                return;
            HelperMethods.DrawDialogueBox(s);
            HelperMethods.DrawWrapTextWithScroll(Game1.dialogueFont, dialogue[dialogueState], 860, s, HelperMethods.dialoguePosition, 1, Game1.dialogueFontBold, Game1.dialogueFontItalic);
        }
    }
}
