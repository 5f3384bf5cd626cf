/*
 * Each StepSwitch call runs InitStep on the step at _currentStepIndex and advances it; with three
 * steps, calls one to three start steps and the fourth raises StepChainComplete.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Zenject;

public class StepListSwitcher : MonoBehaviour
{
    /// <summary>
    /// The empty default handler lets the event be raised with no subscribers.
    /// </summary>
    public event Action StepChainComplete = () => { };
    [SerializeField] private List<StepChainController> _sceneStepChain;
    [SerializeField] private int _currentStepIndex;

    public void StepSwitch()
    {
        if (_currentStepIndex < _sceneStepChain.Count)
        {
            _sceneStepChain[_currentStepIndex].InitStep();
            _currentStepIndex += 1;
        }
        else
        {
            StepChainComplete();
        }
    }    
}
