/*
 * Hands CopyData's window procedure a hand-built WM_COPYDATA message whose payload is an ArrayList
 * serialized with BinaryFormatter, and checks that the message is left with a zero result when its
 * dwData type field is zero. Both unmanaged blocks are freed in finally, whatever the handler
 * does.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using LORDELIX.Opus.ComLib.SharedMemory;
using Xunit;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// ComLib.SharedMemory: the WM_COPYDATA window.
    /// </summary>
    public class ComLibTests
    {
        [Fact]
        public void CopyData_TakesNoMessageOfOtherTypes()
        {
            var ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, new ArrayList { "Request" });
            byte[] bytes = ms.ToArray();
            IntPtr data = Marshal.AllocHGlobal(bytes.Length);
            // COPYDATASTRUCT layout: dwData is pointer-sized at offset 0, cbData at IntPtr.Size
            // (padded to pointer alignment on 64-bit), and lpData at twice IntPtr.Size, so three
            // pointer sizes cover the struct.
            IntPtr cds = Marshal.AllocHGlobal(IntPtr.Size * 3);
            try
            {
                Marshal.Copy(bytes, 0, data, bytes.Length);
                Marshal.WriteIntPtr(cds, 0, IntPtr.Zero);
                Marshal.WriteInt32(cds, IntPtr.Size, bytes.Length);
                Marshal.WriteIntPtr(cds, IntPtr.Size * 2, data);
                // 74 is WM_COPYDATA (0x4A), and LParam points at the struct built above.
                Message message = Message.Create(IntPtr.Zero, 74, IntPtr.Zero, cds);
                new CopyData().HandleWndProc(ref message);
                Assert.Equal(IntPtr.Zero, message.Result);
            }
            finally
            {
                Marshal.FreeHGlobal(cds);
                Marshal.FreeHGlobal(data);
            }
        }
    }
}
