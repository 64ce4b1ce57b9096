/*
 * Builds a fixed 1280 by 720 room that does not scroll vertically and has no enemies, two
 * textbooks, a dust-coughing student and one portal. Each frame, Update plays music and ambience
 * and checks for a necklace pickup, and Draw shows the necklace until it is taken. The chapter
 * flag "foundIceNecklace" is the only record of the pickup. Update and Draw both read it, so the
 * item stays gone after the player leaves and returns. Ghost followers from the side quest are
 * loaded, updated, drawn and unloaded alongside this room.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class WalkInSafe : MapClass
    {
        //Portals
        public static Portal toCentralCorridor;

        Texture2D foreground;

        Texture2D necklace;

        Texture2D noNecklace;
        Rectangle necklaceRec;

        /// <summary>
        /// Marks the necklace spot at (436, 435), and its rectangle doubles as the pickup zone
        /// tested in Update.
        /// </summary>
        Sparkles sparkles;

        JarodKhan jarod;

        public WalkInSafe(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Walk In Safe";

            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);

            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Keys "1" and "2" must stay unique within collectibles, and the two books share x
            // 1050 but sit at different heights.
            collectibles.Add("1", new Textbook(1050, 580, Textbook.TextbookSizes.L, false));
            collectibles.Add("2", new Textbook(1050, 325, Textbook.TextbookSizes.S, false));

            sparkles = new Sparkles(436, 435);

            // The student is also registered with the Forest of Ents map, so that map must already
            // exist in mapManager when this constructor runs.
            jarod = new JarodKhan(-86, 250, player, false, "*cough* A... a Jarod Stone? Oh thank g--", "*cough* I got locked in here. So much dust-- *cough*", true);
            interactiveObjects.Add("1", jarod);
            //Ent has a reference to the Jarod to animate him after completing the quest
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);

            currentBackgroundMusic = Sound.MusicNames.scrooge;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("literature.bnk");

            background.Add(content.Load<Texture2D>("Maps\\Literature\\ChristmasCarol\\WalkInSafe\\background"));

            // The same two shimmer event names and count are released in UnloadNPCContent, so any
            // change here must be made there too.
            Sound.LoadSoundEvents(new string[] { "object_item_shimmer_play", "object_item_shimmer_stop" }, 2);

            foreach (ElfGhostFollower g in SideQuestManager.ghostFollowers)
            {
                g.LoadContent(this);
            }

            LoadNPC("Jarod Khan", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            Sound.UnloadSoundEvents(new string[] { "object_item_shimmer_play", "object_item_shimmer_stop" }, 2);

            foreach (ElfGhostFollower g in SideQuestManager.ghostFollowers)
            {
                g.UnloadContent(this);
            }

            UnloadNPC("Jarod Khan", null, "student_male", false);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_haunted_mansion");

        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // After pickup, PickUp is called every frame instead of Update.
            if (!game.ChapterTwo.ChapterBooleans["foundIceNecklace"])
                sparkles.Update();
            else
                sparkles.PickUp();
            
            // The flag test keeps a second interact press from granting another necklace.
            if (player.VitalRec.Intersects(sparkles.rec) && HelperMethods.InteractPressed() && !game.ChapterTwo.ChapterBooleans["foundIceNecklace"])
            {
                player.AddEquipment(new IceNecklace(), true, true, 1, -1);
                game.ChapterTwo.ChapterBooleans["foundIceNecklace"] = true;

                Chapter.effectsManager.AddFoundItem("Ice Necklace", Game1.equipmentTextures["Ice Necklace"], "", 180);
            }

            foreach (ElfGhostFollower g in SideQuestManager.ghostFollowers)
            {
                g.Update();
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // This relies on AddPlatforms having filled platforms before SetPortals, which the
            // constructor's call order ensures.
            toCentralCorridor = new Portal(712, platforms[0], "Walk In Safe", Portal.DoorType.none);
        }


        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (!game.ChapterTwo.ChapterBooleans["foundIceNecklace"])
            {
                // The necklace sprite is drawn 3 pixels below the sparkle origin at 80% opacity.
                s.Draw(game.EquipmentTextures["Ice Necklace"], new Vector2(436, 438), Color.White * 0.8f);
                sparkles.Draw(s);
            }

            foreach (ElfGhostFollower g in SideQuestManager.ghostFollowers)
            {
                g.Draw(s);
            }
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this exit with the corridor's static portal, so both maps' SetPortals must
            // have run before this.
            portals.Add(toCentralCorridor, CentralCorridor.toWalkInSafe);
        }
    }
}
