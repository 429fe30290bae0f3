/*
 * Forwards the OnFinished animation event to whatever is set in mFinsihedEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CatchAnimationEvent : MonoBehaviour
{
    public UnityEvent mFinsihedEvent;

    void OnFinished()
    {
        if(mFinsihedEvent != null)
        {
            mFinsihedEvent.Invoke();
        }
    }
}
