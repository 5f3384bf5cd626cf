/*
 * Base for one step of a scene's step sequence: subclasses override the empty hooks, and EndStep
 * asks the serialized StepListSwitcher to start the next step.
 */
using UnityEngine;
using Zenject;
public class StepChainController : MonoBehaviour
{
    [SerializeField] private StepListSwitcher _stepListSwitcher;

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }
    
    public virtual void InitStep()
    {
    }
    
    public virtual void StartStep()
    {
    }

    public virtual void EndStep()
    {
        _stepListSwitcher.StepSwitch();
    }
}
