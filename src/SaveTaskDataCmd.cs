/*
 * Saves app.appData.taskData as indented JSON under the key "task_data". Send returns an already
 * resolved promise; GetMain returns an empty string and Receive does nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the day's tasks to local storage as JSON.
/// </summary>
public class SaveTaskDataCmd : MsgCmd
{
    public SaveTaskDataCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        // TaskInfo.config carries JsonIgnore; TaskData.Refresh links the configs again by ID.
        app.localStorageSystem.SetString("task_data", JsonConvert.SerializeObject(app.appData.taskData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
