using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表类抽象类
/// 用于规范生成的表格式
/// </summary>
public abstract class AbstractConfig : ScriptableObject
{
    /// <summary>
    /// 加载Excel中数据
    /// </summary>
    /// <param name="data">
    ///list(第一个) 代表表格中每行数据
    ///List(第二个) 代表每一列数据
    /// </param>
    public abstract void reset(List<List<string>> data);



    /// <summary>
    /// 生成Config表的一般List（能转换成List的就是）
    /// </summary>
    public abstract void generalList();


    /// <summary>
    /// 生成一般Dictionary
    /// </summary>
    public abstract void initDict();


    /// <summary>
    /// 是否正在经过resetData方法加载数据
    /// </summary>
    private bool isCreate = true;

    /// <summary>
    /// Sets isCreate true for the whole reset call and false once it returns. If reset throws, the
    /// flag stays true.
    /// </summary>
    public void resetData(List<List<string>> data)
    {
        isCreate = true;
        reset(data);
        isCreate = false;
    }

}
