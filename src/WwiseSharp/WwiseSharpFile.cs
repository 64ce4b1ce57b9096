/*
 * Wraps a native sound library exported from WwiseC.dll in two C# classes. The engine class
 * handles global work: init and shutdown, bank and event loading, states, global parameters,
 * listener position and language. The game-object class handles one sound source, identified by a
 * numeric id, and can post events, move, and set switches and parameters on it. RegisterGameObject
 * on the engine is how a game object is made: it builds the wrapper and registers the same id
 * natively, and every later call on that wrapper sends that id. All imports marshal strings as
 * UTF-16 and use the cdecl convention, and every method calls straight through without checking
 * that Init has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace WwiseSharp
{
    /// <summary>
    /// Sequential layout keeps x, y, z in declaration order as three 4-byte floats with no padding,
    /// 12 bytes in all. The native side receives this struct by value, so reordering or adding
    /// fields changes what it reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct WwiseSharpTransform
    {
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// Every parameter defaults to zero, so new WwiseSharpTransform(2, 3) gives (2, 3, 0).
        /// </summary>
        public WwiseSharpTransform(float x = 0, float y = 0, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        
        /// <summary>
        /// Only x and y change; z keeps whatever it held, which matters because callers send the
        /// whole struct, z included.
        /// </summary>
        internal void SetPosition(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
    #region WwiseSharpGameObject
    /// <summary>
    /// Holds only the numeric id it was built with; the native object is created and removed by
    /// WwiseSharpEngine.RegisterGameObject and UnregisterGameObject, not by this class.
    /// </summary>
    public class WwiseSharpGameObject: IDisposable
    {
        uint id;
        String name;
        /// <summary>
        /// Last position sent through this wrapper, kept so that SetPosition can resend the stored
        /// z along with new x and y.
        /// </summary>
        WwiseSharpTransform thisPosition;
        uint out_Position;
        UInt64 syncPlayingID;
        UInt64 musicPlayingID;
        UInt64 musicBeatDuration;
        UInt64 musicBarDuration;
        UInt64 musicGridDuration;
        UInt64 musicGridOffset;
    
        /// <summary>
        /// Each import binds to a native export by name; the entry point and parameter order must
        /// match the native signature exactly, since a cdecl mismatch is not detected when the code
        /// compiles.
        /// </summary>
        [DllImport("WwiseC.dll", EntryPoint = "PostEvent_id", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _PostEvent_id(uint eventId, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "PostEvent_name", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _PostEvent_name(String name, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "PostMusicSyncEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern uint _PostMusicSyncEvent(String eventName, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "SetPosition", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetPosition(uint gameObject, WwiseSharpTransform position);
        [DllImport("WwiseC.dll", EntryPoint = "SetMultiplePositions", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetMultiplePositions(uint gameObject, float[] positions, uint numPositions);
        [DllImport("WwiseC.dll", EntryPoint = "SetObjectRTPCValue_name", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetObjectRTPCValue_name(string name, float value, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "SetObjectRTPCValue_id", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetObjectRTPCValue_id(uint rtpcId, float value, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "SetSwitch_name", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetSwitch_name(string switchGroup, string switchName, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "SetSwitch_id", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetSwitch_id(uint switchGroup, uint switchId, uint gameObject);
        [DllImport("WwiseC.dll", EntryPoint = "SeekOnEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SeekOnEvent(string eventName, uint gameObject, uint seekTime);
        [DllImport("WwiseC.dll", EntryPoint = "SetAuxBus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetAuxBus(uint gameObject, float[] values, ushort numValues);
        [DllImport("WwiseC.dll", EntryPoint = "GetSourcePlayPosition", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern int _GetSourcePlayPosition(uint playingId);
        [DllImport("WwiseC.dll", EntryPoint = "GetPlayingSegmentInfo", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern WwiseSharpMusicInfo _GetPlayingSegmentInfo(uint playingId);
        [DllImport("WwiseC.dll", EntryPoint = "SetTearBusSend", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetTearBusSend(uint gameObject, uint auxBusId);
        [DllImport("WwiseC.dll", EntryPoint = "RemoveTearReverbSend", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _RemoveTearReverbSend(uint gameObject);

        public void Dispose()
        {
        }

        /// <summary>
        /// Only stores the id and label and zeroes the cached position; it does not register
        /// anything natively, so use WwiseSharpEngine.RegisterGameObject to obtain a working
        /// instance.
        /// </summary>
        public WwiseSharpGameObject(uint objectId, string label)
        {
            this.id = objectId;
            this.name = label;
            thisPosition = new WwiseSharpTransform();
            thisPosition.x = 0;
            thisPosition.y = 0;
            thisPosition.z = 0;
        }
        
        /// <summary>
        /// The finalizer routes through Dispose, so anything placed in Dispose also runs when the
        /// collector finalizes an undisposed object.
        /// </summary>
        ~WwiseSharpGameObject()
        {
            Dispose();
        }
        public uint GetAkObjectId()
        {
            return this.id;
        }
         public string GetLabelChar()
        {
            return this.name;
        }

         public void ActivateMarker()
         {

         }

         bool GetMarkerStatus() {return true;}
       
         /// <summary>
         /// Name and id overloads reach different native exports; the name is sent as a UTF-16
         /// string, and the id must already be the numeric event id the native side expects.
         /// </summary>
         public void PostEvent(String eventName)
         {
             _PostEvent_name(eventName, id);
         }

         public void PostEvent(uint eventId)
         {
             _PostEvent_id(eventId, id);
         }
        /// <summary>
        /// Replaces the whole cached transform, z included, before sending it, so later SetPosition
        /// calls keep this z.
        /// </summary>
        public void SetSinglePosition(WwiseSharpTransform position)
        {
            thisPosition = position;
            _SetPosition(id, position);
        }
        /// <summary>
        /// Sends the stored z with the new x and y; for example, after SetSinglePosition(1, 2, 5),
        /// SetPosition(3, 4) sends (3, 4, 5).
        /// </summary>
        public void SetPosition(float x, float y)
        {
            
            thisPosition.x = x;
            thisPosition.y = y;
            _SetPosition(id, thisPosition);
        }
        /// <summary>
        /// Flattens the transforms into x, y pairs and drops z; for example, (1, 2, 0) and (3, 4,
        /// 0) become [1, 2, 3, 4]. The cached position is not updated.
        /// </summary>
        public void SetMultiplePositions(WwiseSharpTransform[] positions, ushort numPositions)
        {
            List<float> finalPositions = new List<float>();
            foreach(WwiseSharpTransform pos in positions)
            {
                finalPositions.Add(pos.x);
                finalPositions.Add(pos.y);
            }
            // numPositions is passed as the caller gave it and is not derived from the array,
            // whose length is twice positions.Length.
            _SetMultiplePositions(id, finalPositions.ToArray(), numPositions);
        }

        public void SetObjectRTPCValue(uint rtpcId, float value)
        {
            _SetObjectRTPCValue_id(rtpcId, value, id);
        }
        public void SetObjectRTPCValue(String rtpcName, float value)
        {
            _SetObjectRTPCValue_name(rtpcName, value, id);
        }
        public void SetSwitch(uint switchGroupId, uint switchId)
        {
            _SetSwitch_id(switchGroupId, switchId, id);
        }
        public void SetSwitch(String switchGroupName, String switchName)
        {
            _SetSwitch_name(switchGroupName, switchName, id);
        }
        public void Seek(String eventName, uint position)
        {
            _SeekOnEvent(eventName, id, position);
        }
        /// <summary>
        /// The result depends only on the playing id passed in, not on this object's id, so any
        /// instance returns the same value for a given playing id.
        /// </summary>
        public int GetSourcePlayPosition(uint in_PlayingID)
        {
            return _GetSourcePlayPosition(in_PlayingID);
        }
        WwiseSharpMusicInfo GetPlayingSegmentInfo(uint in_PlayingID)
        {
            return _GetPlayingSegmentInfo(in_PlayingID);
        }
        /// <summary>
        /// Both tear-send methods pass a fixed numeric bus id in source together with this object's
        /// id; only the constant differs between them.
        /// </summary>
        public void SetTearBusSend1()
        {
            _SetTearBusSend(id, 3352644117U);
        }
        public void SetTearBusSend2()
        {
            _SetTearBusSend(id, 3352644118U);
        }
        /// <summary>
        /// Takes only the object id, so it works the same whichever of the two send methods was
        /// used before.
        /// </summary>
        public void RemoveTearReverbSend()
        {
            _RemoveTearReverbSend(id);
        }
    }
    #endregion // WwiseSharpGameObject

    #region WwiseSharpEngine
    /// <summary>
    /// Global controls for the native engine; it keeps no managed state, so every instance drives
    /// the same native engine.
    /// </summary>
    public class WwiseSharpEngine: IDisposable
    {
        [DllImport("WwiseC.dll", EntryPoint = "Init", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool _Init();
        [DllImport("WwiseC.dll", EntryPoint = "ProcessAudio", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _ProcessAudio();
        [DllImport("WwiseC.dll", EntryPoint = "Term", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _Term();
        [DllImport("WwiseC.dll", EntryPoint = "Suspend", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _Suspend();
        [DllImport("WwiseC.dll", EntryPoint = "WakeupFromSuspend", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _WakeupFromSuspend();
        [DllImport("WwiseC.dll", EntryPoint = "SetBasePath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetBasePath(string basePath);
        [DllImport("WwiseC.dll", EntryPoint = "SetLooseMediaBasePath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetLooseMediaBasePath(string basePath);
        [DllImport("WwiseC.dll", EntryPoint = "LoadBank", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _LoadBank(string bankName);
        [DllImport("WwiseC.dll", EntryPoint = "UnloadBank", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _UnloadBank(string bankName);
        [DllImport("WwiseC.dll", EntryPoint = "PrepareBank", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _PrepareBank(string bankName);
        /// <summary>
        /// String arrays are marshalled as an array of UTF-16 string pointers, and the count is a
        /// separate argument the native side relies on.
        /// </summary>
        [DllImport("WwiseC.dll", EntryPoint = "LoadEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _LoadEvent(string[] eventNames, uint numEvents);
        [DllImport("WwiseC.dll", EntryPoint = "ClearBanks", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _ClearBanks();
        [DllImport("WwiseC.dll", EntryPoint = "UnloadPreparedEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _UnloadPreparedEvent(string[] bankNames, uint numBanks);
        [DllImport("WwiseC.dll", EntryPoint = "ClearPreparedEvents", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _ClearPreparedEvents();
        [DllImport("WwiseC.dll", EntryPoint = "RegisterGameObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _RegisterGameObject(uint objId, string label);
        [DllImport("WwiseC.dll", EntryPoint = "UnregisterGameObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _UnregisterGameObject(uint objId);
        [DllImport("WwiseC.dll", EntryPoint = "UnregisterAllGameObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _UnregisterAllGameObject();
        [DllImport("WwiseC.dll", EntryPoint = "SetGlobalRTPCValue_name", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetGlobalRTPCValue_name(string name, float value);
        [DllImport("WwiseC.dll", EntryPoint = "SetGlobalRTPCValue_id", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetGlobalRTPCValue_id(uint rtpcId, float value);
        [DllImport("WwiseC.dll", EntryPoint = "SetState_name", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetState_name(string stateGroup, string state);
        [DllImport("WwiseC.dll", EntryPoint = "SetState_id", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetState_id(uint stateGroup, uint state);
        [DllImport("WwiseC.dll", EntryPoint = "SetListenerPosition", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetListenerPosition(WwiseSharpTransform akPosition);
        [DllImport("WwiseC.dll", EntryPoint = "SetPanningRule", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetPanningRule(uint panRule);
        [DllImport("WwiseC.dll", EntryPoint = "SetBusEffect", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetBusEffect(uint fxId);
        [DllImport("WwiseC.dll", EntryPoint = "SetBusEffect2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetBusEffect2(uint fxId);
        [DllImport("WwiseC.dll", EntryPoint = "SetLanguage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        protected static extern void _SetLanguage(string language);
        
        public void Dispose()
        {
        }
        /// <summary>
        /// Returns the native initialization result unchanged; no other method here checks it, so
        /// callers should test it before loading banks or registering objects.
        /// </summary>
        public bool Init()
        {


            return _Init();
        }
        public void Suspend()
        {

            _Suspend();
        }
        public void WakeupFromSuspend()
        {
            _WakeupFromSuspend();
        }
        public void SetBasePath(String basePath)
        {
            _SetBasePath(basePath);
        }
        /// <summary>
        /// Routes to the native loose-media base path setter, which is separate from the bank path
        /// set by SetBasePath.
        /// </summary>
        public void SetAudioSrcPath(String basePath)
        {
            _SetLooseMediaBasePath(basePath);
        }
        public void LoadBank(String bankName)
        {
            _LoadBank(bankName);
        }

        public void UnloadBank(string bankName)
        {
            _UnloadBank(bankName);
        }

        public void PrepareBank(string bankName)
        {
            _PrepareBank(bankName);
        }

        /// <summary>
        /// The ushort count widens to the native uint; it is passed as given, not taken from
        /// eventNames.Length.
        /// </summary>
        public void LoadEvents(string[] eventNames, ushort numEvents)
        {
            _LoadEvent(eventNames,numEvents);
        }

        public void ClearBanks()
        {
            _ClearBanks();
        }

        /// <summary>
        /// Same marshalling as LoadEvents: the array and an explicit count that is passed through
        /// unchanged.
        /// </summary>
        public void UnloadPreparedEvents(string[] eventNames, ushort numEvents)
        {
            _UnloadPreparedEvent(eventNames, numEvents);
        }

        public void ClearPreparedEvents()
        {
            _ClearPreparedEvents();
        }
        
        /// <summary>
        /// Creates the managed wrapper first and then registers the same id and label natively;
        /// calling this twice with one id returns two wrappers that send the same id.
        /// </summary>
        public WwiseSharpGameObject RegisterGameObject(uint objectId, String gameObjectLabel)
        {
            WwiseSharpGameObject newObject = new WwiseSharpGameObject(objectId, gameObjectLabel);
            _RegisterGameObject(objectId, gameObjectLabel);
            return newObject;
        }
        public void SetState(uint stateGroupId, uint stateId)
        {
            _SetState_id(stateGroupId, stateId);
        }
        public void SetState(String stateGroup, String state)
        {
            _SetState_name(stateGroup, state);
        }
        public void SetGlobalRTPCValue(String rtpcName, float value)
        {
            _SetGlobalRTPCValue_name(rtpcName, value);
        }
        public void SetGlobalRTPCValue(uint rtpcId, float value)
        {
            _SetGlobalRTPCValue_id(rtpcId, value);
        }
        /// <summary>
        /// The transform is copied by value into the native call, so later changes to the caller's
        /// struct do not affect the listener.
        /// </summary>
        public void SetListenerPosition(WwiseSharpTransform listenerPosition)
        {
            _SetListenerPosition(listenerPosition);
        }
        public void SetListenerPosition(Int32 listenerIndex, WwiseSharpTransform listenerPosition) { }
        /// <summary>
        /// Maps the flag to the native panning rule number: true sends 1, false sends 0.
        /// </summary>
        public void SetPanType(bool type)
        {
            if (type)
            {
                _SetPanningRule(1);
            }
            else
            {
                _SetPanningRule(0);
            }
        }
        public void SetBusEffect(uint fxID)
        {
            _SetBusEffect(fxID);
        }
        public void SetBusEffect2(uint fxID)
        {
            _SetBusEffect2(fxID);
        }
        public void SetLanguage(String language)
        {
            _SetLanguage(language);
        }
        /// <summary>
        /// Each call runs one native ProcessAudio pass; nothing in this class schedules it, so the
        /// caller must call it repeatedly for queued work to be processed.
        /// </summary>
        public void Update()
        {
            _ProcessAudio( );
        }
        /// <summary>
        /// Reads the id from the wrapper and unregisters it natively; the wrapper stays usable as
        /// an object but still sends the now-unregistered id.
        /// </summary>
        public void UnregisterGameObject(WwiseSharpGameObject wgo)
        {
            _UnregisterGameObject(wgo.GetAkObjectId());
        }
        public void UnregisterAllGameObjects()
        {
            _UnregisterAllGameObject();
        }
        /// <summary>
        /// Explicit native shutdown; Dispose does not call it, so it has to be invoked directly.
        /// </summary>
        public void Term()
        {
            _Term();
        }
    }
    #endregion // WwiseSharpEngine
}
