/*
 * Shows the player's gold and one BuildingItemCtrl row for every building in the static table.
 * Start subscribes to gold-update messages, fills the gold text once, then builds the rows.
 * OnDestroy removes every subscription this dialog holds, so messages stop reaching it once it is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpGradeDialog : BaseDialog, IMessageHandler
{
    public Text mGold;

    public GameObject mBuildingItem;
    public Transform  mScrollRoot;
    // Use this for initialization
    void Start()
    {
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_GOLD, this);
        UpdateGold();

        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }


    /// <summary>
    /// Only the gold route is handled, and any other route is ignored.
    /// </summary>
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if (route == Constant.MSG_UPDATE_GOLD)
        {
            UpdateGold();
        }
    }

    private void UpdateGold()
    {
        mGold.text = UserModel.Instance.mGold.ToString();
    }

    private void InitUI()
    {
        var buildList = StaticDataInterface.Building.GetAllBuildInfo();
        for (int i = 0; i < buildList.Count; ++i)
        {
            GameObject item = GameObject.Instantiate(mBuildingItem);
            item.transform.SetParent(mScrollRoot);
            item.transform.localScale = Vector3.one;
            // Each table entry is cast to BuildingType, and the row fills itself from it.
            item.GetComponent<BuildingItemCtrl>().InitItem((BuildingType)buildList[i]);
        }
    }


    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        if (parameter == "close")
        {
            // Only "close" destroys the dialog; any other parameter just plays the click sound.
            DialogManager.Instance.DestroyDialog(this, false);
        }
    }

}
