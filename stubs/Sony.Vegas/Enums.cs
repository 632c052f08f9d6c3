// Stand-in for the Vegas 5 scripting API (Sony.Vegas): enumerations of tracks, media and video settings.
namespace Sony.Vegas
{
    public enum RulerFormat { Timecode, TimecodeWithFrames, Frames, Seconds, SecondsWithFrames, TimeAndTicks }
    public enum MediaType { Video, Audio }
    public enum CurveType { Linear, Fast, Slow, Sharp, Smooth }
    public enum VideoAlphaType { Undefined, None, Straight, Premultiplied }
    public enum VideoResampleMode { Smart, Force, Disable }
    public enum VideoFieldOrder { Unspecified, ProgressiveScan, UpperFieldFirst, LowerFieldFirst }
    public enum VideoRenderQuality { Draft, Preview, Good, Best }
    public enum VideoDeinterlaceMethod { None, BlendFields, InterpolateFields }
}
