namespace TelnoNia {
    /// <summary>
    /// Win32 wait values; INFINITE as -1 has the same bits as 0xFFFFFFFF when passed as an unsigned
    /// timeout.
    /// </summary>
    internal enum WaitConstants {
        INFINITE = -1,
        WAIT_ABANDONED = 0x00000080,
        WAIT_OBJECT_0 = 0x00000000,
        WAIT_TIMEOUT = 0x00000102
    }
}
