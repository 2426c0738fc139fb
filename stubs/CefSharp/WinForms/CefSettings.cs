// Stand-in for CefSharp's engine settings (CefSharp.WinForms.CefSettings) of the embedded Chromium
// engine, which no package registry serves here: the values are kept, and no engine reads them.
namespace CefSharp.WinForms
{
    using System.Collections.Generic;

    public class CefSettings
    {
        public CefSettings()
        {
            CefCommandLineArgs = new CommandLineArgDictionary();
        }

        public string CachePath { get; set; }

        public string Locale { get; set; }

        public string AcceptLanguageList { get; set; }

        public string UserAgent { get; set; }

        public CommandLineArgDictionary CefCommandLineArgs { get; private set; }
    }

    /// <summary>Engine command-line switches by name; a switch added alone has an empty value.</summary>
    public class CommandLineArgDictionary : Dictionary<string, string>
    {
        public void Add(string key)
        {
            Add(key, string.Empty);
        }
    }
}
