/*
 * Loads task definitions from the "Task" JSON config once into a table keyed by ID; a non-empty
 * table skips reloading, and duplicate IDs make Dictionary.Add throw.
 */
using System.Collections.Generic;
using Util;

/// <summary>
/// 任务管理器
/// </summary>
public class TaskControl : ControlsBase<TaskControl>
{
    /// <summary>
    /// 加载任务配置
    /// </summary>
    public void LoadTaskDefine()
    {
        if (m_dictTaskData.Count > 0)
        {
            return;
        }
        List<TaskDefine> datas = Singleton<ConfigDataManager>.Instance.LoadJson<TaskDefine>("Task");
        for (int i = 0; i < datas.Count; i++)
        {
            m_dictTaskData.Add(datas[i].ID, datas[i]);
        }
    }

    public Dictionary<int, TaskDefine> m_dictTaskData = new Dictionary<int, TaskDefine>();
}
