// Stand-in for the DragonBones animation library (a renderer). The factory builds a GameObject
// with a UnityArmatureComponent; Play sets isPlaying; a finite play ends after playTimes x 1 s of
// scaled time divided by timeScale; Dispose destroys the armature's object.
using UnityEngine;

namespace DragonBones
{
	public class UnityDragonBonesData : ScriptableObject { }

	public class Animation
	{
		public float timeScale = 1f;
		public string lastAnimationName;
		int playTimes;
		double end;
		public void Play(string animationName) => Play(animationName, -1);
		public void Play(string animationName, int playTimes)
		{
			lastAnimationName = animationName;
			this.playTimes = playTimes;
			end = Engine.time + playTimes / (double)timeScale;
		}
		public bool isPlaying => lastAnimationName != null && (playTimes <= 0 || Engine.time < end);
	}

	public class Armature
	{
		internal UnityArmatureComponent component;
		public Animation animation => component.animation;
		public bool flipX;
		public float cacheFrameRate;
		public void Dispose()
		{
			Object.Destroy(component.gameObject);
			component.armature = null;
		}
	}

	public class UnityArmatureComponent : MonoBehaviour
	{
		public Animation animation = new Animation();
		public Armature armature;
		public string armatureName;
		internal override void Cloned() { animation = new Animation(); armature = armature == null ? null : new Armature { component = this }; }
	}

	public class UnityFactory
	{
		public static readonly UnityFactory factory = new UnityFactory();
		public void LoadData(UnityDragonBonesData data) { }
		public UnityArmatureComponent BuildArmatureComponent(string armatureName) => BuildArmatureComponent(armatureName, null);
		public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName)
		{
			UnityArmatureComponent c = new GameObject(armatureName).AddComponent<UnityArmatureComponent>();
			c.armatureName = armatureName;
			c.armature = new Armature { component = c };
			return c;
		}
	}
}
