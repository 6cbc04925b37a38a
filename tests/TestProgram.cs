using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Xunit;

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

        /// <summary>A project with one source main.c (in Dir_), opened in the form; returns main.c's path.</summary>
        protected string OpenProject(Form1 form, string source)
        {
            string main = Path.Combine(Dir_, "main.c");
            File.WriteAllText(main, source);
            string proj = Path.Combine(Dir_, "demo.proj");
            WriteProject(proj, main);
            Assert.Equal(0, form.OpenFile_Project(proj));
            return main;
        }

        /// <summary>Runs the form's message loop until cond holds (the engine calls back through Invoke).</summary>
        public static bool Pump(Func<bool> cond, int ms = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return cond();
        }

        /// <summary>The row of a variable (or of an array element, or -2 for an array's head) in a memory view.</summary>
        public static ObjectRow Row(MemoryView mv, string symbol, int idx = -1)
        {
            return mv.MappedView_.Values.First(o => o.Sd_.Symbol_ == symbol && o.Sd_.Idx_ == idx && !o.ObjRowIs_.IsTitleBar_);
        }
    }

    /// <summary>Bytes of a record in the engine's format, as its callbacks pass them to Form1.</summary>
    public class EngineRecord
    {
        public List<byte> B = new List<byte>();
        public EngineRecord I4(uint v) { B.AddRange(BitConverter.GetBytes(v)); return this; }
        public EngineRecord I1(int v) { B.Add((byte)v); return this; }
        public EngineRecord S(string s) { B.AddRange(Encoding.ASCII.GetBytes(s)); B.Add(0); return this; }

        // one symbol: the fields ParseSymbolData reads, then its value bytes
        public EngineRecord Sym(string sym, string scope, bool fn, int pos, int valtype, int indir, uint[] dims,
            uint addr, bool isPtr, bool isArr, params byte[] value)
        {
            S(sym).S(scope).I1(1).I1(fn ? 1 : 0).I1(pos).I4((uint)valtype).I1(indir).I1(dims.Length);
            foreach (uint d in dims) I4(d);
            I4(addr).I4(0).I4(0).I1(isPtr ? 1 : 0).I1(isArr ? 1 : 0);
            B.AddRange(value);
            return this;
        }

        public static byte[] U4(params uint[] v) { return v.SelectMany(BitConverter.GetBytes).ToArray(); }

        /// <summary>Hands the record to one of Form1's engine callbacks.</summary>
        public unsafe void SendTo(Action<IntPtr, int> cb)
        {
            byte[] a = B.ToArray();
            fixed (byte* p = a)
                cb((IntPtr)p, a.Length);
        }
    }

    /// <summary>
    /// The program as the find/replace and IntelliSense tests use it: started as Program.Main
    /// starts it (dialogs that pop up are closed and their types recorded), with a project of two
    /// sources opened, main.c open in a tab, and keys "typed" the way the editor types them: the
    /// character goes into the document and SCN_CHARADDED goes to the page.
    /// </summary>
    public sealed class SearchIntelliProgram : ProgramTest
    {
        public const string MainC =
            "/* Count the points */\n" +            // 1
            "int add(int a, int b);\n" +            // 2
            "\n" +                                  // 3
            "struct point {\n" +                    // 4
            "    int x;\n" +                        // 5
            "    int y;\n" +                        // 6
            "};\n" +                                // 7
            "\n" +                                  // 8
            "int main(void)\n" +                    // 9
            "{\n" +                                 // 10
            "    struct point s;\n" +               // 11
            "    int count = 0;\n" +                // 12
            "    int counter = 1;\n" +              // 13
            "    s.x = add(1, 2);\n" +              // 14
            "    count = count + s.x;\n" +          // 15
            "    return count;\n" +                 // 16
            "}\n" +                                 // 17
            "int (*fp)(char *);\n";                 // 18
        public const string UtilC =
            "int add(int a, int b)\n" +             // 1
            "{\n" +                                 // 2
            "    int count = a + b;\n" +            // 3
            "    return count;\n" +                 // 4
            "}\n";                                  // 5

        public readonly string MainPath;
        public readonly string UtilPath;
        public readonly List<string> Dialogs = new List<string>();
        public readonly Form1 Main;
        readonly Timer closer_;

        public SearchIntelliProgram(bool fullEdition)
        {
            MainPath = Path.Combine(Dir_, "main.c");
            UtilPath = Path.Combine(Dir_, "util.c");
            File.WriteAllText(MainPath, MainC);
            File.WriteAllText(UtilPath, UtilC);
            string proj = Path.Combine(Dir_, "demo.proj");
            WriteProject(proj, MainPath, UtilPath);

            Main = Start();
            // dialogs of the test (message boxes, questions on closing) are closed too
            closer_ = CloseDialogs(Dialogs);
            if (fullEdition)
            {
                // Behind the licence: what the constructor does for the full edition.
                Main.tcFeatures_ = Form1.TCFeatures.FULL;
                Main.ObjFormManager_.AddForms(new List<ObjForm> { Main.frmObjectView4, Main.frmObjectView5 });
                Main.frmObjectView5.InitializeCDeclTab();
                Main.ScinParseCDecl_.Enabled = true;
            }
            Main.OpenProjectFile(proj);
            Main.TCM_.AddNewTab(true, MainPath, false, true, false);
            Dialogs.Clear();
        }

        public override void Dispose()
        {
            closer_.Dispose();
            base.Dispose();
        }

        public ScinTabPage Page
        {
            get { return (ScinTabPage)Main.TCM_.GetTabPageAt(Main.TCM_.GetSelectedTabIndex()); }
        }

        public IntPtr Editor
        {
            get { return Main.TCM_.GetSelectedScinHandle(); }
        }

        public int Send(IntPtr hWnd, int msg, long wParam, long lParam)
        {
            return Main.FormSendMessage(hWnd, (uint)msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        public string Text(IntPtr hWnd)
        {
            int len = Send(hWnd, 2183, 0, 0); //SCI_GETTEXTLENGTH
            IntPtr buf = Marshal.AllocHGlobal(len + 1);
            try
            {
                Send(hWnd, 2182, len + 1, (long)buf); //SCI_GETTEXT
                return Marshal.PtrToStringAnsi(buf, len);
            }
            finally { Marshal.FreeHGlobal(buf); }
        }

        /// <summary>The start of main.c's empty line 8, between the struct and main.</summary>
        public static readonly int EmptyLine8 = PosOf(MainC, "};\n") + 3;

        /// <summary>Document position of the n-th (0-based) occurrence of what in text.</summary>
        public static int PosOf(string text, string what, int n = 0)
        {
            int pos = -1;
            for (int i = 0; i <= n; i++)
                pos = text.IndexOf(what, pos + 1, StringComparison.Ordinal);
            return pos;
        }

        public void Caret(int pos)
        {
            Send(Editor, 2025, pos, 0); //SCI_GOTOPOS
        }

        public int CaretLine()
        {
            return Send(Editor, 2166, Send(Editor, 2008, 0, 0), 0); //SCI_LINEFROMPOSITION of SCI_GETCURRENTPOS
        }

        /// <summary>
        /// Types text at the caret as the editor does: each character is added to the document
        /// and then notified to the page as SCN_CHARADDED.
        /// </summary>
        public void Type(string text)
        {
            foreach (char c in text)
            {
                IntPtr ch = Marshal.StringToHGlobalAnsi(c.ToString());
                Send(Editor, 2001, 1, (long)ch); //SCI_ADDTEXT
                Marshal.FreeHGlobal(ch);
                Notify(2001, c); //SCN_CHARADDED
            }
        }

        public void Notify(uint code, int ch, int x = 0, int y = 0)
        {
            SCNotification scn = new SCNotification();
            scn.nmhdr.hwndFrom = Editor;
            scn.nmhdr.code = code;
            scn.ch = ch;
            scn.x = x;
            scn.y = y;
            scn.position = Send(Editor, 2008, 0, 0);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SCNotification)));
            try
            {
                Marshal.StructureToPtr(scn, p, false);
                Call(Page, "WndProc", Message.Create(Page.Handle, 0x4E, IntPtr.Zero, p)); //WM_NOTIFY
            }
            finally { Marshal.FreeHGlobal(p); }
        }

        /// <summary>Presses a key combination in the main window (its ProcessCmdKey).</summary>
        public void Key(Keys keys)
        {
            Call(Main, "ProcessCmdKey", new Message(), keys);
            Application.DoEvents();
        }

        /// <summary>Rows of the Search Results grid as (file, line).</summary>
        public List<Tuple<string, int>> Results()
        {
            List<Tuple<string, int>> rows = new List<Tuple<string, int>>();
            foreach (DataGridViewRow r in Main.TabUserMessages_.DataGridSearch_.Rows)
            {
                if (r.IsNewRow) continue;
                rows.Add(Tuple.Create(Path.GetFileName((string)r.Cells[1].Value), int.Parse((string)r.Cells[3].Value)));
            }
            return rows;
        }
    }
}
