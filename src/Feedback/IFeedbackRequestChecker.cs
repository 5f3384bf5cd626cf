/*
 * Declares a single parameterless check that returns a bool for feedback requests.
 */
using UnityEngine;

namespace Feedback
{
    public interface IFeedbackRequestChecker
    {
        bool CheckFeedbackRequest();
    }
}
