/*
 * Captures the screen from coroutines that first wait for the end of the frame, since ReadPixels
 * must run after rendering. Snapshot grabs a centred square, scales it to texW by texH, shows it
 * in texture and keeps its PNG bytes. Save writes those bytes to ObscuredPrefs, and Load reads
 * them back into loadTexture. The share methods capture the full screen into a temporary texture
 * and then destroy it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoserScreenShot : MonoBehaviour
{
	private byte[] screenshotArray;
	public UITexture texture;
	public UITexture loadTexture;

	int texW = 200;
	int texH = 200;
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void Screenshot()
	{
		StartCoroutine(Snapshot());
	}

	public void Save()
	{
		StartCoroutine(SavePref());
	}
	
	public void Load()
	{
		StartCoroutine(LoadPref());
	}

	
	IEnumerator Snapshot()
	{
		yield return new WaitForEndOfFrame();
		UICamera.mainCamera.enabled = false;
		int width = Screen.width;
		int height = Screen.height;
		int rw, rh;
		// The square's side is the shorter screen dimension and it is centred; for example,
		// 1080x1920 gives a 1080 square at x 0, y 420.
		if (width > height)
		{
			rw = rh = height;
		}
		else
		{
			rw = rh = width;
		}

		int x = width / 2 - rw / 2;
		int y = height / 2 - rh / 2;
		Texture2D tex = new Texture2D(rw, rh, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(x, y, rw, rh), 0 , 0);
		tex.Apply();
		Texture2D resize = ScaleTexture(tex, texW, texH);
		// The previous preview texture is destroyed before it is replaced, so repeated snapshots
		// do not pile up textures.
		Destroy(texture.mainTexture);
		texture.mainTexture = resize;
		texture.MakePixelPerfect();
		
		UICamera.mainCamera.enabled = true;
		Destroy(tex);
		// SavePref stores nothing until this line has run at least once.
		screenshotArray = resize.EncodeToPNG();
	}

	IEnumerator SavePref()
	{
		yield return new WaitForEndOfFrame();
		if (screenshotArray != null)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetByteArray("tempslot", screenshotArray);
		}
	}
	
	IEnumerator LoadPref()
	{
		yield return new WaitForEndOfFrame();
		byte[] loadArray = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetByteArray("tempslot");
		if (screenshotArray == loadArray)
		{
			Debug.Log("Ekkor");
		}
		if (loadArray != null)
		{
			Texture2D loadTex = new Texture2D(texW, texH, TextureFormat.RGB24, false);
			// LoadImage resizes the texture to the PNG's own size, so the initial dimensions only
			// serve as a placeholder.
			loadTex.LoadImage(loadArray);
			loadTex.Apply();
			Destroy(loadTexture.mainTexture);
			loadTexture.mainTexture = loadTex;
			loadTexture.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Builds a new texture by sampling the source bilinearly at normalized coordinates; each
	/// increment reduces to 1 divided by the target size. Pixels are walked row by row: with a
	/// 200-wide target, px 450 is column 50 of row 2, sampled at u 0.25, v 0.01.
	/// </summary>
	Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
		Color[] rpixels = result.GetPixels(0);

		float incX = (1.0f / source.width) * ((float) source.width / targetWidth);
		float incY = (1.0f / source.height) * ((float) source.height / targetHeight);
		
		for (int px = 0; px < rpixels.Length; px++)
		{
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),incY * (Mathf.Floor(px / targetWidth)));
		}
		
		result.SetPixels(rpixels, 0);
		result.Apply();
		return result;
	}
	
	public void TwitterShare()
	{
		StartCoroutine(PostTwitterScreenshot());
	}

	IEnumerator PostTwitterScreenshot()
	{
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0 , 0);
		tex.Apply();

		string status = "Its My Pose\n#easyPoser\ngoo.gl/shortlink";


		Destroy(tex);
	}

	public void NativeShare()
	{
		StartCoroutine(PostScreenshot());
	}
	
	IEnumerator PostScreenshot()
	{
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0 , 0);
		tex.Apply();
		
		

		Destroy(tex);
	}
}
