/*
 * Builds the Greed area, a vertically scrolling map. It has an elevator that moves only after a
 * wall switch is used, a horizontal camera pan near one spot, a pet rat, a fake interactive
 * character and a door locked behind an item. Each frame, Update force-moves the player to
 * Treachery on entering a trigger rectangle. It copies the switch's state into the chapter flag
 * greedElevatorActive, and once that flag is set it fills the elevator's waypoint list. The player
 * arrives from Limbo at fromLimbo, and the other portals are paired in SetDestinationPortals.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class Greed : MapClass
    {
        public static Portal toLimbo;
        public static Portal fromLimbo;
        public static Portal toTreachery;
        public static Portal toLostHallway;

        Texture2D elevatorTexture;
        Rectangle toTreacheryRec;
        Rectangle viewAngerRec;

        MovingPlatform elevator;
        WallSwitch elevatorButton;
        List<Vector2> path;

        Texture2D foreground;

        Texture2D ghostDoor;
        DoorLock doorLock;

        int ratDelay = 5;
        int ratFrame;

        PetRat rat;

        public Greed(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 2280;
            mapWidth = 4096;
            mapName = "Greed";
            // The top is at 1080 - 2280 = -1200, but the rectangle is 2000 tall rather than
            // mapHeight, so it ends at y 800.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 2000);
            zoomLevel = 0.9f;

            enemyAmount = 0;

            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // World Y is -1200 + 2342 = 1142, so the trigger spans y 1142 to 1292 and x 3358 to
            // 3778.
            toTreacheryRec = new Rectangle(3358, mapRec.Y + 2342, 420, 150);

            cameraOffset.Y = -100;

            // Spans x 1250 to 1490 and y 256 to 722. While the player's VitalRec overlaps it, the
            // camera pans sideways.
            viewAngerRec = new Rectangle(1250, mapRec.Y + 1456, 240, 466);

            // Starts empty. Update later adds the waypoints to this same list instance instead of
            // rebuilding the elevator.
            path = new List<Vector2>();
            elevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(79, 579, 210, 50), true, false, false, path, 5, 100, Platform.PlatformType.Stone);
            platforms.Add(elevator);

            // Registered under id "1"; Update polls it until it becomes active.
            elevatorButton = new WallSwitch(Game1.switchTexture, new Rectangle(361, mapRec.Y + 1557, 333, 335), false);
            switches.Add("1", elevatorButton);

            interactiveObjects.Add("1", new RogueHamMelt(2346, mapRec.Y + 1557, player, false, new List<string>(), 0, Skill.SkillTag.Melee, Skill.SkillTier.Trash) { fake = true });

            rat = new PetRat(game, 1672, 595);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Literature/Greed/background"));
            foreground = content.Load<Texture2D>("Maps/Literature/Greed/foreground");
            elevatorTexture = content.Load<Texture2D>("Maps/Literature/Greed/elevator");
            // Assigns a static texture on Game1, shared by everything that reads petRatSprite, not
            // only this map.
            Game1.petRatSprite = content.Load<Texture2D>("SpriteSheets/ratSprite");
            ghostDoor = content.Load<Texture2D>("GhostDoor");

            LoadNPC("Death");
            LoadNPC("Suspicious Salesman");
            LoadNPC("Don Pecker");
            LoadNPC("Tim");
            LoadNPC("Count Roger");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            
            UnloadNPC("Death");
            UnloadNPC("Suspicious Salesman");
            UnloadNPC("Don Pecker");
            UnloadNPC("Tim");
            UnloadNPC("Count Roger");
        }

        public override void PlayAmbience()
        {
            base.PlayAmbience();

            Sound.PlayAmbience("ambience_greed_loop");
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();

            // Entering the rectangle sends the player to Treachery at Treachery.fromGreed. The
            // toTreachery portal itself is disabled in SetPortals.
            if (player.Rec.Intersects(toTreacheryRec))
            {
                ForceToNewMap(toTreachery, Treachery.fromGreed);
            }

            // The Count == 0 guard adds the two waypoints once, giving a run at x 79 between y 100
            // and 579. Because the check reads the flag rather than the switch, a flag that is
            // already true fills the path on the first frame.
            if(game.ChapterFour.ChapterBooleans["greedElevatorActive"] && path.Count == 0)
            {
                path.Add(new Vector2(79, 100));
                path.Add(new Vector2(79, 579));
            }

            // CheckSwitch is called only while the switch is off. Once it is on, the flag is
            // written true every frame, so the path guard above takes effect on the next update.
            if(!elevatorButton.Active)
            {
                CheckSwitch(elevatorButton);
            }

            else
            {
                game.ChapterFour.ChapterBooleans["greedElevatorActive"] = true;
            }

            rat.Update();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Pans 5.5 per frame while under 550. From 0 that takes 100 frames, since 100 × 5.5 =
            // 550. On leaving, it pans back by the same step and is clamped at 0.
            if (player.VitalRec.Intersects(viewAngerRec))
            {
                if(cameraOffset.X < 550)
                    cameraOffset.X += 5.5f;
            }

            else
            {
                if (cameraOffset.X > 0)
                {
                    cameraOffset.X -= 5.5f;

                    if (cameraOffset.X < 0)
                        cameraOffset.X = 0;
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            doorLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", doorLock);

            // toLimbo and fromLimbo share x 940. fromLimbo sits at the map's top edge and is the
            // landing point Limbo uses for its forced drop.
            toLimbo = new Portal(940, platforms[0], "Greed");
            toTreachery = new Portal(3050, platforms[0], "Greed");
            fromLimbo = new Portal(940, mapRec.Y, "Greed");
            toTreachery.IsUseable = false;

            // With mapRec.Y at -1200, the door sits at 437 plus portalSize.Y: the switch's 1557
            // offset plus 35 and 45. It shares doorLock by ref with doorLocks["1"].
            toLostHallway = new Portal(662, mapRec.Y + 1557 + 35 + (int)game.portalSize.Y + 45, "Greed", ref doorLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toLimbo, Limbo.toGreed);

            portals.Add(toTreachery, Treachery.toGreed);

            portals.Add(toLostHallway, GhostHallway.toGreed);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            DrawGhostPortal(s, ghostDoor, toLostHallway);
            // Drawn at the platform's current RecX and RecY, offset by -15 and -23, so the art
            // follows the moving elevator every frame.
            s.Draw(elevatorTexture, new Vector2(elevator.RecX - 15, elevator.RecY - 23), Color.White);

            rat.Draw(s);

            s.Draw(game.NPCSprites["Don Pecker"], new Vector2(1767, mapRec.Y + 1504), new Rectangle(0, 0, 516, 388), Color.White);

            // Tim is drawn, mirrored, only after the killedTim chapter flag is set.
            if(game.ChapterFour.ChapterBooleans["killedTim"])
            {
                s.Draw(game.NPCSprites["Tim"], new Vector2(2025, mapRec.Y + 1517), new Rectangle(0, 0, 516, 388), 
                    Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.Draw(foreground, mapRec, Color.White);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
        }
    }
}
