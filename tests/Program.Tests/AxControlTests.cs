/*
 * Checks that the two ActiveX wrappers, created alone and never placed on a form, throw
 * AxHost.InvalidActiveXStateException from their members.
 */
using System.Windows.Forms;
using AxLFBSAFELib;
using AxSEALCAPNTWEBLib;
using Xunit;

namespace Program.Tests
{
    // 001 and 004: the ActiveX wrappers refuse every member until the control is attached.
    public class AxControlTests
    {
        [Fact]
        public void SealCaptureWrapperRefusesCallsBeforeTheControlIsAttached()
        {
            // Each wrapper gets one check per kind of member: a method call, a property write and
            // a property read. The using block disposes the wrapper even when an assertion fails.
            using (var capture = new AxSealCapNtWeb())
            {
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => capture.SealCap("jpg"));
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => capture.WndLeft = 1);
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => capture.bGB2312Encode);
            }
        }

        [Fact]
        public void SafeEditWrapperRefusesPropertiesBeforeTheControlIsAttached()
        {
            using (var edit = new AxFBSafeEdit())
            {
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => edit.Value);
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => edit.MaxLength = 8);
                Assert.Throws<AxHost.InvalidActiveXStateException>(() => edit.PasswdCtrl);
            }
        }
    }
}
