// Hosts the tabbed browser control (002): opens two pages, each in its own tab, and closes a tab
// from a button. Runs here with: xvfb-run -a mono CefTabsExample.exe
using System;
using System.Windows.Forms;
using CefWebBrowerTC;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "CefWebBrowerTC example", Width = 640, Height = 400 };
        var tabs = new CefWebBrowserTabelControls { Dock = DockStyle.Fill };
        var close = new Button { Text = "Close first tab", Dock = DockStyle.Top };
        close.Click += (s, e) => tabs.ClosePage(0);
        tabs.BrowserFrameLoadStartEvent += (s, e) => Console.WriteLine("frame load started");
        form.Controls.Add(tabs);
        form.Controls.Add(close);
        form.Load += (s, e) =>
        {
            tabs.OpenUrl("http://localhost/first");
            tabs.OpenUrl("http://localhost/second");
        };
        Application.Run(form);
    }
}
