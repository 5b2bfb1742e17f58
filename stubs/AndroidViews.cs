// Stand-in for Xamarin.Android's Android.Views and Android.Widget: the window, its display and a layout that keeps its child views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, ImmersiveSticky = 4096 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    public class View : Java.Lang.Object
    {
        public View() { }
        public View(Context context) { }

        public StatusBarVisibility SystemUiVisibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        /// <summary>
        /// Handlers are dropped and never raised in this stub, unlike Android, which raises the
        /// event when system UI visibility changes.
        /// </summary>
        public event EventHandler SystemUiVisibilityChange { add { } remove { } }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount { get { return children.Count; } }

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child)
        {
            children.Add(child);
        }

        public void RemoveView(View view)
        {
            children.Remove(view);
        }

        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }

    public class Window
    {
        public View DecorView { get; } = new View();

        /// <summary>
        /// Does nothing in this stub; on Android, KeepScreenOn keeps the screen from turning off
        /// while the window is shown.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    class WindowManager : IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetRealMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.ReadScreenSize();
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum LayoutRules { CenterHorizontal = 14, AlignParentBottom = 12 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public void AddRule(LayoutRules verb) { }
        }
    }
}
