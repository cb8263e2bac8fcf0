/*
 * Compiles the .cpp files directly in a directory into -fPIC objects with g++, reusing objects
 * newer than their source, then, given an output path, links them into a shared library.
 */
using NiceIO;

namespace Unity.IL2CPP.Building
{
    public class IL2CPPOutputBuilder
    {
        /// <summary>
        /// Any name except native gives null.
        /// </summary>
        public static IL2CPPOutputBuilder BuilderFor(string name) => name == "native" ? new() : null;

        public void Build(string output, NPath sourceDirectory, bool ignoreOldObjectFiles)
        {
            List<string> linkArguments = ["-shared", "-o", output];
            foreach (var source in Directory.GetFiles(sourceDirectory, "*.cpp"))
            {
                var objectFile = Path.ChangeExtension(source, ".o");
                // A missing object file reads as a 1601 write time, so it always compiles; equal
                // timestamps also recompile.
                if (ignoreOldObjectFiles || File.GetLastWriteTime(objectFile) <= File.GetLastWriteTime(source))
                    RunCompiler("-c", "-fPIC", "-o", objectFile, source);
                linkArguments.Add(objectFile);
            }
            if (output != null)
                RunCompiler(linkArguments);
        }

        static void RunCompiler(params List<string> arguments)
        {
            var process = Process.Start("g++", arguments);
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new Exception("g++ failed");
        }
    }
}
