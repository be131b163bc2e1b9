/*
 * Declares the source-generated COM interface for asking a shell item for a bitmap, along with the
 * flags that steer GetImage.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace CyraTra.AppUI.Common.Shell
{
    [GeneratedComInterface]
    [Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
    internal partial interface IShellItemImageFactory
    {
        /// <summary>
        /// Returns the HRESULT as an int instead of throwing an exception; phbm receives a bitmap
        /// handle.
        /// </summary>
        [PreserveSig]
        int GetImage(
            SIZE size,
            SIIGBF flags,
            out nint phbm);
    }
    
    [Flags]
    internal enum SIIGBF
    {
        SIIGBF_RESIZETOFIT = 0x00,
        SIIGBF_BIGGERSIZEOK = 0x01,
        SIIGBF_MEMORYONLY = 0x02,
        SIIGBF_ICONONLY = 0x04,
        SIIGBF_THUMBNAILONLY = 0x08,
        SIIGBF_INCACHEONLY = 0x10
    }

}
