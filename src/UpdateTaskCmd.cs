using RSG;

/// <summary>
/// Counts args[2] towards the day's running tasks of the kind args[0] that args[1] is enough for;
/// a task that reaches its count is completed.
/// </summary>
public class UpdateTaskCmd : MsgCmd
{
    public UpdateTaskCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var type = (TaskConditionType)args[0];
        int param = (int)args[1];
        int count = (int)args[2];
        var taskData = app.appData.taskData;
        taskData.Refresh(app.configData.taskConfigs);
        foreach (var task in taskData.tasks)
        {
            if (task.state == 0 && task.config.Type == type && param >= task.config.Param)
            {
                task.progress += count;
                if (task.progress >= task.config.Count)
                {
                    task.state = 1;
                    taskData.changeProperty(TaskData.TASK_LIST_CHANGE);
                }
                task.commit();
            }
        }
        taskData.commit();
        new SaveTaskDataCmd(app).Send();
        return Promise<object>.Resolved(null);
    }
}
