using System;

/// <summary>
/// 游戏信息
/// </summary>
[System.Serializable]
public class GameModel
{
	/// <summary>
	/// 实例对象
	/// </summary>
	private static GameModel instance;

	/// <summary>
	/// 内存数据是否修改
	/// </summary>
	private bool mIsModelChanged;

	/// <summary>
	/// 实例
	/// </summary>
	public static GameModel Instance
	{
		// Loads the save on first access; with no stored save a new model is built.
		get
		{
			if (instance == null)
			{
				instance = Load();
			}
			return instance;
		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <returns></returns>
	private static GameModel Load()
	{
		GameModel model = PlayerPrefsEx.GetObject<GameModel>(Constant.KEY_GAME_SAVE_DATA);
		if (model == null)
		{
			model = new GameModel();
			model.Init();
		}
		return model;
	}

    /// <summary>
    /// 全局唯一id
    /// </summary>
    public long mUniqueIdIndex = 10000;

    /// <summary>
    /// 构造方法
    /// </summary>
    public GameModel()
    {
        

    }

    private void Init()
	{
		
	}


    /// <summary>
    /// 检查玩家数据是否修改，保存修改数据
    /// </summary>
    public void CheckSaveData()
    {
        if (!this.mIsModelChanged)
        {
            return;
        }
        PlayerPrefsEx.SetObject<GameModel>(Constant.KEY_GAME_SAVE_DATA, this);
        this.mIsModelChanged = false;
        UnityEngine.Debug.Log("游戏信息保存成功");
    }


}
