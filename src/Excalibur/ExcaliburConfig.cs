/*
 * Settings named "Excalibur" for the given manager, with defaults: tooltips shown, no active type
 * and an empty location.
 */
using System.Drawing;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur
{
    class ExcaliburConfig: SettingsBase
    {
        internal ExcaliburConfig(SettingsManager manager): base(manager, "Excalibur"){}

        public bool ShowTooltips = true;
        public string ActiveType = string.Empty;

        public Point Location = Point.Empty;
    }
}
