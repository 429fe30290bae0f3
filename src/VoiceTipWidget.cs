using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one line of call description text.
/// </summary>
public class VoiceTipWidget : MonoBehaviour
{
    public Text mDes;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitItem(string tip)
    {
        mDes.text = tip;
    }
}
