using Xunit;

namespace Tests
{
	public class HomeAndMapTests
	{
		[Fact]
		public void PlayOpensTheMapThroughTheLoadingLeaf()
		{
			Play.Start();
			string screen = Play.Do("press play", "wait 1");
			Assert.Contains("== map (scene 2)", screen);
			Assert.Contains("levels: 1 [1]", screen);
		}
	}
}
