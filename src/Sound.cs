/*
 * Wraps the Wwise engine in one static facade that the rest of the game calls for all audio.
 * InitSound creates the engine, then CreateWwiseObjects loads the permanent banks, registers the
 * global, player and two music-blend game objects, and fills a fixed pool of positional sound
 * objects; ResetSound later clears everything and runs the same setup again. Music and ambience
 * are driven by posting events named as a track plus a suffix such as _play or _stop on the global
 * object. musicPlaying and ambiencePlaying remember what was started, so later calls can resume,
 * pause, stop or skip duplicates. Every method that reaches the engine first checks wwiseDisabled,
 * so with it set the bookkeeping still runs but no engine call is made.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using WwiseSharp;

namespace CynoNix
{
    /// <summary>
    /// All state is static, so the whole game shares one engine, one emitter pool and one set of
    /// play records; InitSound must run before any other member, because the records and objects
    /// are created there.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Each value's name, through ToString, becomes the stem of Wwise event names such as
        /// legend_play or legend_fadein_play, so renaming a value changes which event is posted.
        /// </summary>
        public enum MusicNames
        {
            /// <summary>
            /// PlayTrack treats the name none as a request to pause the current map's music rather
            /// than as a track to play.
            /// </summary>
            none,
	        noirhalls,
	        doingsciencelow,
	        doingsciencemed,
	        doingsciencehigh,
	        egyptianbattle,
	        timfight,
	        furryfuneral,
	        paulandalantheme,
	        bloodonthecourt,
	        noir_intro,
	        ventsnoir,
	        princessroom,
	        noir_showdown_music,
	        artroom,
	        beethoven_nonsense,
	        legend,
	        egypt,
	        battlefield_phase_1,
	        battlefield_phase_2,
	        pyramid,
            pyramid_basement,
	        pharaohfight,
            robattofight,
	        time_knight_march,
	        scrooge,
            jp_theme,
	        evilorgan,
	        princess_phase_01,
            princess_phase_02,
	        lost_hall,
	        pharaoh_fight_creepy_intro,
            pharaoh_gauntlet,
	        antivirus,
	        asp_fight,
	        frankenstein,
	        robatto_intro,
            daryltheme_instrumental,
            darylwedding,
            phantomblasters,
            doingsciencelow_glitch,
            doingsciencemid_glitch,
            doingsciencehigh_glitch
        }

        /// <summary>
        /// Ambience names started with a _play event; PlayAmbience uses it to skip duplicates and
        /// StopAllAmbience uses it to know which _stop events to post.
        /// </summary>
        public static List<string> ambiencePlaying;
        /// <summary>
        /// Keyed by lowercased track name; an entry records whether the track was last played,
        /// paused or marked stopped, and a missing key means the track is not tracked at all.
        /// </summary>
        public static Dictionary<string, PlayState> musicPlaying;

        /// <summary>
        /// paused entries are resumed with _resume events, while stopped entries are started again
        /// with a play event.
        /// </summary>
        public enum PlayState { playing, stopped, paused };
        public enum ReverbType { none, vents, city, science, cave, pyramid }
        /// <summary>
        /// Event names the scenes post by enum; ToString() gives the event's name.
        /// </summary>
        public enum SoundNames { Stop_Object, cutscene_hawk_cry, daryl_cleaner_loop_start, daryl_cleaner_loop_stop, daryl_cleaner_punch, eli_end_1, janitor_door_open, janitor_excited_play }
        public enum SoundEvents { karin_time_travel_defeat, object_pickup_misc }
        public enum AmbienceNames { ambience_quad }
        /// <summary>
        /// The event count LoadSoundEvents and UnloadSoundEvents take for a cutscene's single event.
        /// </summary>
        public static class SoundType { public const ushort Cutscene = 1; }

        /// <summary>
        /// Null until InitSound creates it and never created while wwiseDisabled is true, which is
        /// why every direct use sits behind that flag.
        /// </summary>
        public static WwiseSharpEngine Wwise;

        /// <summary>
        /// Object on which music, ambience and other non-positional events are posted; it is kept
        /// at the listener position.
        /// </summary>
        public static WwiseSharpGameObject wwiseGlobalObject;

        /// <summary>
        /// One shared transform, moved in place by SetCameraListenerPosition and handed again to
        /// the engine after each move.
        /// </summary>
        private static WwiseSharpTransform listenerPos;

        /// <summary>
        /// Reused every frame by UpdateWwise to carry the player's centre to wwisePlayerObject.
        /// </summary>
        private static WwiseSharpTransform playerPos;

        public static WwiseSharpGameObject wwisePlayerObject;

        /// <summary>
        /// Each blend object carries one track of a StartMusicBlend pair, the first routed to one
        /// tear bus send and the second to the other.
        /// </summary>
        public static WwiseSharpGameObject musicBlendObject1;

        public static WwiseSharpGameObject musicBlendObject2;

        /// <summary>
        /// Pool of positional emitters keyed by index 0 to 299; it stays empty when wwiseDisabled
        /// is set at creation.
        /// </summary>
        public static Dictionary<int, WwiseSoundObject> soundObjects;

        /// <summary>
        /// Records which zone banks are loaded so LoadZoneBank and UnloadZoneBank never load or
        /// unload the same bank twice; only the names added in CreateWwiseObjects are honoured.
        /// </summary>
        private static Dictionary<string, bool> loadedZoneBanks;

        /// <summary>
        /// Fixed IDs handed to RegisterGameObject for the four named objects; each differs from the
        /// others so the objects stay apart.
        /// </summary>
        private static uint wwiseGlobalObjectID = 1111111111;

        private static uint wwisePlayerObjectID = 1111111112;

        private static uint musicBlendObjectID_1 = 1111111113;

        private static uint musicBlendObjectID_2 = 1111111114;

        /// <summary>
        /// Index where the last usable emitter was found; AssignSoundObject starts its next scan
        /// here, and UnassignAllSoundObjects resets it to 0.
        /// </summary>
        public static int currentSoundObjectIndex = 0;

        /// <summary>
        /// Countdown, in calls to UpdateMultiplePositionLists; the multi-position update runs when
        /// it reaches 0 and it is then set back to 10.
        /// </summary>
        public static int updateMultiplePositionTime;

        /// <summary>
        /// Tracks posted by StartMusicBlend, kept so StopMusicBlend can post the matching _stop
        /// events; both are set to none afterwards.
        /// </summary>
        private static MusicNames track1;

        private static MusicNames track2;

        public static List<string> npcBarkBanksLoaded;

        public static ReverbType reverbType;

        /// <summary>
        /// Maps each reverb type except none to the effect ID passed to SetBusEffect;
        /// ReverbType.none has no entry, so passing it to EnableReverb makes the dictionary lookup
        /// throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<ReverbType, uint> reverbIDs;
        public static MusicNames musicName;

        // BECAUSE COMPILING IS HELL. SO DOES DOWNLOADING WWISESHARP
        public static bool wwiseDisabled = false;

        /// <summary>
        /// Fade level from 0 to 100 that scales musicVolume; IncrementBackgroundVolume and
        /// SetBackgroundVolume send this level times musicVolume over 100 as Music_Volume.
        /// </summary>
        public static float currentBackgroundVolume = 100;
        public static float musicVolume = 100;
        public static float soundVolume = 100;
        public static float masterVolume = 100;
        public static bool muted = false;

        /// <summary>
        /// The setter sends the raw option value as Music_Volume, without the fade scaling, and
        /// that value holds until the next fade step overwrites it.
        /// </summary>
        public static float MusicVolume
        {
            get
            {
                return musicVolume;
            }
            set
            {
                musicVolume = value;

                if (!wwiseDisabled)
                    SetRTPC("Music_Volume", musicVolume);
            }
        }
        /// <summary>
        /// Stores the option and forwards it as the Options_Effects_Volume RTPC; no clamping is
        /// done here.
        /// </summary>
        public static float SoundVolume
        {
            get
            {
                return soundVolume;
            }
            set
            {
                soundVolume = value;

                if (!wwiseDisabled)
                    SetRTPC("Options_Effects_Volume", soundVolume);
            }
        }
        /// <summary>
        /// Stores the option and forwards it as the Options_Master_Volume RTPC; no clamping is done
        /// here.
        /// </summary>
        public static float MasterVolume
        {
            get
            {
                return masterVolume;
            }
            set
            {
                masterVolume = value;

                if (!wwiseDisabled)
                    SetRTPC("Options_Master_Volume", masterVolume);
            }
        }

        public static bool nPCBarksOn = false;

        /// <summary>
        /// Must run after InitSound has created Wwise. The dictionaries are built as new instances,
        /// so a second call from ResetSound does not throw on duplicate keys and starts with every
        /// zone bank marked unloaded, which matches the banks ClearBanks has just dropped.
        /// </summary>
        public static void CreateWwiseObjects()
        {
            npcBarkBanksLoaded = new List<string>();

            loadedZoneBanks = new Dictionary<string, bool>();

            reverbIDs = new Dictionary<ReverbType, uint>();
            // Fixed effect IDs, passed unchanged to SetBusEffect and SetBusEffect2 by
            // EnableReverb.
            reverbIDs.Add(ReverbType.vents, 3854292571);
            reverbIDs.Add(ReverbType.city, 3888786832);
            reverbIDs.Add(ReverbType.science, 3999320713);
            reverbIDs.Add(ReverbType.cave, 4122393694);
            reverbIDs.Add(ReverbType.pyramid, 797712787);

            //zone banks are loaded in and off depending on maps
            loadedZoneBanks.Add("science.bnk", false);
            loadedZoneBanks.Add("vents.bnk", false);
            loadedZoneBanks.Add("goblin_fort.bnk", false);
            loadedZoneBanks.Add("noir.bnk", false);
            loadedZoneBanks.Add("music_wing.bnk", false);
            loadedZoneBanks.Add("pyramid.bnk", false);
            loadedZoneBanks.Add("literature.bnk", false);
            loadedZoneBanks.Add("history.bnk", false);
            loadedZoneBanks.Add("frankenstein.bnk", false);

            if (!wwiseDisabled)
            {
                // Bank names used below are resolved inside this folder, so the path is set before
                // the first LoadBank.
                Wwise.SetBasePath("Sound Banks\\");

                //banks we always need and never unload
                Wwise.LoadBank("Init.bnk");
                // Init.bnk is loaded first and the language is set before the content banks
                // global, ambience and music are loaded.
                Wwise.SetLanguage("English(US)");
                Wwise.LoadBank("global.bnk");
                Wwise.LoadBank("ambience.bnk");
                Wwise.LoadBank("music.bnk");

                //banks we don't load in, but might at some point. they need to be loaded in a different way
                Wwise.PrepareBank("cutscenes.bnk");
                Wwise.PrepareBank("objects.bnk");

                // Registration comes after the banks are loaded; the returned objects are what
                // every PostEvent and SetSwitch call goes through.
                wwiseGlobalObject = Wwise.RegisterGameObject(wwiseGlobalObjectID, "global");
                wwisePlayerObject = Wwise.RegisterGameObject(wwisePlayerObjectID, "player");

                // Both blend objects carry the name global but have their own IDs, so each can
                // play a different track at the same time.
                musicBlendObject1 = Wwise.RegisterGameObject(musicBlendObjectID_1, "global");
                musicBlendObject2 = Wwise.RegisterGameObject(musicBlendObjectID_2, "global");

                // Reverb starts muted; CheckIfMapHasReverb turns it on again for the maps it
                // lists.
                wwiseGlobalObject.PostEvent("Mute_Reverb");

                //I'm not sure what the listenerPos and playerPos do and why the values are the way they are but it works

                // I know they're something to do with the 3D positioning of sound, but theyre already handled by our sound objects, and now they just do echo
                listenerPos = new WwiseSharpTransform(0, 0, -2560);
                // The listener and the global object are given the same transform, so events
                // posted on the global object sit at the listener's own position.
                Wwise.SetListenerPosition(listenerPos);
                playerPos = new WwiseSharpTransform(0, 0, 0);
                wwiseGlobalObject.SetSinglePosition(listenerPos);
            }

            // Builds the emitter pool and empty music and ambience records; this runs even when
            // wwiseDisabled is set.
            CreateSoundObjects();
        }

        /// <summary>
        /// Audio entry point: creates and initialises the engine unless wwiseDisabled, runs the
        /// shared setup, then sets Science_Pool_Blend to -1000, the same starting value ResetSound
        /// restores.
        /// </summary>
        public static void InitSound()
        {
            if (!wwiseDisabled)
            {
                Wwise = new WwiseSharpEngine();
                Wwise.Init();
            }

            CreateWwiseObjects();

            SetRTPC("Science_Pool_Blend", -1000);
        }

        /// <summary>
        /// Every pooled emitter starts free with no user. When wwiseDisabled is set the pool stays
        /// empty, so AssignSoundObject returns null.
        /// </summary>
        public static void CreateSoundObjects()
        {
            ambiencePlaying = new List<string>();
            musicPlaying = new Dictionary<string, PlayState>();

            soundObjects = new Dictionary<int, WwiseSoundObject>();

            if (!wwiseDisabled)
            {
                //we can store 300 objects, but that's way too many. however the additional objects cost nothing to store and allow for more granular play control.
                for (int i = 0; i < 300; ++i)
                {
                    soundObjects.Add(i, new WwiseSoundObject((uint)i) { free = true, currentUser = null });
                }
            }
        }

        /// <summary>
        /// Hands an emitter to ob. The scan starts at currentSoundObjectIndex and takes the first
        /// emitter that is free or whose user is done: a dead Enemy, Projectile, SkillProjectile or
        /// ElfProjectile, a finished Cannonball, or any Sparkles at all. A taken-over emitter is
        /// rebound through SetObject and its old owner is not told. After the last index the scan
        /// goes on from index 0, and it gives up after one full pass over the pool.
        /// </summary>
        public static WwiseSoundObject AssignSoundObject(Object ob)
        {
            // store the last known index to avoid doing a bunch of redundant checks every time
            for (int n = 0, i = currentSoundObjectIndex; n < soundObjects.Count; ++n, ++i)
            {
                if (soundObjects[i].free ||
                        ((soundObjects[i].currentUser is Enemy && (soundObjects[i].currentUser as Enemy).dead) ||
                            (soundObjects[i].currentUser is Projectile && (soundObjects[i].currentUser as Projectile).dead) ||
                            (soundObjects[i].currentUser is SkillProjectile && (soundObjects[i].currentUser as SkillProjectile).Dead) ||
                            (soundObjects[i].currentUser is Cannonball && (soundObjects[i].currentUser as Cannonball).finished) ||
                            (soundObjects[i].currentUser is Sparkles) ||
                            (soundObjects[i].currentUser is ElfProjectile && (soundObjects[i].currentUser as ElfProjectile).dead)
                        )
                    )
                {
                    // Saving the hit index lets the next search begin here instead of at 0, past
                    // the run of emitters already in use.
                    currentSoundObjectIndex = i;
                    // will return a free/stopped sound object if it exists
                    return soundObjects[i].SetObject(ob);
                }

                // loop back around if we hit the limit
                if (i == soundObjects.Count - 1)
                    i = -1;
            }

            // Reached when the loop ends without a match, for example with the empty pool of a
            // disabled engine; callers must handle null.
            return null;
        }

        /// <summary>
        /// Null is accepted, so callers can pass back whatever AssignSoundObject returned.
        /// </summary>
        public static void UnassignSoundObject(WwiseSoundObject soundOb)
        {
            if (soundOb != null)
            {
                soundOb.FreeObject();
            }
        }

        /// <summary>
        /// Stop_All is posted first so nothing keeps playing on an emitter that is about to be
        /// reused; then every emitter is freed and the search restarts at index 0.
        /// </summary>
        public static void UnassignAllSoundObjects()
        {
            //stop sound object-based sounds from playing
            PlayGlobalSoundEvent("Stop_All");

            currentSoundObjectIndex = 0;
            for (int i = 0; i < soundObjects.Count; ++i)
            {
                UnassignSoundObject(soundObjects[i]);
            }
        }

        /// <summary>
        /// Per-frame step: moves the player object to the centre of the player's rectangle, lets
        /// the engine process its queued work with Update, then runs the throttled multi-position
        /// update.
        /// </summary>
        public static void UpdateWwise()
        {
            if (!wwiseDisabled)
            {
                playerPos.SetPosition(CynoNix.Game1.g.Player.Rec.Center.X, CynoNix.Game1.g.Player.Rec.Center.Y);
                wwisePlayerObject.SetSinglePosition(playerPos);

                Wwise.Update();

                UpdateMultiplePositionLists();
            }
        }

        /// <summary>
        /// Prepares the named events; the count given to the engine is the array's length.
        /// </summary>
        public static void LoadSoundEvents(string[] sounds, ushort numberOfSounds = 1)
        {
            if (!wwiseDisabled)
            {
                Wwise.LoadEvents(sounds, (ushort)sounds.Length);
            }
        }

        /// <summary>
        /// Releases events prepared earlier through LoadSoundEvents; the count is again the array's
        /// length.
        /// </summary>
        public static void UnloadSoundEvents(string[] sounds, ushort numberOfSounds = 1)
        {
            if (!wwiseDisabled)
            {
                Wwise.UnloadPreparedEvents(sounds, (ushort)sounds.Length);
            }
        }

        /// <summary>
        /// Loads a bank on demand. An SEHException from the native load is swallowed so the game
        /// goes on, while other exception types still reach the caller. Unlike LoadZoneBank,
        /// nothing records that the bank is loaded.
        /// </summary>
        public static void LoadSoundBank(string bankName)
        {
            if (!wwiseDisabled)
            {
                try
                {
                    Wwise.LoadBank(bankName);
                }
                catch (System.Runtime.InteropServices.SEHException)
                {
                    // load bank is throwing "can't find file" even when bank exists. possible Wwise bug but the game is functional otherwise,
                    // so I'm just suppressing the exception for now
                }
            }
        }

        /// <summary>
        /// Unloads a bank, swallowing SEHException in the same way LoadSoundBank does.
        /// </summary>
        public static void UnloadSoundBank(string bankName)
        {
            if (!wwiseDisabled)
            {
                try
                {
                    Wwise.UnloadBank(bankName);
                }
                catch (System.Runtime.InteropServices.SEHException)
                {
                    // load bank is throwing "can't find file" even when bank exists. possible Wwise bug but the game is functional otherwise
                }
            }
        }

        /// <summary>
        /// Sets a game parameter for every object rather than one; every volume, blend and playback
        /// speed change in this class goes through here.
        /// </summary>
        public static void SetRTPC(string rtpcName, float rtpcValue)
        {
            if (!wwiseDisabled)
                Wwise.SetGlobalRTPCValue(rtpcName, rtpcValue);
        }

        /// <summary>
        /// Called from UpdateWwise on each update but does its work only every tenth call. Example:
        /// starting from 0, the first call drops the counter to -1, runs the update and sets it to
        /// 10; the next nine calls only count down, and the tenth runs the update again.
        /// </summary>
        public static void UpdateMultiplePositionLists()
        {
            updateMultiplePositionTime -= 1;

            if (updateMultiplePositionTime <= 0)
            {
                updateMultiplePositionTime = 10;

                //update captain saxon boombox sound positions
                if (CaptainSax.saxPositions.Count > 0)
                {
                    // Each Captain Sax's sound position follows its boombox centre when it is not
                    // holding the boombox, and its own VitalRec centre when it is.
                    for (int i = 0; i < CaptainSax.allCaptainSax.Count; ++i)
                    {
                        if (!CaptainSax.allCaptainSax[i].hasBoombox)
                        {
                            // for some reason adding .rec.center to this doesn't work
                            CaptainSax.allCaptainSax[i].soundPositionObject.pos.X = CaptainSax.allCaptainSax[i].boombox.rec.Center.X;
                            CaptainSax.allCaptainSax[i].soundPositionObject.pos.Y = CaptainSax.allCaptainSax[i].boombox.rec.Center.Y;
                        }
                        else
                        {
                            CaptainSax.allCaptainSax[i].soundPositionObject.pos.X = CaptainSax.allCaptainSax[i].VitalRec.Center.X;
                            CaptainSax.allCaptainSax[i].soundPositionObject.pos.Y = CaptainSax.allCaptainSax[i].VitalRec.Center.Y;
                        }
                    }

                    // A fresh transform array is built on every pass from all stored sax
                    // positions, with z fixed at 0, and sent to the one shared
                    // captainSaxSoundObject, so that emitter sounds from every position at once;
                    // the pyramid torches are handled the same way, with their transforms used
                    // directly.
                    List<WwiseSharpTransform> transforms = new List<WwiseSharpTransform>();

                    foreach (CaptainSax.SaxPosition position in CaptainSax.saxPositions)
                    {
                        transforms.Add(new WwiseSharpTransform(position.pos.X, position.pos.Y, 0));
                    }

                    SetMultiplePositions(CaptainSax.captainSaxSoundObject, transforms.ToArray(), (ushort)CaptainSax.saxPositions.Count);
                }

                //update torch positions near the pyramid
                if (PyramidTorch.allPyramidTorches.Count > 0)
                    SetMultiplePositions(PyramidTorch.pyramidTorchSoundObject, PyramidTorch.allPyramidTorches.ToArray(), (ushort)PyramidTorch.allPyramidTorches.Count);
            }
        }


        /// <summary>
        /// Gives one emitter several positions at once; arrayLength tells the engine how many
        /// entries of positionArray to read. A null emitter, or one with no wwiseObject, is
        /// ignored.
        /// </summary>
        public static void SetMultiplePositions(WwiseSoundObject soundObject, WwiseSharpTransform[] positionArray, ushort arrayLength)
        {
            if (!wwiseDisabled)
            {
                if (soundObject != null && soundObject.wwiseObject != null)
                    soundObject.wwiseObject.SetMultiplePositions(positionArray, arrayLength);
            }
        }

        /// <summary>
        /// A switch set here affects only events posted later on this emitter, which is why
        /// PlayNPCSteppingSound sets Surface_Types before posting the footstep.
        /// </summary>
        public static void WwiseSetSwitch(WwiseSoundObject soundObject, string switchName, string switchValue)
        {
            if (!wwiseDisabled)
            {
                if (soundObject != null && soundObject.wwiseObject != null)
                    soundObject.wwiseObject.SetSwitch(switchName, switchValue);
            }
        }

        /// <summary>
        /// Same as WwiseSetSwitch but on the global object, so it applies to music, ambience and
        /// any other event posted globally.
        /// </summary>
        public static void WwiseSetGlobalSwitch(string switchName, string switchValue)
        {
            if (!wwiseDisabled)
            {
                if (wwiseGlobalObject != null)
                    wwiseGlobalObject.SetSwitch(switchName, switchValue);
            }
        }

        /// <summary>
        /// Switch on the player object, which carries the events posted through
        /// PlaySoundEventForPlayer.
        /// </summary>
        public static void WwiseSetPlayerSwitch(string switchName, string switchValue)
        {
            if (!wwiseDisabled)
            {
                if (wwisePlayerObject != null)
                    wwisePlayerObject.SetSwitch(switchName, switchValue);
            }
        }

        /// <summary>
        /// Sets an engine-wide Wwise state; no game object is involved, even though the parameters
        /// are named like a switch.
        /// </summary>
        public static void WwiseSetMusicState(string switchName, string switchValue)
        {
            if (!wwiseDisabled)
            {
                Wwise.SetState(switchName, switchValue);
            }
        }

        /// <summary>
        /// Moves the listener and the global object together, so globally posted sounds stay at the
        /// listener, as set up in CreateWwiseObjects.
        /// </summary>
        public static void SetCameraListenerPosition(float x, float y)
        {
            if (!wwiseDisabled)
            {
                listenerPos.SetPosition(x, y);
                Wwise.SetListenerPosition(listenerPos);
                wwiseGlobalObject.SetSinglePosition(listenerPos);
            }
        }

        /// <summary>
        /// Full audio reset: restores the game-wide RTPCs, unloads enemy banks, stops music,
        /// ambience and effects, drops every bank with ClearBanks, then rebuilds through
        /// CreateWwiseObjects. The stop events are posted while their banks are still loaded.
        /// </summary>
        public static void ResetSound()
        {
            if (!wwiseDisabled)
            {
                //reset gamewide rtpcs

                SetRTPC("Music_Playback_Speed", 100);
                SetRTPC("Science_Pool_Blend", -1000);
                EnemyContentLoader.UnloadEnemySoundBanks();

                StopAllMusic();
                StopAllAmbience();
                StopAllSoundEffects();
                Wwise.ClearBanks();
                CreateWwiseObjects();
                musicPlaying = new Dictionary<string, PlayState>();
                ambiencePlaying = new List<string>();

                // blendingMusic is not touched by the rebuild, so a blend left running still gets
                // its stop events here and its saved tracks cleared.
                StopMusicBlend();
            }
        }

        /// <summary>
        /// Loads a zone bank only when its name is one of the known zone banks and it is marked
        /// unloaded. The flag is set before the load, so if LoadBank throws, the bank stays marked
        /// loaded.
        /// </summary>
        public static void LoadZoneBank(string bankName)
        {
            if (!wwiseDisabled)
            {
                if (loadedZoneBanks.ContainsKey(bankName) && loadedZoneBanks[bankName] == false)
                {
                    loadedZoneBanks[bankName] = true;
                    Wwise.LoadBank(bankName);
                }
            }
        }

        /// <summary>
        /// Mirror of LoadZoneBank: unknown names and banks not marked loaded are ignored, so
        /// repeated calls unload a bank only once.
        /// </summary>
        public static void UnloadZoneBank(string bankName)
        {
            if (!wwiseDisabled)
            {
                if (loadedZoneBanks.ContainsKey(bankName) && loadedZoneBanks[bankName] == true)
                {
                    loadedZoneBanks[bankName] = false;
                    Wwise.UnloadBank(bankName);
                }
            }
        }

        /// <summary>
        /// Each call moves the fade one step. It first asks the current map to play its background
        /// music, then records newMusic as stopped if it is not tracked. While that track is not
        /// marked playing, the level drops by musicVolume / fadeTime; at 0 the map's
        /// currentBackgroundMusic becomes newMusic and all music stops. Once it is playing, the
        /// level rises by the same step up to musicVolume. Example: musicVolume 100 and fadeTime 50
        /// give a step of 2, so 50 calls take the level from 100 to 0.
        /// </summary>
        public static void ChangeBackgroundMusicWithFade(MusicNames newMusic, float fadeTime)
        {
            CynoNix.Game1.g.CurrentChapter.CurrentMap.PlayBackgroundMusic();

            if (!musicPlaying.ContainsKey(newMusic.ToString().ToLower()))
            {
                LimitPlayingSongs();
                musicPlaying.Add(newMusic.ToString().ToLower(), PlayState.stopped);
            }

            if (musicPlaying[newMusic.ToString().ToLower()] != PlayState.playing)
            {
                // With fadeTime 0 the float division gives infinity, which
                // IncrementBackgroundVolume clamps, so the fade completes in one call.
                IncrementBackgroundVolume(-musicVolume / fadeTime);

                if (currentBackgroundVolume <= 0)
                {
                    CynoNix.Game1.g.CurrentChapter.CurrentMap.currentBackgroundMusic = newMusic;

                    StopAllMusic();
                }
            }
            else
            {
                // The cap at musicVolume keeps the fade level from passing the option value, even
                // though IncrementBackgroundVolume allows up to 100.
                if (currentBackgroundVolume < musicVolume)
                {
                    IncrementBackgroundVolume(musicVolume / fadeTime);

                    if (currentBackgroundVolume > musicVolume)
                        currentBackgroundVolume = musicVolume;
                }
            }
        }

        /// <summary>
        /// Posts the fixed generic_spawn event on the given emitter; a null emitter is ignored.
        /// </summary>
        public static void PlayRandomRegularPoof(WwiseSoundObject soundObject)
        {
            if (!wwiseDisabled)
            {
                if (soundObject != null && soundObject.wwiseObject != null)
                    PlaySoundEvent(soundObject, "generic_spawn");
            }
        }

        /// <summary>
        /// Posts generic_spawn on the player object, if it has been registered.
        /// </summary>
        public static void PlayPlayerRandomRegularPoof()
        {
            if (!wwiseDisabled)
            {
                if (wwisePlayerObject != null)
                    PlaySoundEventForPlayer("generic_spawn");
            }
        }

        /// <summary>
        /// Posts generic_spawn on the global object, if it has been registered.
        /// </summary>
        public static void PlayGlobalRandomRegularPoof()
        {
            if (!wwiseDisabled)
            {
                if (wwiseGlobalObject != null)
                    PlayGlobalSoundEvent("generic_spawn");
            }
        }

        /// <summary>
        /// Forwards the new position to the emitter; a null emitter, such as one an empty pool
        /// returned, is skipped.
        /// </summary>
        public static void UpdateSoundObjectPosition(WwiseSoundObject soundObject, int x, int y, int z = 0)
        {
            if (soundObject != null)
            {
                soundObject.UpdateObjectPosition(x, y, z);
            }
        }

        /// <summary>
        /// Starts an ambience loop by posting name_play on the global object; names already running
        /// and the empty string are skipped, so repeated calls post only once.
        /// </summary>
        public static void PlayAmbience(string ambienceName)
        {
            if (!ambiencePlaying.Contains(ambienceName) && ambienceName != string.Empty)
            {
                ambiencePlaying.Add(ambienceName);
                PlayGlobalSoundEvent(ambienceName + "_play");
            }
        }

        /// <summary>
        /// Posts name_stop for each tracked loop, then forgets them all.
        /// </summary>
        public static void StopAllAmbience()
        {
            foreach (string ambientTrack in ambiencePlaying)
            {
                PlayGlobalSoundEvent(ambientTrack + "_stop");
            }

            ambiencePlaying.Clear();
        }

        /// <summary>
        /// Stops one loop only if it was recorded as started, so stopping a loop that never started
        /// posts nothing.
        /// </summary>
        public static void StopAmbience(string ambienceName)
        {
            if (ambiencePlaying.Contains(ambienceName) && ambienceName != string.Empty)
            {
                ambiencePlaying.Remove(ambienceName);
                PlayGlobalSoundEvent(ambienceName + "_stop");
            }
        }

        /// <summary>
        /// Guards StartMusicBlend and StopMusicBlend so a blend is started and stopped only once;
        /// it keeps its value across ResetSound.
        /// </summary>
        static bool blendingMusic = false;

        /// <summary>
        /// Plays two tracks at once, one on each blend object, each routed to its own tear bus send
        /// and started with its _fadein_play event after Enable_Tear_Music. A second call while
        /// blending is ignored, even with other tracks. The blend tracks are not put in
        /// musicPlaying, so PlayTrack, PauseTrack and StopTrack do not see them.
        /// </summary>
        public static void StartMusicBlend(MusicNames t1, MusicNames t2)
        {
            if (!wwiseDisabled)
            {
                if (!blendingMusic)
                {
                    musicBlendObject1.SetTearBusSend1();
                    musicBlendObject2.SetTearBusSend2();

                    blendingMusic = true;

                    track1 = t1;
                    track2 = t2;

                    musicBlendObject1.PostEvent("Enable_Tear_Music");


                    musicBlendObject1.PostEvent(track1.ToString() + "_fadein_play");
                    musicBlendObject2.PostEvent(track2.ToString() + "_fadein_play");
                }
            }
        }

        /// <summary>
        /// Undoes StartMusicBlend: disables the tear music, posts each track's _stop, clears the
        /// saved tracks and removes the reverb sends. Does nothing unless a blend is running.
        /// </summary>
        public static void StopMusicBlend()
        {
            if (!wwiseDisabled)
            {
                if (blendingMusic)
                {
                    blendingMusic = false;

                    musicBlendObject1.PostEvent("Disable_Tear_Music");

                    musicBlendObject1.PostEvent(track1.ToString() + "_stop");
                    musicBlendObject2.PostEvent(track2.ToString() + "_stop");

                    track1 = MusicNames.none;
                    track2 = MusicNames.none;

                    musicBlendObject1.RemoveTearReverbSend();
                    musicBlendObject2.RemoveTearReverbSend();
                }
            }
        }

        /// <summary>
        /// Stops a playing or paused track and removes its record; a track marked stopped, or not
        /// tracked at all, posts no event. Example: StopTrack("Legend", true) posts
        /// legend_fadeout_stop.
        /// </summary>
        public static void StopTrack(string trackName, bool fadeout = false)
        {
            trackName = trackName.ToLower();

            if (musicPlaying.ContainsKey(trackName))
            {
                if (musicPlaying[trackName] == PlayState.playing || musicPlaying[trackName] == PlayState.paused)
                {
                    musicPlaying.Remove(trackName);

                    if (fadeout)
                        PlayGlobalSoundEvent(trackName + "_fadeout_stop");
                    else
                        PlayGlobalSoundEvent(trackName + "_stop");
                }
            }
        }

        /// <summary>
        /// Stop_Music is posted on the global object and every record is dropped, so the next
        /// PlayTrack for any song posts a fresh play event.
        /// </summary>
        public static void StopAllMusic()
        {
            PlayGlobalSoundEvent("Stop_Music");
            musicPlaying.Clear();
        }


        /// <summary>
        /// Pauses whatever track the current map names as its background music.
        /// </summary>
        public static void PauseCurrentMusic()
        {
            PauseTrack(CynoNix.Game1.g.CurrentChapter.CurrentMap.currentBackgroundMusic.ToString());
        }

        /// <summary>
        /// Resumes the map's background music through PlayTrack, which posts _resume when the track
        /// is paused and _play when it is marked stopped or not tracked.
        /// </summary>
        public static void ResumeCurrentMusic()
        {
            PlayTrack(CynoNix.Game1.g.CurrentChapter.CurrentMap.currentBackgroundMusic.ToString(), false, "_play");
        }

        /// <summary>
        /// Trims only while the chapter is loading or changing maps, and only when more than five
        /// tracks are recorded; it then stops the first entry in the dictionary's enumeration order
        /// while more than two remain. In any other state the record can grow past five.
        /// </summary>
        public static void LimitPlayingSongs()
        {
            //Ensure that no more than 5 background songs are playing at once

            if (musicPlaying.Count > 5 && CynoNix.Game1.g.CurrentChapter != null)
            {
                if (CynoNix.Game1.g.CurrentChapter.state == Chapter.GameState.loading ||
                CynoNix.Game1.g.CurrentChapter.state == Chapter.GameState.ChangingMaps)
                {
                    while (musicPlaying.Count > 2)
                    {
                        string oldestTrack = musicPlaying.ElementAt(0).Key;
                        StopTrack(oldestTrack);
                        musicPlaying.Remove(oldestTrack);
                    }
                }
            }
        }

        /// <summary>
        /// Lowercases the name, then acts on its record. An untracked track is added as playing and
        /// started with name plus playString, or name_fadein_play when fadein is set; a paused one
        /// is resumed; a stopped one is started again; one already playing is left alone. Nothing
        /// plays while the player is levelling up, and the name none pauses the map's current music
        /// whether or not the player is levelling up.
        /// </summary>
        public static void PlayTrack(string musicName, bool fadein = false, string playString = "_play")
        {
            musicName = musicName.ToLower();

            if (musicName != ("none") && !CynoNix.Game1.g.Player.LevelingUp)
            {
                if (!musicPlaying.ContainsKey(musicName))
                {
                    // Trimming runs before the new record is added, so the track being started can
                    // never be the one stopped.
                    LimitPlayingSongs();

                    musicPlaying.Add(musicName, PlayState.playing);


                    if (fadein)
                        PlayGlobalSoundEvent(musicName + "_fadein_play");
                    else
                        PlayGlobalSoundEvent(musicName + playString);
                }
                else if (musicPlaying[musicName] == PlayState.paused)
                {
                    musicPlaying[musicName] = PlayState.playing;

                    if (fadein)
                        PlayGlobalSoundEvent(musicName + "_fadein_resume");
                    else
                        PlayGlobalSoundEvent(musicName + "_resume");
                }
                else if (musicPlaying[musicName] == PlayState.stopped)
                {
                    musicPlaying[musicName] = PlayState.playing;

                    if (fadein)
                        PlayGlobalSoundEvent(musicName + "_fadein_play");
                    else
                        PlayGlobalSoundEvent(musicName + playString);
                }
            }
            else if (musicName == "none")
            {
                PauseCurrentMusic();
            }
        }

        /// <summary>
        /// Only a track recorded as playing is paused, so pausing twice posts one _pause and
        /// pausing an unknown track does nothing.
        /// </summary>
        public static void PauseTrack(string musicName)
        {
            musicName = musicName.ToLower();

            if (musicName != ("none"))
            {
                if (musicPlaying.ContainsKey(musicName))
                {
                    if (musicPlaying[musicName] == PlayState.playing)
                    {
                        musicPlaying[musicName] = PlayState.paused;
                        PlayGlobalSoundEvent(musicName + "_pause");
                    }
                }
            }
        }

        /// <summary>
        /// Adds incrementVolume to the fade level, clamps it to 0..100 and sends the scaled result.
        /// Example: level 90 plus 20 clamps to 100, and with musicVolume 80 the RTPC gets 100 * 0.8
        /// = 80.
        /// </summary>
        public static void IncrementBackgroundVolume(float incrementVolume)
        {
            currentBackgroundVolume += incrementVolume;

            if (currentBackgroundVolume < 0)
                currentBackgroundVolume = 0;

            if (currentBackgroundVolume > 100)
                currentBackgroundVolume = 100;

            if (!wwiseDisabled)
                SetRTPC("Music_Volume", (currentBackgroundVolume) * (musicVolume / 100));
        }

        /// <summary>
        /// Sets the fade level directly with the same clamp and scaling. Example: volume 150 with
        /// musicVolume 50 stores 100 and sends 50.
        /// </summary>
        public static void SetBackgroundVolume(float volume)
        {
            if (volume < 0)
                volume = 0;
            if (volume > 100)
                volume = 100;

            currentBackgroundVolume = volume;

            if (!wwiseDisabled)
                SetRTPC("Music_Volume", (volume) * (musicVolume / 100));
        }

        /// <summary>
        /// Posts on one emitter; a null emitter, or one with no wwiseObject, is ignored, so a
        /// failed AssignSoundObject only leads to silence.
        /// </summary>
        public static void PlaySoundEvent(WwiseSoundObject soundObject, string eventName)
        {
            if (!wwiseDisabled)
            {
                if (soundObject != null && soundObject.wwiseObject != null)
                    soundObject.wwiseObject.PostEvent(eventName);
            }
        }

        /// <summary>
        /// Posts on the player object, which UpdateWwise keeps at the player's centre.
        /// </summary>
        public static void PlaySoundEventForPlayer(string eventName)
        {
            if (!wwiseDisabled)
            {
                if (wwisePlayerObject != null)
                    wwisePlayerObject.PostEvent(eventName);
            }
        }

        /// <summary>
        /// Posts on the global object; before CreateWwiseObjects has registered it, the call does
        /// nothing.
        /// </summary>
        public static void PlayGlobalSoundEvent(string eventName)
        {
            if (!wwiseDisabled)
            {
                if (wwiseGlobalObject != null)
                    wwiseGlobalObject.PostEvent(eventName);
            }
        }

        /// <summary>
        /// Pause_All, Resume_All and Stop_All are all posted on the global object.
        /// </summary>
        public static void PauseAllSoundEffects()
        {
            PlayGlobalSoundEvent("Pause_All");
        }

        public static void ResumeAllSoundEffects()
        {
            PlayGlobalSoundEvent("Resume_All");
        }

        public static void StopAllSoundEffects()
        {
            PlayGlobalSoundEvent("Stop_All");
        }

        /// <summary>
        /// UpdateWwise checks wwiseDisabled again, so calling either one gives the same result.
        /// </summary>
        public static void UpdateSound()
        {
            if (!wwiseDisabled)
                UpdateWwise();
        }

        /// <summary>
        /// The switch is set first and the event second, so the footstep uses the variant named
        /// after the platform type's enum value.
        /// </summary>
        public static void PlayNPCSteppingSound(Platform.PlatformType type, WwiseSoundObject soundObject)
        {
            if (!wwiseDisabled)
            {
                if (soundObject != null && soundObject.wwiseObject != null)
                {
                    WwiseSetSwitch(soundObject, "Surface_Types", type.ToString());
                    PlaySoundEvent(soundObject, "movement_footstep");
                }
            }
        }

        /// <summary>
        /// Posts Enable_Reverb and puts the type's effect on the bus; type must not be none.
        /// </summary>
        public static void EnableReverb(ReverbType type)
        {
            if (!wwiseDisabled)
            {
                wwiseGlobalObject.PostEvent("Enable_Reverb");
                Wwise.SetBusEffect(reverbIDs[type]);
            }
        }

        /// <summary>
        /// Puts one effect in each of the two bus slots; SetReverbCrossfade then picks the mix
        /// between them.
        /// </summary>
        public static void EnableReverb(ReverbType type, ReverbType type2)
        {
            if (!wwiseDisabled)
            {
                wwiseGlobalObject.PostEvent("Enable_Reverb");
                Wwise.SetBusEffect(reverbIDs[type]);
                Wwise.SetBusEffect2(reverbIDs[type2]);
            }
        }

        /// <summary>
        /// pans the two reverb effects linearly with a volume from range 0 to 1. 1 is all type2, 0 is all type1
        /// </summary>
        /// <param name="secondReverbVolume"></param>
        public static void SetReverbCrossfade(float secondReverbVolume)
        {
            if (!wwiseDisabled)
            {
                SetRTPC("Reverb_Blend", secondReverbVolume);
            }
        }

        /// <summary>
        /// Posts the same Mute_Reverb event that CreateWwiseObjects posts at start-up.
        /// </summary>
        public static void MuteReverb()
        {
            if (!wwiseDisabled)
            {
              wwiseGlobalObject.PostEvent("Mute_Reverb");
            }
        }

        /// <summary>
        /// Resets the crossfade to all first-type reverb, then enables reverb for the listed map
        /// names. For any other map this method neither mutes reverb nor changes the effect.
        /// </summary>
        public static void CheckIfMapHasReverb(string mapname)
        {
            if (!wwiseDisabled)
            {
                SetReverbCrossfade(0);
                switch (mapname)
                {
                    case "Upper Vents I":
                    case "Upper Vents II":
                    case "Upper Vents III":
                    case "Upper Vents IV":
                    case "Upper Vents V":
                    case "Upper Vents VI":
                    case "Side Vents I":
                    case "Side Vents II":
                    case "Furnace":
                        EnableReverb(ReverbType.vents);
                        break;
                    case "Coal Shaft":
                    case "663 Trials Later":
                        EnableReverb(ReverbType.cave);
                        break;
                    case "Science 101":
                    case "Science 102":
                    case "Science 103":
                    case "Science 104":
                        EnableReverb(ReverbType.science);
                        break;
                    case "The Grand Canal":
                    case "Axis of Creativity - Outskirts":
                    case "Vienna Streets":
                        EnableReverb(ReverbType.city);
                        break;
                    // Loads both the city and the science effects; with the crossfade just reset
                    // to 0, only the city reverb is heard until SetReverbCrossfade raises the
                    // value.
                    case "Ytivitaerc fo Sxia":
                        EnableReverb(ReverbType.city, ReverbType.science);
                        break;
                    case "Pyramid Entrance":
                    case "Outer Chamber":
                    case "Side Chamber I":
                    case "Side Chamber II":
                    case "Side Chamber III":
                    case "Side Chamber IV":
                    case "Main Chamber":
                    case "Audience Chamber":
                    case "Basement Stairs":
                    case "Pharaoh's Keep":
                    case "Chamber of Symmetry":
                    case "Inner Chamber":
                    case "Central Hall I":
                    case "Central Hall II":
                    case "Collapsing Room":
                    case "Forgotten Chamber I":
                    case "Forgotten Chamber II":
                    case "Emperor Boom-Boom's Tomb":
                    case "Pharaoh's Gate":
                    case "False Room":
                    case "Flower Sanctuary":
                    case "The Cliff of Ile":
                    case "The Pit of Long Falls":
                    case "Pharaoh's Road":
                    case "Pharaoh's Trap":
                    case "Hidden Passage":
                    case "Pyramid Chute":
                    case "Ancient Altar":
                    case "Eastern Chamber":
                    case "Center of the Pyramid":
                    case "The Scribe's Room":
                    case "Underground Tunnel I":
                    case "Underground Tunnel II":
                    case "The Pit":
                    case "Basement Entrance":
                    case "Darkened Chamber":
                    case "Small Treasure Room":
                    case "Resting Chamber":
                    case "The Moaning Hallway":
                    case "Hall of the Undead":
                    case "The Summoning Crypt":
                    case "Hall of Trials":
                    case "Burial Chamber":
                    case "Prison Chamber":
                    case "Torture Chamber":
                    case "Organ Storage Room Two":
                    case "Organ Storage Room One":
                    case "Organ Storage Room Three": 
                    case "Chamber 44":
                    case "Room of Offerings":
                    case "Tunnel of Certain Death":
                    case "Chamber of Corruption":
                    case "Butterfly Chamber":
                    case "Servant's Tunnel":
                    case "Count Roger's Lair":
                    case "Lair of the Asp":
                        EnableReverb(ReverbType.pyramid);
                        break;
                }
            }
        }

        /// <summary>
        /// Changes the music playback speed only while ChapterFour.AlteredHistoryRoom() returns
        /// true; otherwise the speed is left as it was, and ResetSound sets it back to 100.
        /// </summary>
        public static void CheckIfSlowMusic(string mapname)
        {
            if (CynoNix.Game1.g.ChapterFour.AlteredHistoryRoom())
            {
                switch (mapname)
                {
                    case "Battlefield":
                    case "Trenchfoot Field":
                    case "No Man's Valley":
                    case "Enemy Medical Camp":
                    case "Mikrov's Hill":
                    case "Stone Fort Gate":
                    case "Stone Fort - Central":
                    case "Stone Fort - West":
                    case "Stone Fort - East":
                    case "Stone Fort - Wasteland":
                    case "History's Floor":
                    case "Pillars of Creation":
                        {
                            //doesn't actually SLOW the music, I don't fully understand how Wwise works but it goes up or DOWN depending on the current pitch,
                            //kind of randomly. whatever. it's funny.
                            int r = CynoNix.Game1.randomNumberGen.Next(4);
                            // Next(4) returns 0 to 3, so one call in four sets a speed from 110 to
                            // 119 and the rest a speed from 75 to 85, because the upper bound of
                            // Next is exclusive.
                            if (r == 0)
                            {
                                SetRTPC("Music_Playback_Speed", CynoNix.Game1.randomNumberGen.Next(110,120));
                            }
                            else
                            {
                                SetRTPC("Music_Playback_Speed", CynoNix.Game1.randomNumberGen.Next(75, 86));
                            }
                            }
                        break;
                    case "Not a Battlefield":
                    case "Forest of Trenches":
                    case "City of Ghosts":
                    case "Lair of Cymbals":
                    case "Inside Bat Island":
                    case "Road's End":
                        // Always a speed from 75 to 85 here, picked again on each call.
                        SetRTPC("Music_Playback_Speed", CynoNix.Game1.randomNumberGen.Next(75,86));
                        break;
                    // Fixed speed of 110 for these two maps.
                    case "Shattered Stone Fortress":
                    case "Tower of Hands":
                        //music kind of speeds up in these places
                        SetRTPC("Music_Playback_Speed", 110);
                        break;
                    // Any other map, while the condition holds, goes back to the normal speed of
                    // 100.
                    default:
                        SetRTPC("Music_Playback_Speed", 100);
                        break;
                }
            }
        }
    }
}
