/*
 * Shows one WebView as the app's main page. It loads the portal address when the device is online
 * and the NoInternetHtml markup when it is not, and it makes this choice again on every
 * connectivity change. After each navigation it sends any userName value in the URL as a push tag.
 * It then checks the page title, and if the title lacks "SchoolBook" it clears cookies and shows
 * ConnectionErrorHtml. Both static HTML strings are read only when such a page is built.
 */
using System;
using Android.App;

using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.OS;


using Xamarin.Forms;
using Plugin.Connectivity;

namespace SchoolBookAndroid.Droid
{
    class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Holds the most recently built page; each state change builds a new ContentPage around
        /// the same browser.
        /// </summary>
        private static ContentPage page;
        private static bool IsConnected;
        public static string NoInternetHtml;
        public static string ConnectionErrorHtml;
        public App()
        {
            var browser = new Xamarin.Forms.WebView();
            // The handler is attached before the initial check, so a later change re-picks between
            // the portal and the offline markup.
            CrossConnectivity.Current.ConnectivityChanged += (sender, args) =>
            {

                if (CrossConnectivity.Current.IsConnected)
                {

                    browser.Source = "https://mtest.portal.example";
                    page = new ContentPage { Title = "SchoolBook" };
                    page.Content = browser;
                    MainPage = page;
                }
                else
                {
                    var html = new HtmlWebViewSource();
                    html.Html = NoInternetHtml;
                    browser.Source = html;
                    page = new ContentPage { Title = "No Internet" };
                    page.Content = browser;
                    MainPage = page;
                }

            };
            if (CrossConnectivity.Current.IsConnected)
            {

                browser.Source = "https://mtest.portal.example";
                page = new ContentPage { Title = "SchoolBook" };
                page.Content = browser;
                MainPage = page;
            }
            else
            {
                var html = new HtmlWebViewSource();
                html.Html = NoInternetHtml;
                browser.Source = html;
                page = new ContentPage { Title = "No Internet" };
                page.Content = browser;
                MainPage = page;
            }

            // Runs after every navigation of this browser, including loads of the offline and
            // error markup.
            browser.Navigated += async (sender, e) =>
           {
               if (e.Url.Contains("userName="))
               {

                   // The value lies between "userName=" and any "&". For
                   // "...?userName=jane" this gives "jane".
                   var index = e.Url.IndexOf("=", e.Url.IndexOf("userName="), StringComparison.CurrentCultureIgnoreCase);
                   string result = e.Url.Substring(index + 1).Split('&')[0];
                   // A value of two or more characters that begins and ends with the same 'O' or
                   // 'N' loses both, e.g. "NjaneN" becomes "jane"; a single "N" is kept.
                   if (result.Length > 1 && result[0] == result[result.Length - 1])
                   {
                       if (result[0] == 'O' || result[0] == 'N')
                       {
                           result = result.Remove(result.Length - 1);
                           result = result.Remove(0, 1);
                       }
                   }
                   // Deleting first means the sent tag replaces any earlier userName.
                   SharedPush.GetOneSignalCurrent().DeleteTag("userName");
                   SharedPush.GetOneSignalCurrent().SendTag("userName", result);
               }

               var windowTitle = await browser.EvaluateJavaScriptAsync("document.title");
               if (!windowTitle.Contains("SchoolBook"))
               {
                   // Clearing cookies drops any stored session before the error page is shown.
                   CookieManager.Instance.RemoveAllCookie();
                   var html = new HtmlWebViewSource();
                   html.Html = ConnectionErrorHtml;
                   browser.Source = html;
                   page = new ContentPage { Title = "Connection Error" };
                   page.Content = browser;
                   MainPage = page;
               }
           };
          
        }
        
    }
}
