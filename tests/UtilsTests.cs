/*
 * Checks the obscene-word filter and the build version read from its config.
 */
using Common.Utils.Censure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilsTests
{
    [Fact]
    public void CensorFlagsAnObsceneWordAndPassesACleanOne()
    {
        Assert.True(Censor.ContainsObsceneLanguage("myda"));
        Assert.False(Censor.ContainsObsceneLanguage("boat"));
    }

    [Fact]
    public void BuildVersionIsReadFromTheVersionConfig()
    {
        Assert.Equal("1.0.0", BuildVersionHolder.GetVersion());
    }
}
