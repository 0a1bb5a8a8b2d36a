// Stand-in for Mono.Android and Xamarin.Forms' Android platform: Android types, Forms.Init, a
// WebView renderer over an in-memory web, the launcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.Content.PM { }
namespace Android.Runtime { }
namespace Android.Views { }
namespace Android.Widget { }

namespace Android.Content.Res
{
    public class AssetManager
    {
        /// <summary>
        /// Reads from an Assets folder beside the executable, unlike Android, which opens assets
        /// packaged in the app.
        /// </summary>
        public Stream Open(string name) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", name));
    }
}

namespace Android.OS { public class Bundle { } }

namespace Android.Webkit
{
    public class CookieManager
    {
        public static CookieManager Instance = new();
        public int Count;
        /// <summary>
        /// Only zeroes a counter here, unlike Android, which deletes the stored cookies.
        /// </summary>
        public void RemoveAllCookie() => Count = 0;
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute { public string Label; public bool MainLauncher; }

    public class Activity
    {
        public static Queue<Action> MainThread = new();
        public static Dictionary<string, string> Web = new();
        public static WebView Browser;
        public AssetManager Assets = new();

        protected virtual void OnCreate(Bundle bundle) { }

        static void Main()
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                var parts = line.Split(' ', 2);
                if (line == "start") new SchoolBookAndroid.Droid.MainActivity().OnCreate(null);
                else if (line == "online" || line == "offline")
                    Plugin.Connectivity.CrossConnectivity.Current.IsConnected = line == "online";
                else if (parts.Length == 2)
                {
                    Web[parts[0]] = parts[1];
                    Browser?.Source = parts[0];
                }
                if (Browser == null) continue;
                while (MainThread.Count > 0) MainThread.Dequeue()();
                Console.WriteLine(string.Join(" | ", Application.Current.MainPage.Title,
                    (Browser.Source as UrlWebViewSource)?.Url,
                    Com.OneSignal.OneSignal.Current.Tags.GetValueOrDefault("userName"), CookieManager.Instance.Count));
            }
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Services>();
            DependencyService.RegisterSingleton(DispatchProxy.Create<ISystemResourcesProvider, Services>());
        }
    }

    class Services : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "get_RuntimePlatform": return Device.Android;
                case "GetAssemblies": return AppDomain.CurrentDomain.GetAssemblies();
                case "GetSystemResources": return new ResourceDictionary();
                // Actions are queued and run only when Main drains the queue after each input
                // line, not on an Android main looper.
                case "BeginInvokeOnMainThread": Activity.MainThread.Enqueue((Action)args[0]); return null;
            }
            return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        static string title;

        protected void LoadApplication(Application application)
        {
            Browser = (WebView)((ContentPage)application.MainPage).Content;
            Browser.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Source") Device.BeginInvokeOnMainThread(Load);
            };
            ((IWebViewController)Browser).EvaluateJavaScriptRequested += script => Task.FromResult(title);
            Load();
        }

        static void Load()
        {
            var url = (Browser.Source as UrlWebViewSource)?.Url;
            string html;
            if (url == null) html = ((HtmlWebViewSource)Browser.Source).Html;
            else if (Web.TryGetValue(url, out html)) CookieManager.Instance.Count++;
            else html = "";
            title = Regex.Match(html, "<title>(.*)</title>").Groups[1].Value;
            ((IWebViewController)Browser).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage,
                Browser.Source, url ?? "file:///android_asset/", WebNavigationResult.Success));
        }
    }
}
