using VALROVIA.Store;
using Xunit;

public class StoreTests : GameTest
{
	[Fact]
	public void RateAppShowsOnlyWhenTheGameIsOnAStore()
	{
		Assert.False(RateApp.CanShowRateApp());
		StoreService.m_OnStore = true;
		try
		{
			Assert.True(RateApp.CanShowRateApp());
		}
		finally
		{
			StoreService.m_OnStore = false;
		}
	}
}
