/*
 * Wraps a native find handle, closing it through FindClose, and treats zero or minus one as
 * invalid.
 */
using System.Runtime;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.Experimental.IO.Interop
{
    internal sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeFindHandle() : base(true) { }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.FindClose(handle);
        }
    }
}
