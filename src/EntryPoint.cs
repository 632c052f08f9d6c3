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

        new QuanoDor.VUExcal.VegasInfo(vegas, configFile);
        QuanoDor.Controls.EntryPoint.MainEntryPoint.Start(configFile);



        // This check runs only after VegasInfo and the tool host have already started.
        string VegasVersion = QuanoDor.VUExcal.VegasInfo.Vegas.Version;
        // "Version 5" is exactly 9 characters. A version string shorter than 9 characters makes
        // Substring throw.
        VegasVersion = VegasVersion.Substring(startIndex: 0, length: 9);

        if (VegasVersion != "Version 5")
        {
            System.Windows.Forms.Application.Exit();
        }
    }
}
