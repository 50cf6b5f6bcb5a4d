/*
 * Takes a screenshot and hands it to SocialConnector.Share along with text and a store link.
 * startShareAnimation clears earlier .png files from the screenshot folder, disables the menu
 * buttons and runs a shutter animation with two black bars. shareProcess then hides the menu,
 * captures the screen, polls up to 5 seconds for the file, and shares it only if the file has
 * data. endShare re-enables the back, view and capture buttons in either case.
 */
using UnityEngine;
using System.IO;
using System.Collections;

/// <summary>
/// スクリーンショット撮影で、ツイートする
/// </summary>
public class CaptureShare : MonoBehaviour {

	public static string IOS_URL = "http://appstore.com/ninja-chop-z-sakura";
	public static string ANDROID_URL = "https://play.google.com/store/apps/details?id=com.example.NinjaChopZS";
	private string[] TWEET_HEAD_STR = { "無料アプリ:Ninja Chop Z 桜/","Free App:Ninja Chop Z Sakura"};
	private const string HASH_TAG = "#Ninja_Chop_Z_Sakura";
	private const string SCREENSHOT_FOLDER = "screenshot/";
	private const string EXTENSION = ".png";
	private string GetImagePath {
		get{ return Application.persistentDataPath + "/" + SCREENSHOT_FOLDER; }
	}

	[SerializeField]
	private GameObject[] m_blackObjects = null;
	[SerializeField]
	private UIButton m_captureButton = null;
	[SerializeField]
	private CommonMenu m_commonMenu = null;

	private void startShareAnimation(){
		// The folder is created before its .png files are deleted, so the delete always has a
		// directory to work in.
		Singleton<FileDirectoryUtility>.instance.SafeCreateDirectory(GetImagePath);
		Singleton<FileDirectoryUtility>.instance.DeleteDirectoryFiles(GetImagePath,"*" + EXTENSION);
		m_commonMenu.disableButton();
		m_captureButton.isEnabled = false;
		Singleton<SoundPlayer>.instance.playSE("Select");
		StartCoroutine(shareAnimation());
	}

	private void endShare(){
		m_commonMenu.enableBackButton();
		m_commonMenu.enableViewButton();
		m_captureButton.isEnabled = true;
	}
	
	private const float START_Y = 520f;
	private const float END_Y = 200f;
	
	/// <summary>
	/// Runs two passes of 0.05 s each. In the first, one bar moves from y 520 to 200 and the other
	/// from -520 to -200; the second pass reverses them and plays the shutter sound. m_blackObjects
	/// needs at least two entries.
	/// </summary>
	private IEnumerator shareAnimation(){
		foreach(GameObject bObj in m_blackObjects){
			bObj.SetActive(true);
		}
		const float tMax = 0.05f;
		for(int i = 0;i < 2;i++){
			Vector3 startPos = new Vector3(0,START_Y,0);
			Vector3 endPos = new Vector3(0,END_Y,0);
			if(i == 1){
				Vector3 tempPos = startPos;
				startPos = endPos;
				endPos = tempPos;
				Singleton<SoundPlayer>.instance.playSE("Shutter");
			}
			float tNow = Time.time;
			while(Time.time - tNow < tMax){
				float rate = (Time.time - tNow) / tMax;
				m_blackObjects[0].transform.localPosition = Vector3.Lerp(startPos, endPos, rate);
				m_blackObjects[1].transform.localPosition = Vector3.Lerp(startPos * -1, endPos * -1, rate);
				yield return null;
			}
		}
		foreach(GameObject bObj in m_blackObjects){
			bObj.SetActive(false);
		}
		startShare();
	}

	private void startShare(){
		StartCoroutine(shareProcess());
	}
	
	private IEnumerator shareProcess(){
		// The menu is hidden so it does not appear in the capture.
		m_commonMenu.gameObject.SetActive(false);
		string fileName = System.DateTime.Now.ToString("yyyyMMddhhmmssfff") + EXTENSION;
		string screenshotPath = SCREENSHOT_FOLDER + fileName;
		Application.CaptureScreenshot(screenshotPath);
		MyNavigater.Instance.applyLoadView(true);
		const float timeOut = 5f;
		long fileSize = 0;
		float tNow = Time.time;
		string imagePath = GetImagePath + fileName;
		// Stops once the file exists with non-zero length or 5 s have passed; a fileSize of 0
		// means the share is skipped.
		while(fileSize == 0 && Time.time - tNow < timeOut){
			FileInfo fi = new FileInfo(imagePath);
			if(fi.Exists){
				fileSize = fi.Length;
			}
			Debug.Log("File Seaching...");
			yield return null;
		}
		yield return null;
		m_commonMenu.gameObject.SetActive(true);
		MyNavigater.Instance.banishLoadView();
		string tweetHeadStr = Application.systemLanguage == SystemLanguage.Japanese ? TWEET_HEAD_STR[0] : TWEET_HEAD_STR[1];
		// The level is shown 1-based: a NowLevel of 0 gives "Lv1".
		string tweetStr = tweetHeadStr + "Lv" + (SaveData.NowLevel + 1);
		Debug.Log("TweetStr:" + tweetStr);
		Debug.Log("ImagePath:" + imagePath);
		string url = ANDROID_URL;
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			url = IOS_URL;
		}				
		if(fileSize != 0){
			SocialConnector.Share(tweetStr + " " + HASH_TAG,url,imagePath);
			Debug.Log("Share Successed!");
		} else {
			Debug.Log("Share Failed...");
		}
		endShare();
	}
	
}
