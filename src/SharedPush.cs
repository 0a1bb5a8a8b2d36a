/*
 * Returns the process-wide OneSignal instance through a static accessor.
 */
using Com.OneSignal;

namespace SchoolBookAndroid.Droid
{
    static class SharedPush
    {
        public static OneSignal GetOneSignalCurrent()
        {
            return OneSignal.Current;
        }
    }
}
