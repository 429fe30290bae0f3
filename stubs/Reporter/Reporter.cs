// Stand-in for the Reporter in-game log viewer asset: nothing is drawn here, the log goes to
// standard output. Not the asset's code.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw() { }
}
