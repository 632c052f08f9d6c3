// Stand-in for the Vegas 5 editor (Vegas.exe): opens a project file, runs one script, saves.
using System;
using Sony.Vegas;

static class Program
{
    /// <summary>Vegas.exe &lt;script&gt; [--project FILE] [--save FILE]</summary>
    [STAThread]
    static int Main(string[] args)
    {
        string script = null, project = null, save = null;
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--project" && i + 1 < args.Length) project = args[++i];
            else if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else script = args[i];
        }
        if (script == null) {
            Console.Error.WriteLine("usage: Vegas.exe <script> [--project FILE] [--save FILE]");
            return 2;
        }
        try {
            var vegas = new Vegas();
            if (project != null) ProjectFile.Load(vegas, project);
            ScriptRunner.Run(vegas, script);
            if (save != null) ProjectFile.Save(vegas, save);
            return 0;
        } catch (Exception e) {
            Console.Error.WriteLine(e);
            return 1;
        }
    }
}
