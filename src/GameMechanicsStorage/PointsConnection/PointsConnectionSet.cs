/*
 * Runs one stroke over a list of segments that must be connected in list order. StartStroking
 * shows the segments, resets them and marks the first as waiting. Connect accepts only the waiting
 * segment, marks it connected and moves the wait to the next one. When every segment is connected,
 * the stroke stops, the pen hides and OnSetCompleted fires. The pen follows the pointer only
 * between StartStroking and StopStroking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameMechanicsStorage.PointsConnection
{
    /// <summary>
    /// A shape of segments that the pointer connects in list order while stroking: only the one
    /// waiting for connection takes the pointer; the last one completes the set.
    /// </summary>
    public class PointsConnectionSet<TSegment> : MonoBehaviour where TSegment : PointsConnectionSegment
    {
        [SerializeField] private GameObject _segmentsParent;
        [SerializeField] private List<TSegment> _segments;
        [SerializeField] private Transform _pen;

        protected TSegment _nextSegment;

        private bool _isStroking;

        public event Action OnSegmentConnected = () => { };
        public event Action OnSetCompleted = () => { };

        public GameObject SegmentsParent => _segmentsParent;

        public bool IsComplete => _segments.All(a => a.State == PointsConnectionSegmentState.connected);

        public virtual void StartStroking()
        {
            _segmentsParent.SetActive(true);
            // Every segment is reset to inactive before WaitFor(0), so a restarted stroke begins
            // from scratch and drops any earlier connections.
            _segments.ForEach(a => a.State = PointsConnectionSegmentState.inactive);
            _isStroking = true;
            WaitFor(0);
        }

        public virtual void StopStroking()
        {
            _isStroking = false;
            ReleaseDrawing();
        }

        /// <summary>
        /// The pen follows the pointer at its own depth while stroking.
        /// </summary>
        public void SetDrawingPos(Vector3 pos)
        {
            if (!_isStroking)
            {
                return;
            }

            pos.z = _pen.position.z;
            _pen.position = pos;
            _pen.gameObject.SetActive(true);
        }

        public void ReleaseDrawing()
        {
            _pen.gameObject.SetActive(false);
        }

        public void Connect(TSegment segment)
        {
            if (!_isStroking || segment != _nextSegment)
            {
                return;
            }

            segment.State = PointsConnectionSegmentState.connected;
            OnSegmentConnected();
            // For the last segment the index equals the count, so WaitFor leaves _nextSegment null
            // and no later Connect call passes the check above. With three segments, connecting
            // the third gives WaitFor(3).
            WaitFor(_segments.IndexOf(segment) + 1);

            if (IsComplete)
            {
                StopStroking();
                OnSetCompleted();
            }
        }

        private void WaitFor(int index)
        {
            _nextSegment = index < _segments.Count ? _segments[index] : null;
            if (_nextSegment != null)
            {
                _nextSegment.State = PointsConnectionSegmentState.waitingForConnect;
            }
        }
    }
}
