/*
 * A glitter that marks something hidden on a map. The map calls Update while the thing is still
 * there (it twinkles, shimmers and shows the F-button prompt to a player standing on it) and
 * PickUp every frame once it has been taken, which stops the shimmer and the prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Sparkles
    {
        public Rectangle rec;
        public WwiseSoundObject soundObject;
        float alpha = 1f, alphaStep = -0.02f;
        bool pickedUp, playing;

        public Sparkles(int x, int y)
        {
            rec = new Rectangle(x, y, 100, 100);
        }

        Rectangle FButtonRec()
        {
            return new Rectangle(rec.Center.X - 21, rec.Y - 70, 43, 65);
        }

        public void Update()
        {
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);

            if (!playing && soundObject != null)
            {
                Sound.PlaySoundEvent(soundObject, "object_item_shimmer_play");
                playing = true;
            }

            alpha += alphaStep;
            if (alpha < 0.3f || alpha > 1f)
                alphaStep = -alphaStep;

            if (Game1.g.Player.VitalRec.Intersects(rec))
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(FButtonRec()))
                    Chapter.effectsManager.AddFButton(FButtonRec());
            }
            else
                Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
        }

        public void PickUp()
        {
            if (pickedUp)
                return;

            pickedUp = true;
            if (playing)
                Sound.PlaySoundEvent(soundObject, "object_item_shimmer_stop");
            playing = false;
            Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
        }

        public void Draw(SpriteBatch s)
        {
            if (!pickedUp)
                s.Draw(Game1.textbookRay, rec, Color.White * alpha);
        }
    }
}
