/*
 * A talisman collectible that bobs up and down and spins a light ray behind itself until picked
 * up, then adds itself to the player's loot. The collecName built in the constructor is the key
 * for both the icon lookup and the loot entry, so it must match an entry in Game1.storyItemIcons.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class SummoningToken : Collectible
    {
        int textNum;
        float rayRotation;
        float floatCycle;
        public enum TokenType { Glockenspiel, Asp, Antivirus, TimeKnight }
        public TokenType tokenType;

        public SummoningToken(int x, int platY,TokenType type) : base(Game1.whiteFilter, x, platY)
        {

            tokenType = type;

            // TimeKnight gets its own name because the enum name has no space. The other types
            // read as, for example, "Asp Talisman".
            if (tokenType == TokenType.TimeKnight)
                collecName = "Time Knight Talisman";
            else
                collecName = tokenType.ToString() + " Talisman";


            switch (type)
            {
                case TokenType.Glockenspiel:
                    description = "A talisman used to summon Lord Glockenspiel with the Beta Boss Reconstruction Engine.";
                    break;

                case TokenType.TimeKnight:
                    description = "A talisman used to summon Time Knight with the Beta Boss Reconstruction Engine.";
                    break;


                default:
                    // Asp and Antivirus take this branch, giving for example "A talisman used to
                    // summon Asp with the Beta Boss Reconstruction Engine."
                    description = "A talisman used to summon " + type.ToString() + " with the Beta Boss Reconstruction Engine.";
                    break;
            }


            icon = Game1.storyItemIcons[collecName];
            rec = new Rectangle(x, platY, textureOnMap.Width, textureOnMap.Height);
        }

        public override void Update()
        {
            base.Update();

            if(!pickedUp && ableToPickUp)
            {
                rayRotation++;
                // At 360 degrees the angle wraps to 0 and the method returns early, so that frame
                // skips the float step.
                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // floatCycle runs from 0 to 99. On steps 0, 5 and so on up to 45 the token rises
                // one pixel. On steps 50 up to 95 it sinks one pixel. It bobs 10 pixels and ends
                // where it began.
                if(floatCycle < 50)
                {
                    if (floatCycle % 5 == 0)
                    {
                        rec.Y--;
                    }
                    floatCycle++;
                }
                else
                {
                    if (floatCycle % 5 == 0)
                    {
                        rec.Y++;
                    }
                    floatCycle++;

                    if (floatCycle >= 100)
                    {
                        floatCycle = 0;
                    }
                }
            }
        }

        public override void PickUpCollectible(bool silent = false)
        {
            // silent decides whether the base's pickup sound and the found-item popup play. The
            // loot is added either way.
            base.PickUpCollectible(silent);

            if (!silent)
            {
                Chapter.effectsManager.AddFoundItem(collecName, icon, "", 180);
            }
            Game1.g.Player.AddLoot(collecName, 1);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && ableToPickUp)
            {
                // The ray is scaled to 0.8 and centred on rec. It turns about its own middle by
                // rayRotation, converted from degrees to radians. It is drawn before the token so
                // that it stays behind it.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8), (int)(Game1.textbookRay.Height * 0.8)), null, Color.White, (float)(rayRotation * (Math.PI / 180)), new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), SpriteEffects.None, 0);

                s.Draw(textureOnMap, rec, Color.White);
            }
        }

    }
}
