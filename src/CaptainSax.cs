/*
 * Captain Sax, the saxophone pirate. He carries a boombox; once he spots the player he sets it
 * down and, while it plays beside him, blows sax blasts at the player twice as fast. After a
 * while he picks it up and moves on. Every Captain Sax's music comes from one shared emitter
 * that plays from all of their positions at once (Sound.UpdateMultiplePositionLists): the
 * boombox's when it stands on the ground, his own when he carries it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CaptainSax : Enemy
    {
        public class SaxPosition
        {
            public Vector2 pos;
        }

        public class Boombox
        {
            public Rectangle rec;
        }

        public static List<CaptainSax> allCaptainSax = new List<CaptainSax>();
        public static List<SaxPosition> saxPositions = new List<SaxPosition>();
        public static WwiseSoundObject captainSaxSoundObject;

        public bool hasBoombox = true;
        public Boombox boombox = new Boombox();
        public SaxPosition soundPositionObject = new SaxPosition();
        int damage;
        int boomboxTimer;
        bool playing;

        public CaptainSax(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(24);
            ScaleStats(1.4f);
            damage = LevelDamage(1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 280, 300);
            vitalRec = new Rectangle(0, 0, 100, 210);
            enemySpeed = 3;
            maxAttackCooldown = 120;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 90;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            if (!playing && !respawning)
            {
                // Joins the shared music once he is on the map.
                playing = true;
                allCaptainSax.Add(this);
                saxPositions.Add(soundPositionObject);
                if (captainSaxSoundObject == null)
                {
                    captainSaxSoundObject = Sound.AssignSoundObject(typeof(CaptainSax));
                    Sound.PlaySoundEvent(captainSaxSoundObject, "captain_sax_music_play");
                }
            }

            base.Update(mapWidth);
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown -= hasBoombox ? 1 : 2;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            if (hasBoombox && hostile && !knockedBack && currentPlat != null)
            {
                hasBoombox = false;
                boomboxTimer = 600;
                boombox.rec = new Rectangle(facingRight ? vitalRec.X - 120 : vitalRec.Right + 20, currentPlat.RecY - 90, 100, 90);
                PlaySound("captain_sax_boombox_down");
            }
            else if (!hasBoombox && --boomboxTimer <= 0 && System.Math.Abs(boombox.rec.Center.X - vitalRec.Center.X) < 200)
            {
                hasBoombox = true;
                PlaySound("captain_sax_boombox_up");
            }

            if (enemyState == EnemyState.attacking)
            {
                Animate(5, 4);
                attackFrame = moveFrame;
                if (moveFrame == 5)
                {
                    Projectile blast = Shoot(Projectile.ProjType.arrow, damage, 11);
                    blast.piercing = true;
                    enemyState = EnemyState.standing;
                    attackCooldown = maxAttackCooldown;
                    PlaySound("captain_sax_blast");
                }
                return;
            }

            if (hostile && !knockedBack && attackCooldown <= 0 && horizontalDistanceToTarget < 1000)
            {
                FacePlayer();
                enemyState = EnemyState.attacking;
                moveFrame = 0;
                return;
            }

            // Without the boombox he stays near it.
            if (!hasBoombox && hostile)
            {
                enemyState = EnemyState.standing;
                FacePlayer();
                Animate(7, 6);
                return;
            }
            ChaseTarget(mapWidth, 600);
        }

        public override void Draw(SpriteBatch s)
        {
            if (!hasBoombox)
            {
                s.Draw(game.EnemySpriteSheets["Boombox"], boombox.rec, Color.White * alpha);
            }
            base.Draw(s);
        }

        /// <summary>
        /// Leaving play takes him out of the shared music; the last one stops it.
        /// </summary>
        public override void StopSound()
        {
            base.StopSound();
            allCaptainSax.Remove(this);
            saxPositions.Remove(soundPositionObject);
            if (allCaptainSax.Count == 0 && captainSaxSoundObject != null)
            {
                Sound.PlaySoundEvent(captainSaxSoundObject, "captain_sax_music_stop");
                Sound.UnassignSoundObject(captainSaxSoundObject);
                captainSaxSoundObject = null;
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 35)
            {
                currentMap.Drops.Add(new EnemyDrop("Microchip", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
