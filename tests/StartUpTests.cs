/*
 * Runs a fresh session through first start. Agreeing without ticking the box keeps the privacy
 * popup open, while ticking and then agreeing closes it. A second Start on the same session must
 * skip the popup, so the consent is kept. Pressing start then closes the start menu, and escape
 * opens the main popup, which its close button hides.
 */
using Xunit;

// Jobs 1 and 2: start-up to the main screen through the example's scene, and the privacy consent.
public class StartUpTests
{
    [Fact]
    public void FirstRunAsksConsentOnceThenTheMainScreenRuns()
    {
        using (var s = new PoserSession())
        {
            s.Start();
            PoserPrivacyPolicyPopup policy = s.Manager.privacyPolicyPopup;
            Assert.True(policy.gameObject.activeSelf);
            Assert.StartsWith("Privacy Policy", policy.privacyPolicyLabel.text);
            Assert.True(s.Manager.startMenu.gameObject.activeSelf);
            Assert.Equal("Notice", s.Manager.GetXmlString(4));
            // The first run is unpaid.
            Assert.False(s.Manager.IsPurchaseUser());

            s.Lines("click PoserPrivacyPolicyPopup OnClickAgree");
            Assert.True(policy.gameObject.activeSelf);
            s.Lines("click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree");
            Assert.False(policy.gameObject.activeSelf);
            s.AssertNoExceptions();

            s.Start();
            Assert.False(s.Manager.privacyPolicyPopup.gameObject.activeSelf);
            Assert.True(s.Manager.startMenu.gameObject.activeSelf);
            s.Lines("click PoserStartMenu OnClickStart", "frames 120");
            Assert.False(s.Manager.startMenu.gameObject.activeSelf);
            Assert.Contains("panel mainPopupManager", s.Lines("key escape", "show"));
            s.Lines("click poserMainPopupController CloseButton", "frames 60");
            Assert.False(s.Manager.mainPopupManager.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }
}
