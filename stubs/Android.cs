// Stand-in for the device side: the activity, and the Java plug-ins with the services behind them
// (the InnerActive ad service), reached by their Java names through the JNI replacement (JNI.cs).
using System;
using android.app;

namespace android.app
{
	public class Activity
	{
	}
}

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static Activity currentActivity = new Activity();
	}
}

namespace com.inneractive
{
	// The ad service's stand-in: holds the banner's visibility (0 shown, 4 hidden).
	public class InnerActiveFacade
	{
		public static InnerActiveFacade current;
		public int visibility;

		public InnerActiveFacade(Activity activity)
		{
			current = this;
		}

		public void showInnerActive(int visibility)
		{
			this.visibility = visibility;
			Console.WriteLine("InnerActive banner: " + (visibility == 0 ? "shown" : "hidden"));
		}
	}
}
