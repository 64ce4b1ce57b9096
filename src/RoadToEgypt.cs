/*
 * Defines one map level: the constructor lays out geometry, NPCs, portals, a quest sign, a chest
 * tied to a melt enemy and two torches, and LoadContent then loads the art and starts the portal
 * sound emitters. Each frame, Update plays music and ambience, tops up the cactus and vulture
 * enemies, switches two portals on or off from chapter flags, and advances backgroundTimer. Draw
 * reads backgroundTimer and its own rip counters to animate the tear and the chapter-four patch.
 * The portal fields are created in SetPortals and read by the emitter setup, Update and Draw, so
 * SetPortals must run before any of them.
 */
using Microsoft .Xna .Framework ;
using Microsoft .Xna .Framework .Graphics ;
using System ;
using System .Collections .Generic ;
using System .Linq ;
using System .Text ;

namespace CynoNix
{
   class RoadToEgypt :MapClass
   {
     /// <summary>
     /// Static, so every construction of this map replaces them through SetPortals.
     /// </summary>
     public static Portal toDryDesert, toDistantDesert, toEgypt, toLostHallway, toRift ;
     /// <summary>
     /// ripDelay counts Draw calls until the next rip frame; ripFrame indexes rip and stays within
     /// 0 to 31.
     /// </summary>
     int ripDelay = 5, ripFrame ;
     Texture2D foreground, sky, parallax, sun, parallax2, parallax3, ghostDoor, ch4Patch, ch4Patch2 ;
     /// <summary>
     /// Cycles 0 to 10 in Update; Draw compares it with 5 to flip between the two chapter-four
     /// patch textures.
     /// </summary>
     int backgroundTimer ;
     DoorLock ghostLock ;
     TreasureChest chest ;
     RogueHamMelt evilMelt ;
     SoundEmitter tearSound ;
     Dictionary <string ,Texture2D >rip ;
     SoundEmitter tear ;

     public RoadToEgypt (List <Texture2D >bg ,Game1 g , ref Player play ) : base (bg, g , ref play )
     {
       // mapRec.Y is -2000 + 1080 = -920, so the map's bottom edge sits at y 1080 and every
       // placement below is written as mapRec.Y plus an offset.
       mapHeight =2000 ; mapWidth =5980 ; mapName ="Road to Egypt" ; mapRec =new Rectangle (0 ,-mapHeight +1080 ,mapWidth ,mapHeight );
       // Update refills enemies whenever fewer than 7 are in the map.
       enemyAmount =7 ;
       zoomLevel =0.95f ;
       yScroll =true ;

       // Platforms must exist first, because SetPortals anchors three portals on platforms[0].
       AddPlatforms ();
       AddBounds ();
       AddNPCs ();
       SetPortals ();

       mapWithMapQuest =true ;

       // Live counts per enemy type; the respawn methods increment them, and their keys must match
       // these strings exactly.
       enemyNamesAndNumberInMap .Add ("Sexy Saguaro", 0 );
       enemyNamesAndNumberInMap .Add ("Furious Ferocactus", 0 );
       enemyNamesAndNumberInMap .Add ("Burnie Buzzard", 0 );

       // The sign's single task asks for 15 Sexy Saguaro kills; Update marks it complete once
       // CheckMapQuestTask passes.
       MapQuestSign newMapQuest =new MapQuestSign (2664 ,mapRec .Y +1182 , "Hunt 15 Sexy Saguaro",
         new List <MapQuestTask >{ new MapQuestTask ("Sexy Saguaro", 15 ) }, player, new List <object >{new CactusFists (), new Experience (5150 ),
           new Karma (3 )}, false );
       mapQuestSigns .Add ("1", newMapQuest );

       // The chest at x 4194 holds a CactusSuit and is bound to evilMelt through ImprisonChest
       // once the melt is registered as interactive object "1".
       chest =new TreasureChest (4194 ,mapRec .Y +927, player, 10f, new CactusSuit (), this, false );
       evilMelt =new RogueHamMelt (4389 ,mapRec .Y +617, player, false, new List <string >(), 2, Skill .SkillTag .Strategic ,
           Skill .SkillTier .Ok ,true ,true );

       interactiveObjects .Add ("1", evilMelt );
       chest .ImprisonChest (ref evilMelt );
       treasureChests .Add ("1",chest );

       // Keys "2" and "3" follow the melt's "1" in the same dictionary.
       interactiveObjects .Add ("2", new PyramidTorch (2377 ,mapRec .Y +1038, PyramidTorch .FireColor.orange ,true ,1 ));
       interactiveObjects .Add ("3",new PyramidTorch (3783 ,mapRec .Y +1038, PyramidTorch .FireColor .orange ,true ,1));

       currentBackgroundMusic =Sound .MusicNames .egypt ;
     }

     public override void LoadContent ()
     {
       base .LoadContent ();
       background .Add (content .Load <Texture2D >(@"Maps\History\RoadToEgypt\background"));
       background .Add (content .Load <Texture2D >(@"Maps\History\RoadToEgypt\background2"));
       foreground =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\foreground");
       sky =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\sky");
       parallax =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\parallax");
       parallax2 =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\parallax2");
       parallax3 =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\parallax3");
       sun =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\sun");
       ghostDoor =content .Load <Texture2D >("GhostDoor");
       ch4Patch =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\ch4Patch");
       ch4Patch2 =content .Load <Texture2D >(@"Maps\History\RoadToEgypt\ch4Patch2");

       // Draw indexes this dictionary by position for animation frames 0 to 31 and by the key
       // "dimensional rip healed" for the closed state.
       rip =ContentLoader .LoadContent (content ,@"Maps\Music\Bridge of Armanhand\rip");

       LoadNPC ("Portal Repair Specialist", null , "student_male" ,false);
       LoadNPC ("Amelia Earhart", null , "student_male" ,false);
       LoadNPC ("Hologram", null , "student_male" ,false);

       // Loaded with the same name array and count that UnloadNPCContent later unloads.
       Sound .LoadSoundEvents (new string []{ "small_tear_loop_start"}, 1);

       // Emitters are placed at portal positions, so this runs only after SetPortals in the
       // constructor has created them.
       SetSoundEmittersOnEnter ();
     }

     public override void SetSoundEmittersOnEnter ()
     {
       base .SetSoundEmittersOnEnter ();
       // After the Clear, the tearSound emitter is set up first and tear second, and the index 1
       // read below stands for the toRift emitter.
       soundEmitters .Clear ();
       SetUpSoundEmitter (ref tearSound ,toDistantDesert .PortalRecX ,toDistantDesert .PortalRecY, false );
       tearSound .Update ();

       // The same chapter-four condition makes toDistantDesert usable in Update and draws the
       // patch in Draw, so the sound, the portal and the visual appear together.
       if (game .ChapterFour .AlteredHistoryRoom () && game .ChapterFour.ChapterBooleans ["finishedJuliusQuestScenePlayed"] )
         Sound .PlaySoundEvent (tearSound .soundObject , "small_tear_loop_start");

       SetUpSoundEmitter (ref tear ,toRift .PortalRecX ,toRift .PortalRecY, false  );
       // The hum at the rift plays until the central sands rift is completed.
       if (!game .ChapterTwo .ChapterBooleans ["centralSandsRiftCompleted"] )
       {
         soundEmitters [1].Update ();
         Sound .PlaySoundEvent (soundEmitters [1].soundObject , "object_tear_hum_loop");
       }
     }

     public override void LoadEnemyData ()
     {
       base .LoadEnemyData ();

       EnemyContentLoader .FuriousFerocactusEnemy (content);
       EnemyContentLoader .SexySaguaroEnemy (content);
       EnemyContentLoader .BurnieBuzzardEnemy (content);
     }

     public override void UnloadNPCContent ()
     {
       base .UnloadNPCContent ();

       UnloadNPC ("Amelia Earhart", null , "student_male" ,false);
       UnloadNPC ("Portal Repair Specialist", null , "student_male" ,false);
       UnloadNPC ("Hologram", null, "student_male" ,false );

       Sound .UnloadSoundEvents (new string []{"small_tear_loop_start"}, 1);
     }

     /// <summary>
     /// The cap is 10 Sexy Saguaro until the chapter state passes p1_finishChapterQuest; after that
     /// the cap drops to 5 and Furious Ferocactus also spawn, up to 5 each, while enemyAmount still
     /// limits the total to 7.
     /// </summary>
     public override void RespawnGroundEnemies ()
     {
       int maxVal =10 ;
       if (game .chapterState >Game1 .ChapterState .p1_finishChapterQuest )
       {
         maxVal =5 ;
         if (enemyNamesAndNumberInMap ["Furious Ferocactus"] <maxVal)
         {
           // The base call runs before each spawn; pos, platformNum and monsterX, read below, are
           // fields this method uses after it.
           base .RespawnGroundEnemies ();
           FuriousFerocactus enemy =new FuriousFerocactus (pos ,"Furious Ferocactus", game, ref player, this, Enemy .EnemyLevel .basic );
           // Stands the enemy on the chosen platform with a 10-pixel gap: for a platform top at
           // 500 and an enemy 120 tall, monsterY is 370.
           monsterY =platforms [platformNum].Rec .Y -enemy.Rec .Height -10;
           HelperMethods .Clamp (monsterX, 300 ,mapWidth -500 );

           enemy .Position =new Vector2 (monsterX ,monsterY);
           enemy .TimeBeforeSpawn =30;

           Rectangle tempRec =new Rectangle (enemy.RecX ,monsterY , enemy.Rec.Width ,enemy.Rec .Height );
           // A spawn that would overlap the player is dropped without raising the counter, so a
           // later Update tries again.
           if (!tempRec .Intersects (player .Rec ))
           {
             enemy .UpdateRectangles ();
             enemyNamesAndNumberInMap ["Furious Ferocactus"]++;
             AddEnemyToEnemyList (enemy );
           }
         }
       }

       // Saguaros respawn at every chapter state, capped by maxVal.
       if (enemyNamesAndNumberInMap ["Sexy Saguaro"] <maxVal)
       {
         base .RespawnGroundEnemies ();
         SexySaguaro enemy =new SexySaguaro (pos ,"Sexy Saguaro", game, ref player, this , Enemy .EnemyLevel .basic);
         monsterY =platforms [platformNum].Rec .Y -enemy.Rec .Height -10;
         HelperMethods .Clamp (monsterX, 300 ,mapWidth -500 );

         enemy .Position =new Vector2 (monsterX, monsterY );
         enemy .TimeBeforeSpawn =30;

         Rectangle tempRec =new Rectangle (enemy.RecX ,monsterY , enemy.Rec.Width ,enemy.Rec .Height );
         if (!tempRec .Intersects (player .Rec ))
         {
           enemy .UpdateRectangles ();
           enemyNamesAndNumberInMap ["Sexy Saguaro"]++;
           AddEnemyToEnemyList (enemy );
         }
       }
     }

     /// <summary>
     /// At most 5 buzzards; Update calls this only after p1_finishChapterQuest.
     /// </summary>
     public override void RespawnFlyingEnemies (Rectangle mapRec )
     {
       base .RespawnFlyingEnemies (mapRec );
       if (enemyNamesAndNumberInMap ["Burnie Buzzard"] <5)
       {
         BurnieBuzzard enemy =new BurnieBuzzard (pos , "Burnie Buzzard", game, ref player, this , mapRec , Enemy .EnemyLevel .basic);

         Rectangle tempRec =new Rectangle (enemy.RecX ,monsterY , enemy.Rec.Width ,enemy.Rec .Height );
         // Skipped if the spawn rectangle overlaps the player; the counter is untouched, so a
         // later frame retries.
         if (!tempRec .Intersects (player .Rec ))
         {
           enemyNamesAndNumberInMap ["Burnie Buzzard"]++;
           AddEnemyToEnemyList (enemy );
         }
       }
     }

     public override void PlayBackgroundMusic ()
     { Sound .PlayTrack (currentBackgroundMusic .ToString () ,false ,"_play"); }

     public override void PlayAmbience ()
     { Sound .PlayAmbience ("ambience_desert"); }

     public override void Update ()
     {
       base .Update ();
       PlayBackgroundMusic ();
       PlayAmbience ();

       // Each call adds at most one enemy of each type, so a depleted map fills over several
       // frames.
       if (enemiesInMap .Count <enemyAmount )
       {
         if (game .chapterState >Game1 .ChapterState .p1_finishChapterQuest )
           RespawnFlyingEnemies (new Rectangle (1250 ,mapRec .Y +150, 4000 ,1000));
         RespawnGroundEnemies ();
       }

       // Evaluated every frame, so a flag that changes during the visit opens or closes the tear
       // at once.
       if (game .ChapterFour .AlteredHistoryRoom () && game .ChapterFour.ChapterBooleans ["finishedJuliusQuestScenePlayed"] )
         toDistantDesert .IsUseable =true;
       else
         toDistantDesert .IsUseable =false;

       // The rift entrance works only while the desertDimensions side quest is active and the rift
       // is not yet completed.
       if (game .CurrentQuests .Contains (game .SideQuestManager.desertDimensions ) && 
         !game .ChapterTwo .ChapterBooleans ["centralSandsRiftCompleted"] )
         toRift .IsUseable =true;
       else
         toRift .IsUseable =false;

       // Reads the first sign, the one added as "1", and keeps setting CompletedQuest each frame
       // while its task check passes.
       if (CheckMapQuestTask (mapQuestSigns .ElementAt (0).Value.mapQuestTasks [0]))
       {
         mapQuestSigns .ElementAt (0).Value.CompletedQuest =true;
       }

       // Goes up to 11 and resets to 0, an 11-frame cycle: Draw shows ch4Patch for 0 to 4 and
       // ch4Patch2 for 5 to 10.
       backgroundTimer ++;
       if (backgroundTimer >10)
         backgroundTimer =0;
     }

     public override void SetPortals ()
     {
       base .SetPortals ();

       // The lock is registered and handed by reference to toLostHallway, which is a Door-type
       // portal.
       ghostLock =new DoorLock ("Portable Ghost Sucker");
       doorLocks .Add ("1", ghostLock );

       toDryDesert =new Portal (50 ,platforms [0] , "Road to Egypt", Portal.DoorType.none );
       toEgypt =new Portal (3057 , platforms [0], "Road to Egypt", Portal .DoorType. none);
       // toLostHallway and toRift hang at a fixed height from mapRec.Y rather than on a platform.
       toLostHallway =new Portal (3747 , mapRec .Y +350 +(int ) game .portalSize .Y , "Road to Egypt", ref ghostLock , Portal.DoorType.Door); ;
       toDistantDesert =new Portal (5770 , platforms [0], "Road to Egypt", Portal .DoorType. Tear);
       toRift =new Portal (3000 , mapRec .Y +350 +(int ) game .portalSize .Y , "Road to Egypt", Portal.DoorType.Tear); ;
     }

     public override void Draw (SpriteBatch s)
     {
       base .Draw (s);

       // ripDelay starts at 5, so the first frame change comes after five draws; from then on it
       // is reset to 1 and the rip advances every Draw call, wrapping after frame 31.
       ripDelay --;
       if (ripDelay <=0)
       {
         ripFrame ++;
         ripDelay =1;
         if (ripFrame >31)
           ripFrame =0;
       }

       DrawGhostPortal (s, ghostDoor, toLostHallway );

       if (game.ChapterFour.AlteredHistoryRoom () && game .ChapterFour.ChapterBooleans ["finishedJuliusQuestScenePlayed"] )
       {
         if (backgroundTimer <5)
           s .Draw (ch4Patch ,new Vector2 (mapWidth -ch4Patch.Width ,mapRec .Y), Color .White );
         else
           s .Draw (ch4Patch2 ,new Vector2 (mapWidth -ch4Patch.Width ,mapRec .Y), Color .White );
       }

       // The open rip picks its frame by dictionary position, so rip must hold at least 32
       // entries.
       if (!game.ChapterTwo .ChapterBooleans ["centralSandsRiftCompleted"] )
         s .Draw (rip .ElementAt (ripFrame).Value , new Vector2(2678 ,mapRec .Y +127), Color.White );
       else
         s .Draw (rip ["dimensional rip healed"] , new Vector2(2678 ,mapRec .Y +127), Color.White );
     }

     /// <summary>
     /// Pairs each exit with the portal it leads to on the neighbouring map.
     /// </summary>
     public override void SetDestinationPortals ()
     {
       base .SetDestinationPortals ();

       portals .Add (toDryDesert, DryDesert .ToRoadToEgypt);
       portals .Add (toEgypt, Egypt .ToRoadToEgypt);
       portals .Add (toLostHallway , GhostHallway .toRoadToEgypt);
       portals .Add (toDistantDesert , DistantDesert .toRoadToEgypt);
       portals .Add (toRift , CentralSandsRift .ToCentralSands);
     }

     public override void DrawParallaxAndForeground (SpriteBatch s , Camera camera )
     {
       base .DrawParallaxAndForeground (s , camera );

       // The foreground uses camera.Transform directly, so it moves with the play layer and is
       // drawn over it.
       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .Transform);

       //foreground
       s .Draw (foreground ,new Vector2 (0 ,mapRec .Y +1593), Color.White );

       s .End ();
     }

     /// <summary>
     /// Layers are drawn back to front, each in its own Begin/End pair with a scroll factor given
     /// to GetTransform: sky 1, sun .1, parallax3 .15, parallax2 .2, parallax .35.
     /// </summary>
     public override void DrawBackgroundAndParallax (SpriteBatch s , Camera camera )
     {
       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .GetTransform (1,this ,game));

       //sky
       s .Draw (sky ,new Rectangle (0 ,mapRec .Y ,mapWidth ,mapHeight), Color.White );

       s .End ();

       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .GetTransform (.1f,this ,game));

       //sun
       s .Draw (sun ,new Vector2 (0 ,mapRec .Y), Color.White );

       s .End ();

       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .GetTransform (.15f,this ,game));

       //parallax3
       s .Draw (parallax3 ,new Vector2 (400 ,mapRec .Y +967), Color.White );

       s .End ();

       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .GetTransform (.2f,this ,game));

       //parallax2
       s .Draw (parallax2 ,new Vector2 (0 ,mapRec .Y +1083), Color.White );

       s .End ();

       s .Begin (SpriteSortMode.Deferred , BlendState.AlphaBlend , transformMatrix : camera .GetTransform (.35f,this ,game));

       //parallax
       s .Draw (parallax ,new Vector2 (0 ,mapRec .Y +1138), Color.White );

       s .End ();
     }
   }
}
