using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A simple tip popup that shows the "tip" parameter and closes on any button.
/// </summary>
public class CricketPropertyTipDialog : BaseDialog
{
    public Text mTip;
    // Start is called before the first frame update
    void Start()
    {
        string content = (string)GetParameter("tip");
        mTip.text = content;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
