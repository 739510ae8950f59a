/*
 * Posts a Facebook feed entry through a Java plugin on Android and reports the outcome to
 * subscribers. create adds the component to a new GameObject. post fills a Java settings object
 * from the public fields plus the given message, then hands it, with the current activity, to the
 * facade's static Post method. Update then polls the facade's state every tenth frame and raises
 * onPosted or onFailed. In the macOS editor no Java is called: post only logs and the state always
 * reads Posted, so onPosted fires on the first poll.
 */
using UnityEngine;
public class Facebook : MonoBehaviour
{
	/// <summary>
	/// Poll interval in frames: Update reads the state on ticks 0, 10, 20 and so on.
	/// </summary>
	private const int DELAY = 10;
	private int tick;
	public delegate void Posted (Facebook arg);
	public delegate void Failed (Facebook arg);
	
	private Posted  postedHandler;
	private Failed  failedHandler;
	
	public string appID = "YOUR_FACEBOOK_APP_ID";
    public string imgUrl = "http://images.example/spearfishing_icon.png";
    public string caption = "Example Studio LTD";
    public string description = "Spearfishing 3D - If you haven't experienced spearfishing yet, this is your opportunity!";
    public string title = "Spearfishing 3D";
    public string link = "http://promo.example/spearfishing/facebook01.htm";
	public string message = "Message";
	
	/// <summary>
	/// The custom accessors forward to the private delegates, which Update invokes directly after a
	/// null check.
	/// </summary>
	public event Posted    onPosted { add { postedHandler += value; } remove { postedHandler -= value; } }
    public event Failed    onFailed  { add { failedHandler += value; } remove { failedHandler -= value; } }
	
	/// <summary>
	/// Order matters: the integer returned by the Java getState is cast straight to this enum, so 0
	/// is InProcess, 1 Posted and 2 Failed.
	/// </summary>
	private enum State
    {
        InProcess,
        Posted,
        Failed
    };

    private State state
    {
        get 
        {
         	if ( Application.platform == RuntimePlatform.OSXEditor ) return State.Posted;
				
			// The calling thread must be attached to the Java VM before any JNI lookup.
			JavaVM.AttachCurrentThread ();
			
			// class FacebookFacade
	        System.IntPtr clsFacebookFacade = JNI.FindClass ("com/sm/plugins/FacebookFacade");
	        // getState
	        int getState = JNI.GetStaticMethodID (clsFacebookFacade, "getState", "()I");
			return (State) JNI.CallStaticIntMethod(clsFacebookFacade, getState);
        }
    }
    
    static public Facebook create( )
    {
    	GameObject go = new GameObject ("Facebook");
        return (Facebook)go.AddComponent ( typeof(Facebook) );
    }
    
    /// <summary>
    /// msg becomes the post's message, and the other public fields are read at call time, so they
    /// must be set before posting. title goes to the Java setName setter.
    /// </summary>
    public void post( string msg )
    {
		if ( Application.platform != RuntimePlatform.OSXEditor )
		{
			JavaVM.AttachCurrentThread ();
			
			// class com.unity3d.player.UnityPlayer
			System.IntPtr cls_UnityPlayer = JNI.FindClass ("com/unity3d/player/UnityPlayer");
			// currentActivity
			int fid_currentActivity = JNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
			System.IntPtr currentActivity = JNI.GetStaticObjectField(cls_UnityPlayer, fid_currentActivity);
			
			
			// FacebookSettings
			// class FacebookSettings
	        System.IntPtr clsfacebookSettings = JNI.FindClass ("com/sm/plugins/FacebookSettings");
    	    // Builds the settings object with its no-argument constructor before the setters below
    	    // fill it.
    	    int mid_settings_init = JNI.GetMethodID(clsfacebookSettings, "<init>", "()V");
			System.IntPtr objFacebookSettings = JNI.NewObject(clsfacebookSettings, mid_settings_init);
			System.IntPtr settings = JNI.NewGlobalRef(objFacebookSettings);
	        // method setters
    	    int setAppID = JNI.GetMethodID(clsfacebookSettings, "setAppID", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setAppID, JNI.NewStringUTF( appID ) );
			int setImgUrl = JNI.GetMethodID(clsfacebookSettings, "setImgUrl", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setImgUrl, JNI.NewStringUTF( imgUrl ) );
			int setCaption = JNI.GetMethodID(clsfacebookSettings, "setCaption", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setCaption, JNI.NewStringUTF( caption ) );
			int setDescription = JNI.GetMethodID(clsfacebookSettings, "setDescription", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setDescription, JNI.NewStringUTF( description ) );
			int setName = JNI.GetMethodID(clsfacebookSettings, "setName", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setName, JNI.NewStringUTF( title ) );
			int setLink = JNI.GetMethodID(clsfacebookSettings, "setLink", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setLink , JNI.NewStringUTF( link ) );
			int setMessage = JNI.GetMethodID(clsfacebookSettings, "setMessage", "(Ljava/lang/String;)V");
			JNI.CallObjectMethod( settings, setMessage, JNI.NewStringUTF( msg ) );
			
			// class FacebookFacade
	        System.IntPtr clsFacebookFacade = JNI.FindClass ("com/sm/plugins/FacebookFacade");
	        // method Post
	        int Post = JNI.GetStaticMethodID (clsFacebookFacade, "Post", 
	        	"(Landroid/app/Activity;Lcom/sm/plugins/FacebookSettings;)V");
	        // call static method Post( currentActivity, settings );
	        JNI.CallStaticVoidMethod (clsFacebookFacade, Post, currentActivity, objFacebookSettings);
			// Frees the global reference taken on the settings object once the Post call has
			// returned.
			JNI.DeleteGlobalRef( settings );
        }
        else
			Debug.Log (string.Format ("Facebook.post({0})", msg));
    }
	
	public void close()
    {
		// Destroying the GameObject removes this component too and stops further polling.
		Destroy (gameObject); // destroy
    }
    
    private void Update()
    {
    	// tick increments every frame, and the modulo makes the JNI state query run on one frame
    	// in DELAY. Handlers fire again on each poll for as long as the state stays Posted or
    	// Failed, until close destroys the object. InProcess raises nothing.
    	if( tick++ % DELAY == 0 )
	        switch (state)
	        {
	            case State.Posted:
	                if( postedHandler != null ) postedHandler(this);
	                break;
	            case State.Failed:
	            	if( failedHandler != null ) failedHandler(this);
	                break;
	        }
    }
}
