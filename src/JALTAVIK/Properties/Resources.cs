using System.Drawing;

namespace JALTAVIK.Properties
{
    /// <summary>
    /// Placeholder art: the program's images are missing, so each one is a blank 16x16 image and the icon is blank too.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Every read builds a new 16x16 bitmap, so no caller shares an image with another, and the
        /// blank art works for any image slot.
        /// </summary>
        private static Bitmap blank { get { return new Bitmap(16, 16); } }

        /// <summary>
        /// Built once, when the class is first used, from the handle of a fresh blank bitmap.
        /// </summary>
        internal static readonly Icon icon2 = Icon.FromHandle(blank.GetHicon());
        internal static Bitmap imageArrow { get { return blank; } }
        internal static Bitmap itemEdit { get { return blank; } }
        internal static Bitmap frmAdd { get { return blank; } }
        internal static Bitmap frmRemove { get { return blank; } }
        internal static Bitmap deleteMany { get { return blank; } }
        internal static Bitmap deleteOne { get { return blank; } }
        internal static Bitmap frm2add { get { return blank; } }
        internal static Bitmap frm2Remove { get { return blank; } }
        internal static Bitmap dataExport { get { return blank; } }
        internal static Bitmap dataImport { get { return blank; } }
        internal static Bitmap settings { get { return blank; } }
        internal static Bitmap checkbox_on { get { return blank; } }
        internal static Bitmap checkbox_off { get { return blank; } }
        internal static Bitmap info { get { return blank; } }
        internal static Bitmap copy { get { return blank; } }
    }
}
