//A hook the player can unlock and equip
[System.Serializable]
public class HookObject
{
    public string hookName;
}
