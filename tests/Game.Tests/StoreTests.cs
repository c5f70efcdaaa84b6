using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The store: a character sold through the store, and the continue offered after an ad.</summary>
public class StoreTests
{
    [Fact]
    public void StorePurchaseOfACharacterIsCancelledAndTheCharacterStaysLocked()
    {
        // Basic, Stripe, Spotted, Partner, Forest (id 4, sold in the store).
        string output = HostRun.Run("seconds 6; click TitlePanel CharacterSelect_OnClick; seconds 2; "
            + string.Concat(Enumerable.Repeat("click CharacterSelectPanel OnClickNextButton; ", 4))
            + "frames 10; show; click CharacterSelectPanel OnClickButton m_BuyButton; seconds 3; show");

        Assert.Contains("CharacterNameLabel: Forest Gorio", output);
        string afterBuy = output.Substring(output.IndexOf("m_BuyButton"));
        Assert.Contains("[Store stand-in] market purchase of", afterBuy);
        Assert.Contains("OnMarketPurchaseCancelled", afterBuy);
        string last = HostRun.LastShow(output);
        // Still on the character select screen, the character still offered for its market price.
        Assert.Contains("Status: CharacterSelect", last);
        Assert.Contains("CharacterNameLabel: Forest Gorio", last);
        Assert.Contains("ButtonLabel: ¤1.00", last);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void InNormalPlayARunThatEndsExplainsTheContinueThenOffersItAndTheAdLetsTheRunGoOn()
    {
        // Save data past the tutorial plays (PlayMode NormalPlay), the continue offer not yet introduced.
        string save = HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":false}");
        string output = HostRun.Run(HostRun.PlayUntilOver + "show; click InfoPanel HideInfoPanel; seconds 1; show; "
            + "click GameOverContinuePanel OnContinueButtonClick; seconds 4; show", save);

        // The explanation's music: the GameOver jingle ends, then the result's plays.
        string explanation = output.Substring(output.IndexOf("> seconds 60"));
        Assert.Contains("Status: ContinueInfo  height", explanation);
        Assert.Contains("Playing: GameResult\n", explanation.Replace("\r", ""));
        string offer = output.Substring(output.IndexOf("HideInfoPanel"));
        Assert.Contains("Status: Continue", offer);
        Assert.Contains("[GameOverContinuePanel]", offer);
        string afterAd = output.Substring(output.IndexOf("OnContinueButtonClick"));
        Assert.Contains("Ad closed", afterAd);
        string last = HostRun.LastShow(output);
        Assert.Contains("Status: Game ", last);
        Assert.Contains("[GamePanel]", last);
        Assert.True(!output.Contains("Exception"), output);
    }

    [Fact]
    public void TheTitleRecommendsACharacterForItsPriceAndItsBuyIsCancelled()
    {
        // In normal play the title recommends a character one time in five; seed 21 is a start where it does,
        // with Dandy Gorio (id 52, sold in the store).
        string save = HostRun.SaveWith("{\"PlayMode\":8,\"PlayCounter\":5,\"IsShowContinue\":true}");
        string output = HostRun.Run("seconds 6; show; click RecomenPanel OnClickButton m_BuyButton; seconds 3; show", save, 21);

        string title = output.Substring(output.IndexOf("> show"), output.IndexOf("> click") - output.IndexOf("> show"));
        Assert.Contains("Status: Title", title);
        Assert.Matches(new Regex(@"\[RecomenPanel\]\n(  .*\n)*  BuyButtonLabel: ¤1\.00\n  GorioName: Dandy Gorio"), title.Replace("\r", ""));
        string afterBuy = output.Substring(output.IndexOf("> click"));
        Assert.Contains("market purchase of net.renrolix.goriojump.gorioikemen: Cancelled", afterBuy);
        // The popup still offers the character for its price: it stays locked.
        string last = HostRun.LastShow(output);
        Assert.Contains("GorioName: Dandy Gorio", last);
        Assert.Contains("BuyButtonLabel: ¤1.00", last);
        Assert.True(!output.Contains("Exception"), output);
    }
}
