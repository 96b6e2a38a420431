using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DCAppUI.ACUVista;
using Pritebex.ObviZo;

namespace WCU.Tests
{
    /// <summary>
    /// The stand-ins' shared state folder ($WINSTUB_DIR): a test class moves the entries it changes
    /// aside, starts without them, and gets them back when this is disposed.
    /// </summary>
    internal sealed class StandInState : IDisposable
    {
        public static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        public readonly string Backup = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        private readonly string[] _names;

        public StandInState(params string[] names)
        {
            _names = names;
            Directory.CreateDirectory(Backup);
            foreach (string n in names)
                Move(Path.Combine(Dir, n), Path.Combine(Backup, n));
        }

        public void Dispose()
        {
            foreach (string n in _names)
            {
                string p = Path.Combine(Dir, n);
                if (Directory.Exists(p))
                    Directory.Delete(p, true);
                File.Delete(p);
                Move(Path.Combine(Backup, n), p);
            }
            Directory.Delete(Backup, true);
        }

        private static void Move(string from, string to)
        {
            if (Directory.Exists(from))
                Directory.Move(from, to);
            else if (File.Exists(from))
                File.Move(from, to);
        }

        /// <summary>
        /// Hands the adapter's events to the view on the window's thread, as formMain does. The
        /// test closes the window while events still come: one that finds the window gone is
        /// dropped (an exception here would abandon the adapters' mutex), and so is one that runs
        /// after the view is gone (it would restart the disposed status panel's timer).
        /// </summary>
        public static DCEventHandler ToView(Form host, UserCntlAcuMain view)
        {
            return delegate(object s, DCEventArgs e)
            {
                try
                {
                    host.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (!view.IsDisposed)
                            view.APIEventHandler(s, e);
                    }));
                }
                catch (InvalidOperationException)
                {
                }
            };
        }

        /// <summary>Runs the message loop until done holds or ms milliseconds have passed.</summary>
        public static bool Until(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                if (done())
                    return true;
                Thread.Sleep(20);
            }
            return done();
        }
    }
}
