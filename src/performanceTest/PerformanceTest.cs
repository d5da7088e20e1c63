/*
 * Loads DragonBones data, then fills a 20 by 40 grid with 800 centaur armatures playing "run",
 * each with frame caching at 30.
 */
using UnityEngine;
using DragonBones;

namespace performanceTest {
    public class PerformanceTest : MonoBehaviour {
        public UnityDragonBonesData dragonBoneData;

        private void Start() {
            UnityFactory.factory.LoadData(dragonBoneData);

            int widthCount = 20;
            int heightCount = 40;

            for (int i = 0; i < widthCount; ++i) {
                for (int j = 0; j < heightCount; ++j) {
                    var armatureComponent = UnityFactory.factory.BuildArmatureComponent("centaur/charactor", "skeleton");
                    armatureComponent.armature.cacheFrameRate = 30;
                    armatureComponent.animation.Play("run");
                    // Centers the grid on the origin: i = 0, j = 0 gives (-20, -10, 0). z equals j
                    // plus 0.4 per row, so every armature gets its own depth.
                    armatureComponent.transform.localPosition = new Vector3((j - heightCount * 0.5f) * 1.0f, (i - widthCount * 0.5f) * 1.0f, j + heightCount * i * 0.01f);
                }
            }
        }
    }
}
