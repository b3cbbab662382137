using UnityEngine;
using System;
using System.IO;

public class DownloadWallpaperController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Texture2D TextureToDownload;

	public string TextureName;

	// Called when the user pressed finger while this objects collider
	// is being touched.
	void OnClick()
	{
		// Buid the path, by adding  the sd-card specific 'folder' to the file and file extention
		// also you can use other persistentDataPaths eg Documents/ or Library/ on iphone and Android/data/com.your.company.GameName/files/ on Android

		// Testing if we have downloaded the texture we are going to save
		if(TextureToDownload != null)
		{
			try {
				string FilePath = Application.persistentDataPath + "/" + TextureName;

				// Outside Android the path is built but nothing is written.
				if(Application.platform == RuntimePlatform.Android)
				{
					// The file goes to the shared Download folder so the gallery can see it.
					FilePath = "/sdcard/Download/" + TextureName;
					
					// Making sure the directory exist where we want to save the TextureToDownload
					if(!Directory.Exists ("/sdcard/Download"))
					{
						Directory.CreateDirectory ("/sdcard/Download");
					}
				
					// Delete the imageFile, if it allready exist
					if(File.Exists (FilePath))
					{
						// An existing file with the same name is replaced.
						File.Delete(FilePath);
					}
					
					// Open a standard FileStream to save the file; it is closed even when a write fails
					using (FileStream imageFileStream = File.Create(FilePath))
					{
						// Copy the TextureToDownloads databytes into the file
						// loop all the files bytes into the fileStrem
						byte[] byteData = TextureToDownload.EncodeToPNG();

						// Bytes are written one at a time.
						for (int i = 0; i < byteData.Length; i++)
						{
							imageFileStream.WriteByte(byteData[i]);
						}
						
						// Saving completed, close the filestream...
						imageFileStream.Close(); 
					}
					
					Debug.Log("Saved");
					Debug.Log("Filename: "+FilePath);
				}

				// Testing if we are running the game from inside the Android player
				if (Application.platform == RuntimePlatform.Android)
				{
					// Call UnityPlayer.currentActivity.GalleryRefresh()
					// http://developer.android.com/reference/android/media/MediaScannerConnection.html#scanFile(android.content.Context, java.lang.String[], java.lang.String[], android.media.MediaScannerConnection.OnScanCompletedListener)
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						// Open up the jar file from unity
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						// GalleryRefresh is a custom method that the current activity must define;
						// if it is missing, the call throws and is caught below.
						jo.Call("GalleryRefresh"); 

						Debug.Log("Called GalleryRefresh");
					}
				}
			}
			catch (Exception ex) {
				// Only the message is logged; the user gets no feedback.
				Debug.LogError(ex.Message);
			}
		}
	}

	string GetiPhoneDocumentsPath()
	{
		// Your game has read+write access to /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/Documents
		// Application.dataPath returns ..../Xcode/Your game/Data
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		path = path.Substring(0, path.LastIndexOf("/"));
		return path + "/Documents/";
	}
	
	void CreateImagesDirectory(string path)
	{
		// Creates path/images/ unless it is already there.
		string dir = path + "images/";

		if(Directory.Exists(dir))
		{
			return;
		}

		DirectoryInfo dirInfo = new DirectoryInfo(path);
		dirInfo.CreateSubdirectory("images");
	}
}
