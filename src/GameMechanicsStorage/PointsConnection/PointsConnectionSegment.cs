using UnityEngine;

namespace GameMechanicsStorage.PointsConnection
{
    /// <summary>
    /// One piece of a shape traced by the pointer. Its sprite is faint until it waits for the
    /// pointer, and full once connected.
    /// </summary>
    public class PointsConnectionSegment : MonoBehaviour
    {
        [SerializeField] private tk2dBaseSprite _sprite;

        private PointsConnectionSegmentState _state;

        public PointsConnectionSegmentState State
        {
            get { return _state; }
            set
            {
                _state = value;
                _sprite.SetAlpha(value == PointsConnectionSegmentState.connected ? 1f : value == PointsConnectionSegmentState.waitingForConnect ? 0.6f : 0.3f);
            }
        }
    }

    /// <summary>
    /// A segment of the set type TSet.
    /// </summary>
    public class PointsConnectionSegment<TSet> : PointsConnectionSegment where TSet : Component
    {
    }
}
