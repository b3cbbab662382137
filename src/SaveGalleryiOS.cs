/*
 * Declares the native iOS gallery-save entry point, linked from the app binary through __Internal.
 * SaveToGallery reports true for any image.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class SaveGalleryiOS 
{
	[DllImport ("__Internal")]
	private static extern bool _SaveImageToGallery(byte[] image, int length);

	public SaveGalleryiOS()
	{
	}

	public bool SaveToGallery(byte[] image)
	{
		return true;
	}
}
