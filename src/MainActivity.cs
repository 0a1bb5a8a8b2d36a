/*
 * Entry activity of the Android app. After Forms.Init, it reads two HTML pages from the app's
 * assets into static App fields, then creates and loads the App.
 */
using System.IO;
using Android.App;
using Android.OS;

namespace SchoolBookAndroid.Droid
{
    [Activity(Label = "SchoolBook", MainLauncher = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Xamarin.Forms.Forms.Init(this, bundle);
            App.NoInternetHtml = new StreamReader(Assets.Open("NoInternet.html")).ReadToEnd();
            App.ConnectionErrorHtml = new StreamReader(Assets.Open("ConnectionError.html")).ReadToEnd();
            LoadApplication(new App());
        }
    }
}
