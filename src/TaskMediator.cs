/*
 * Lists the day's tasks, one text row and claim button per index, and pays a completed task once.
 * Refresh redraws all rows and runs on opening and on every TASK_LIST_CHANGE. Claim marks the task
 * paid, fires that change so the row updates, saves, and then opens the reward.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's tasks, a row each with its progress; a completed one pays its reward once.
/// </summary>
public class TaskMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Text[] taskTxts;
    /// <summary>
    /// Paired by index with taskTxts, which Refresh loops over, so this array needs at least as
    /// many buttons.
    /// </summary>
    [SerializeField]
    private Button[] btnClaims;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, () => stage.RemoveBean(system));
        for (int i = 0; i < btnClaims.Length; i++)
        {
            // A fresh copy for each lambda; capturing i itself would hand every button the value
            // it has after the loop.
            int index = i;
            app.touchSystem.Regist(btnClaims[i], () => Claim(index));
        }
        app.appData.taskData.regist(TaskData.TASK_LIST_CHANGE, Refresh);
        // The first draw happens here; later draws come from the registered event.
        Refresh(null);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        // Unregistered before the view is destroyed so task list changes no longer reach this
        // destroyed view.
        app.appData.taskData.unregist(TaskData.TASK_LIST_CHANGE, Refresh);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void Refresh(object[] args)
    {
        var tasks = app.appData.taskData.tasks;
        for (int i = 0; i < taskTxts.Length; i++)
        {
            bool shown = i < tasks.Count;
            taskTxts[i].gameObject.SetActive(shown);
            // A paid task (state 2) loses its button; a running one (state 0) keeps it but cannot
            // press it, as set below.
            btnClaims[i].gameObject.SetActive(shown && tasks[i].state != 2);
            if (shown)
            {
                var config = tasks[i].config;
                // The localized name gets the target count filled in, followed by progress, e.g.
                // "3/5" with progress 3 and Count 5.
                taskTxts[i].text = string.Format(AppData.GetLangStr(config.Name), config.Count) + " " + tasks[i].progress + "/" + config.Count;
                btnClaims[i].interactable = tasks[i].state == 1;
            }
        }
    }

    private void Claim(int index)
    {
        var task = app.appData.taskData.tasks[index];
        // Only a completed task pays; this blocks repeated taps on an already paid task.
        if (task.state != 1)
        {
            return;
        }
        task.state = 2;
        task.commit();
        // Fired so Refresh hides this task's claim button.
        app.appData.taskData.changeProperty(TaskData.TASK_LIST_CHANGE);
        app.appData.taskData.commit();
        new SaveTaskDataCmd(app).Send();
        var reward = new RewardData();
        reward.rewardType = 1;
        for (int i = 0; i < task.config.Items.Count; i++)
        {
            // Items and Nums are read side by side, so Nums must be at least as long as Items.
            reward.rewardList.Add(new RewardInfo { ItemId = task.config.Items[i], Count = task.config.Nums[i] });
        }
        stage.AddSystem(new RewardSystem(reward));
    }
}
