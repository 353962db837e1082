// Stand-ins for Unity's post-processing stack (PostProcessingBehaviour, which is only switched on
// and off) and Unity's standard assets (AutoMoveAndRotate, which moves its transform each frame).
using UnityEngine;

namespace UnityEngine.PostProcessing {
    public class PostProcessingBehaviour : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility {
    public class AutoMoveAndRotate : MonoBehaviour {
        public Vector3 moveUnitsPerSecond;

        void Update() {
            transform.position += moveUnitsPerSecond * Time.deltaTime;
        }
    }
}
