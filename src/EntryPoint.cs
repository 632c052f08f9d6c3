using System;
using System.IO;
using System.Reflection;

using QuanoDor.Controls.EntryPoint;

public class EntryPoint
{
    public EntryPoint() { }

    public void FromVegas(Sony.Vegas.Vegas vegas) {
        string dynFile = DynamicLoader.GetAssemblyFile(Assembly.GetExecutingAssembly());

        // Builds the config path beside the loaded assembly, e.g. "C:\Tools\Excalibur.dll" gives
        // "C:\Tools\Excalibur.js.config".
        string configFile = Path.GetDirectoryName(dynFile)
            + Path.DirectorySeparatorChar
            + Path.GetFileNameWithoutExtension(dynFile)
            + ".js.config";

        // The version is checked before the tool host starts; on another version the tool is
        // not loaded and the host keeps running.
        string VegasVersion = vegas.Version;
        // "Version 5" is exactly 9 characters. A version string shorter than 9 characters makes
        // Substring throw.
        VegasVersion = VegasVersion.Substring(startIndex: 0, length: 9);

        if (VegasVersion != "Version 5")
        {
            return;
        }

        new QuanoDor.VUExcal.VegasInfo(vegas, configFile);
        QuanoDor.Controls.EntryPoint.MainEntryPoint.Start(configFile);
    }
}
