using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Round.Camera;
using Brarorix.Injectro.Core;
using NSubstitute;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects.Test
{
    //Тестовый класс для отбработки корректности эффектов и их взаимодействия с системой

    public class EffectsHandyTest : MonoBehaviour
    {
        [SelectiveString("VisualEffect")]
        public string TracerType;
        [SelectiveString("VisualEffect")]
        public string FireType;
        [SelectiveString("VisualEffect")]
        public string UIEffectType;

        /// <summary>
        /// One cooldown, in seconds, shared by every key: any action blocks all others until it
        /// runs out.
        /// </summary>
        public float Cooldown = 0.5f;

        public Transform Muzzle1;
        public Transform Muzzle2;
        [Space(10)]
        public RectTransform TargetRect;

        private VFXManager effectsManager;
        private ShotTracerVFXParameters tracerParams1;
        private ShotTracerVFXParameters tracerParams2;
        private ParentedVFXParameters parentedVFXParams1;
        private ParentedVFXParameters parentedVFXParams2;
        private BaseUIVFXParameters uiParams;
        /// <summary>
        /// Starts negative so the first press passes even at Time.time 0; e.g. Space at t=2.0 sets
        /// 2.5, so KeypadPlus held at 2.3 is ignored.
        /// </summary>
        private float readyTime = -1f;

        private void Awake()
        {
            // Mocks are registered in Awake, so they exist before Start and before any action
            // first fetches VFXManager.
            MockPoolManager();
            MockCameraManager();
        }

        private void Start()
        {
            // Each muzzle gets its own tracer parameters because ShootFromMuzzle overwrites
            // position, direction and length in place.
            tracerParams1 = new ShotTracerVFXParameters(TracerType);
            tracerParams2 = new ShotTracerVFXParameters(TracerType);
            parentedVFXParams1 = new ParentedVFXParameters(FireType, Muzzle1);
            parentedVFXParams2 = new ParentedVFXParameters(FireType, Muzzle2);
            uiParams = new BaseUIVFXParameters(UIEffectType, TargetRect, Vector3.one/2);
        }

        private void Update()
        {
            // Branches are checked in order within a frame; with Cooldown > 0 the first one that
            // fires pushes readyTime ahead and the later ones fail, but with Cooldown 0 readyTime
            // equals Time.time and every held key fires in the same frame.
            if (Input.GetKey(KeyCode.Space) && Time.time >= readyTime)
            {
                MakeAShot();
                readyTime = Time.time + Cooldown;
            }

            if (Input.GetKey(KeyCode.KeypadPlus) && Time.time >= readyTime)
            {
                PlayFire();
                readyTime = Time.time + Cooldown;
            }

            if (Input.GetKey(KeyCode.KeypadMinus) && Time.time >= readyTime)
            {
                StopFire();
                readyTime = Time.time + Cooldown;
            }

            if (Input.GetKey(KeyCode.KeypadDivide) && Time.time >= readyTime)
            {
                PlayUIEffect();
                readyTime = Time.time + Cooldown;
            }

            if (Input.GetKey(KeyCode.KeypadMultiply) && Time.time >= readyTime)
            {
                StopUIEffect();
                readyTime = Time.time + Cooldown;
            }
        }

        public void MakeAShot()
        {
            // Lookup is repeated in every public action because tests call them without Update
            // ever running first.
            if (effectsManager == null)
            {
                effectsManager = SceneContext.Instance.GetBean<VFXManager>();
            }

            ShootFromMuzzle(tracerParams1, Muzzle1);
            ShootFromMuzzle(tracerParams2, Muzzle2);

            // Muzzle-parented fire effects are emitted after both tracers, reusing the same two
            // parameter objects each shot.
            effectsManager.EmitEffect(parentedVFXParams1);
            effectsManager.EmitEffect(parentedVFXParams2);
        }

        public void PlayFire()
        {
            if (effectsManager == null)
            {
                effectsManager = SceneContext.Instance.GetBean<VFXManager>();
            }

            effectsManager.PlayEffect(parentedVFXParams1);
            effectsManager.PlayEffect(parentedVFXParams2);
        }

        public void StopFire()
        {
            if (effectsManager == null)
            {
                effectsManager = SceneContext.Instance.GetBean<VFXManager>();
            }

            effectsManager.StopEffect(parentedVFXParams1);
            effectsManager.StopEffect(parentedVFXParams2);
        }

        public void PlayUIEffect()
        {
            if (effectsManager == null)
            {
                effectsManager = SceneContext.Instance.GetBean<VFXManager>();
            }

            // A fresh random view position in [0,1] per axis on each play; VFXManagerTest relies
            // on it moving the effect between two calls.
            uiParams.ViewPosition = new Vector3(Random.value, Random.value, Random.value);
            effectsManager.PlayEffect(uiParams);
        }

        public void StopUIEffect()
        {
            if (effectsManager == null)
            {
                effectsManager = SceneContext.Instance.GetBean<VFXManager>();
            }

            effectsManager.StopEffect(uiParams);
        }

        private void ShootFromMuzzle(ShotTracerVFXParameters tracerParams, Transform muzzle)
        {
            tracerParams.position = muzzle.position;
            tracerParams.direction = muzzle.forward;
            // Integer Random.Range excludes the maximum, so length is 10 to 149.
            tracerParams.length = Random.Range(10, 150);
            effectsManager.EmitEffect(tracerParams);
        }

        private void MockPoolManager()
        {
            var poolMock = Substitute.For<IPoolManager>();

            // No real pooling: every get instantiates a new copy of the prefab, and every return
            // destroys the object (Destroy is deferred to the end of the frame) and reports true.
            poolMock.GetFromPool(Arg.Any<GameObject>()).Returns(args =>
            {
                return Instantiate(args[0] as GameObject);
            });

            poolMock.ReturnToPool(Arg.Any<GameObject>()).Returns(args =>
            {
                Destroy(args[0] as GameObject);
                return true;
            });

            Mocks.Add<IPoolManager>(poolMock);
        }

        private void MockCameraManager()
        {
            var cameraMock = Substitute.For<ICameraManager>();

            cameraMock.GetUICamera().Returns(args =>
            {
                // Searched on every call; the loaded scene must hold a UICameraPseudoTag object
                // that also carries a Camera.
                return FindObjectOfType<UICameraPseudoTag>().GetComponent<Camera>();
            });

            Mocks.Add<ICameraManager>(cameraMock);
        }
    }
}
