/*
 * Moves a DragonBones bullet armature by a fixed offset each frame and disposes of it, along with
 * an optional effect armature, once it leaves a square of half-width 7 around the local origin.
 * Init must run after Awake has cached the component. Init sets the velocity and facing from an
 * angle and plays "idle". If it is given an effect name, it also builds a randomly flipped and
 * stretched effect at the bullet's position.
 */
using UnityEngine;
using DragonBones;

namespace coreElement {
    [RequireComponent(typeof(UnityArmatureComponent))]
    public class Bullet : MonoBehaviour {
        
        private UnityArmatureComponent _armatureComponent;
        private UnityArmatureComponent _effectComponent;
        private Vector3 _speed = new Vector3();

        private void Awake() {
            _armatureComponent = gameObject.GetComponent<UnityArmatureComponent>();
        }

        private void Update() {
            // Skips all work while the component has no armature.
            if (_armatureComponent.armature == null) {
                return;
            }

            // The step is applied per frame, not scaled by deltaTime.
            transform.localPosition += _speed;

            if (transform.localPosition.x < -7.0f ||
                transform.localPosition.x > 7.0f ||
                transform.localPosition.y < -7.0f ||
                transform.localPosition.y > 7.0f) {
                _armatureComponent.armature.Dispose();

                if (_effectComponent != null) {
                    _effectComponent.armature.Dispose();
                }
            }
        }

        public void Init(string effectArmatureName, float radian, float speed) {
            // y is negated, so a positive radian turns clockwise; radian 0 with speed 0.1 and
            // timeScale 1 gives a step of (0.1, 0, 0).
            _speed.x = Mathf.Cos(radian) * speed * _armatureComponent.animation.timeScale;
            _speed.y = -Mathf.Sin(radian) * speed * _armatureComponent.animation.timeScale;

            var rotation = transform.localEulerAngles;
            rotation.z = -radian * Mathf.Rad2Deg;
            transform.localEulerAngles = rotation;

            _armatureComponent.armature.animation.Play("idle");

            if (effectArmatureName != null) {
                _effectComponent = UnityFactory.factory.BuildArmatureComponent(effectArmatureName);

                var rotation2 = _effectComponent.transform.localEulerAngles;
                var scale = _effectComponent.transform.localScale;
                rotation2.z = -radian * Mathf.Rad2Deg;

                // In half of the cases, the effect is flipped about x and its z angle negated,
                // which keeps the same heading but mirrors the effect.
                if (Random.Range(0.0f, 1.0f) < 0.5) {
                    rotation2.x = 180.0f;
                    rotation2.z = -rotation2.z;
                }

                scale.x = Random.Range(1.0f, 2.0f);
                scale.y = Random.Range(1.0f, 1.5f);

                _effectComponent.animation.timeScale = _armatureComponent.animation.timeScale;
                // The effect stays where it was built; only the bullet moves.
                _effectComponent.transform.localPosition = transform.localPosition;
                _effectComponent.transform.localEulerAngles = rotation2;
                _effectComponent.transform.localScale = scale;
                _effectComponent.animation.Play("idle");
            }
        }
    }
}
