/*
 * Reads the version of the assembly file named by the first argument, prints it, and overwrites
 * the file named by the second argument with that version as one line.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
namespace VersionManager
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Needs at least two arguments, or indexing throws.
            string filenameOfAssemblyToGetVersionNumberOf = args[0];
            string filenameOfPath = args[1];
            Assembly assembly = Assembly.LoadFrom(filenameOfAssemblyToGetVersionNumberOf);
            Version assemblyVersion = assembly.GetName().Version;
            // MinorRevision is the low 16 bits of Revision, so a revision above 65535 prints only
            // those bits.
            string version = String.Format("{0}.{1}.{2}.{3}", assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build, assemblyVersion.MinorRevision);
            Debug.WriteLine("Assembly version: " + version);
            Console.WriteLine("Assembly version: " + version);
            // StreamWriter replaces any existing content of the file.
            TextWriter tw = new StreamWriter(filenameOfPath);
            tw.WriteLine(version);
            tw.Close();
        }
    }
}
