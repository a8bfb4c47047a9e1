using System.IO;
using UnityEngine;

//Gives the player an id that stays the same on every run
public static class UniquePlayerID
{
    public static string GetUniquePlayerId()
    {
        string idPath = Application.persistentDataPath + "/PlayerID.txt";
        //Make a new id the first time and keep it
        if (!File.Exists(idPath))
        {
            File.WriteAllText(idPath, System.Guid.NewGuid().ToString());
        }
        return File.ReadAllText(idPath);
    }
}
