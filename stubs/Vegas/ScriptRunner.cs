// Stand-in for the Vegas 5 editor (Vegas.exe): runs one script the way Vegas does.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using Microsoft.CSharp;
using Sony.Vegas;

/// <summary>Runs a script: a .dll or .cs (EntryPoint.FromVegas) or a .js (QuanoDor.VUExcal.Main.Start).</summary>
public static class ScriptRunner
{
    static readonly List<string> probeDirs = new List<string>();

    static ScriptRunner()
    {
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) => {
            string name = new AssemblyName(e.Name).Name;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetName().Name == name) return a;
            foreach (string dir in probeDirs) {
                string f = Path.Combine(dir, name + ".dll");
                if (File.Exists(f)) return Assembly.LoadFrom(f);
            }
            return null;
        };
    }

    public static void Run(Vegas vegas, string scriptFile)
    {
        scriptFile = Path.GetFullPath(scriptFile);
        if (!probeDirs.Contains(Path.GetDirectoryName(scriptFile))) probeDirs.Add(Path.GetDirectoryName(scriptFile));
        switch (Path.GetExtension(scriptFile).ToLowerInvariant()) {
            case ".dll": CallEntryPoint(Assembly.LoadFrom(scriptFile), vegas); break;
            case ".cs": CallEntryPoint(Compile(scriptFile), vegas); break;
            case ".js":
                // JScript does not run here; every .js of this project is `Main.Start(Vegas, ScriptFile)`.
                foreach (string r in References(scriptFile)) Load(r);
                Type main = null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((main = a.GetType("QuanoDor.VUExcal.Main")) != null) break;
                if (main == null) throw new TypeLoadException("QuanoDor.VUExcal.Main not found for " + scriptFile);
                Invoke(main.GetMethod("Start", BindingFlags.Public | BindingFlags.Static), null, vegas, scriptFile);
                break;
            // A .vb script also lands here and throws, unlike Vegas, which runs VB.NET scripts as
            // well as JScript and C#.
            default: throw new NotSupportedException("Unknown script type: " + scriptFile);
        }
    }

    /// <summary>The AssemblyReference paths of the script's .config (relative to the script's folder, `\` separated).</summary>
    static List<string> References(string scriptFile)
    {
        var list = new List<string>();
        string config = scriptFile + ".config";
        if (!File.Exists(config)) return list;
        var doc = new XmlDocument();
        doc.Load(config);
        foreach (XmlElement r in doc.GetElementsByTagName("AssemblyReference")) {
            string p = r.InnerText.Trim().Replace('\\', Path.DirectorySeparatorChar);
            string full = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(scriptFile), p));
            list.Add(r.GetAttribute("IsLocal") == "false" && !File.Exists(full) ? p : full);
        }
        return list;
    }

    static void Load(string reference)
    {
        if (!File.Exists(reference)) { Assembly.Load(Path.GetFileNameWithoutExtension(reference)); return; }
        string dir = Path.GetDirectoryName(reference);
        if (!probeDirs.Contains(dir)) probeDirs.Add(dir);
        Assembly.LoadFrom(reference);
    }

    static Assembly Compile(string scriptFile)
    {
        var refs = References(scriptFile);
        foreach (string r in refs) Load(r);
        var opts = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
        opts.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll",
            typeof(Vegas).Assembly.Location });
        foreach (string r in refs) opts.ReferencedAssemblies.Add(r);
        CompilerResults res = new CSharpCodeProvider().CompileAssemblyFromFile(opts, scriptFile);
        if (res.Errors.HasErrors) {
            var msg = "Script compile errors in " + scriptFile + ":";
            foreach (CompilerError e in res.Errors) if (!e.IsWarning) msg += Environment.NewLine + e;
            throw new InvalidOperationException(msg);
        }
        return res.CompiledAssembly;
    }

    static void CallEntryPoint(Assembly asm, Vegas vegas)
    {
        Type t = asm.GetType("EntryPoint");
        if (t == null) throw new TypeLoadException("No public class EntryPoint in " + asm.FullName);
        Invoke(t.GetMethod("FromVegas"), Activator.CreateInstance(t), vegas);
    }

    static void Invoke(MethodInfo m, object target, params object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }
}
