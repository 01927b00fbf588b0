// Stand-in for VoxelBusters Cross-Platform Native Plugins 1.x (not here): the share views write their text and
// PNG image to <Application.persistentDataPath>/Shared, and alert dialogs are printed to standard output; the
// completion callbacks are called at once.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED, FAILED }

    public delegate void SharingCompletion(eShareResult _result);
    public delegate void AlertDialogCompletion(string _buttonPressed);

    public interface IShareView
    {
    }

    public static class NPBinding
    {
        public static Sharing Sharing { get; } = new Sharing();
        public static UI UI { get; } = new UI();
    }

    public abstract class ShareViewBase : IShareView
    {
        public string Text { get; set; }

        internal byte[] imagePng;
        internal abstract string kind { get; }

        // The image is encoded now, as the caller may destroy the texture right after sharing.
        public void AttachImage(Texture2D _texture)
        {
            imagePng = _texture == null ? null : _texture.EncodeToPNG();
        }
    }

    public class ShareSheet : ShareViewBase
    {
        internal override string kind => "sheet";
    }

    public class TwitterShareComposer : ShareViewBase
    {
        internal override string kind => "twitter";
    }

    public class Sharing
    {
        static int shares;

        // Writes Shared/<kind>_<n>.txt (and .png when an image is attached).
        public void ShowView(IShareView _shareView, SharingCompletion _onCompletion)
        {
            eShareResult result = eShareResult.CLOSED;
            try
            {
                ShareViewBase view = (ShareViewBase)_shareView;
                string folder = Path.Combine(Application.persistentDataPath, "Shared");
                Directory.CreateDirectory(folder);
                string name = Path.Combine(folder, view.kind + "_" + Interlocked.Increment(ref shares));
                File.WriteAllText(name + ".txt", view.Text ?? "");
                if (view.imagePng != null) File.WriteAllBytes(name + ".png", view.imagePng);
                Console.WriteLine("[share] " + view.kind + ": " + name);
            }
            catch (IOException e)
            {
                Console.WriteLine("[share] failed: " + e.Message);
                result = eShareResult.FAILED;
            }
            _onCompletion?.Invoke(result);
        }
    }

    public class UI
    {
        public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
        {
            Console.WriteLine("[alert] " + _title + ": " + _message + " [" + _button + "]");
            _onCompletion?.Invoke(_button);
        }
    }
}
