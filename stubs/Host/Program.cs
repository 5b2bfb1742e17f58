// Stand-in for Android's part in starting the app: finds the activity marked [Activity(MainLauncher = true)] in the
// app assembly, creates it and calls OnCreate (MonoGame's Run keeps the window open until it is closed), then OnPause,
// as Android does when the user leaves the app.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;

static class Program
{
    static void Main()
    {
        Type launcher = Assembly.Load("Symbolics").GetTypes()
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (Activity)Activator.CreateInstance(launcher);

        Call(activity, "OnCreate", new Bundle());
        Call(activity, "OnPause");
    }

    static void Call(Activity activity, string name, params object[] args)
    {
        typeof(Activity).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activity, args);
    }
}
