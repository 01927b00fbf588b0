/*
 * Tests sign-in, the shop, restore and rewarded ads from start to finish. Each test sets the
 * POSER_ACCOUNT variable and Services.Billing.Paid, sends typed lines to a PoserSession, and
 * checks three things: the manager's state, the server record read back through
 * PoserPacketManager, and the single prefs file under DataDir. The constructor and Dispose both
 * set Paid to false, and Dispose restores the account variable read when the instance was built,
 * so each test starts unpaid and leaves the variable as it found it. Helpers wrap repeated steps
 * such as signing in, checking a prop lock and counting interstitials.
 */
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Jobs 4, 43 and 44: sign-in and the user's record on the game-server stand-in, the shop and billing
// (the billing stand-in answers unpaid unless the test says paid), restore, and rewarded ads.
public class CommerceTests : IDisposable
{
    /// <summary>
    /// Read when xUnit builds the instance for a test, before the test changes the variable;
    /// Dispose writes it back, and a null value there removes the variable again.
    /// </summary>
    readonly string oldAccount = Environment.GetEnvironmentVariable("POSER_ACCOUNT");

    public CommerceTests()
    {
        Services.Billing.Paid = false;
    }

    public void Dispose()
    {
        Services.Billing.Paid = false;
        Environment.SetEnvironmentVariable("POSER_ACCOUNT", oldAccount);
    }

    /// <summary>
    /// The N format gives 32 hex digits with no hyphens, so every call yields a new account that
    /// has no server record yet.
    /// </summary>
    static string NewAccount() => "user-" + Guid.NewGuid().ToString("N") + "@example.com";

    // The start menu (opened where it is closed), its login button: the account popup, then its Google button.
    static void SignIn(PoserSession s)
    {
        s.Lines("click poserMainManager OpenStartMenu", "click PoserStartMenu OnClickLogin", "click PoserSelectAccount Login_Google");
    }

    /// <summary>
    /// Returns null unless PoserPacketManager.Connect runs the reply callback before it returns,
    /// because record is only set inside that callback.
    /// </summary>
    static RecveUserInfoGet ServerRecord(string userKey)
    {
        RecveUserInfoGet record = null;
        PoserPacketManager.Connect(PID.USERINFO_GET, new SendUserInfoGet { userkey = userKey, platformid = 1 },
            (req, resp) => record = PoserUserAccountManager.ReadReply<RecveUserInfoGet>(resp));
        return record;
    }

    [Fact]
    public void SignInRegistersTheUserOnTheServerAndTheStartMenuShowsIt()
    {
        string account = "signin-" + Guid.NewGuid().ToString("N") + "@example.com";
        Environment.SetEnvironmentVariable("POSER_ACCOUNT", account);
        using (var s = new PoserSession())
        {
            s.Start();
            PoserUserAccountManager user = s.Manager.userAccountManager;
            Assert.False(user.isConnected);
            Assert.False(s.Manager.startMenu.loginSprite.enabled);
            // A null record and an error status both count as not registered.
            Assert.Equal("error", ServerRecord(account)?.status ?? "error");

            // Lines returns what its lines print, so the output of show must include the Google
            // sign-in label.
            Assert.Contains("Sign in with Google Play", s.Lines("click PoserStartMenu OnClickLogin", "show"));
            Assert.Equal(s.Manager.selectAccountPopup.startPopupPosition, s.Manager.selectAccountPopup.myPosition.localPosition);
            s.Lines("click PoserSelectAccount Login_Google");
            Assert.False(s.Manager.selectAccountPopup.gameObject.activeSelf);
            Assert.True(user.isConnected);
            Assert.True(s.Manager.startMenu.loginSprite.enabled);
            RecveUserInfoGet record = ServerRecord(account);
            Assert.Equal("ok", record.status);
            Assert.Equal(record.data.userid, user.userID);
            // ObscuredPrefs gives the default 0 when the key is missing, so a 1 shows the login
            // platform was stored.
            Assert.Equal(1, ObscuredPrefs.GetInt("LoginPlatform", 0));
            Assert.False(s.Manager.IsPurchaseUser());
            s.AssertNoExceptions();

            // the sign-in is kept: the next start signs in again, to the same record
            s.Start();
            Assert.True(s.Manager.userAccountManager.isConnected);
            Assert.Equal(record.data.userid, s.Manager.userAccountManager.userID);
            s.Lines("click PoserStartMenu OnClickStart", "frames 30", "click poserMainManager OpenStartMenu");
            Assert.True(s.Manager.startMenu.loginSprite.enabled);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void WithNoAccountTheAppGoesOnSignedOut()
    {
        // An empty value removes the variable in .NET, so the session has no account to sign in
        // with.
        Environment.SetEnvironmentVariable("POSER_ACCOUNT", "");
        using (var s = new PoserSession())
        {
            s.Start();
            SignIn(s);
            Assert.False(s.Manager.userAccountManager.isConnected);
            // A failed sign-in leaves userID as an empty string rather than null.
            Assert.Equal("", s.Manager.userAccountManager.userID);
            s.Lines("click PoserStartMenu OnClickStart", "frames 30");
            Assert.False(s.Manager.startMenu.gameObject.activeSelf);
            s.Lines("click poserMainManager OpenStartMenu");
            Assert.True(s.Manager.startMenu.gameObject.activeSelf);
            Assert.False(s.Manager.startMenu.loginSprite.enabled);

            s.Start();
            Assert.False(s.Manager.userAccountManager.isConnected);
            s.AssertNoExceptions();
        }
    }

    /// <summary>
    /// True when any of the nine ownership flags is set.
    /// </summary>
    static bool OwnsAnything(poserCertificationInfo c) =>
        c.hasProVersion || c.hasSet1 || c.hasSet2 || c.hasDLC1 || c.hasDLC2 || c.hasDLC3 || c.hasDLC4 || c.hasDLC5 || c.hasDLC6;

    // Whether the second global prop of the first tab is locked (free users get the first only).
    static bool PropLocked(PoserSession s)
    {
        s.Lines("click poserMainManager OnClickOpenObjectMode");
        // Index 1 is the second prop; the popup is then closed so the UI is as it was before the
        // call.
        bool locked = s.Manager.myMainPropPopup.myPropList[1].isLock;
        s.Lines("click PoserMainPropPopupManager onClickClose");
        return locked;
    }

    // How many interstitials a new project asks for.
    static int InterstitialsOnNewProject(PoserSession s)
    {
        // Counts by difference, so interstitials asked for earlier in the session do not affect
        // the result.
        int before = Services.Ads.InterstitialsAsked;
        s.Lines("click poserMainManager onClickNewProject", "click poserPopupController OnClickYes");
        return Services.Ads.InterstitialsAsked - before;
    }

    [Fact]
    public void ShopListsTheProductsAndOnlyAPaidAnswerUnlocksThePro()
    {
        Environment.SetEnvironmentVariable("POSER_ACCOUNT", NewAccount());
        using (var s = PoserSession.Started())
        {
            // Main menu button 2 opens the shop, and show must list each product id as a
            // nameLabel.
            string shown = s.Lines("click poserMainManager OnClickMainMenuButton 2", "show");
            Assert.Contains("panel myShop", shown);
            foreach (string id in PoserShop.productIDs)
                Assert.Contains("nameLabel: " + id, shown);

            // signed out, a buy asks for the account first
            s.Lines("click PoserShopElement@ez_pro_horse OnClickThis");
            Assert.True(s.Manager.selectAccountPopup.gameObject.activeSelf);
            s.Lines("click PoserSelectAccount Login_Google");
            Assert.True(s.Manager.userAccountManager.isConnected);

            s.Lines("click PoserShopElement@ez_pro_horse OnClickThis");
            // The row is read only once, so the checks on it after the shop is reopened require
            // the same element instance to be reused.
            PoserShopElement row = s.Manager.myShop.productList[0];
            Assert.False(s.Manager.IsPurchaseUser());
            Assert.False(OwnsAnything(s.Manager.myOfflineCertification));
            Assert.False(row.boughtMark.activeSelf);
            s.Lines("click PoserShop Close");
            // the unpaid user's banner lifts the bottom-left group by 120
            Assert.Equal(130, s.Manager.rotaionChecker.AnchorLeftBottom.bottomAnchor.absolute);
            Assert.True(PropLocked(s));
            // An unpaid user gets one interstitial per new project; after purchase the count drops
            // to none.
            Assert.Equal(1, InterstitialsOnNewProject(s));

            Services.Billing.Paid = true;
            s.Lines("click poserMainManager onClickPurchasePro", "click PoserShopElement@ez_pro_horse OnClickThis");
            Assert.True(s.Manager.IsPurchaseUser());
            Assert.True(s.Manager.myOfflineCertification.hasSet1);
            Assert.True(row.boughtMark.activeSelf);
            Assert.False(row.buyButton.isEnabled);
            s.Lines("click PoserShop Close");
            Assert.False(PropLocked(s));
            Assert.Equal(0, InterstitialsOnNewProject(s));
            Assert.False(Services.Ads.BannerShown);
            Assert.Equal(10, s.Manager.rotaionChecker.AnchorLeftBottom.bottomAnchor.absolute);
            s.AssertNoExceptions();

            // the purchase record is kept, and no banner or margin comes back
            s.StartToMainScreen();
            Assert.True(s.Manager.IsPurchaseUser());
            Assert.False(Services.Ads.BannerShown);
            Assert.Equal(10, s.Manager.rotaionChecker.AnchorLeftBottom.bottomAnchor.absolute);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void TypedLinesReachNoPurchaseOrRewardCallback()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            // Each line calls a purchase or reward callback directly, and four of the five must
            // print refused.
            string refused = s.Lines("click PoserBillingManager SuccessPurchase ez_pro_horse", "click poserMainManager SuccessPurchaseSet 101 true",
                "click poserMainManager SuccessPurchaseDLC 3 true", "click poserMainManager StartVideoAds rewardMovieAds_MainPresetAndProps",
                "click poserMainManager SuccessRewardAds");
            // Split counts occurrences: text with n non-overlapping refused splits into n + 1
            // pieces, so 4 refusals give 5 pieces.
            Assert.Equal(4, refused.Split("refused").Length - 1);
            // Single fails unless the data directory holds exactly one file, and that file must
            // contain no Cert_ entry.
            Assert.DoesNotContain("Cert_", File.ReadAllText(Directory.GetFiles(s.DataDir, "*", SearchOption.AllDirectories).Single()));
            // The typed reward callback granted no free time.
            Assert.True(s.Manager.FreeModeRemainTime_MainPresetAndProps() <= 0f);
            s.Lines("click poserMainManager OnClickOpenModelPresetPopup", "click poserModelPresetLoadPopupManager SelectItem 8");
            // Choosing preset 8 must leave joint 14 at zero, because nothing was unlocked.
            Assert.Equal(Vector3.zero, model.myJointsList[14].transform.localEulerAngles);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void RestoreWithTheUnpaidStoreFindsNothingAndChangesNothing()
    {
        Environment.SetEnvironmentVariable("POSER_ACCOUNT", NewAccount());
        using (var s = PoserSession.Started())
        {
            SignIn(s);
            Assert.True(s.Manager.userAccountManager.isConnected);
            // Text snapshot of the single prefs file after sign-in; restore must leave the file
            // identical.
            string prefs = File.ReadAllText(Directory.GetFiles(s.DataDir, "*", SearchOption.AllDirectories).Single());

            s.Lines("click poserMainManager onClickRestore");
            Assert.False(s.Manager.IsPurchaseUser());
            Assert.False(OwnsAnything(s.Manager.myOfflineCertification));
            Assert.False(s.Manager.selectAccountPopup.gameObject.activeSelf);
            Assert.Equal(prefs, File.ReadAllText(Directory.GetFiles(s.DataDir, "*", SearchOption.AllDirectories).Single()));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void LockedHandPoseAndShoesOpenForAWhileOnlyAfterAFinishedRewardedAd()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            PoserHandPoseAndPropPopupManager popup = s.Manager.handPoseAndPropPopupManager;

            // the ad is asked for, but nobody watched it
            s.Lines("click poserMainManager OnClickOpenHandPosePopup", "click PoserHandPoseAndPropPopupManager SelectItem 5", "frames 30");
            // Asking for the ad without finishing it grants nothing: the pose is not applied, it
            // stays locked and the free time is 0.
            Assert.NotEqual(5, model.curLeftHandPose);
            Assert.True(popup.myPoseList[5].isLock);
            Assert.Equal(0f, s.Manager.FreeModeRemainTime_ShoeProp());

            s.Lines("click PoserHandPoseAndPropPopupManager SelectItem 5");
            // Finishing the video grants 2400 seconds of free time.
            Services.Ads.FinishRewardedVideo();
            Assert.Equal(2400f, s.Manager.FreeModeRemainTime_ShoeProp());
            s.Lines("frames 60");
            // Sixty frames later the clock has counted down by more than 0.1 and at most 2
            // seconds.
            Assert.InRange(s.Manager.FreeModeRemainTime_ShoeProp(), 2398f, 2399.9f);
            s.Lines("click PoserHandPoseAndPropPopupManager SelectItem 5");
            Assert.Equal(5, model.curLeftHandPose);
            Assert.False(popup.myPoseList[5].isLock);

            // pro-only poses stay shut
            s.Lines("click PoserHandPoseAndPropPopupManager SelectItem 10");
            // Pose 10 is pro-only, so the free time does not open it and the hand keeps pose 5.
            Assert.Equal(5, model.curLeftHandPose);

            // the same free time opens a locked pair of shoes (never a pro-only one) until it runs out, in long fixed steps
            s.Lines("click PoserHandPoseAndPropPopupManager onClickClose", "click poserMainManager OnClickShoe",
                "click poserShoePropPopupManager SelectItem 2", "click poserShoePropPopupManager SelectItem 9");
            // The free time opened shoe 2, and shoe 9 was refused, so the index stays 2.
            Assert.Equal(2, model.myShoeIndex);
            // Twenty-five fixed steps of 100 seconds add up to 2500 seconds, more than the 2400
            // granted, so the free time runs out; fixedDeltaTime is then set back to 0.02 because
            // engine time is shared with later tests.
            Time.fixedDeltaTime = 100f;
            EngineHost.RunFrames(25, 100f);
            Time.fixedDeltaTime = 0.02f;
            Assert.True(s.Manager.FreeModeRemainTime_ShoeProp() <= 0f);
            s.Lines("click poserShoePropPopupManager SelectItem 1", "click poserShoePropPopupManager SelectItem 2");
            // Shoe 1 is accepted and shoe 2 is now refused, leaving the index at 1.
            Assert.Equal(1, model.myShoeIndex);
            s.AssertNoExceptions();
        }
    }
}
