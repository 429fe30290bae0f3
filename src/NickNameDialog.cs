/*
 * A name entry dialog: "ok" closes it only when the field is non-empty, "del" clears the field,
 * and "cancle" closes it. A field of only spaces passes the empty check.
 */
using UnityEngine;
using UnityEngine.UI;

public class NickNameDialog : BaseDialog
{
    public InputField InputName;
    void Start()
    {
    }

    void Update()
    {
    }

    public void ButtonClick(string parameter) {
        if (parameter == "cancle") {
            DialogManager.Instance.DestroyDialog(this);
            return;
        }
        else if (parameter == "ok") {
            if (string.IsNullOrEmpty(InputName.text)) {
                DialogManager.Instance.AddTipDialog("名字不能为空");
                return;
            }
            DialogManager.Instance.DestroyDialog(this);
            return;
        }
        else if (parameter == "del") {
            InputName.text = "";
        }
    }
}
