/*
 * Static lookup from view name to page title, filled through Add and read through getTitle.
 */
using System.Collections.Generic;

namespace DalbeLia {
    public class PageTitles {
        private static Dictionary<string, string> _PageTitles = new Dictionary<string, string>();

        public static string getTitle(string viewName) {
            string rtn = null;
            // An unknown view name gives null instead of throwing.
            if (_PageTitles.ContainsKey(viewName)) rtn = _PageTitles[viewName];
            return rtn;
        }

        public static void Add(string viewName, string pageTitle) {
            // Dictionary.Add throws ArgumentException if the view name is already registered.
            _PageTitles.Add(viewName, pageTitle);
        }
        private PageTitles() {

        }
    }
}
