// Stand-in for the four maintenance programs that SearchFiles.SoftSupporte names (Tools.csproj
// builds it once for each): appends its own file name and its arguments to Tools.log beside it.
using System;
using System.IO;
using System.Reflection;

static class Tool
{
    static void Main(string[] args)
    {
        string exe = Assembly.GetEntryAssembly().Location;
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "Tools.log"), Path.GetFileName(exe) + " " + String.Join(" ", args) + Environment.NewLine);
    }
}
