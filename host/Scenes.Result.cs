// The result: each panel's own coin counter (GameOverCoinPanel, see SceneBuilder.SharedNames) counts up as its
// coins fly in, each coin a "Coin" model under its CoinAnimBehaviour. The climb's stage (RStageAnimatiionHelper)
// stacks one RStageLayer a sky kind, each with its image and hidden-layer label, over the "Sea"; the "new record"
// object (GameOverPanel.m_ResultObject) is held hidden until a record is set. The score competition's button
// lies beside the result's buttons.
using System;
using UnityEngine;

public static partial class Scenes
{
    static void SetupResult()
    {
        SceneBuilder.Values["CoinBehaviour.m_AnimMaxCoinCount"] = 10;
        Child("CoinAnimBehaviour", "Coin");
        foreach (string kind in Enum.GetNames(typeof(SkyManager.Kind)))
        {
            Child("RStageAnimatiionHelper", kind, typeof(RStageLayer));
            Child("RStageAnimatiionHelper", kind + "/Image", typeof(UISprite));
            Child("RStageAnimatiionHelper", kind + "/HideLabel", typeof(UILabel));
        }
        Child("RStageAnimatiionHelper", "Sea");
        Chain("RStageLayer", c => SceneBuilder.Set(c, "m_Kind", Enum.Parse(typeof(SkyManager.Kind), c.name)));
        Chain("GameOverPanel", c => ((GameObject)Field(c, "m_ResultObject")).SetActive(false));
        // The score competition's button lies beside the result's buttons, outside the Round1Panel that it opens.
        Chain("GameOverContinuePanel", c => ((Component)Field(Field(c, "m_Round1Panel"), "m_Round1Button")).transform.SetParent(c.transform, false));
    }
}
