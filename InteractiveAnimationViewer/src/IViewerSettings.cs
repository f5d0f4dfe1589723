/*
 * Static values shared across the viewer: colours, a width, a relative file path, drawing objects,
 * a mutable flag, and the process names MenuDialog uses to find, start or message companion
 * programs.
 */
using System.Drawing;

namespace InteractiveAnimationViewer
{
    internal class IViewerSettings
    {
        public IViewerSettings()
        {

        }

        /// <summary>
        /// Barva gradientu pro akci mouse down bottom menu.
        /// </summary>
        internal static Color GradientStartColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Barva gradientu pro akci mouse down bottom menu.
        /// </summary>
        internal static Color GradientEndColor = Color.FromArgb(177, 219, 228);

        internal static float BorderWidth = 12.0f;

        /// <summary>
        /// Used with Process.GetProcessesByName, so it carries no .exe extension; StartApp appends
        /// .exe only when it has to launch the program.
        /// </summary>
        internal static readonly string MenuProcessName = @"TelviLixMenu";

        internal static readonly string DictionaryProcessName = @"TelviLix";

        internal static readonly string HelpFilePath = @"..\Prirucka\prirucka.pdf";

        internal static readonly Font GameNameFont = new Font("Arial CE", 16);

        internal static readonly SolidBrush GameNameBrush = new SolidBrush(Color.White);

        internal static readonly Point GameNamePoint = new Point(110, 2);

        internal static bool MovingWholeForm = false;
    }
}
