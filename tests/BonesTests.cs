/*
 * These tests run the DragonBones "bones" sample. Each test finds its armatures among the scene
 * roots by armature name and checks the animation, the layout and the bullet's flight.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BonesTests
	{
		static UnityArmatureComponent[] Armatures(string name) =>
			Engine.Roots().Select(g => g.GetComponent<UnityArmatureComponent>()).Where(a => a != null && a.armatureName == name).ToArray();

		[Fact]
		public void HelloBuildsTheDragonBoyWalkingMirrored()
		{
			Assert.Contains("DragonBoy: 1 playing walk at (5.00, 0.00, 1.00) turned 0, mirrored", Play.Start("bones"));
			UnityArmatureComponent boy = Armatures("DragonBoy").Single();
			Assert.True(boy.animation.isPlaying);
			Assert.True(boy.armature.flipX);
		}

		[Fact]
		public void ThePerformanceTestLaysOutEightHundredRunners()
		{
			Play.Start("bones");
			UnityArmatureComponent[] runners = Armatures("centaur/charactor");
			// The corners (-20, -10) and (19, 9) fit 40 columns by 20 rows, which is 800.
			Assert.Equal(800, runners.Length);
			Assert.All(runners, r => Assert.True(r.animation.isPlaying && r.animation.lastAnimationName == "run" && r.armature.cacheFrameRate == 30));
			Assert.Contains(runners, r => r.transform.localPosition == new Vector3(-20, -10, 0));
			Assert.Contains(runners, r => r.transform.localPosition == new Vector3(19, 9, 39 + 40 * 19 * 0.01f));
		}

		[Fact]
		public void TheBulletFliesByItsStepAndIsDisposedOutsideTheSquare()
		{
			Play.Start("bones");
			UnityArmatureComponent bullet = Armatures("bullet_01").Single(), effect = Armatures("fireEffect_01").Single();
			// 330 degrees points 30 degrees below the x axis, so each step is 0.1 × (cos 30°, −sin
			// 30°), about (0.0866, −0.05).
			Assert.Equal(330f, bullet.transform.localEulerAngles.z, 3);
			Assert.Equal("idle", effect.animation.lastAnimationName);
			Vector3 before = bullet.transform.localPosition;
			Play.Do("wait 0.1");
			// The move over the 0.1 s wait is treated as six steps.
			Vector3 step = (bullet.transform.localPosition - before) / 6;
			Assert.Equal(0.1f * Mathf.Cos(Mathf.PI / 6), step.x, 4);
			Assert.Equal(-0.1f * Mathf.Sin(Mathf.PI / 6), step.y, 4);
			Play.Do("wait 1");
			// One bullet and one effect are still alive after 1.1 s. Both are gone 0.5 s later.
			Assert.Equal(2, Armatures("bullet_01").Length + Armatures("fireEffect_01").Length);
			Play.Do("wait 0.5");
			Assert.Empty(Armatures("bullet_01"));
			Assert.Empty(Armatures("fireEffect_01"));
		}
	}
}
