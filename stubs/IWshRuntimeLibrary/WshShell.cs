// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary, a COM type library that
// is part of Windows and not of this program). It holds only what the installer's SetupCbs calls:
// WshShell.CreateShortcut, IWshShortcut (TargetPath, WindowStyle, Description, IconLocation,
// Save) and IWshURLShortcut (TargetPath, Save). Save really writes the file: a ".url" file in the
// usual INI form of an internet shortcut, and a ".lnk" file as a small INI-style text file of this
// stand-in's own (section [Shortcut]), not the binary shell-link format.
namespace IWshRuntimeLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        int WindowStyle { get; set; }

        string Description { get; set; }

        string IconLocation { get; set; }

        void Save();
    }

    public interface IWshURLShortcut
    {
        string TargetPath { get; set; }

        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// Returns the shortcut object for the path: an IWshURLShortcut for a ".url" path, an
        /// IWshShortcut for a ".lnk" path. Nothing is written until Save.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            string extension = Path.GetExtension(PathLink ?? string.Empty).ToLowerInvariant();
            if (extension == ".url")
            {
                return new WshURLShortcut(PathLink);
            }
            if (extension == ".lnk")
            {
                return new WshShortcut(PathLink);
            }
            throw new ArgumentException("A shortcut path must end with .lnk or .url: " + PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
            this.WindowStyle = 1;
        }

        public string TargetPath { get; set; }

        public int WindowStyle { get; set; }

        public string Description { get; set; }

        public string IconLocation { get; set; }

        public void Save()
        {
            var lines = new List<string>
            {
                "[Shortcut]",
                "TargetPath=" + (TargetPath ?? string.Empty),
                "WindowStyle=" + WindowStyle,
                "Description=" + (Description ?? string.Empty),
                "IconLocation=" + (IconLocation ?? string.Empty),
            };
            File.WriteAllLines(fullName, lines);
        }
    }

    internal class WshURLShortcut : IWshURLShortcut
    {
        private readonly string fullName;

        public WshURLShortcut(string fullName)
        {
            this.fullName = fullName;
        }

        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllLines(fullName, new[] { "[InternetShortcut]", "URL=" + (TargetPath ?? string.Empty) });
        }
    }
}
