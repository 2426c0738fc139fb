// Stand-in for CefSharp's browser, frame, settings and script-binding types of the embedded
// Chromium engine, which no package registry serves here. There is no script engine: objects
// registered for page script are kept by name, and evaluating script always reports failure.
namespace CefSharp
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IWebBrowser
    {
    }

    public interface IBrowser
    {
        bool IsDisposed { get; }

        IFrame MainFrame { get; }
    }

    public interface IFrame
    {
        bool IsValid { get; }

        string Url { get; }

        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank");
    }

    public class JavascriptResponse
    {
        public object Result { get; set; }

        public string Message { get; set; }

        public bool Success { get; set; }
    }

    public interface IBrowserSettings
    {
        string DefaultEncoding { get; set; }
    }

    internal sealed class BrowserSettings : IBrowserSettings
    {
        public string DefaultEncoding { get; set; }
    }

    public class BindingOptions
    {
        public bool CamelCaseJavascriptNames { get; set; }
    }

    public interface IJavascriptObjectRepository
    {
        bool HasBoundObjects { get; }

        void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null);

        void UnRegisterAll();
    }

    /// <summary>Keeps the objects bound for page script, one per name.</summary>
    internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> boundObjects = new Dictionary<string, object>();

        public bool HasBoundObjects
        {
            get { return boundObjects.Count > 0; }
        }

        /// <summary>A name already registered throws ArgumentException.</summary>
        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            boundObjects.Add(name, objectToBind);
        }

        public void UnRegisterAll()
        {
            boundObjects.Clear();
        }
    }
}
