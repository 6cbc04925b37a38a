using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace TelnoNia.Tests
{
    /// <summary>
    /// What the tests that start the program share: a fresh configuration folder (XDG_CONFIG_HOME,
    /// Dir_) for each test, the program started as Program.Main starts it, and calls to its
    /// non-public methods.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        protected readonly string Dir_;
        readonly string oldConfigHome_;

        protected ProgramTest()
        {
            oldConfigHome_ = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Dir_ = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir_);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir_);
        }

        public virtual void Dispose()
        {
            // The windows the test left open (main windows, array forms, popped-out views) are
            // closed, so none of them lives on into the next test.
            using (CloseDialogs())
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    if (!f.IsDisposed)
                        f.Close();
                    // an array form only hides on closing
                    if (!f.IsDisposed)
                        f.Dispose();
                }
            }
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome_);
            try { Directory.Delete(Dir_, true); } catch (IOException) { }
        }

        /// <summary>
        /// A timer that closes the modal dialogs (licence notice, wizard, message boxes) as they
        /// appear, adding their type names to dialogs if given; it ticks inside their modal loops.
        /// </summary>
        public static Timer CloseDialogs(List<string> dialogs = null)
        {
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (dialogs != null)
                        dialogs.Add(f.GetType().Name);
                    f.Close();
                }
            };
            closer.Start();
            return closer;
        }

        /// <summary>The main window built with args and shown; the dialogs of the start are closed.</summary>
        public static Form1 Start(List<string> dialogs = null, params string[] args)
        {
            Timer closer = CloseDialogs(dialogs);
            Form1 main = new Form1(args);
            main.Show();
            Application.DoEvents();
            closer.Dispose();
            return main;
        }

        /// <summary>A project file at path holding the given source files.</summary>
        public static void WriteProject(string path, params string[] files)
        {
            ProjectSettings ps = new ProjectSettings();
            ps.ProjectName_ = Path.GetFileNameWithoutExtension(path);
            ps.ProjectNameFullPath_ = path;
            ps.Files_.AddRange(files);
            using (Stream s = File.Create(path))
                new BinaryFormatter().Serialize(s, new ProjectSettingsSerializer(ps));
        }

        /// <summary>Calls target's (possibly non-public) instance method of that name and number of parameters.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(target, args);
        }

        /// <summary>The value of o's (possibly non-public) instance field of that name.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
    }
}
