using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SubtitlesReader_VideoPlayer.Tests
{
    /// <summary>
    /// Runs the program's classes under Xvfb with the registry (MONO_REGISTRY_PATH) and the
    /// working directory, where the playlist file and the browser stand-in's log live, moved to a
    /// temporary folder; the stand-ins in stubs/ are on PATH, as the start script puts them.
    /// </summary>
    static class Program
    {
        public const string ListFile = "C:\\WINDOWS\\list.bravovia";
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "srvp-tests-" + Guid.NewGuid().ToString("N"));
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static Program()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// A fresh download counter and an empty playlist file, as after the install step.
        /// </summary>
        public static void Fresh(int counter)
        {
            Directory.SetCurrentDirectory(Dir);
            File.WriteAllText(ListFile, "");
            File.Delete("iexplore.log");
            Registry.LocalMachine.CreateSubKey("SOFTWARE").SetValue("_value", counter, RegistryValueKind.DWord);
        }

        /// <summary>
        /// True once the browser stand-in has been asked to open these addresses, and only them.
        /// </summary>
        public static bool Opened(params string[] addresses)
        {
            string log = string.Join("\n", addresses) + "\n";
            return Until(() => File.Exists("iexplore.log") && File.ReadAllText("iexplore.log") == log, 5000);
        }

        public static int Counter
        {
            get { return (int)Registry.LocalMachine.OpenSubKey("SOFTWARE").GetValue("_value"); }
        }

        /// <summary>
        /// Starts the main window as App.OnCreateMainForm does, with the arguments in Args.
        /// </summary>
        public static MainApp Start(int counter, params string[] args)
        {
            Fresh(counter);
            MainApp main = new MainApp();
            main.Args = args;
            main.Show();
            Pump(100);
            return main;
        }

        /// <summary>
        /// Closes the main window and, since the test process lives on, the forms and the
        /// playlist timer that the ended program would take with it.
        /// </summary>
        public static void Stop(MainApp main)
        {
            PlayList pl = Get<PlayList>(main, "pl");
            main.Close();
            Get<Timer>(pl, "timerToggle").Stop();
            pl.vp.Dispose();
            pl.Dispose();
            Get<Form>(main, "sr").Dispose();
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Any).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        /// <summary>
        /// Raises a control's event the way the control itself does, e.g. "OnKeyDown".
        /// </summary>
        public static void Raise(Control c, string on, EventArgs e)
        {
            typeof(Control).GetMethod(on, Any).Invoke(c, new object[] { e });
        }

        /// <summary>
        /// Delivers a key press to the form's focused control as the message loop does.
        /// </summary>
        public static void Press(Form form, Keys key)
        {
            Call(form.ActiveControl, "ProcessKeyMessage", Message.Create(form.ActiveControl.Handle, 0x100, (IntPtr)key, IntPtr.Zero));
        }

        public static void Pump(int ms)
        {
            Until(() => false, ms);
        }

        /// <summary>
        /// Runs the message loop, timers included, until the condition holds or the time is up.
        /// </summary>
        public static bool Until(Func<bool> condition, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
