/*
 * One of Keep Healthy's vitamins. Throw pops it up out of the player; when it comes back down the
 * player swallows it and heals, and the pill reloads for the given time before it is ready again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class HealthPill
    {
        public enum State { ready, flying, reloading }

        public State state;
        public int reloadTimer;
        Player player;
        int healAmount, reloadTime, timeInAir;
        Vector2 offset, velocity;

        public HealthPill(Player play)
        {
            player = play;
        }

        public void Throw(int heal, int reload)
        {
            healAmount = heal;
            reloadTime = reload;
            timeInAir = 0;
            offset = Vector2.Zero;
            velocity = new Vector2(0, -12);
            state = State.flying;
        }

        public void Update()
        {
            switch (state)
            {
                case State.flying:
                    timeInAir++;
                    velocity.Y += 0.8f;
                    offset += velocity;
                    // Back at the starting height after 30 ticks: swallowed.
                    if (timeInAir >= 30)
                    {
                        player.Health = Math.Min(player.totalMaxHealth, player.Health + healAmount);
                        state = State.reloading;
                        reloadTimer = reloadTime;
                    }
                    break;
                case State.reloading:
                    reloadTimer--;
                    if (reloadTimer <= 0)
                        state = State.ready;
                    break;
            }
        }

        public void Draw(SpriteBatch s, Texture2D sheet)
        {
            // The pill is the 75 by 75 cell at the start of the sheet's third row.
            if (state == State.flying)
                s.Draw(sheet, new Rectangle(player.VitalRec.Center.X - 37 + (int)offset.X, player.VitalRecY + (int)offset.Y, 75, 75), new Rectangle(0, 796, 75, 75), Color.White);
        }
    }
}
