using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TelnoNia
{
    public partial class Form1
    {
        //------------------------------------------------
        //	Engine (ijp.dll) declarations
        //------------------------------------------------
        // Strings go in as NUL-terminated ASCII bytes; paths use '/' and lines are 1-based.
        // compile returns the number of errors.
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int compile(byte* sources, byte* libs, byte* outName, byte* incs, byte* libDirs, byte detach, byte* switches, callback outCallback, callback errCallback);
        // Returns at once; the program runs on the engine's thread and reports through the callbacks.
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void debug(byte* exe, byte* args, byte execType, byte* breakpoints, callback yacc, callback globals, callback outCallback, callback structInfo, callback dynMem, callback finish, string_literal_callback strLit, callback crash, callback stackmeter);
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void step();
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void into();
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void outta();
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void break_debug();
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void stop_debug();
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void continue_debug();
        // op 0 adds, 1 removes.
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void set_breakpoint(int op, byte* file, int line);

        // Kept referenced for as long as the engine may call them.
        public callback static_out_callback;
        public callback static_error_callback;
        public callback static_yacc_callback;
        public callback static_globals_callback;
        public callback static_struct_info_callback;
        public callback static_dynamic_memory_callback;
        public callback static_finish_callback;
        public callback static_crash_callback;
        public string_literal_callback static_string_literal_callback;
        public callback static_stackmeter_callback;

        // The program's IO and prompt pipes (pipe.cs) and their listener threads.
        public PipeIo PipeIo_;
        public PipePrompt PipePrompt_;
        public Thread PipeIoThread_;
        public Thread PipePromptThread_;

        public bool HiddenDebugNoStop_ = false;
        public bool HiddenDebugPlus_ = false;

        /// <summary>
        /// The running program asks for its console: the Build pane, where its output goes, is
        /// brought to the front of the user-message tabs.
        /// </summary>
        public void SendCmdPromptToFront()
        {
            try
            {
                TabUserMessages_.SelectedIndex = 0;
                IsCmdTop_ = true;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The program stopped in the debugger: its console no longer stays in front.
        /// </summary>
        public void SendCmdPromptToBack()
        {
            IsCmdTop_ = false;
        }
    }
}
