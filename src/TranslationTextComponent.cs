/*
 * Fills its Text from the translation table by TextID at Start, and again each time
 * MSG_CHANGE_LANGUAGE is broadcast. The listener added in Start is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[DisallowMultipleComponent] //不允许添加两个重复的
[AddComponentMenu("Custom/TranslationText (UI)")]
public class TranslationTextComponent : MonoBehaviour, IMessageHandler
{
    public string TextID;
    // Use this for initialization
    void Start()
    {
        UpdateText();
        MessageManager.GetInstance().AddListener(Constant.MSG_CHANGE_LANGUAGE, this);
    }


    private void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListener(Constant.MSG_CHANGE_LANGUAGE, this);
    }

    // 消息回调
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if (route == Constant.MSG_CHANGE_LANGUAGE)
        {
            UpdateText();
        }
    }

    void UpdateText()
    {
        Text text = GetComponent<Text>();
        // Looks up the Text on every refresh and returns quietly if it is missing or destroyed.
        if (!text)
        {
            return;
        }

        text.text = StaticDataInterface.Texts.GetText(TextID);
    }
}
