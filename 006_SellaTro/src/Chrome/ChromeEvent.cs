/*
 * Supplies a context-menu handler for the embedded browser that empties every right-click menu
 * before it is shown and otherwise only logs each menu callback.
 */
using CefSharp;

namespace SellaTro.Chrome
{
    class ChromeEvent
    {



        //右键菜单 空白处理
        public class MenuHandler : IContextMenuHandler
        {

            public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
            {
                CBSDll.LogHelper.WriteInfoLog("MenuHandler-OnBeforeContextMenu");
                // With every item removed, the default menu has nothing to display, so
                // right-clicking shows no menu.
                model.Clear();
            }

            public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
            {
                CBSDll.LogHelper.WriteInfoLog("MenuHandler-OnContextMenuCommand");
                // Returning false leaves command handling to the default behavior, and with the
                // model empty there is no command to pick.
                return false;
            }

            public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
            {
                CBSDll.LogHelper.WriteInfoLog("MenuHandler-OnContextMenuDismissed");
            }

            public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
            {
                CBSDll.LogHelper.WriteInfoLog("MenuHandler-RunContextMenu");
                // Returning false lets CEF run its own menu rather than a custom one.
                return false;
            }
        }
    }
}
