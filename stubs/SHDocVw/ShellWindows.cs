// Stand-in for SHDocVw ("Microsoft Internet Controls"), the COM interface to the Internet Explorer
// and Explorer windows the Windows shell has open. There is no Windows shell here, so the list of
// open windows is always empty.
namespace SHDocVw
{
    using System.Collections;

    /// <summary>An open Internet Explorer window.</summary>
    public interface InternetExplorer
    {
        string FullName { get; }

        string Name { get; }

        string LocationName { get; }

        string LocationURL { get; }

        int Width { get; }

        int Height { get; }

        int Left { get; }

        bool FullScreen { get; }

        int HWND { get; }
    }

    /// <summary>The shell's open windows.</summary>
    public class ShellWindows : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return new InternetExplorer[0].GetEnumerator();
        }
    }
}
