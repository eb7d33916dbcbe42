using System;

namespace SMFW
{
    // The marshaling halves of these classes belong to the native engine, which is not part of
    // this build; the content clean-up is declared so the call in CleanUpNativeData compiles away.
    public partial class SmwFilerVolumeNameMarshaler
    {
        partial void CleanUpNativeDataContent(IntPtr pNativeData);
    }
}
