/*
 * Lists the catch scenes: Start fills one SelectItem per scene from the static table, in table
 * order, and keeps the gold label current by listening for the gold-update message until the
 * dialog is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCatchDialog : BaseDialog, IMessageHandler
{
    public Text mGoldValue;
    public SelectItem[] mSelectItems;

    // Use this for initialization
    void Start()
    {
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_GOLD, this);

        int i = 0;
        // Items are matched to scenes by position, so mSelectItems needs at least as many entries
        // as the table has scenes.
        foreach (var v in StaticDataInterface.CatchCricket.GetCatchSceneInfo())
        {
            mSelectItems[i].InitItem(v.Key);
            i++;
        }
        UpdateGold();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        // Unregisters so the message manager no longer calls into a destroyed dialog.
        MessageManager.GetInstance().RemoveListenerAll(this);
    }

    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        switch (route)
        {
            case Constant.MSG_UPDATE_GOLD:
                {
                    UpdateGold();
                }
                break;
        }
    }

    private void UpdateGold()
    {
        mGoldValue.text = UserModel.Instance.mGold.ToString();
    }

    // button callback
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            // 关闭
            case "close":
                {
                    DialogManager.Instance.DestroyDialog(this);
                }
                break;
        }
    }
}
