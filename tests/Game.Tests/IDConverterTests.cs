using Xunit;

public class IDConverterTests
{
    // The ids of the starting team, the stages, the tutorial and the shop, both ways.
    [Theory]
    [InlineData("H00011001", 100101)]
    [InlineData("M00361001", 200361)]
    [InlineData("D01001", 301001)]
    [InlineData("I04001", 404001)]
    [InlineData("O00002", 500002)]
    [InlineData("C00003", 800003)]
    [InlineData("0101", 1101001)]
    public void IdsRoundTrip(string text, int number)
    {
        Assert.Equal(number, IDConverter.GetNumericID(text));
        Assert.Equal(text, IDConverter.GetStringID(number));
    }

    [Fact]
    public void KindsWithoutASuffixMapOneWay()
    {
        Assert.Equal("", IDConverter.GetStringID(0));              // no item on a team
        Assert.Equal(700000, IDConverter.GetNumericID("E00050"));  // emerald and gold: the bare kind
        Assert.Equal(600000, IDConverter.GetNumericID("G00050"));
        Assert.Equal("X00003", IDConverter.GetStringID(1300003));
        Assert.Equal("Product007", IDConverter.GetStringID(1412007));
        Assert.Equal(0, IDConverter.GetNumericID("Product007"));
    }
}
