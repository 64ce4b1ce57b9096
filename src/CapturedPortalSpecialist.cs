/*
 * A portal repair specialist caught in a backwards science classroom. Each is freed his own way:
 * one drifting in the air is caught by talking to him (canBeFreedByTalking), one held by a
 * H.A.M. M.E.L.T. is freed when his captor dies, one in a bubble is freed by the map once the
 * bubble's health is knocked out, and the last needs an electric zap from an enemy shot. While
 * captured he calls out his trapped line when the player comes near; when freed he gives his thanks
 * and vanishes in a poof, and Finished counts him as rescued.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CapturedPortalSpecialist : InteractiveObject
    {
        Player player;
        bool floating;
        string freedLine;
        string trappedLine;
        Func<bool> canBeFreedByTalking;
        /// <summary>
        /// Added to the top of rec to place the F-button prompt over his head.
        /// </summary>
        int headOffset;
        CorruptedHAMMELT captor;
        bool calledOut;
        Rectangle frec;

        public CapturedPortalSpecialist(int x, int y, Player player, bool floating, string freedLine, string trappedLine, Func<bool> canBeFreedByTalking, int headOffset, bool facingRight)
            : base(Game1.g, false)
        {
            this.player = player;
            this.floating = floating;
            this.freedLine = freedLine;
            this.trappedLine = trappedLine;
            this.canBeFreedByTalking = canBeFreedByTalking;
            this.headOffset = headOffset;
            this.facingRight = facingRight;
            rec = new Rectangle(x, y, 516, 388);
            position = new Vector2(x, y);
            vitalRec = rec;
            canBeHit = false;
            health = 1;
            maxHealth = 1;
        }

        public void Imprison(ref CorruptedHAMMELT melt)
        {
            captor = melt;
        }

        public void Rescue(bool poof)
        {
            finished = true;
            Chapter.effectsManager.fButtonRecs.Remove(frec);
            if (poof)
                Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - 150, rec.Center.Y - 150, 300, 300), 2);
            if (freedLine != "")
                Chapter.effectsManager.AddInGameDialogue(freedLine, "Portal Repair Specialist", "Normal", 240);
        }

        public override void Update()
        {
            base.Update();
            vitalRec = rec;
            if (finished || isHidden)
                return;

            if (!calledOut && trappedLine != "" && Math.Abs(player.VitalRec.Center.X - rec.Center.X) < 400 && Math.Abs(player.VitalRec.Center.Y - rec.Center.Y) < 400)
            {
                calledOut = true;
                Chapter.effectsManager.AddInGameDialogue(trappedLine, "Portal Repair Specialist", "Normal", 240);
            }

            if (canBeFreedByTalking())
            {
                if (player.VitalRec.Intersects(rec) && HelperMethods.InteractPressed())
                    Rescue(true);
            }
            else if (captor != null)
            {
                if (captor.IsDead())
                    Rescue(true);
            }
            else if (!canBeHit)
            {
                foreach (Projectile p in game.CurrentChapter.CurrentMap.Projectiles)
                {
                    if (!p.dead && p.rec.Intersects(rec))
                    {
                        Rescue(true);
                        break;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (finished || isHidden)
                return;
            if (sprite == null || sprite == Game1.whiteFilter)
                sprite = game.NPCSprites["Portal Repair Specialist"];

            Color color = floating || canBeHit ? Color.LightBlue : Color.White;
            if (facingRight)
                s.Draw(sprite, rec, new Rectangle(0, 0, 516, 388), color);
            else
                s.Draw(sprite, rec, new Rectangle(0, 0, 516, 388), color, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);

            // The prompt moves with him while he drifts, so last frame's one is always taken away.
            Chapter.effectsManager.fButtonRecs.Remove(frec);
            frec = new Rectangle(rec.Center.X - 21, rec.Y + headOffset, 43, 65);
            if (canBeFreedByTalking() && player.VitalRec.Intersects(rec))
                Chapter.effectsManager.AddFButton(frec);
        }
    }
}
