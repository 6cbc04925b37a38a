using System.Runtime.InteropServices;

namespace TelnoNia
{
    public partial class ObjForm
    {
        //------------------------------------------------
        //	Engine (ijp.dll) declarations
        //------------------------------------------------
        // Copies size bytes of the debugged program's memory at addr into dst.
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void read_memory(uint addr, byte* dst, uint size);
        // How the stack grows: 0 = StackDir.DOWN, 1 = StackDir.UP.
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_stack_dir();
    }
}
