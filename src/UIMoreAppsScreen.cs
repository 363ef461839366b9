/*
 * Shows a saved image of other apps with clickable regions. Start loads the PNG from the
 * persistent data folder, scales it by a stored factor and decodes a JSON list of link rectangles.
 * Until that list is decoded, links is null and clicks are ignored. Update hit-tests left clicks
 * against each rectangle in screen pixels, opening its URL or, like Escape, returning to the main
 * scene. After that, isLoading blocks further clicks and OnGUI shows a loading label.
 */
using UnityEngine;
using System.Collections;

public class UIMoreAppsScreen : MonoBehaviour {
	ArrayList links;
	
	public UISprite m_Background;
	public UITexture m_Texture;
	public GUIStyle		m_Style;
	
	bool isLoading;
	Rect loadingRect;
	
	IEnumerator Start() {
		isLoading = false;
		loadingRect = new Rect( Screen.width / 2, Screen.height / 2, 1, 1 );
		
		string imagePath = string.Format( "{0}/more_apps_image.png", Application.persistentDataPath );
		WWW www = new WWW( "file://" + imagePath );
		yield return www;
		Texture2D moreAppsTexture = www.textureNonReadable;
		www.Dispose();
		System.GC.Collect();
		
		// The scale is capped at 1. A stored 0.5 on a 512x256 image gives 256x128, while 1.5 stays
		// at full size.
		float scale = PlayerPrefs.GetFloat( "more_apps_scale" );
		scale = Mathf.Min( scale, 1f );
		
		Vector3 vectorScale = 	new Vector3( moreAppsTexture.width * scale,
										 	moreAppsTexture.height * scale,
										 	1 );
		m_Texture.transform.localScale 	= vectorScale;
		m_Background.transform.localScale 	= vectorScale;
		
		Shader shader = Shader.Find( "Sprites/Default" );
		m_Texture.material = new Material( shader );
		m_Texture.material.mainTexture = moreAppsTexture;
		
		links = (ArrayList)MiniJSON.jsonDecode( PlayerPrefs.GetString( "more_apps_links" ) );
	}
	
	void Update () {
		if( Input.GetMouseButtonUp(0) && !isLoading && links != null ) {
			Rect rect = new Rect();
			foreach( IDictionary link in links ) {
				rect.Set(	(float)(double)link["x"],
					  		(float)(double)link["y"],
					  		(float)(double)link["w"],
					  		(float)(double)link["h"] );
		
				if( rect.Contains( Input.mousePosition ) ) {
					string url = (string)link["android"];
					// The value "back" closes the screen instead of opening a URL, and only the
					// first matching rectangle acts.
					if( url == "back" ) {
						ReturnToGame();
					} else {
						Application.OpenURL( url );
					}
					break;
				}
			}
		} if( Input.GetKeyDown( KeyCode.Escape ) ) {
			ReturnToGame();
		}
	}
	
	void ReturnToGame() {
		isLoading = true;
		m_Texture.gameObject.SetActive(false);
		m_Texture.material.mainTexture = null;
		Application.LoadLevel( "Main Scene" );
	}
	
	void OnGUI() {
		if( this.isLoading ) {
			GUI.Label( loadingRect, "Loading", m_Style );
		}
	}
}
