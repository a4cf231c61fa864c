using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using TalvoNix.x86Services.Common;

namespace TalvoNix.x86Services.Server
{
    /// <summary>
    /// The 32-bit helper process that x86Session starts: connects to the pipe named on its command line and
    /// runs each delegate it receives, answering with the serialized result (or the exception it threw),
    /// until the session closes the pipe.
    /// </summary>
    internal static class Program
    {
        private static Dictionary<string, string> mAssemblyLocations = new Dictionary<string, string>();

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: x86Server <pipe name>");
                return 1;
            }

            AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;

            using (var pipe = new NamedPipeClientStream(".", args[0], PipeDirection.InOut))
            {
                pipe.Connect();
                var reader = new BinaryReader(pipe);
                var writer = new BinaryWriter(pipe);

                while (true)
                {
                    bool hasAssemblies;
                    try
                    {
                        hasAssemblies = reader.ReadBoolean();
                    }
                    catch (EndOfStreamException)
                    {
                        return 0;
                    }

                    if (hasAssemblies)
                    {
                        var assemblies = (Dictionary<string, string>)x86Utility.DeserializeObject(reader.ReadBytes(reader.ReadInt32()));
                        foreach (var pair in assemblies)
                        {
                            mAssemblyLocations[pair.Key] = pair.Value;
                        }
                    }

                    byte[] funcBytes = reader.ReadBytes(reader.ReadInt32());
                    byte[] argsBytes = reader.ReadBytes(reader.ReadInt32());

                    object result;
                    try
                    {
                        var func = (Delegate)x86Utility.DeserializeObject(funcBytes);
                        var funcArgs = (object[])x86Utility.DeserializeObject(argsBytes);
                        result = func.DynamicInvoke(funcArgs);
                    }
                    catch (TargetInvocationException exc)
                    {
                        result = exc.InnerException;
                    }
                    catch (Exception exc)
                    {
                        result = exc;
                    }

                    if (result == null)
                    {
                        writer.Write(0);
                    }
                    else
                    {
                        byte[] resultBytes = x86Utility.SerializeObject(result);
                        writer.Write(resultBytes.Length);
                        writer.Write(resultBytes);
                    }
                    writer.Flush();
                }
            }
        }

        private static Assembly HandleAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string location;
            if (mAssemblyLocations.TryGetValue(args.Name, out location) && File.Exists(location))
            {
                return Assembly.LoadFrom(location);
            }
            return null;
        }
    }
}
