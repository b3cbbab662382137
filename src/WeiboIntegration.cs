using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Both public methods always return false, so posting is off and the native functions are never
/// reached.
/// </summary>
public class WeiboIntegration
{
	[DllImport("__Internal")]
	private static extern bool _PostToWeibo(string message, bool fromMainMenu, string helperText, string noChineseKeyboardText);	
	
	[DllImport("__Internal")]
	private static extern bool _IsDeviceSupportingWeibo();

	/// <summary>
	/// Posts to weibo.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the message was posted; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='message'>
	/// The message to post.
	/// </param>
	public bool PostToWeibo(string message, bool fromMainMenu, string helperText, string noChineseKeyboardText)
	{
        // Arguments are ignored; callers always see the post as failed.
        return false;
	}

	/// <summary>
	/// Determines whether this instance is device supporting weibo.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is device supporting weibo; otherwise, <c>false</c>.
	/// </returns>
	public bool IsDeviceSupportingWeibo()
	{
        return false;
	}

}
