using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Utilities;
using UnityEngine;
using Xunit;

public class CSVUtilTests
{
	[Fact]
	public void ReadsALineOfTypedFields()
	{
		string aLine = "\"Joe\",12,1.5,True";
		int n = 0;
		Assert.Equal("Joe", CSVUtil.CSVGetNextString(ref n, aLine));
		Assert.Equal(12, CSVUtil.CSVDecodeNextInt(ref n, aLine));
		Assert.Equal(1.5f, CSVUtil.CSVDecodeNextFloat(ref n, aLine));
		Assert.True(CSVUtil.CSVDecodeNextBool(ref n, aLine));
		Assert.Equal(string.Empty, CSVUtil.CSVGetNextString(ref n, aLine));
	}

	[Fact]
	public void EmptyFieldsDecodeAsZeroAndOtherTextThrows()
	{
		string aText = "a\r\n,x";
		int n = 0;
		Assert.Equal("a", CSVUtil.CSVGetNextString(ref n, aText));
		Assert.Equal(0, CSVUtil.CSVDecodeNextInt(ref n, aText));
		Assert.Equal(0f, CSVUtil.CSVDecodeNextFloat(ref n, aText));
		Assert.Throws<FormatException>(() => CSVUtil.CSVDecodeNextInt(ref n, aText));
		n = 0;
		Assert.False(CSVUtil.CSVDecodeNextBool(ref n, "yes"));
	}
}

public class StringUtilTests
{
	[Fact]
	public void SplitsAroundTheFirstBracketBlocAndItsParameters()
	{
		string aBefore = null, aInside = null, aAfter = null;
		Assert.True(StringUtil.FindBracketBloc(ref aBefore, ref aInside, ref aAfter, "f(a(b);c)d"));
		Assert.Equal("f", aBefore);
		Assert.Equal("a(b);c", aInside);
		Assert.Equal("d", aAfter);
		Assert.Equal(new List<string> { "a", "f(b;c)", "d", "" }, StringUtil.FindParam("a;f(b;c);d;"));
	}

	[Fact]
	public void NoBracketLeavesTheRefsAndWhiteRemovalKeepsCarriageReturns()
	{
		string aBefore = "x", aInside = "y", aAfter = "z";
		Assert.False(StringUtil.FindBracketBloc(ref aBefore, ref aInside, ref aAfter, "abc"));
		Assert.Equal("xyz", aBefore + aInside + aAfter);
		Assert.Equal("ab\rc", StringUtil.RemoveAllWhite(" a\tb\r\n c"));
		Assert.Null(StringUtil.RemoveAllWhite(null));
	}
}

public class CollectionTests
{
	[Fact]
	public void CombinationsKeepInputOrder()
	{
		string[] aJoined = new[] { "a", "b", "c" }.Combinations(2).Select(c => string.Concat(c)).ToArray();
		Assert.Equal(new[] { "ab", "ac", "bc" }, aJoined);
		Assert.Single(new[] { 1, 2 }.Combinations(0));
		Assert.Empty(new[] { 1 }.Combinations(2));
	}

	[Fact]
	public void AddListsConcatenatesInOrder()
	{
		List<int> aAll = CollectionsUtil.AddLists(new List<int> { 1, 2 }, new List<int>(), new List<int> { 3 });
		Assert.Equal(new[] { 1, 2, 3 }, aAll);
	}
}

public class ThreadSafeStoreTests
{
	[Fact]
	public void CreatesEachValueOnce()
	{
		int aCalls = 0;
		ThreadSafeStore<string, int> aStore = new ThreadSafeStore<string, int>(k => { aCalls++; return k.Length; });
		Assert.Equal(3, aStore.Get("abc"));
		Assert.Equal(3, aStore.Get("abc"));
		Assert.Equal(1, aStore.Get("a"));
		Assert.Equal(2, aCalls);
		Assert.Throws<ArgumentNullException>(() => new ThreadSafeStore<string, int>(null));
	}
}

public class TranslationParserTests
{
	[Fact]
	public void ReadsKeysAndValuesSkippingCommentsAndBadLines()
	{
		Dictionary<string, string> aTexts = TranslationParser.parse("# title\n// note\n\nIntro.Play=Play\nbad line\nGoal.Sum=a=b\\nc\n");
		Assert.Equal(2, aTexts.Count);
		Assert.Equal("Play", aTexts["Intro.Play"]);
		Assert.Equal("a=b\nc", aTexts["Goal.Sum"]);
	}

	[Fact]
	public void ADuplicateKeyAbortsTheParse()
	{
		Assert.Throws<ArgumentException>(() => TranslationParser.parse("A=1\nA=2\n"));
	}
}

public class RectExtensionTests
{
	[Fact]
	public void SettersMoveTheCallersRect()
	{
		Rect aRect = RectExtension.Rect(new Vector2(1, 2), new Vector2(3, 4));
		aRect.SetPosition(new Vector2(10, 20));
		aRect.SetSize(new Vector2(30, 40));
		Assert.Equal(new Vector2(10, 20), aRect.GetPosition());
		Assert.Equal(new Vector2(30, 40), aRect.GetSize());
	}
}
