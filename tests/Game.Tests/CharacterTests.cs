using System.IO;
using Xunit;

/// <summary>Character select: browsing the characters and buying the one sold for gold coins.</summary>
public class CharacterTests
{
    // From the title to the character select screen, then three pages on: Basic, Stripe, Spotted, Partner
    // (Data/CharacterSelect: id 3, NotPurchase, locked, sold for 1000 gold coins).
    const string ToPartner = "seconds 6; click TitlePanel CharacterSelect_OnClick; seconds 2; show; "
        + "click CharacterSelectPanel OnClickNextButton; click CharacterSelectPanel OnClickNextButton; "
        + "click CharacterSelectPanel OnClickNextButton; frames 10; show; ";

    /// <summary>A save folder whose save data (the file the game itself writes) holds these values.</summary>
    [Fact]
    public void PartnerIsBoughtWithGoldAndBecomesTheActiveCharacter()
    {
        string save = HostRun.SaveWith("{\"GoldCoinCount\":1200}");
        string output = HostRun.Run(ToPartner + "click CharacterSelectPanel OnClickButton m_CoinBuyButton; seconds 2; show; "
            + "click TitlePanel CharacterSelect_OnClick; seconds 1; show", save);

        string browsing = output.Substring(output.IndexOf("> frames 10"));
        Assert.Contains("CharacterNameLabel: Partner Gorio", browsing);
        string bought = output.Substring(output.IndexOf("m_CoinBuyButton"));
        Assert.Contains("Status: Title", bought);
        Assert.Contains("Coins held: gold 200", bought);
        // Back in character select, the player's own character is the one bought.
        Assert.Contains("CharacterNameLabel: Partner Gorio", HostRun.LastShow(output));
        string saved = File.ReadAllText(Path.Combine(save, "persistent", "SaveData.json"));
        Assert.Contains("\"SelectPlayerParamID\":3", saved);
        Assert.Contains("\"HaveCharacterIDs\":\"0,3\"", saved);
        Assert.True(!output.Contains("Exception"), output);
    }
}
