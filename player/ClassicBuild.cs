// The classic build: 0 home, 1 free, 2 marathon, 3 loading.
using static Player.Host;

namespace Player
{
	public static class ClassicBuild
	{
		public static void Register()
		{
		}
	}
}
