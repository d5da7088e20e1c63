// The bones build: one scene holding the animation library's three sample scripts.
using System.Linq;
using DragonBones;
using UnityEngine;
using static Player.Host;

namespace Player
{
	public static class BonesBuild
	{
		/// <summary>
		/// Scene wraps Bones so the shared button, panel and screen lists are emptied each time the
		/// scene is built, not when it is registered.
		/// </summary>
		public static void Register() => Scene("bones", Bones);

		static void Bones()
		{
			// An orthographic size of 10 makes the view 20 world units tall, half of it above the
			// camera's centre and half below.
			MainCamera().orthographicSize = 10;
			Add<HelloDragonBones>("HelloDragonBones").dragonBoneData = new UnityDragonBonesData();
			Add<performanceTest.PerformanceTest>("PerformanceTest").dragonBoneData = new UnityDragonBonesData();
			// The bullet is sent off once its Awake has found its armature, as the samples' own caller does.
			UnityArmatureComponent bullet = UnityFactory.factory.BuildArmatureComponent("bullet_01");
			coreElement.Bullet script = bullet.gameObject.AddComponent<coreElement.Bullet>();
			Engine.After(0f, null, () => script.Init("fireEffect_01", Mathf.PI / 6, 0.1f));
			Screens.Add(Armatures);
		}

		static string Armatures()
		{
			// Only root objects are checked, so an armature placed under a parent is not listed.
			var all = Engine.Roots().Select(g => g.GetComponent<UnityArmatureComponent>()).Where(a => a != null).ToList();
			// Armatures that share a name become one line. The group's first member supplies the
			// animation name, the playing state and the cache rate. A group of several reports the
			// spread of local x and y across its members instead of one position, for example
			// "bullet_01: 3 playing ..., x -1..2, y 0..4".
			var lines = all.GroupBy(a => a.armatureName).Select(g =>
			{
				UnityArmatureComponent a = g.First();
				string one = a.armatureName + ": " + g.Count() + " playing " + a.animation.lastAnimationName + (a.animation.isPlaying ? "" : " (done)");
				if (g.Count() > 1)
					return one + ", cache " + a.armature.cacheFrameRate + " fps, x " + g.Min(b => b.transform.localPosition.x) + ".." + g.Max(b => b.transform.localPosition.x)
						+ ", y " + g.Min(b => b.transform.localPosition.y) + ".." + g.Max(b => b.transform.localPosition.y);
				return one + " at " + a.transform.localPosition + " turned " + a.transform.localEulerAngles.z.ToString("F0") + (a.armature.flipX ? ", mirrored" : "");
			});
			return "armatures:\n  " + string.Join("\n  ", lines) + "\n";
		}
	}
}
