using UnityEngine;
using Xunit;

// Job 3 for the pack figures (ids 18-31): a costume figure picked while its pack is missing, the download
// popup, the download from the game-server stand-in, then the figure from the pack with its pack's colours.
public class CostumeTests
{
    [Fact]
    public void CostumeFigureWithItsPackMissingIsDownloadedThenAddedWithThePackColours()
    {
        using (var s = PoserSession.Started())
        {
            s.Pick(0, 18);
            poserPopupController popup = s.Manager.popupManager;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("Download costumemodels1? (1 MB)", popup.labelDesc.text);

            s.Download();
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(File.Exists(Path.Combine(s.DataDir, "costumemodels1")));
            Assert.Empty(s.Manager.myLoadedModelList);

            // the selector stays open over the popup: the same item again, then a start pose
            s.Lines("click PoserTapElementController@Item18 OnClickThis", "click StartPoseElementController@StartPose1 OnClickThis");
            poserModelController model = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal("prefab_costume_01(Clone)", model.name);
            Assert.Equal(18, model.modelID);
            Assert.True(model.isCostumeModel);
            Material pack = s.Manager.myDownloadedBundle[(int)DLCAssetIndex.eCostumeModels1].LoadAsset("femalesuperherocasual_00") as Material;
            Assert.Equal(pack.GetColor("_Color"), model.bodyRenderer.materials[model.MaterialArry_Costume].GetColor("_Color"));
            Material jacket = s.Manager.myDownloadedBundle[(int)DLCAssetIndex.eCostumeModels1].LoadAsset("femalesuperherocasualjacket_00") as Material;
            Assert.Equal(jacket.GetColor("_Color"), model.suitRenderer.materials[0].GetColor("_Color"));
            s.AssertNoExceptions();
        }
    }
}
