using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Single persistent instance holding player progress and saving it to disk.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl control;
    public List<HookObject> ArrayOfHooks;
    public List<HookObject> UnlockedHooks;
    public List<string> UnlockedHooksNames;
    public List<int> UnlockedLevels;
    public int HighScore = 0;
    public int TunaOnIce = 0;
    public int TunaCans = 0;
    public int DSHighScore = 0;
    public HookObject EquipedHook;
    public int availableLevels = 10;
    string dataPath;
    bool hasStarted = false; // stops from saving before started
    string playerID;

    // Use this for initialization
    void Awake()
    {
        //If there's no already created GameControl, let's create one and move it to next scene
        if (control == null)
        {
            // This keeps the instance alive across scene loads so the static control stays valid.
            DontDestroyOnLoad(gameObject);
            control = this;
            Debug.Log("Game control instantiated");
        }
        //If there's already a GameControl, delete this one since we don't want 2 GameControl
        else if (control != this)
        {
            Destroy(gameObject);
            Debug.Log("Game control already exists");
        }
        playerID = UniquePlayerID.GetUniquePlayerId();
        Debug.Log("Player Id is " + playerID);
    }

    // Use this for initialization
    void Start()
    {
        // Save needs dataPath, which is only set in Start, so pause saves are held back until this
        // flag is set.
        hasStarted = true;
        //Gets hook database
        ArrayOfHooks = new HookObjectHandler().GetAvailableHooks();

        //Starts unlocked hooks list, always starts with default hook
        UnlockedHooks = new List<HookObject>();
        UnlockedHooksNames = new List<string>();
        // This assumes the hook database is non-empty and that index 0 is the default hook.
        UnlockedHooks.Add(ArrayOfHooks[0]);
        UnlockedHooksNames.Add(ArrayOfHooks[0].hookName);

        dataPath = Application.persistentDataPath + "/BunchOfTuna.dat";
        EquipedHook = UnlockedHooks[0];
        //Check to see if it loads all the data correctly
        Load();
        //If UnlockedLevels is null make a default one
        if (UnlockedLevels == null)
        {
            UnlockedLevels = new List<int>();
            UnlockedLevels.Add(1);
            
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    private void OnApplicationPause()
    {
        Debug.Log("OnApplicationPause called");
        if (hasStarted)
        {
            Save();
        }
        
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        //Writes a temporary file first so a failed save leaves the last one whole
        FileStream file = File.Create(dataPath + ".tmp");
        //Store all data that needs to be saved
        PlayerData data = new PlayerData();
        data.UnlockedHooks = this.UnlockedHooks;
        data.UnlockedHooksNames = this.UnlockedHooksNames;
        data.UnlockedLevels = this.UnlockedLevels;
        data.HighScore = this.HighScore;
        data.TunaOnIce = this.TunaOnIce;
        data.TunaCans = this.TunaCans;
        data.DSHighScore = this.DSHighScore;
        data.EquippedHook = this.EquipedHook;
        //Serialize binary file
        try
        {
            bf.Serialize(file, data);
        }
        finally
        {
            file.Close();
        }
        // The old save is replaced only after the temp file is fully written and closed. If
        // Serialize throws, the exception skips this move and the previous save stays whole, while
        // the partial .tmp file is left behind.
        File.Move(dataPath + ".tmp", dataPath, true);
        Debug.Log("Game Saved!");
    }

    //Load all necessary data
    public void Load()
    {
        if (File.Exists(dataPath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(dataPath, FileMode.Open);
            PlayerData data;
            try
            {
                data = (PlayerData)bf.Deserialize(file);
            }
            //A corrupt or incompatible save file is left for the defaults
            catch (SerializationException)
            {
                Debug.Log("Save file could not be loaded");
                return;
            }
            finally
            {
                file.Close();
            }
            //Perform all data retrival
            this.UnlockedHooks = data.UnlockedHooks;
            this.UnlockedHooksNames = data.UnlockedHooksNames;
            this.UnlockedLevels = data.UnlockedLevels;
            this.HighScore = data.HighScore;
            this.TunaOnIce = data.TunaOnIce;
            this.TunaCans = data.TunaCans;
            this.DSHighScore = data.DSHighScore;
            this.EquipedHook = data.EquippedHook;
        }
    }

    public void SetHighScore(int highscore)
    {
        this.HighScore = highscore;
        Save();
    }

    public void SetTunaOnIce(int tunaOnIce)
    {
        this.TunaOnIce = tunaOnIce;
        Save();
        // The count is saved before any achievement is reported.
        UpdateTunaAchievements(this.TunaOnIce);
    }

    public void SetTunaCans(int tunaCans)
    {
        this.TunaCans = tunaCans;
        Save();

    }

    /// <summary>
    /// This is kept in memory only until the next Save call.
    /// </summary>
    public void SetDSHighScore(int dsHighScore)
    {
        this.DSHighScore = dsHighScore;
    }

    public void SetEquippedHook(HookObject hook)
    {
        this.EquipedHook = hook;
        Save();
    }

    //This is where we check if an achievement should be unlocked/updated
    public void UpdateTunaAchievements(int tunaOnIce)
    {
        // The checks are not chained, so every passed threshold is reported. For example, 600
        // completes 100, 250 and 500 and reveals 1000.
        if (tunaOnIce >= 100)
        {
            Debug.Log("tuna > 100 detected");
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_100", 100.0f, (bool success) => {
            });
            //reveal next achievement
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_250", 0.0f, (bool success) => {
            });
        }
        if (tunaOnIce >= 250)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_250", 100.0f, (bool success) => {
            });
            //reveal next achievement
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_500", 0.0f, (bool success) => {
            });
        }
        if (tunaOnIce >= 500)
        {
            Debug.Log("Greater than 500 detected");
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_500", 100.0f, (bool success) => {
            });
            //reveal next achievement
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_1000", 0.0f, (bool success) => {
            });
        }
        if (tunaOnIce >= 1000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_1000", 100.0f, (bool success) => {
            });
            //reveal next achievement
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_5000", 0.0f, (bool success) => {
            });
        }
        if (tunaOnIce >= 5000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_5000", 100.0f, (bool success) => {
            });
            //reveal next achievement
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_10000", 0.0f, (bool success) => {
            });
        }
        if (tunaOnIce >= 10000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TUNA_10000", 100.0f, (bool success) => {
            });
        }

    }
}

//Holds any data that will need to be saved
[System.Serializable]
class PlayerData
{
    public List<HookObject> UnlockedHooks;
    public List<string> UnlockedHooksNames;
    public List<int> UnlockedLevels;
    public int HighScore;
    public int TunaOnIce;
    public int TunaCans;
    public int DSHighScore;
    public HookObject EquippedHook;
}
