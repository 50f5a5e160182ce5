/*
 * Parses table rows into a serialized TaskInfo list and looks tasks up by index through a
 * dictionary built from that list, created on first lookup if missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskConfig : AbstractConfig
{

    private Dictionary<int, TaskInfo> _dic;

    [SerializeField]
    
    public List<TaskInfo> _list;

    public override void reset(List<List<string>> data)
    {
        if (_list!=null)
        {
            _list.Clear();
        }
        else
        {
            _list=new List<TaskInfo>();
        }

        foreach (var item in data)
        {
            _list.Add(TaskInfo.Parse(item));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (_dic!=null)
        {
            _dic.Clear();
        }
        else
        {
            _dic=new Dictionary<int, TaskInfo>();
        }

        foreach (var item in _list)
        {
            // A repeated index overwrites the earlier task.
            _dic[item.index] = item;
        }
    }

    public TaskInfo GetTaskInfo(int index)
    {
        if (_dic==null)
        {
            initDict();
        }
        // An index with no task makes the indexer throw KeyNotFoundException rather than return
        // null.
        return _dic[index];
    }


    public int GetTaskNumber()
    {
        return _list.Count;
    }
}
