// Stand-in for AlmostEngine's Ultimate Screenshot Creator (not here): Capture() waits for the end of the frame,
// reads the screen (the engine stand-in's frame) into a texture, writes it as a PNG to
// <Application.persistentDataPath>/Screenshots and then calls onCaptureEndDelegate.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace AlmostEngine.Screenshot
{
    public class ScreenshotTaker
    {
        public enum ColorFormat { RGB, RGBA }
    }

    public class TextureExporter
    {
        public enum ImageFormat { PNG }
    }

    [Serializable]
    public class ScreenshotConfig
    {
        public ScreenshotTaker.ColorFormat m_ColorFormat = ScreenshotTaker.ColorFormat.RGB;
        public TextureExporter.ImageFormat m_Format = TextureExporter.ImageFormat.PNG;
    }

    public class ScreenshotManager : MonoBehaviour
    {
        public delegate void UpdateDelegate();

        public static UpdateDelegate onCaptureEndDelegate;

        public ScreenshotConfig m_Config = new ScreenshotConfig();

        static int captures;

        public void Capture()
        {
            StartCoroutine(CaptureAtEndOfFrame());
        }

        IEnumerator CaptureAtEndOfFrame()
        {
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;
            TextureFormat format = m_Config.m_ColorFormat == ScreenshotTaker.ColorFormat.RGBA ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            Texture2D tex = new Texture2D(width, height, format, false);
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] png = tex.EncodeToPNG();
            Destroy(tex);

            string folder = Path.Combine(Application.persistentDataPath, "Screenshots");
            Directory.CreateDirectory(folder);
            string name = string.Format("{0:yyyyMMdd_HHmmss}_{1}.png", DateTime.Now, System.Threading.Interlocked.Increment(ref captures));
            File.WriteAllBytes(Path.Combine(folder, name), png);

            onCaptureEndDelegate?.Invoke();
        }
    }
}
