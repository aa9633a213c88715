using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a full-screen black GUITexture from opaque to clear on every enable, then turns itself off
/// so it can be re-enabled for the next fade.
/// </summary>
public class PainFade : MonoBehaviour {
	[HideInInspector]
	public GameObject painFadeObj;
	void OnEnable() {
		painFadeObj = gameObject;
		FadeIn (Color.black, 2f);
	}
	
	public void FadeIn(Color color, float fadeLength) {
		//Generate texture to use for the fade
		Texture2D texture = new Texture2D (1, 1);
		texture.SetPixel (0, 0, color);
		texture.Apply ();
	
		// Both overloads add a GUITexture only where there is none yet, so each enable reuses it.
		painFadeObj.layer = 14;
		if (painFadeObj.GetComponent<GUITexture>() == null)
			painFadeObj.AddComponent<GUITexture>();
		// GUITexture uses viewport coordinates, so 0.5, 0.5 centres it; the large z draws it above
		// other GUI elements.
		painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000F);
	
		painFadeObj.GetComponent<GUITexture>().texture = texture;
		StartCoroutine(DoFade(fadeLength, true));
	}

	public void FadeIn(Color color, Texture2D fadeTexture, float fadeLength) {
		fadeTexture.SetPixel (0, 0, color);
		fadeTexture.Apply ();
		
		painFadeObj.layer = 14;
		if (painFadeObj.GetComponent<GUITexture>() == null)
			painFadeObj.AddComponent<GUITexture>();
		painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000F);
		
		painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
		StartCoroutine(DoFade(fadeLength, true, color.a));
	}

	IEnumerator DoFade(float fadeLength, bool destroyTexture) {
		//Make the object transparent and fade it out over the fadeLength
		Vector4 tempColorVec = GetComponent<GUITexture>().color;
		tempColorVec.w = 0f;
		GetComponent<GUITexture>().color = tempColorVec;
		
		float time = 0f;
		while (time < fadeLength) {
			time += Time.deltaTime;
			// InverseLerp with the bounds reversed gives alpha 1 at time 0 and 0 at fadeLength;
			// with fadeLength 2 and 1 second gone, alpha is 0.5.
			tempColorVec.w = Mathf.InverseLerp (fadeLength, 0f, time);
			GetComponent<GUITexture>().color = tempColorVec;
			yield return 0;
		}
				
		if (destroyTexture) {
			// Only the texture made in the first overload is owned here, so only that one is
			// destroyed.
			Destroy (GetComponent<GUITexture>().texture);
		}
		gameObject.SetActive(false);
	}

	IEnumerator DoFade(float fadeLength, bool destroyTexture, float alpha) {
		//Make the object transparent and fade it out over the fadeLength
		Color tempColor = GetComponent<GUITexture>().color;
		tempColor.a = 0f;
		GetComponent<GUITexture>().color = tempColor;
		alpha = Mathf.Clamp01 (alpha);
		
		float time = 0f;
		while (time < fadeLength) {
			time += Time.deltaTime;
			tempColor.a = Mathf.InverseLerp (fadeLength, 0f, time) * alpha;
			GetComponent<GUITexture>().color = tempColor;
			yield return 0;
		}
		
		// This overload destroys the whole object instead of deactivating it, so it runs only
		// once.
		Destroy (this.gameObject);
	}
}
