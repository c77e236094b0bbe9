/*
 * Four CallMethod overloads invoke a Java method, by name, on the Unity player's current activity,
 * passing no argument, one string, one int, or a string and two ints. Each one reads the static
 * currentActivity field of com.unity3d.player.UnityPlayer, and the using blocks release both Java
 * references after the call. Any exception is caught and logged, so callers get false rather than
 * an error. True means only that the call returned without throwing.
 */
using UnityEngine;

public class AndroidExtension : MonoBehaviour
{
	// Useful Methods
	void Start(){
	}
	
	public static bool CallMethod(string methodName, string value)
	{
		try
		{
			using (AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call(methodName,value);
				}
			}
			return true;
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
			return false;
		}
	}
	
	public static bool CallMethod(string methodName)
	{
		try
		{
			using (AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call(methodName);
				}
			}
			return true;
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
			return false;
		}
	}

	public static bool CallMethod(string methodName, int v)
	{
		try
		{
			using (AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call(methodName, v);
				}
			}
			return true;
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
			return false;
		}
	}

	public static bool CallMethod(string methodName, string message, int duration, int id)
	{
		try
		{
			using (AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call(methodName, message, duration, id);
				}
			}
			return true;
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
			return false;
		}
	}

}
