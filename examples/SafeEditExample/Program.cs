// Hosts the safe-edit ActiveX control (004) and shows what was typed. Needs the registered
// control on Windows; under Mono there is no COM to attach.
using System;
using System.Windows.Forms;
using AxLFBSAFELib;

static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "Safe edit example", Width = 320, Height = 120 };
        var edit = new AxFBSafeEdit { Dock = DockStyle.Top, Height = 24 };
        var show = new Button { Text = "Show value", Dock = DockStyle.Bottom };
        show.Click += (s, e) => MessageBox.Show(edit.Value);
        form.Controls.Add(edit);
        form.Controls.Add(show);
        form.Load += (s, e) =>
        {
            edit.MaxLength = 16;
            edit.PasswdCtrl = 1;
        };
        Application.Run(form);
    }
}
