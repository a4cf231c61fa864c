using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using TalvoNix.x86Services.Common;

namespace TalvoNix.x86Services.Client
{
    /// <inheritdoc />
    public class x86Session : Ix86Session
    {
        private System.Diagnostics.Process mServerProcess;
        private NamedPipeServerStream mServerPipe;
        private BinaryWriter mWriter;
        private BinaryReader mReader;
        private string mPipeName;

        /// <summary>
        /// Constructs a new <see cref="x86Session"/> that will execute its operations in 
        /// a background 32-bit process that has its window hidden.
        /// </summary>
        public x86Session()
            : this(false)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="x86Session"/>.
        /// </summary>
        /// <param name="showServerWindow">
        /// If <see langword="true"/>, the background 32-bit process will have window visible,
        /// so that its <see cref="Console"/> can be shown.
        /// Should be used only for debugging.
        /// </param>
        public x86Session(bool showServerWindow)
        {
            if (x86Utility.Is32BitProcess)
                return;

            mPipeName = "x86Session-" + System.Guid.NewGuid().ToString();

            var serverLocation = ".\\x86Server.exe";
            try
            {
                serverLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "x86Server.exe");
            }
            catch { }

            var psi = new System.Diagnostics.ProcessStartInfo(serverLocation, mPipeName);
            if (!showServerWindow)
                psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            var pipeSecurity = new PipeSecurity();
            using (var identity = WindowsIdentity.GetCurrent())
            {
                pipeSecurity.AddAccessRule(new PipeAccessRule(identity.User, PipeAccessRights.FullControl, AccessControlType.Allow));
            }

            // Single instance with a 0,0 buffer size, and the ACL grants access only to the
            // current user, so only a process running as this user can connect. Asynchronous, so
            // that the wait for the server can be given up when the server exits.
            mServerPipe = new NamedPipeServerStream(mPipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, pipeSecurity);
            mWriter = new BinaryWriter(mServerPipe);
            mReader = new BinaryReader(mServerPipe);

            mServerProcess = System.Diagnostics.Process.Start(psi);

            // The server process is started before this wait because it is the only client that
            // will connect; when it exits without connecting, the session is released and throws.
            var connecting = mServerPipe.BeginWaitForConnection(null, null);
            while (!connecting.AsyncWaitHandle.WaitOne(100))
            {
                if (mServerProcess.HasExited)
                {
                    var message = string.Format("{0} exited with code {1} before connecting.", serverLocation, mServerProcess.ExitCode);
                    Dispose();
                    throw new InvalidOperationException(message);
                }
            }
            mServerPipe.EndWaitForConnection(connecting);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disconnecting first lets the server see the pipe close before the process is killed;
            // each step is guarded so one failure does not stop the rest.
            DisposeWithErrorHandling(mServerPipe, mServerPipe != null && mServerPipe.IsConnected ? mServerPipe.Disconnect : (Action)null);
            DisposeWithErrorHandling(mReader, null);
            DisposeWithErrorHandling(mWriter, null);
            // Kill runs only if the server has not already exited, avoiding an exception on an
            // ended process.
            DisposeWithErrorHandling(mServerProcess, mServerProcess != null && !mServerProcess.HasExited ? mServerProcess.Kill : (Action)null);
        }

        private static void DisposeWithErrorHandling(IDisposable disposable, Action disposeMethod)
        {
            if (disposeMethod != null)
                try
                {
                    disposeMethod();
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                }


            if (disposable != null)
                try
                {
                    disposable.Dispose();
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                }
        }

        /// <inheritdoc />
        public TResult ExecuteFunction<TResult>(Delegate func, params object[] args)
        {
            if (x86Utility.Is32BitProcess)
            {
                TResult retVal;
                try
                {
                    retVal = (TResult)func.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException exc)
                {
                    throw exc.InnerException;
                }

                return retVal;
            }
            return (TResult)ExecuteFunction32(func, args);
        }

        private object ExecuteFunction32(Delegate func, object[] args)
        {
            Dictionary<string, string> loadedAssemblies = null;
            // Assembly locations are sent only when the delegate comes from outside this library,
            // so the server can find the assemblies needed to deserialize the delegate and
            // arguments.
            if (func.Method.Module.Assembly != typeof(Ix86Session).Assembly)
            {
                loadedAssemblies = new Dictionary<string, string>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Dynamic assemblies have no location, and an assembly loaded twice in
                    // different contexts is recorded once.
                    if (asm.IsDynamic || loadedAssemblies.ContainsKey(asm.FullName))
                        continue;
                    loadedAssemblies.Add(asm.FullName, asm.Location);
                }
            }

            // The message is a flag, then optional length-prefixed assembly map, then
            // length-prefixed delegate and arguments; the server must read in this same order.
            mWriter.Write(loadedAssemblies != null);
            if (loadedAssemblies != null)
            {
                var assembliesBytes = x86Utility.SerializeObject(loadedAssemblies);
                mWriter.Write(assembliesBytes.Length);
                mWriter.Write(assembliesBytes);
            }

            var funcBytes = x86Utility.SerializeObject(func);
            var argsBytes = x86Utility.SerializeObject(args);

            mWriter.Write(funcBytes.Length);
            mWriter.Write(funcBytes);

            mWriter.Write(argsBytes.Length);
            mWriter.Write(argsBytes);

            // Waits until the server has read everything written before blocking on the response.
            mServerPipe.WaitForPipeDrain();

            object retVal = null;
            var respCount = mReader.ReadInt32();
            // A zero length means a null result.
            if (respCount > 0)
                retVal = x86Utility.DeserializeObject(mReader.ReadBytes(respCount));

            // Server-side failures come back as a serialized exception and are rethrown here, as
            // the 32-bit path rethrows the inner exception.
            if (retVal is Exception)
                throw (Exception)retVal;

            return retVal;
        }
    }
}
