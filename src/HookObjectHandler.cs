using System.Collections.Generic;

//Holds the hook database
public class HookObjectHandler
{
    public List<HookObject> GetAvailableHooks()
    {
        List<HookObject> hooks = new List<HookObject>();
        //The first hook is the default one every player starts with
        hooks.Add(new HookObject { hookName = "Default Hook" });
        hooks.Add(new HookObject { hookName = "Treble Hook" });
        hooks.Add(new HookObject { hookName = "Golden Hook" });
        return hooks;
    }
}
