/*
 * The music segment timing the native engine returns by value from GetPlayingSegmentInfo: the
 * playing position in milliseconds and the beat, bar and grid lengths of the segment. Sequential
 * layout, since the native side fills it field by field.
 */
using System.Runtime.InteropServices;

namespace WwiseSharp
{
    [StructLayout(LayoutKind.Sequential)]
    public struct WwiseSharpMusicInfo
    {
        public int iCurrentPosition;
        public float fBeatDuration;
        public float fBarDuration;
        public float fGridDuration;
        public float fGridOffset;
    }
}
