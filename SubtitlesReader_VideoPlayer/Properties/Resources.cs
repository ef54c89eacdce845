/*
 * Loads icons and bitmaps embedded in the assembly. Each one is found by its file name under the
 * "SubtitlesReader_VideoPlayer.Properties." prefix, and every property read builds a new object
 * from a fresh stream.
 */
using System.Drawing;
using System.IO;
namespace SubtitlesReader_VideoPlayer.Properties
{
    /// <summary>
    /// Icons and images embedded from Properties\Resources. The art is missing: each file there
    /// is a blank placeholder.
    /// </summary>
    internal class Resources
    {
        private static Stream Get(string name)
        {
            // GetManifestResourceStream returns null when no embedded resource has this exact
            // name, so a misspelled name only shows up when the property is read.
            return typeof(Resources).Assembly.GetManifestResourceStream("SubtitlesReader_VideoPlayer.Properties." + name);
        }
        private static Bitmap Image(string name)
        {
            // The ".png" extension is added here, so callers pass the bare name, as in
            // Image("fondo").
            return new Bitmap(Get(name + ".png"));
        }
        /// <summary>
        /// Every read constructs a new Icon, and the caller owns what it gets back.
        /// </summary>
        internal static Icon BravoVia { get { return new Icon(Get("BravoVia.ico")); } }
        internal static Icon K_Soft { get { return new Icon(Get("K_Soft.ico")); } }
        internal static Bitmap fondo { get { return Image("fondo"); } }
        internal static Bitmap titlebar { get { return Image("titlebar"); } }
        internal static Bitmap titlebarhover { get { return Image("titlebarhover"); } }
        internal static Bitmap close { get { return Image("close"); } }
        internal static Bitmap left { get { return Image("left"); } }
        /// <summary>
        /// The property name and the resource string are separate: "rigth" must stay exactly as the
        /// embedded file is named.
        /// </summary>
        internal static Bitmap rigth { get { return Image("rigth"); } }
        internal static Bitmap rew { get { return Image("rew"); } }
        internal static Bitmap play { get { return Image("play"); } }
        internal static Bitmap pause { get { return Image("pause"); } }
        internal static Bitmap font { get { return Image("font"); } }
        internal static Bitmap folder { get { return Image("folder"); } }
    }
}
