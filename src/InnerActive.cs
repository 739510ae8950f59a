/*
 * Shows and hides an ad view held by a Java facade object on Android, through static members only.
 * create builds the facade once with the current activity and keeps a global reference. The show
 * setter then calls the facade's showInnerActive with a visibility flag. In the macOS editor both
 * only log.
 */
using UnityEngine;

public class InnerActive : MonoBehaviour
{
	/// <summary>
	/// Flag values passed as the int argument of showInnerActive: true sends VISIBLE and false
	/// sends INVISIBLE.
	/// </summary>
	private const int INVISIBLE = 0x00000004;
	private const int VISIBLE = 0x00000000;
    
	/// <summary>
	/// Stays zero until create runs on the device, so show should be set only after create.
	/// </summary>
	static private System.IntPtr iaFacade = System.IntPtr.Zero;

	static public bool show
	{
		set
		{
			if( Application.platform != RuntimePlatform.OSXEditor )
			{
				JavaVM.AttachCurrentThread();

				System.IntPtr clsInnerActiveFacade = JNI.FindClass ("com/inneractive/InnerActiveFacade");
				int methodshowInnerActive = JNI.GetMethodID( clsInnerActiveFacade, 
					"showInnerActive", "(I)V"); 
				
				JNI.CallObjectMethod( iaFacade, methodshowInnerActive, (System.IntPtr)(value ? VISIBLE : INVISIBLE) ); // value = true or false
			}
			else
				Debug.Log ("InnerActive.show :" + value );
		}
	}
	
	static public void create()
	{
		if( Application.platform != RuntimePlatform.OSXEditor )
		{
			// The zero check makes repeated create calls reuse the first facade.
			if( iaFacade == System.IntPtr.Zero )
			{
				JavaVM.AttachCurrentThread();

				// class UnityPlayer
				System.IntPtr clsUnityPlayer = JNI.FindClass ("com/unity3d/player/UnityPlayer");
				// field currentActivity
				int fieldCurrentActivity = JNI.GetStaticFieldID (clsUnityPlayer, "currentActivity", 
					"Landroid/app/Activity;");
				System.IntPtr currentActivity = JNI.GetStaticObjectField( clsUnityPlayer, fieldCurrentActivity );
			
				// class InnerActiveFacade
				System.IntPtr clsInnerActiveFacade = JNI.FindClass ("com/inneractive/InnerActiveFacade");
				// instance constructor
				int constructor = JNI.GetMethodID( clsInnerActiveFacade, "<init>", "(Landroid/app/Activity;)V" ); 
				System.IntPtr tempIAFacade = JNI.NewObject( clsInnerActiveFacade, constructor, currentActivity );
				// A global reference lets the facade outlive this call for later show calls.
				iaFacade = JNI.NewGlobalRef (tempIAFacade);			
			}
		}
		else
			Debug.Log ("InnerActive.create()");
	}
}
