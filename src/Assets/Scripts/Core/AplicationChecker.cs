/*
 * Checks the Android package manager through Unity's JNI bridge to see whether an app with a given
 * package name is installed, or to read the package name at a given list position. Both public
 * methods follow the same path: attach the thread, push a JNI local frame, take
 * UnityPlayer.currentActivity, get its PackageManager, call getInstalledApplications(0), and read
 * each entry through getPackageName. Every JNI sequence sits in try/finally, so the local frame is
 * popped even after an early return or an exception. Failures are logged and become false or
 * string.Empty instead of being thrown to the caller.
 */
using UnityEngine;

using System;

public class AplicationChecker {

	/// <summary>
	/// Scans every installed application in list order and returns true at the first exact,
	/// case-sensitive match with packageName. It returns false when nothing matches or when any
	/// Java call throws.
	/// </summary>
	public static bool checkInstallPackage(string packageName)
	{
		bool res = false;
		
        // AttachCurrentThread lets this run off the main thread. PushLocalFrame groups the local
        // references created below, so PopLocalFrame in finally releases them all at once.
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);

        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        //パッケージリストから、アプリケーションのパッケージ名を持つ要素を探す
                        using (AndroidJavaObject installedApplicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", new object[] { 0 }))
                        {
                            int installedApplicationCount = installedApplicationInfoList.Call<int>("size");
                            for (int index = 0; index < installedApplicationCount; ++index)
                            {
                                // An entry whose name can't be read comes back empty and is
                                // skipped rather than compared.
                                string targetPackageName = getPackageName(installedApplicationInfoList, index);
                                if (!(string.IsNullOrEmpty(targetPackageName)))
                                {
                                    if (packageName .Equals ( targetPackageName ))
                                    {
                                        res = true;
                                       break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }
        
		return res;
	}

	/// <summary>
	/// Returns the package name at index in the installed-application list. It returns string.Empty
	/// when index is at or past the list size, when the read fails, or after a logged exception. A
	/// negative index is passed on to getPackageName, whose catch turns the resulting exception
	/// into string.Empty.
	/// </summary>
	public static string getInstalledPackageName(int index)
	{      
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);

        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity =  ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        //アクティビティからPackageManagerを作成し、パッケージリストから、アプリケーションのパッケージ名を持つ要素を探す
                        using (AndroidJavaObject installedApplicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", new object[] { 0 }))
                        {
                            int installedApplicationCount = installedApplicationInfoList.Call<int>("size");
                            if (index >= installedApplicationCount)
                            {
                                return string.Empty;
                            }
                            // Returning from inside the try still runs the finally below, so the
                            // frame is always popped.
                            return getPackageName(installedApplicationInfoList, index);
                        }
                    }
                }   
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        return string.Empty;
	}
	
	/// <summary>
	/// Android端末上にインストールされたアプリケーションのパッケージ名を取得する
	/// </summary>
	/// <param name="joApplicationInfoList">アプリケーション情報リスト</param>
	/// <param name="index">取得したい情報のインデックス</param>
	/// <returns>パッケージ名(取得に失敗した場合はstring.Empty)</returns>
	private static string getPackageName(AndroidJavaObject joApplicationInfoList, int index)
	{
        string result = string.Empty;

        AndroidJNI.AttachCurrentThread();
        // Each call pushes its own local frame, so the ApplicationInfo reference for one entry is
        // freed before the next entry is read. Without this, a scan over many applications would
        // pile references into the caller's frame.
        AndroidJNI.PushLocalFrame(0);

	    try 
        {
            using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", new object[] { index }))
            {
                // Reads the public packageName field of android.content.pm.ApplicationInfo.
                result = joApplicationInfo.Get<string>("packageName");
            }
        }
        catch(Exception)
        {
            // Any failure, such as an out-of-range index, yields string.Empty, and the finally
            // block still pops the frame.
            return string.Empty;
        }
        finally
        {
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        return result;
    }
}
