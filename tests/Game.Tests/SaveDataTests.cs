/*
 * Saves a ServerData through PlayerPrefsEx into a temporary folder named by PLAYER_DATA_DIR. It
 * then reloads the prefs file and clears ServerData.Instance, so the next access loads from the
 * save. The checks show that the plain value and both keyed collections come back with their
 * contents and their SerializableDictionary type.
 */
using System;
using System.IO;
using Serialization;
using UnityEngine;
using Xunit;

// The player's save: ServerData goes through PlayerPrefsEx (BinaryFormatter, Base64) under KEY_USER_SAVE_DATA.
public class SaveDataTests
{
    [Fact]
    public void ServerDataKeepsItsDictionariesAcrossASaveAndARestart()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));
        // A fresh, uniquely named folder keeps this save apart from any other player data.
        Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", dir);

        var data = new ServerData();
        data.mGold = 321;
        data.mBuildings.Add(BuildingType.UpAttack, new BuildingInfo { buildType = BuildingType.UpAttack, level = 3 });
        data.mCrickets.Add(1001, new MyCricketInfo { UID = 1001, ID = "c1", maxHp = 50, curHp = 40 });
        PlayerPrefsEx.SetObject<ServerData>(Constant.KEY_USER_SAVE_DATA, data);
        // SetObject stores the object under the key, and Save writes the prefs to disk, which the
        // Reload below then reads.
        PlayerPrefsEx.Save();

        // A restart: the prefs file is read again and ServerData loads itself on first access.
        PlayerPrefs.Reload();
        // Clearing the instance makes the next access load from the saved prefs.
        ServerData.Instance = null;
        ServerData loaded = ServerData.Instance;

        // A different object proves the data came from the save, not from the object still in
        // memory.
        Assert.NotSame(data, loaded);
        Assert.Equal(321, loaded.mGold);
        // Both collections must come back as SerializableDictionary, with keys BuildingType and
        // long.
        Assert.IsType<SerializableDictionary<BuildingType, BuildingInfo>>(loaded.mBuildings);
        Assert.Equal(3, loaded.mBuildings[BuildingType.UpAttack].level);
        Assert.IsType<SerializableDictionary<long, MyCricketInfo>>(loaded.mCrickets);
        Assert.Equal("c1", loaded.mCrickets[1001].ID);
        Assert.Equal(40, loaded.mCrickets[1001].curHp);

        // The instance and the environment variable are cleared and the folder deleted, so later
        // tests start without this save.
        ServerData.Instance = null;
        Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", null);
        Directory.Delete(dir, true);
    }
}
