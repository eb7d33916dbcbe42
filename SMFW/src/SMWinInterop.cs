using System.Runtime.InteropServices;

// Stand-in for the native engine's interop structures (SMWinInterop); only the field the
// marshalers read is declared.
namespace SMWinInterop
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _SME_VERIFY_ON_DEST_VOLUME_SETTINGS
    {
        public ulong profileFileBuffer;
    }
}
