using UnityEngine;
using Xunit;

public class EngineSmokeTests
{
    [Fact]
    public void LocalizedManagerReadsTheLocalizeTable()
    {
        Assert.NotNull(Resources.Load("Data/Localize", typeof(TextAsset)));
    }
}
