using Xunit;

public class CloudLoginTests
{
    [Fact]
    public void PasswordIsSentAsLowerHexMd5()
    {
        Assert.Equal("5f4dcc3b5aa765d61d8327deb882cf99", MD5.Convert("password"));
    }
}
