// The result: each panel's own coin counter (GameOverCoinPanel, see SceneBuilder.SharedNames) counts up as its
// coins fly in, each coin a "Coin" model under its CoinAnimBehaviour.
public static partial class Scenes
{
    static void SetupResult()
    {
        SceneBuilder.Values["CoinBehaviour.m_AnimMaxCoinCount"] = 10;
        Child("CoinAnimBehaviour", "Coin");
    }
}
