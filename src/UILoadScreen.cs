/*
 * Decides what happens before the main scene loads. With carrier or Wi-Fi reachability it fetches
 * a version JSON. When that version is newer than the one stored in PlayerPrefs, it downloads an
 * image to persistent storage and saves scaled link rectangles. Without reachability it just waits
 * 4.25 seconds. Every path ends in MoveOn, and a 15-second Timeout coroutine stops Download and
 * moves on if the fetch stalls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class UILoadScreen : MonoBehaviour
{

	private bool m_MouseDown = false;
	public string URL_ROOT = "https://updates.example/updates/";
	private string imagePath;
	private IDictionary versionInfo;
	private int currentVersion;
	public GUIStyle loadingStyle;
	private float scale = 1;

	void Start()
	{

		if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork || 
		   iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork){
			StartCoroutine("Download");
			StartCoroutine("Timeout");
		}else{
			StartCoroutine("FadeScreens");
		}

	}

	private void OnGUI(){
		GUI.Label(new Rect(Screen.width/2, Screen.height-48, -20, 1), "Loading", loadingStyle);
	}

	private IEnumerator Timeout(){
		yield return new WaitForSeconds(15);
		StopCoroutine("Download");
		MoveOn();
	}

	private IEnumerator Download(){

		//Get Version Info
		WWW versionWWW =  new WWW(string.Format("{0}/sw-version.json",URL_ROOT));
		yield return versionWWW;
		versionInfo = (IDictionary)MiniJSON.jsonDecode(versionWWW.text);
		currentVersion = Convert.ToInt32(versionInfo["version"]);
		versionInfo.Remove("version");
		
		// GetInt returns 0 when the key was never saved, so a first run downloads whenever the
		// remote version is above 0.
		int oldVersion = PlayerPrefs.GetInt("more_apps_version");
		imagePath = string.Format("{0}/more_apps_image.png",Application.persistentDataPath);

		//Do we need to download an update?
		if(currentVersion > oldVersion){

			//The Scalar can't scale the DPI, assume it at 160 and scale to width or height - whichever is smaller
			versionInfo.Remove("coin_multiplier");
			int screenMeasure;
			if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight){
				screenMeasure = Screen.height;
			}else{
				screenMeasure = Screen.width;
			}

			//Download the image
			using(WWW imageWWW = new WWW(string.Format("{0}", versionInfo["image"]))){

				yield return imageWWW;
				StopCoroutine("Timeout");
				
				if(imageWWW.bytes.Length > 0){
					File.WriteAllBytes(imagePath, imageWWW.bytes);
				}else{
					 // An empty image leaves the stored version unchanged, so the download is
					 // tried again on the next launch.
					 MoveOn();
					 yield break;
				}
			}
			
			
			GC.Collect();
			int innerRectangleMeasure = Convert.ToInt32(((IDictionary)versionInfo["ir"])["w"]);
			// The scale is capped at 1 so links never grow. A screen measure of 640 against a
			// width of 1280 gives 0.5.
			scale = (float)screenMeasure/innerRectangleMeasure;
			scale = Mathf.Min(scale, 1);
			

			SaveImage();
		}
		
		MoveOn();
		
	}

	public void SaveImage(){
		int originalImageWidth = 2560;
		int scaledImageWidth = (int)(originalImageWidth*scale);

		ArrayList links = (ArrayList)versionInfo["links"];
		
		//Scale and move to center the links
		foreach(IDictionary link in links){
			link["x"] = Convert.ToInt32(link["x"])*scale;
			link["w"] = Convert.ToInt32(link["w"])*scale;
			
			link["y"] = Convert.ToInt32(link["y"])*scale;
			link["h"] = Convert.ToInt32(link["h"])*scale;

			// Each scaled value is rounded to an integer, then offset against the scaled image
			// width on both axes. With scale 0.5 that width is 1280, so on a 960-wide screen an x
			// of 100 becomes 100 − 160 = −60.
			link["y"] = Convert.ToInt32(link["y"]) - (scaledImageWidth-Screen.height)/2f;
			link["x"] = Convert.ToInt32(link["x"]) - (scaledImageWidth-Screen.width)/2f;
		}

		//Save the updated links
		PlayerPrefs.SetString("more_apps_links", MiniJSON.jsonEncode(links));
		
		PlayerPrefs.SetFloat("more_apps_scale", scale);
		
		links.Clear();
		versionInfo.Clear();

		// The version is saved last, so an update counts as done only after the links and scale
		// are stored.
		PlayerPrefs.SetInt("more_apps_version",currentVersion);
	}

	public IEnumerator FadeScreens() {
		
		yield return new WaitForSeconds(4.25F);
		MoveOn();
							
	}

	void MoveOn(){
		Application.LoadLevel("Main Scene");
	}
}
