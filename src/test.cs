/*
 * Loads an assembly from a file path by building an AssemblyName whose CodeBase is that path, then
 * invoking the non-public RuntimeAssembly.LoadWithPartialNameInternal through reflection with the
 * StackCrawlMark.LookForMyCaller value.
 */
using System;
using System.Configuration.Assemblies;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

public static class test
{
    public static Assembly GetAss(string path)
    {
        AssemblyName n = new AssemblyName(Path.GetFileName(path));
        n.CodeBase = path;
        n.HashAlgorithm = AssemblyHashAlgorithm.None;
        // Passing true for throwOnError makes this throw if the runtime has no such type.
        Type t = Type.GetType("System.Threading.StackCrawlMark", true, true);
        object o = t.GetField("LookForMyCaller").GetValue(null);
        // Shows the mark's name before loading.
        MessageBox.Show(o.ToString());
        Type type = Type.GetType("System.Reflection.RuntimeAssembly",true, true);
        return (Assembly)type.InvokeMember("LoadWithPartialNameInternal", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod, null,null, new object[] { n, null, o });
    }
}
