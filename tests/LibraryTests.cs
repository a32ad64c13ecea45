/*
 * Checks list joining and the parsing of key=value translation text.
 */
using System.Collections.Generic;
using Xunit;

public class CollectionTests
{
	[Fact]
	public void AddListsConcatenatesInOrder()
	{
		List<int> aAll = CollectionsUtil.AddLists(new List<int> { 1, 2 }, new List<int>(), new List<int> { 3 });
		Assert.Equal(new[] { 1, 2, 3 }, aAll);
	}
}

public class TranslationParserTests
{
	[Fact]
	public void ReadsKeysAndValuesSkippingCommentsAndBadLines()
	{
		// Lines starting with # or //, blank lines and lines without '=' are skipped; a value is
		// split at its first '=', and a written \n becomes a newline.
		Dictionary<string, string> aTexts = TranslationParser.parse("# title\n// note\n\nIntro.Play=Play\nbad line\nGoal.Sum=a=b\\nc\n");
		Assert.Equal(2, aTexts.Count);
		Assert.Equal("Play", aTexts["Intro.Play"]);
		Assert.Equal("a=b\nc", aTexts["Goal.Sum"]);
	}

	[Fact]
	public void ADuplicateKeyTakesTheLaterValueAndTheRestIsRead()
	{
		Dictionary<string, string> aTexts = TranslationParser.parse("A=1\nB=2\nA=3\n");
		Assert.Equal("3", aTexts["A"]);
		Assert.Equal("2", aTexts["B"]);
	}
}

