using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using SMWinInterop;

namespace SMFW
{
    #region Custom marshaler for SmwSrcDestVolume

    public partial class SmwSrcDestVolumeMarshaler
    {
        /// <summary>
        /// One shared instance serves every call. The lazy creation below is not locked, so
        /// concurrent first calls may create extra instances, and any of them can be returned.
        /// </summary>
        private static SmwSrcDestVolumeMarshaler marshaler = null;

        //native->managed marshaling
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        /// <summary>
        /// Returns -1, the native data size is not fixed.
        /// </summary>
        /// <returns></returns>
        public virtual Int32 GetNativeDataSize()
        {
            // -1 tells the runtime that the native size is variable. That limits this marshaler to
            // reference-type parameters.
            return -1;
        }

        /// <summary>
        /// Static method returns an instance of this marshaler.
        /// This method is called a runtime by a custom marshaler.
        /// </summary>
        /// <param name="cookie"></param>
        /// <returns></returns>
        public static object GetInstance(string cookie)
        {
            // The cookie is ignored, so every marshaling site gets the same instance.
            if (marshaler == null)
            {
                marshaler = new SmwSrcDestVolumeMarshaler();
            }
            return marshaler;
        }
    }

    #endregion

    #region Custom marshaler for SmwSrcDestVolumeList

    public partial class SmwSrcDestVolumeListMarshaler
    {
        /// <summary>
        /// One shared instance, created lazily without locking, and the cookie is ignored.
        /// </summary>
        private static SmwSrcDestVolumeListMarshaler marshaler = null;

        //native->managed marshaling
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        /// <summary>
        /// Returns -1, the native data size is not fixed.
        /// </summary>
        /// <returns></returns>
        public virtual Int32 GetNativeDataSize()
        {
            // Variable native size, as with the other marshalers.
            return -1;
        }

        /// <summary>
        /// Static method returns an instance of this marshaler.
        /// This method is called a runtime by a custom marshaler.
        /// </summary>
        /// <param name="cookie"></param>
        /// <returns></returns>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SmwSrcDestVolumeListMarshaler();
            }
            return marshaler;
        }
    }

    #endregion


    #region Custom marshaler for SmwFilerNameMarshaler

    public partial class SmwFilerVolumeNameMarshaler
    {
        /// <summary>
        /// One shared instance, created lazily without locking.
        /// </summary>
        private static SmwFilerVolumeNameMarshaler marshaler = null;

        //native->managed marshaling
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            // A null pointer is a no-op, so cleanup may be called for absent data.
            if (pNativeData != IntPtr.Zero)
            {
                void* v = pNativeData.ToPointer();
                
                // The content must be freed before the block that holds it. Reversing the order
                // would read freed memory.
                CleanUpNativeDataContent(pNativeData);
                Marshal.FreeCoTaskMem(new IntPtr(v));
            }
        }

        //managed->native marshaling
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        /// <summary>
        /// Returns -1, the native data size is not fixed.
        /// </summary>
        /// <returns></returns>
        public virtual Int32 GetNativeDataSize()
        {
            // Variable native size, as with the other marshalers.
            return -1;
        }

        /// <summary>
        /// Static method returns an instance of this marshaler.
        /// This method is called a runtime by a custom marshaler.
        /// </summary>
        /// <param name="cookie"></param>
        /// <returns></returns>
        public static object GetInstance(string cookie)
        {
            // The cookie is ignored, and one instance is shared by every call.
            if (marshaler == null)
            {
                marshaler = new SmwFilerVolumeNameMarshaler();
            }
            return marshaler;
        }
    }
    #endregion

    #region Custom marshaler for SmwVerifyOnDestVolumeSettings

    public partial class SmwVerifyOnDestVolumeSettingsMarshaler
    {
        /// <summary>
        /// One shared instance, created lazily without locking.
        /// </summary>
        private static SmwVerifyOnDestVolumeSettingsMarshaler marshaler = null;

        //native->managed marshaling
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                // The native block is read as the settings struct, so the pointer must point to
                // one allocated with CoTaskMemAlloc.
                _SME_VERIFY_ON_DEST_VOLUME_SETTINGS* settings = (_SME_VERIFY_ON_DEST_VOLUME_SETTINGS*)pNativeData.ToPointer();
                // The nested buffer is stored as a 64-bit integer address. Zero means no buffer.
                ulong v = (*settings).profileFileBuffer;

                if (v != 0)
                {
                    // The inner buffer is freed first, and the field is cleared before the outer
                    // struct is released, so that no stale address remains.
                    Marshal.FreeCoTaskMem(new IntPtr((long)v));
                    (*settings).profileFileBuffer = 0;
                }
                Marshal.FreeCoTaskMem(new IntPtr(settings));
            }
        }

        //managed->native marshaling
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        /// <summary>
        /// Returns -1, the native data size is not fixed.
        /// </summary>
        /// <returns></returns>
        public virtual Int32 GetNativeDataSize()
        {
            // Variable native size, as with the other marshalers.
            return -1;
        }

        /// <summary>
        /// Static method returns an instance of this marshaler.
        /// This method is called a runtime by a custom marshaler.
        /// </summary>
        /// <param name="cookie"></param>
        /// <returns></returns>
        public static object GetInstance(string cookie)
        {
            // The cookie is ignored, and one instance is shared by every call.
            if (marshaler == null)
            {
                marshaler = new SmwVerifyOnDestVolumeSettingsMarshaler();
            }
            return marshaler;
        }
    }
    #endregion


}
