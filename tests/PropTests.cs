/*
 * Places props through the object-mode popup, the hand pose and prop popup, the head prop popup
 * and the shoe popup on a started session. It then checks which objects were spawned, where they
 * are parented and how many undo steps each action adds. Most tests get a figure with its left
 * hand selected from the session helper and compare myWorkHitoryList counts before and after. The
 * hand and shoe popups add one step on close, while the head popup adds one step per changed item.
 * Undo is then run, with a frame waited where a destroyed object must disappear.
 */
using UnityEngine;
using Xunit;

// Jobs 12, 26, 27, 30 and 31: global props, hand poses and hand props, head props and shoes, each from
// the start with typed lines through the example's scene.
public class PropTests
{
    [Fact]
    public void GlobalPropStandsOnTheGroundIsSelectedAndUndoRemovesIt()
    {
        using (var s = PoserSession.Started())
        {
            s.Lines("click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager OnClickTap 1",
                "click PoserMainPropPopupManager SelectItem 1");
            poserPropController prop = Assert.Single(s.Manager.myLoadedPropList);
            Assert.Equal("prefab_Props_Normal_01(Clone)", prop.name);
            // A bounds minimum of 0 on y, checked to 4 decimals, means the prop rests on the
            // ground plane.
            Assert.Equal(0f, prop.GetComponent<Collider>().bounds.min.y, 4);
            Assert.Same(prop, s.Manager.curSelectedProp);
            Assert.Equal(1, s.Manager.myModels_UISelector.myGrid.transform.childCount);
            // Picking an item closes the prop popup.
            Assert.False(s.Manager.myMainPropPopup.gameObject.activeSelf);

            // The frame lets the destroyed prop go. Unity's overloaded == then reports it as null,
            // which Assert.Null would not see.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Empty(s.Manager.myLoadedPropList);
            Assert.True(prop == null);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void UnpaidUserGetsThreePropsAndNoLockedOne()
    {
        using (var s = PoserSession.Started())
        {
            // Item 2 is refused for an unpaid user: nothing is placed and the popup stays open.
            s.Lines("click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager SelectItem 2");
            Assert.Empty(s.Manager.myLoadedPropList);
            Assert.True(s.Manager.myMainPropPopup.gameObject.activeSelf);

            // Four placements are tried but only three are kept. The refused fourth shows entry
            // 164 of the string table as a toast.
            for (int i = 0; i < 4; i++)
                s.Lines("click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager SelectItem 1");
            Assert.Equal(3, s.Manager.myLoadedPropList.Count);
            Assert.Equal(s.Manager.GetXmlString(164), s.Manager.toastMessageController.labelMessage.text);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void HandPoseAndPropOnTheLeftHandOneUndoStepOnClose()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            // The pose, the history length and a finger rotation are taken before the popup opens,
            // so that undo can be compared against them.
            int before = model.curLeftHandPose;
            int steps = s.Manager.myWorkHitoryList.Count;
            Quaternion finger = model.myFingerList[1].transform.localRotation;

            // Picks pose 3, switches to tab 1 and picks prop 1, all for the selected left hand.
            s.Lines("click poserMainManager OnClickOpenHandPosePopup", "click PoserHandPoseAndPropPopupManager SelectItem 3",
                "click PoserHandPoseAndPropPopupManager OnClickTap 1", "click PoserHandPoseAndPropPopupManager SelectItem 1");
            Assert.Equal(3, model.curLeftHandPose);
            Assert.NotEqual(finger, model.myFingerList[1].transform.localRotation);
            Assert.Equal("prefab_Props_Hand_01(Clone)", model.myLeftHandController.myProp.name);
            Assert.Same(model.myLeftHandController.transform, model.myLeftHandController.myProp.transform.parent);
            Assert.Null(model.myRightHandController.myProp);
            // While the popup is open, neither pick has added history yet.
            Assert.Equal(steps, s.Manager.myWorkHitoryList.Count);

            // the finger editor on the thumb, then back to the popup
            Quaternion thumb = model.myFingerList[12].transform.localRotation;
            s.Lines("click PoserHandPoseAndPropPopupManager onClickEditFinger", "slider UISlider@sliderX_1 0.9 10",
                "click PoserFingerEditManager ClosePopup");
            Assert.NotEqual(thumb, model.myFingerList[12].transform.localRotation);
            Assert.True(model.bEdited_LeftHand);
            Assert.True(s.Manager.handPoseAndPropPopupManager.gameObject.activeSelf);
            // Closing the finger editor returns to the hand popup and leaves finger-edit mode.
            Assert.False(s.Manager.GetFingerEditMode());

            s.Lines("click PoserHandPoseAndPropPopupManager onClickClose");
            // Closing adds exactly one step for pose, prop and finger edit together, so a single
            // undo restores the pose and the first finger.
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            s.Lines("click poserMainManager UndoWork");
            Assert.Equal(before, model.curLeftHandPose);
            Assert.Equal(finger, model.myFingerList[1].transform.localRotation);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void HandPropOfAnotherCategoryReplacesTheFirstAndForearmPropsSitOnTheForearm()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            // A prop from tab 1 is picked and then one from tab 2. The second replaces the first,
            // leaving a single prop controller under the hand.
            s.Lines("click poserMainManager OnClickOpenHandPosePopup", "click PoserHandPoseAndPropPopupManager OnClickTap 1",
                "click PoserHandPoseAndPropPopupManager SelectItem 1", "click PoserHandPoseAndPropPopupManager OnClickTap 2",
                "click PoserHandPoseAndPropPopupManager SelectItem 1", "frames 1");
            PoserModelHandController hand = model.myLeftHandController;
            Assert.Equal("prefab_Props_Hand_Modern_01(Clone)", hand.myProp.name);
            Assert.Equal(2, hand.curCategory);
            Assert.Single(hand.GetComponentsInChildren<poserPropController>());

            // Item 2 of this category is parented to the forearm instead of the hand.
            s.Lines("click PoserHandPoseAndPropPopupManager SelectItem 2", "frames 1");
            Assert.Same(model.myLeftForeArmController.transform, hand.myProp.transform.parent);
            // Item 0 removes the hand prop, and no prop controller is left anywhere on the figure.
            s.Lines("click PoserHandPoseAndPropPopupManager SelectItem 0", "frames 1");
            Assert.Null(hand.myProp);
            Assert.Empty(model.GetComponentsInChildren<poserPropController>());
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void HairAndGlassesInOnePopupSessionAreTwoUndoSteps()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            poserModelHeadController head = model.myHeadController;
            int hair = model.EquipHairType, steps = s.Manager.myWorkHitoryList.Count;

            // Hair item 2 and glasses item 1 are picked in one opening of the popup, and each
            // counts as its own history step.
            s.Lines("click poserMainManager OnClickHeadProps", "click poserHeadPropPopupManager SelectItem 2",
                "click poserHeadPropPopupManager OnClickTap 1", "click poserHeadPropPopupManager SelectItem 1",
                "click poserHeadPropPopupManager onClickClose", "frames 1");
            Assert.Equal("prefab_Hair_Male_Standard_02(Clone)", head.myHair.name);
            Assert.Same(head.transform, head.myHair.transform.parent);
            Assert.Equal("prefab_Glasses_01(Clone)", head.myFaceAcce1.name);
            Assert.Equal(steps + 2, s.Manager.myWorkHitoryList.Count);

            // this hair swings: the list's hair-physics toggle stops and starts it
            Behaviour swing = head.myHair.GetComponent<poserHairStyleController>().physicsComponents[0];
            Assert.True(swing.enabled);
            s.Lines("click PoserUISelectorController OnClickPhysicsHair");
            Assert.False(swing.enabled);
            s.Lines("click PoserUISelectorController OnClickPhysicsHair");
            Assert.True(swing.enabled);

            // Undo runs in reverse order: the glasses go first and the hair stays at 2, then the
            // second undo restores the original hair.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Equal(0, model.EquipAcceType);
            Assert.Null(head.myFaceAcce1);
            Assert.Equal(2, model.EquipHairType);
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Equal(hair, model.EquipHairType);

            // glasses put on after their colour was picked show that colour
            s.Lines("click poserMainManager ChangeGlassesMaterial 2", "click poserMainManager OnClickHeadProps",
                "click poserHeadPropPopupManager OnClickTap 1", "click poserHeadPropPopupManager SelectItem 2",
                "click poserHeadPropPopupManager onClickClose", "frames 1");
            // The glasses' shared material must carry the colour of prop material 2.
            Assert.Equal(s.Manager.GetPropMaterial(2).color, head.myFaceAcce1.GetComponent<MeshRenderer>().sharedMaterial.color);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ShoesChangeWithOneUndoStepAndALockedPairIsRefusedUnpaid()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            int steps = s.Manager.myWorkHitoryList.Count;

            // Shoe 1 is picked, then shoe 2. The index stays 1 after both, so the second pick was
            // refused for the unpaid user.
            s.Lines("click poserMainManager OnClickShoe", "click poserShoePropPopupManager SelectItem 1",
                "click poserShoePropPopupManager SelectItem 2", "click poserShoePropPopupManager onClickClose");
            Assert.Equal(1, model.myShoeIndex);
            Assert.Equal("Shoes_Male_Standard01(Clone)", model.myShoeObject.name);
            ShoeController shoes = model.myShoeObject.GetComponent<ShoeController>();
            // The left shoe sits exactly at the Rot_LeftFoot joint.
            Assert.Equal(model.GetJointAtName("Rot_LeftFoot").transform.position, shoes.shoes[0].transform.position);
            Assert.True(s.Manager.FreeModeRemainTime_ShoeProp() <= 0f);
            // The shoe popup session adds one history step in total.
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);

            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Equal(0, model.myShoeIndex);
            // Unity's null comparison is used because the shoe object is destroyed, not set to
            // null.
            Assert.True(model.myShoeObject == null);
            s.AssertNoExceptions();
        }
    }
}
