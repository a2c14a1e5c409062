/*
 * Android application class that starts MvvmCross with Setup and App.
 */
using System;
using Android.App;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid
{
    [Application]
    public class MainApplication : MvxAndroidApplication<Setup, App>
    {
        /// <summary>
        /// Constructor Xamarin.Android calls when wrapping the Java application object.
        /// </summary>
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
