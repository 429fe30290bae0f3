using UnityEngine;

/// <summary>
/// Dialog with no behaviour of its own so far.
/// </summary>
public class TaskDialog: BaseDialog
{
    private void Start()
    {

    }
    private void Update()
    {

    }
}
