using Xunit;

public class BuildTests
{
	[Fact]
	public void PlaceholderUntilPartsCompile()
	{
		Assert.True(true);
	}
}
