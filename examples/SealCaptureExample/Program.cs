// Hosts the seal-capture ActiveX control (001 over the interop types of 003) and lists its camera
// devices. Needs the registered control on Windows; under Mono there is no COM to attach.
using System;
using System.Windows.Forms;
using AxSEALCAPNTWEBLib;

static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "Seal capture example", Width = 640, Height = 480 };
        var capture = new AxSealCapNtWeb { Dock = DockStyle.Fill };
        var devices = new ListBox { Dock = DockStyle.Right, Width = 200 };
        form.Controls.Add(capture);
        form.Controls.Add(devices);
        form.Load += (s, e) =>
        {
            capture.PhotoFormat = "jpg";
            int count = capture.RefreshDevList();
            for (short i = 0; i < count; i++)
            {
                devices.Items.Add(capture.GetDevNameByIdx(i));
            }
            if (count > 0)
            {
                capture.SetDevNameSel(0);
                capture.StartPreviewProc();
            }
        };
        Application.Run(form);
    }
}
