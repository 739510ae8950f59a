/*
 * Runs one in-app purchase through a Java billing class and reports the result as a C# event.
 * create stores the item and restore flag in static fields, then instantiates the InAppPurchase
 * prefab from Resources. Awake runs during that instantiation: it constructs the Java object,
 * initialises it with the current activity and starts the purchase. FixedUpdate then polls the
 * Java response code about once a second and raises Purchased. OnDestroy closes the Java object
 * and releases its global reference.
 */
using System;
using UnityEngine;

public class PurchaseEventArgs : System.EventArgs
{
	public InAppPurchase.Response result;
	public string explanation;
	public PurchaseEventArgs(InAppPurchase.Response s, string e)
    {
        result = s;
		explanation = e;
	}
}

public class InAppPurchase : MonoBehaviour
{
    /// <summary>
    /// Public outcome given to subscribers; Failed covers every code other than RESULT_OK.
    /// </summary>
    public enum Response
    {
        InProcess,
        Success,
        Failed
    }
    
    /// <summary>
    /// Values match the integers returned by the Java GetResponseStatus. RESULT_NO means no answer
    /// yet and suppresses the event.
    /// </summary>
    private enum ResponseCode
    {
        RESULT_OK = 0,
        RESULT_USER_CANCELED = 1,
        RESULT_SERVICE_UNAVAILABLE = 2,
        RESULT_BILLING_UNAVAILABLE = 3,
        RESULT_ITEM_UNAVAILABLE = 4,
        RESULT_DEVELOPER_ERROR = 5,
        RESULT_ERROR = 6,
        RESULT_NO = 7,
        RESULT_DISCONNECT = 8
    }
    
    float timeCounter;
    float minTime = 1.0f;

    private IntPtr inAppPurchase;
    private IntPtr cls_inAppPurchase;
    
    /// <summary>
    /// Indexed directly by the response code, so its order must match ResponseCode: code 2 selects
    /// the service-unavailable message.
    /// </summary>
    string[] ResponseString = { "Thank you for purchasing, the upgrade has completed successfully"
                              , "Stoped by user",
                              "Sorry, service is unavailable. Please, try later.",
                              "Sorry, billing is unavailable. Please, try later.",
                              "Sorry, option is unavailable. Please, try later.",
                              "RESULT_DEVELOPER_ERROR",
                              "The upgrade hasn't completed successfully",
                              "RESULT_NO",
                              "Connection failed! Check internet connection and try again" };

    /// <summary>
    /// Static so create can hand the values to Awake, which runs inside Instantiate before create
    /// gets the component back. A second create overwrites them.
    /// </summary>
    static string item;
    
	#region event Purchased
    public event EventHandler<PurchaseEventArgs> Purchased;
    #endregion
	
	static bool useRestore;
	
	#region [public] create
    public static InAppPurchase create(string sItem)
    {
        item = sItem;
        useRestore = true;
        // The loaded prefab must carry an InAppPurchase component, or GetComponent returns null.
        GameObject obj = (GameObject)Instantiate(Resources.Load("InAppPurchase"));
        return (InAppPurchase)obj.GetComponent(typeof(InAppPurchase));
    }
	
	public static InAppPurchase create(string sItem, bool isRestorable)
    {
        item = sItem;
        useRestore = isRestorable;
        GameObject obj = (GameObject)Instantiate(Resources.Load("InAppPurchase"));
        return (InAppPurchase)obj.GetComponent(typeof(InAppPurchase));
    }
    #endregion

    #region [private] awake, getResponseStatus, update, destroy
    void Awake()
    {
        if ( Application.platform != RuntimePlatform.OSXEditor )
		{
			JavaVM.AttachCurrentThread ();
			
			Debug.Log ("create");
			
			// class com.unity3d.player.UnityPlayer
			System.IntPtr cls_UnityPlayer = JNI.FindClass ("com/unity3d/player/UnityPlayer");
			// currentActivity
			int fid_currentActivity = JNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
			System.IntPtr currentActivity = JNI.GetStaticObjectField(cls_UnityPlayer, fid_currentActivity);
			
			
			// class InAppPurchase
	        cls_inAppPurchase = JNI.FindClass ("com/inapppurchase/InAppPurchase");
	        // new instance
		    int init_constructor = JNI.GetMethodID (cls_inAppPurchase, "<init>", "()V");
	        System.IntPtr tempInAppPurchase = JNI.NewObject(cls_inAppPurchase, init_constructor);
	        // The global reference keeps the Java object alive across frames for the polling and
	        // Close calls.
	        inAppPurchase = JNI.NewGlobalRef(tempInAppPurchase);
			// method init
			int init = JNI.GetStaticMethodID (cls_inAppPurchase, "init", "(Landroid/app/Activity;)V");
			// call init
			JNI.CallStaticVoidMethod( tempInAppPurchase, init, currentActivity );
			// method Purchase
	        int Purchase = JNI.GetMethodID (cls_inAppPurchase, "Purchase", "(Ljava/lang/String;Ljava/lang/String;)V");
		    // call Purchase
	        JNI.CallIntMethod (inAppPurchase, Purchase, JNI.NewStringUTF (item), JNI.NewStringUTF(useRestore.ToString() ) );
		}
    }
    
	int GetResponseStatus()
	{
		JavaVM.AttachCurrentThread ();
		
		Debug.Log ("GetResponseStatus");		
	
        int GetResponseStatus = JNI.GetMethodID (cls_inAppPurchase, "GetResponseStatus", "()I");
		return JNI.CallIntMethod (inAppPurchase, GetResponseStatus);
	}
    
	private void FixedUpdate()
	{
		#region fixed time
		// Inside FixedUpdate, Time.deltaTime equals the fixed step, so with a 0.02 s step about 50
		// calls pass before a poll. Resetting to zero drops any overshoot.
		timeCounter += Time.deltaTime;
		if(timeCounter < minTime)
		return;
		else
		timeCounter = 0.0f;
		#endregion

		int status = GetResponseStatus ();
		// Nothing fires until the Java side answers with a code other than RESULT_NO. After that
		// the event repeats on every poll until Close destroys the object.
		if( status != (int)ResponseCode.RESULT_NO && Purchased != null)
		{
				// Only code 0 counts as Success; for example, code 8 yields Failed with the
				// connection-failed text.
				Purchased(this, new PurchaseEventArgs((status == (int)ResponseCode.RESULT_OK) ?
				Response.Success : Response.Failed, ResponseString[status]));
		}
	}
    
	public void Close()
    {
		Destroy (gameObject); // destroy
    }
    
	void OnDestroy()
	{
		
		JavaVM.AttachCurrentThread ();

        // The Java object is told to close before its global reference is deleted, because that
        // reference is needed for the call.
        int Close = JNI.GetMethodID (cls_inAppPurchase, "Close", "()V");
        JNI.CallIntMethod (inAppPurchase, Close);
        JNI.DeleteGlobalRef( inAppPurchase );
	}
    #endregion
}
