/*
 * Page navigation for the WPF shell. goToPage returns a page object, keeping it in a static
 * name-keyed cache unless it implements IDoNotCache. On every call, even when no page could be
 * created, it logs a visit and broadcasts the page name, depth and title through the MVVM Light
 * messenger. GoToPageButton is a Button that takes its style from application resources and
 * exposes a bindable IsSelected flag.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Reflection;

namespace DalbeLia
{
    public class GoToPageButton : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
                typeof(bool), typeof(GoToPageButton), new FrameworkPropertyMetadata(false));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        public GoToPageButton()
            : base()
        {
            // The style is looked up when the button is constructed, so "GoToPageButtonStyle" must
            // already be in application resources.
            Style = Application.Current.FindResource("GoToPageButtonStyle") as Style;
        }
    }

    public class Nav
    {
        private class CurrentPage
        {
            public string pageName { get; set; } = string.Empty;
            public PageDepthEnum pageDepth { get; set; } = PageDepthEnum.TopLevel;
        }

        private static Dictionary<string, FrameworkElement> dictPages = new Dictionary<string, FrameworkElement>();

        public static FrameworkElement goToPage(string pageName,PageDepthEnum pageDepth)
        {
            FrameworkElement page = null;
            if (dictPages.ContainsKey(pageName))
            {
                page = dictPages[pageName];
            }
            else
            {
                page = createPage(pageName);
                // A null page is never cached, so a failed creation is retried on the next visit.
                if (page != null && !(page is IDoNotCache)) dictPages.Add(pageName, page);  // put in "not destroyed" dictionary..
            }
            //save Activity on each page visit..
            Log.LogActivity("PageUsage", pageName, 0, 0, string.Empty);
                        
            Messenger.Default.Send<PageNameMessage>(new PageNameMessage(pageName,pageDepth));
            Messenger.Default.Send<PageTitleMessage>(new PageTitleMessage(PageTitles.getTitle(pageName)));

            return page;
        }

        private static FrameworkElement createPage(string pageName)
        {
            FrameworkElement page = null;
            try
            {
                string ns = App.Current.MainWindow.GetType().Namespace;
                // The type name is the main window's namespace plus the page name, resolved in
                // this assembly. CreateInstance yields null when no such type exists. Any
                // exception, such as a failed cast or a throwing constructor, is swallowed and
                // null is returned.
                page = (FrameworkElement)Assembly.GetExecutingAssembly().CreateInstance(ns + "." + pageName);
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
            }
            return page;
        }
	}
}
