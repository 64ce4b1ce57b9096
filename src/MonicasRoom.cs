/*
 * Runs a single-screen bedroom map holding a readable handbook and an animated exit tear. Update
 * polls the handbook; the first time it has been read during normal play, a chapter-four flag is
 * set, the interaction prompts are cleared, the game switches to a cutscene state and a side-quest
 * scene is selected. The same step queues a quest notification and replaces one side-quest NPC's
 * dialogue, adding three random conversations. Separately, a frame counter steps through twenty
 * portal images, which Draw looks up by name.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace CynoNix
{
    class MonicasRoom : MapClass
    {
        public static Portal toAxis;

        /// <summary>
        /// Reading this note stand triggers the one-time scene in Update.
        /// </summary>
        NoteStand monicasHandbook;

        /// <summary>
        /// Counts down frames between portal animation steps. It starts at 5 but resets to 4, so
        /// the first step comes after 6 calls and each later one after 5.
        /// </summary>
        int portalFrameDelay = 5;
        /// <summary>
        /// Index from 0 to 19, appended to "Portal" to form dictionary keys such as Portal7.
        /// </summary>
        int portalFrame;

        int enemiesSpawned;

        /// <summary>
        /// Frames loaded from the PortalFrames folder. Draw looks them up by "Portal" plus the
        /// index, so the folder must supply keys Portal0 to Portal19.
        /// </summary>
        Dictionary<string, Texture2D> portal;

        public MonicasRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Monica's Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals reads platforms[0], so AddPlatforms must run first.
            SetPortals();

            monicasHandbook = new NoteStand(986, 454, player, false, "THE DWARVES & DRUIDS OFFICIAL HANDBOOK\nOwner: Monica Gribble\n\nAssemble your Guild - the time for adventure is nigh!\n\nIn Dwarves & Druids, the story is in YOUR hands! Become mighty heroes with your friends and experience an adventure unlike any other, complete with thrilling quests, deadly villains, rare treasures, exciting battles, daring rescues, and more! But don't forget, your Guild must always obey the Sacred Seven rules of Dwarves & Druids:  /page/ 1) Always strive for the best social rank! Exciting possibilities will present themselves to those with good repute. \n\n2) Always organize your quests! A Guild without organization is destined for failure.\n\n3) Always save your stats! It's easy to lose track of time on a grand journey.\n\n4) Learn as many skills as you can! You never know what will come in handy.\n\n5) Never forget your weapons! Danger comes hand in hand with adventure.\n\n6) Always carry a map! The realm is vast and awards many secrets to those who know where to look.\n\nBut the most important, Number One Rule of Dwarves & Druids is: \n\nHave fun!", true, true, DarylHoldingSomethingMenu.HoldingThing.Journal, 60, .025f);
            // Added under key "1"; Update polls its hasBeenRead state each frame.
            interactiveObjects.Add("1", monicasHandbook);

        }

        /// <summary>
        /// Called every frame from Update and uses the inherited currentBackgroundMusic, which this
        /// class never assigns.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>(@"Maps\Literature\MonicasRoom\background"));

            //load portal 

            portal = ContentLoader.LoadContent(content, @"Maps\History\InsideGreatWall\PortalFrames");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // Three conditions must hold: the handbook has been read, the chapter-four flag is
            // still unset, and the game is in the Game state. As a result the scene only starts
            // from normal play and runs at most once.
            if (monicasHandbook.hasBeenRead && !game.ChapterFour.ChapterBooleans["foundMonicasRoom"] && game.CurrentChapter.state == Chapter.GameState.Game)
            {
                // Set first so the block cannot run again, which would otherwise append the random
                // dialogue sets a second time.
                game.ChapterFour.ChapterBooleans["foundMonicasRoom"] = true;

                // Both prompt-rectangle lists are emptied before control passes to the cutscene.
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();

                // Leaving the Game state also makes the state check above fail while the scene
                // plays.
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.findingMonicasRoomScene;

                // Queues a quest-updated notice carrying the quest name from aStudyInBluePart4.
                Chapter.effectsManager.notificationQueue.Enqueue(new QuestUpdatedNotification(false, game.SideQuestManager.aStudyInBluePart4.QuestName));

                List<string> extraText = new List<string>(){
                    "Back again, eh? Did I ever tell you about the time I ran away from home and promised to never come back, but only lasted out on my own for a few hours?", 
                    "Boy did my pa give me some shit for that one. Talk about \"back so soon\" heheheh. Didn't even last a day in the wild. Of course, it wasn't really much of a wild to be honest.", 
                    "Not like home life was bad anyway, had no excuse to run away. Just somethin' I thought all kids do. So I did it. Speaking of kids, I'm sure as hell not ready for 'em. Wife's been on my case for weeks about trying for one.", 
                    "No thanks, I say. Little money pits is all they are. Strange phrase, isn't it? Money pit. I could use one of those. Better than the pit I have in the backyard right now, full of snakes and wasps.",
                };


                // The NPC is looked up by its name key on each line. ClearDialogue runs before the
                // new list is assigned, so these four lines become its whole main dialogue.
                game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].ClearDialogue();
                game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].Dialogue = extraText;

                // Each Add appends one conversation to randomDialogue. Because of the flag guard,
                // these three sets are added only once, after whatever the list already holds.
                game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].randomDialogue.Add(new List<string>()
                {
                    "Back again, eh? Say, shouldn't you students be headed home about now? What time do you kids go home nowadays? Heck, when I was your age I never knew what time it was. Didn't even have a home!",
                    "Ran away, I did. Packed up all my stuff in a sheet slung over my back with a stick and roughed it out in the railyards.", 
                    "'Course my dad worked in the railyards, so he wasn't all too happy when he found me given foot massages to bums for cash.",
                    "Yeah, he dragged me home and he and Ma gave me an earful for leaving the house without taking my baby sister outta the bath. Luckily she drank all the bathwater and slept in the tub til Ma got home. Come to think of it, I guess I did have a home...",
                    "Now sis, she grew up to be a helluva driver ed teacher. Me, I don't got what it takes for that line of work, I ain't allowed to drive anymore since the '97 World Series."
                });

                game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].randomDialogue.Add(new List<string>()
                {
                    "Hey, how do you keep that shirt of yours all clean around the pits? All my shirts look like I use mustard for deodorant, dang stains won't get out no matter how much I wash'm.",
                    "'Course I haven't owned a washing machine in ten years. I throw my clothes in the ballpit at MacBurger's whenever they get too dirty.", 
                    "The shelter I shower in usually has this big box of clothes there an' you can just take whatever you want. That's where I got this outfit here, in fact.",
                    "Slipped these puppies on, pawned off my wedding ring, bought a handle of vodka and woke up in the football field being dragged away by a bunch of other fellas dressed like me.",
                    "I tried tellin' them I was sposed to be pickin up my kids from my bookie before three, but it was after six anyway so hopefully their mother figured out where they were before blah blah blah blah..."
                });

                game.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].randomDialogue.Add(new List<string>()
                {
                    "Have you noticed all this blue around here? Like this electric blue shade-a blue? What's with all the blue? I've never been all too big on blue. I'm more of an autumn guy.", 
                    "If I had things my way, everything would be brown and orange and red all the time. Now those are some colors. I don't get why we got six colors anyways, you'd think just a couple would be enough.", "Panda bears, they got their colors figured out - they didn't need no frills or feathers or lights or anything like that. Just bears is all they are. Birds and lizards on the other hand, forget about it.",
                    "I don't trust nothin' with scaley feet, not since that dang iguana triggered a mine back in Khe Sanh and got me deaf in my right ear. Well... not so much deaf, I can hear fine out of it...", 
                    "But when people talk at a real specific pitch like somethin' high during the national anthem, like right at the end there when people add all those wobbly notes - which personally I blah blah blah blah..."
                });


            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Example trace: the delay goes 5, 4, ..., 0, -1; at -1 the frame advances and the
            // delay resets to 4. Frame 19 wraps to 0, so after the first step a full loop of 20
            // frames takes 100 calls.
            portalFrameDelay--;
            if (portalFrameDelay < 0)
            {
                portalFrame++;
                portalFrameDelay = 4;
                if (portalFrame > 19)
                {
                    portalFrame = 0;
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // A tear-type portal at X 113 on the base platform; the animated frames drawn in Draw
            // surround it.
            toAxis = new Portal(113 , platforms[0], mapName, Portal.DoorType.Tear);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Links the tear to AxisOfScience.toMonicasRoom.
            portals.Add(toAxis, AxisOfScience.toMonicasRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The 546 by 518 frame covers X -71 to 475 and Y 175 to 693, enclosing the portal at X
            // 113.
            s.Draw(portal["Portal" + portalFrame], new Rectangle(-71, mapRec.Y + 175, 546, 518), Color.White);
        }
    }
}
