// The packs' part of the example scene: the sizes the download popup shows (AssetBundleManager names the
// packs itself; they come from the game-server stand-in's /dlc route, see README).
//
// Typed lines: add a horse with `click poserMainManager OnClickMainMenuButton 0`, `click
// PoserTapElementController@Category1 OnClickThis` (2 dragons, 3 vehicles), `click PoserTapElementController@Item0
// OnClickThis`; while its pack is missing the download popup opens: `click poserPopupController OnClickYes`, then
// `frames 1`: the popup has closed and the horse stands there.
public partial class PoserScene
{
    partial void ConfigureDlc()
    {
        AssetBundleManager bundles = ManagerObject.GetComponent<AssetBundleManager>();
        // in whole MB: the blank packs are far below one
        for (int i = 0; i < bundles.assetFileSize.Length; i++)
            bundles.assetFileSize[i] = 1;
    }
}
