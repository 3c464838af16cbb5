using Xunit;

public class ProjectLogStringLineDataTests
{
	[Fact]
	public void PairsAreQuotedAndListsBracketed()
	{
		ProjectLogStringLineData pair = new ProjectLogStringLineData("id", "moz");
		Assert.Equal("\"id\"", pair.GetKey());
		Assert.Equal("\"moz\"", pair.GetValue());
		Assert.Equal("[\"a\", \"b\"]", new ProjectLogStringLineData("list", new string[] { "a", "b" }).GetValue());
		Assert.Equal("[]", new ProjectLogStringLineData("list", new string[0]).GetValue());
		Assert.Equal("false", new ProjectLogStringLineData("flag", false).GetValue());
	}
}
