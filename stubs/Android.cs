// Stand-in for the device side: the activity, and the Java plug-ins with the services behind them
// (billing, Facebook, the InnerActive ad service), reached by their Java names through the JNI replacement (JNI.cs).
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

namespace com.inapppurchase
{
	// The billing plug-in with the billing service's stand-in: unpaid unless a test's own call sets another answer.
	public class InAppPurchase
	{
		public static int answer = 3; // RESULT_BILLING_UNAVAILABLE
		int status = 7; // RESULT_NO: no answer yet

		public static void init(Activity activity)
		{
		}

		public void Purchase(string item, string restore)
		{
			status = answer;
			Console.WriteLine("Billing: " + item + ", restore " + restore + ", answer " + answer);
		}

		public int GetResponseStatus()
		{
			return status;
		}

		public void Close()
		{
			Console.WriteLine("Billing: closed");
		}
	}
}

namespace com.sm.plugins
{
	public class FacebookSettings
	{
		public string appID, imgUrl, caption, description, name, link, message;

		public void setAppID(string value)
		{
			appID = value;
		}

		public void setImgUrl(string value)
		{
			imgUrl = value;
		}

		public void setCaption(string value)
		{
			caption = value;
		}

		public void setDescription(string value)
		{
			description = value;
		}

		public void setName(string value)
		{
			name = value;
		}

		public void setLink(string value)
		{
			link = value;
		}

		public void setMessage(string value)
		{
			message = value;
		}
	}

	// The Facebook service's stand-in: keeps the post; state 0 in process, 1 posted, 2 failed (a test may set it).
	public class FacebookFacade
	{
		public static int state;
		public static FacebookSettings posted;

		public static void Post(Activity activity, FacebookSettings settings)
		{
			posted = settings;
			state = 1;
			Console.WriteLine("Facebook post: " + settings.name + ", " + settings.link + ", " + settings.message);
		}

		public static int getState()
		{
			return state;
		}
	}
}
