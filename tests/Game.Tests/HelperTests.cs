/*
 * Checks two helper areas by their returned or printed results. The first is the array tools that
 * append, concatenate and join arrays and lists of several element types. The second is the
 * analytics manager, whose event and screen calls are read back, in call order, from the page
 * lines printed into Out.
 */
using System.Collections.Generic;
using Xunit;

// Jobs 26 (ArrayTools) and 27 (analytics).
public class HelperTests : SceneTest
{
	[Fact]
	public void ArrayToolsAppendConcatAndJoinEachType()
	{
		Assert.Equal(new[] { 1, 2, 3 }, ArrayTools.addToBuiltinArray(new[] { 1, 2 }, 3));
		Assert.Equal(new[] { 0.5f }, ArrayTools.addToBuiltinArray(new float[0], 0.5f));
		// Appending null to a string array keeps the null as a real element.
		Assert.Equal(new[] { "a", null }, ArrayTools.addToBuiltinArray(new[] { "a" }, null));
		Assert.Equal(new[] { true, false }, ArrayTools.addToBuiltinArray(new[] { true }, false));
		Assert.Equal(new[] { 1, 2, 3 }, ArrayTools.concatArrays(new[] { 1 }, new[] { 2, 3 }));
		Assert.Equal(new[] { "a", "b" }, ArrayTools.concatArrays(new[] { "a" }, new[] { "b" }));
		Assert.Equal(new[] { 'a', 'b' }, ArrayTools.concatArrays(new[] { 'a' }, new[] { 'b' }));
		Assert.Equal(new[] { "a", "b" }, ArrayTools.concatArrays(new List<string> { "a" }, new List<string> { "b" }));
		Assert.Equal(new[] { 1, 2 }, ArrayTools.concatArrays(new List<int> { 1 }, new List<int> { 2 }));
		Assert.Equal(new[] { 'x', 'y' }, ArrayTools.concatArrays(new List<char> { 'x' }, new List<char> { 'y' }));
		Assert.Empty(ArrayTools.concatArrays(new int[0], new int[0]));
		// The default separator is a comma. One element gives no separator, and an empty array
		// gives the empty string.
		Assert.Equal("1,2,3", ArrayTools.joinArray(new[] { 1, 2, 3 }));
		Assert.Equal("5", ArrayTools.joinArray(new[] { 5 }));
		Assert.Equal("", ArrayTools.joinArray(new int[0]));
		Assert.Equal("a-b", ArrayTools.joinArray(new[] { "a", "b" }, "-"));
		Assert.Equal("a,b", ArrayTools.joinArray(new[] { 'a', 'b' }));
		Assert.Equal("a;b", ArrayTools.joinArray(new List<char> { 'a', 'b' }, ";"));
		Assert.Equal("a,b", ArrayTools.joinArray(new List<string> { "a", "b" }));
		Assert.Equal("1,2", ArrayTools.joinArray(new List<int> { 1, 2 }));
		// Booleans join through their .NET string form, capitalised as True and False.
		Assert.Equal("True,False", ArrayTools.joinArray(new[] { true, false }));
	}

	[Fact]
	public void AnalyticsMapsEachEventToItsCategoryAndLabel()
	{
		AnalyticsManager.TrackEvent(EventID.Load_VideoAborted);
		AnalyticsManager.TrackEvent(EventID.Nav_Summary_Replay);
		// For the duration and wave events, the number passed in appears in the action and label
		// text and again as the final value. The other events send 0.
		AnalyticsManager.TrackEvent(EventID.Game_Duration, 3);
		AnalyticsManager.TrackEvent(EventID.Game_Wave_Complete, 2);
		AnalyticsManager.TrackScreen(ScreenID.Summary);
		Assert.Equal(new[] {
			"page: ga('send', 'event', 'Revenge Ride - Loading', 'Video Load - Skip', 'Video Load - Skip', 0)",
			"page: ga('send', 'event', 'Revenge Ride - Navigation', 'Summary - Click - Replay', 'Summary - Click - Replay', 0)",
			"page: ga('send', 'event', 'Revenge Ride - Game Duration', 'Game Duration (min) - 3', 'Game Duration (min) - 3', 3)",
			"page: ga('send', 'event', 'Revenge Ride - Wave Progression', 'Wave 2 - Complete', 'Wave 2 - Complete', 2)",
			"AnalyticsManager.LogScreen() :: Summary" }, Out);
	}

	[Fact]
	public void AnalyticsEscapesValuesForThePage()
	{
		// The third argument replaces the default label. The expected line shows the apostrophe,
		// backslash, carriage return and line feed each prefixed by a backslash, so the
		// single-quoted call stays in one piece.
		AnalyticsManager.TrackEvent(EventID.Load_VideoFailed, 0, "it's a\\b\r\nc");
		Assert.Equal("page: ga('send', 'event', 'Revenge Ride - Loading', 'Video Load - Error', 'it\\'s a\\\\b\\r\\nc', 0)", Out[0]);
	}
}
