using System;

namespace GT_Util
{
    /// <summary>A small modeless progress window: a bar that steps, or a marquee, with a text.</summary>
    public static class ProgressBarEngine
    {
        public static void BeginIndefinate(string text) { throw new NotImplementedException(); }
        public static void EndIndefinate() { throw new NotImplementedException(); }
        public static void Begin(int min, int max, string text) { throw new NotImplementedException(); }
        public static void Step() { throw new NotImplementedException(); }
        public static void End() { throw new NotImplementedException(); }
    }
}
